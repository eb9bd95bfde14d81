/*
 * Drives the start menu: it plays the menu audio, swaps the main, options, credits and rules
 * panels, toggles global audio pause, and starts play by loading the scene one build index up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartMenuControls : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject optionsMenu;
    public GameObject credits;
    public GameObject gameRules;
    public AudioClip mainMenuAudioClip;
    public static AudioSource mainMenuSrc;
    // Start is called before the first frame update
    public void Start(){
        mainMenuSrc = GetComponent<AudioSource>();
        mainMenuSrc.Play();
    }
    public void StartGame(){
        mainMenuSrc.Stop();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    public void ShowOptionsMenu(){
        // Hides whichever panel is showing; if neither the main menu nor the credits is active,
        // the rules panel is taken to be.
        if(mainMenu.activeSelf){
            mainMenu.SetActive(false);
        }
        else if(credits.activeSelf){
            credits.SetActive(false);
        }
        else{
            gameRules.SetActive(false);
        }
        optionsMenu.SetActive(true);
    }

    public void ShowCredits(){
        optionsMenu.SetActive(false);
        credits.SetActive(true);
    }

    public void ShowGameRules(){
        optionsMenu.SetActive(false);
        gameRules.SetActive(true);
    }

    public void ToggleMute(){
        // Pauses every AudioSource through the listener; being static, this stays in force across
        // scene loads.
        AudioListener.pause = !AudioListener.pause;
    }

    public void ReturnToMainMenu(){
        optionsMenu.SetActive(false);
        mainMenu.SetActive(true);
    }
}
