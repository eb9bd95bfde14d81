/*
 * Shows the score and colour zone on the attached UI Text, polling PlayerControls.score and the
 * player's material colour every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoText : MonoBehaviour
{

    private int score;
    private string scoreLabel;
    private string zoneLabel;
    private string zone;
    private Material playerMaterial;
    private Text infoText;
    // Start is called before the first frame update
    void Start()
    {
        score = PlayerControls.score;
        scoreLabel = "SCORE: ";
        zoneLabel = "ZONE: ";
        infoText = GetComponent<Text>();
        infoText.text = scoreLabel + score;
        playerMaterial = GameObject.FindGameObjectWithTag("Player").GetComponent<Renderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        score = PlayerControls.score;
        // Exact comparison with 1 matches the pure colours SceneControls.ChangeZone sets; a colour
        // with neither red nor green at 1 reads as BLUE.
        if (playerMaterial.color.r == 1)
            zone = "RED";
        else if (playerMaterial.color.g == 1)
            zone = "GREEN";
        else
            zone = "BLUE";
        infoText.text = scoreLabel + score + "\n" + zoneLabel + zone;
    }
}
