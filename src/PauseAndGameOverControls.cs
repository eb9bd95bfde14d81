/*
 * Owns pause and game-over state through static flags that PlayerControls and CameraControls read.
 * Escape toggles the pause menu, freezing time with Time.timeScale and swapping the player's music
 * for the menu clip. Once gameOver is set, Update freezes time and shows the game-over menu, and
 * buttons reload this scene or the one before it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseAndGameOverControls : MonoBehaviour
{
    public GameObject pauseMenu;
    public GameObject gameOverMenu;
    public static AudioSource menuSrc;
    public static bool isPaused;
    public static bool gameOver;
    // Start is called before the first frame update
    public void Start(){
        // Time scale and static fields outlive a scene reload, so without this reset a restarted
        // game would begin frozen or already over.
        Time.timeScale = 1f;
        gameOver = false;
        isPaused = false;
        menuSrc = GetComponent<AudioSource>();
    }

    public void Update(){
        if(Input.GetKeyDown(KeyCode.Escape) && !gameOver){
            TogglePauseGame();
        }
        // Runs once: the game-over menu, once shown, keeps Play from restarting the menu clip each frame.
        if(gameOver && !gameOverMenu.activeSelf){
            Time.timeScale = 0f;
            gameOverMenu.SetActive(true);
            menuSrc.Play();
        }
    }

    public void ResumeGame(){
        isPaused = false;
        pauseMenu.SetActive(false);
        Time.timeScale = 1f;
        menuSrc.Stop();
        PlayerControls.src.UnPause();
    }

    public void TogglePauseGame(){
        if(isPaused){
            menuSrc.Stop();
            PlayerControls.src.UnPause();
            Time.timeScale = 1f;
        }
        else{
            menuSrc.Play();
            PlayerControls.src.Pause();
            Time.timeScale = 0f;
        }
        // Uses the value before the flip, so pausing shows the menu and resuming hides it.
        pauseMenu.SetActive(!isPaused);
        isPaused = !isPaused;
    }

    public void RestartGame(){
        menuSrc.Stop();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void QuitGame(){
        menuSrc.Stop();
        // Mirrors StartMenuControls.StartGame, which loads the index one above its own scene.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }
}
