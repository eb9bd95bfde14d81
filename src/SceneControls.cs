/*
 * Holds the current colour zone and paints the player's material to match. TileManager calls
 * ChangeZone as the player enters a new stretch, and InfoText and PlayerControls compare against
 * the colour it sets.
 */
using UnityEngine;

public class SceneControls : MonoBehaviour
{
    public enum Zone {RED, BLUE, GREEN}
    public static Zone currZone;
    public static Material playerMaterial;
    // Start is called before the first frame update
    void Start()
    {
        currZone = Zone.RED;
        playerMaterial = GameObject.FindGameObjectWithTag("Player").GetComponent<Renderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The parameter hides the static field of the same name, so the field is written through the
    /// class name.
    /// </summary>
    public static void ChangeZone(Zone currZone)
    {
        switch (currZone)
        {
            case Zone.RED:
                playerMaterial.SetColor("_Color", Color.red);
                SceneControls.currZone = Zone.RED;
                break;

            case Zone.BLUE:
                playerMaterial.SetColor("_Color", Color.blue);
                SceneControls.currZone = Zone.BLUE;
                break;

            case Zone.GREEN:
                playerMaterial.SetColor("_Color", Color.green);
                SceneControls.currZone = Zone.GREEN;
                break;
        }
    }
}
