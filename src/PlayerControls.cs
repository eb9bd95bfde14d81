/*
 * Moves the player forward at a speed that doubles every 50 points, shifts it between three lanes,
 * and scores enemy collisions by colour. Score, speed and the audio source are static so other
 * scripts can read them. A matching enemy adds 10 points, any other halves the score, and a score
 * of 0 sets the game-over flag.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour
{
    public enum Lane { RIGHT, LEFT, MIDDLE };
    public Lane currLane;
    public GameObject spinner;
    public AudioClip matchingCollisionEffect, nonMatchingCollisionEffect, racerTrack;
    public static AudioSource src;
    public static int score = 0;
    public static float initSpinSpeed = 50;
    /// <summary>
    /// Static initialisers run once per program run, not per scene, so Start repeats them to reset
    /// a reloaded game.
    /// </summary>
    public static int speedPower = score / 50;
    public static float spinSpeed = initSpinSpeed * Mathf.Pow(2, speedPower);
    public static int laneWidth = 25;
    public static float topCamX, topCamY;
    public static float tzPlayer;
    // Start is called before the first frame update
    void Start()
    {
        score = 0;
        initSpinSpeed = 50;
        speedPower = score / 50;
        spinSpeed = initSpinSpeed * Mathf.Pow(2, speedPower);
        laneWidth = 25;
        currLane = Lane.MIDDLE;
        src = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider opponent)
    {
        Color playerColor = GetComponent<Renderer>().material.color;
        bool isMatch = false;
        if (opponent.CompareTag("Enemy"))
        {
            string opponentName = opponent.name;
            // The enemy object goes, not only its collider.
            Destroy(opponent.gameObject);
            // Colour comes from the enemy's name, checked in this order; a name with none of the
            // three words never matches and halves the score.
            if (opponentName.Contains("Blue")){
                if(playerColor.Equals(Color.blue))
                    isMatch = true;
            }
            else if(opponentName.Contains("Red")){
                if(playerColor.Equals(Color.red))
                    isMatch = true;
            }
            else if(opponentName.Contains("Green")){
                if(playerColor.Equals(Color.green))
                    isMatch = true;
            }
            if (isMatch){
                score += 10;
                src.PlayOneShot(matchingCollisionEffect);
            }
            else
            {
                src.PlayOneShot(nonMatchingCollisionEffect);
                // Halving rounds down: 15 becomes 7, 1 becomes 0, so misses can end the game.
                score /= 2;
            }
            // Checked only after a collision, so the starting score of 0 does not end the game.
            if (score == 0)
                PauseAndGameOverControls.gameOver = true;
        }
    }

    private void Update()
    {
        int speedPower = score / 50;
        // Integer division steps the speed: scores 0 to 49 give 50, 50 to 99 give 100, and 100 to
        // 149 give 200.
        spinSpeed = initSpinSpeed * Mathf.Pow(2, speedPower);
        tzPlayer = spinSpeed * Time.deltaTime;
        // With timeScale 0, deltaTime is 0, so the player halts while paused or over.
        transform.Translate(0, 0, tzPlayer);

        transform.position = new Vector3(transform.position.x, 5, transform.position.z);
        spinner.transform.Rotate(60 * Time.deltaTime, 0, 0);

        if (!PauseAndGameOverControls.gameOver)
        { 
            // GetKeyUp fires once on release, so holding a key moves one lane only.
            if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A))
            {
                Vector3 direction = new Vector3(laneWidth * -1, 0, 0);
                // In the left lane the key does nothing; from the right lane the player moves to
                // the middle.
                if (!currLane.Equals(Lane.LEFT))
                {
                    transform.Translate(direction);
                }
                if (currLane.Equals(Lane.MIDDLE))
                {
                    currLane = Lane.LEFT;
                }
                else if (currLane.Equals(Lane.RIGHT))
                {
                    currLane = Lane.MIDDLE;
                }
            }

            else if (Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D))
            {
                Vector3 direction = new Vector3(laneWidth, 0, 0);

                if (!currLane.Equals(Lane.RIGHT))
                    transform.Translate(direction);
                if (currLane.Equals(Lane.MIDDLE))
                {
                    currLane = Lane.RIGHT;
                }
                else if (currLane.Equals(Lane.LEFT))
                {
                    currLane = Lane.MIDDLE;
                }
            }
        }
    }

    public Lane GetCurrentLane()
    {
        return currLane;
    }
}
