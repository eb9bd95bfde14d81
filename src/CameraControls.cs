/*
 * Keeps two cameras on the object tagged Player. Start caches the player, the main camera and the
 * camera tagged TopCamera, enables only the main one, and records the top camera's starting offset
 * from the player. In Update the C key swaps which camera renders unless the game is paused.
 * LateUpdate runs after every Update, so it sees the player's new position when it turns both
 * cameras and moves the top one.
 */
using UnityEngine;

public class CameraControls : MonoBehaviour
{
    public static Camera topCamera;
    public static Camera mainCamera;
    public static Transform target;

    public static float mainCamToTargetZ;
    public static float mainCamToTargetY;

    public static float topCamToTargetZ;
    public static float topCamToTargetY;
    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").transform;        
        
        mainCamera = Camera.main;
        mainCamera.enabled = true;
        
        topCamera = GameObject.FindGameObjectWithTag("TopCamera").GetComponent<Camera>();
        topCamera.enabled = false;
        topCamToTargetY = topCamera.transform.position.y - target.position.y;
        topCamToTargetZ = topCamera.transform.position.z - target.position.z;
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.C) && !PauseAndGameOverControls.isPaused)
        {
            SwitchCamera();
        }
    }
    public void SwitchCamera()
    {
        // Both flags flip together, and Start leaves them opposite, so exactly one camera stays
        // enabled.
        topCamera.enabled = !topCamera.enabled;
        mainCamera.enabled = !mainCamera.enabled;
    }

    public void LateUpdate()
    {
        AdjustMainCamera();
        AdjustTopCamera();
    }

    static void AdjustMainCamera()
    {
        // Main camera adjustments
        Vector3 targetDirection = target.position - mainCamera.transform.position;
        Vector3 approach = targetDirection.normalized;

        // Target differences
        Quaternion targetRotation = Quaternion.LookRotation(approach);
        targetRotation.x = mainCamera.transform.rotation.x;
        targetRotation.z = mainCamera.transform.rotation.z;

        // Apply
        mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, targetRotation, Time.deltaTime * 50);

    }

    static void AdjustTopCamera()
    {
        // Top Camera adjustments

        Vector3 targetDirection = target.position - topCamera.transform.position;
        targetDirection.x = 0;

        // Target differences
        Quaternion targetRotation = Quaternion.LookRotation(targetDirection);

        // Apply
        topCamera.transform.rotation = Quaternion.Slerp(topCamera.transform.rotation, targetRotation, Time.deltaTime * 50);
        Vector3 newPos = new Vector3(target.position.x, topCamToTargetY, target.position.z + topCamToTargetZ);
        // The blend factor scales with spinSpeed: at 50 and 60 frames a second it is about 0.83,
        // and Slerp clamps it to 1, so at higher speeds the camera snaps to newPos.
        topCamera.transform.position = Vector3.Slerp(topCamera.transform.position, newPos, Time.deltaTime * PlayerControls.spinSpeed);
    }
}
