// The jobs of ../shared/JOBS.md, through the start's own scenes and commands. The engine state is
// static, so the tests run one at a time.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a new instance, so the constructor runs before every test: it clears the static
/// mute flag, which scene loads keep, and reopens the start menu through Program.Open, which
/// rebuilds scene 0 and runs its first frame.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        AudioListener.pause = false;
        Program.Open();
    }

    static IEnumerable<string> Shown() => Scenes.panels.Where(panel => panel.activeSelf).Select(panel => panel.name);
    static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;
    static Color PlayerColour => Player.GetComponent<Renderer>().material.color;
    /// <summary>
    /// StartsWith counts clones, which Instantiate names with a (Clone) suffix, while the prefabs
    /// themselves are out of the scene.
    /// </summary>
    static IEnumerable<GameObject> Named(string name) => SceneManager.objects.Where(obj => obj.name.StartsWith(name));
    static IEnumerable<GameObject> Enemies => SceneManager.objects.Where(obj => obj.tag == "Enemy");
    static IEnumerable<GameObject> Lights => SceneManager.objects.Where(obj => obj.GetComponent<Light>() != null);

    /// <summary>
    /// Clicks the start button of the fresh main menu, then clears heard so later checks see only
    /// sounds made once the game scene is up.
    /// </summary>
    static void StartGame()
    {
        Program.Command("start");
        AudioSource.heard.Clear();
    }

    // An enemy placed on the player's lane just ahead of it, and one frame run.
    static GameObject Hit(string enemy)
    {
        var tiles = SceneManager.objects.Select(obj => obj.GetComponent<TileManager>()).First(tileManager => tileManager != null);
        var hit = Object.Instantiate(tiles.opponentPrefabs.First(prefab => prefab.name == enemy));
        // With the player at y 5, the enemy sits at y 0 and 5 further in z; both boxes are 10
        // wide, so each gap of 5 is under 10 and Run(1) sends OnTriggerEnter to both.
        hit.transform.position = Player.position + new Vector3(0, -5, 5);
        Engine.Run(1);
        return hit;
    }

    [Fact]
    public void StartMenuOpensOnMainMenuWithMusic()
    {
        Assert.Equal(new[] { "Main menu" }, Shown());
        Assert.True(StartMenuControls.mainMenuSrc.isPlaying);
        Assert.Contains("menu music", AudioSource.heard);
    }

    [Fact]
    public void MenusShowOnePanelAtATime()
    {
        // Each command is paired with the one panel that must then be shown; options works from
        // Credits and Rules because Program lists those panels for it.
        foreach (var (command, panel) in new[] { ("options", "Options"), ("credits", "Credits"), ("options", "Options"),
            ("rules", "Rules"), ("options", "Options"), ("back", "Main menu") })
        {
            Program.Command(command);
            Assert.Equal(new[] { panel }, Shown());
        }
    }

    [Fact]
    public void MuteHoldsAcrossScenes()
    {
        Program.Command("mute");
        Assert.True(AudioListener.pause);
        StartGame();
        Assert.True(AudioListener.pause);
        // Heard stays empty because the stub logs no sound while AudioListener.pause holds.
        Hit("Red Enemy");
        Assert.Empty(AudioSource.heard);
    }

    [Fact]
    public void StartGameStopsMusicAndLoadsGame()
    {
        StartGame();
        Assert.False(StartMenuControls.mainMenuSrc.isPlaying);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Player);
    }

    [Fact]
    public void PlayerRunsAtHeightFiveDoublingEveryFiftyPoints()
    {
        StartGame();
        Transform spinner = Player.GetComponent<PlayerControls>().spinner.transform;
        Quaternion spin = spinner.rotation;
        float z = Player.position.z;
        // Sixty frames are one second, since deltaTime is timeScale / 60; the player must gain 50
        // in z, then 100 once score is 50, to one decimal place.
        Program.Command("wait 60");
        Assert.Equal(z + 50, Player.position.z, 1);
        Assert.Equal(5, Player.position.y);
        Assert.NotEqual(spin, spinner.rotation);
        PlayerControls.score = 50;
        Program.Command("wait 60");
        Assert.Equal(z + 150, Player.position.z, 1);
    }

    [Fact]
    public void LanesChangeOnReleaseWithinTheRoad()
    {
        StartGame();
        // Lanes lie 25 apart with 25 and -25 as edges: right reaches 25, d at the edge stays, left
        // returns to 0, a reaches -25 and a further left stays.
        foreach (var (key, x) in new[] { ("right", 25), ("d", 25), ("left", 0), ("a", -25), ("left", -25) })
        {
            Program.Command(key);
            Assert.Equal(x, Player.position.x);
        }
        Assert.Equal(PlayerControls.Lane.LEFT, Player.GetComponent<PlayerControls>().GetCurrentLane());
        PauseAndGameOverControls.gameOver = true;
        Program.Command("right");
        Assert.Equal(-25, Player.position.x);
    }

    /// <summary>
    /// Rows give starting score, enemy hit in the red zone, score after, sound and whether the game
    /// ends: red matches and raises 0 to 10, the others miss, taking 10 to 5 and 1 or 0 to 0, which
    /// ends the game.
    /// </summary>
    [Theory]
    [InlineData(0, "Red Enemy", 10, "match", false)]
    [InlineData(10, "Blue Enemy", 5, "miss", false)]
    [InlineData(1, "Green Enemy", 0, "miss", true)]
    [InlineData(0, "Blue Enemy", 0, "miss", true)]
    public void HitEnemyLeavesAndScores(int score, string enemy, int expected, string sound, bool gameOver)
    {
        StartGame();
        SceneControls.ChangeZone(SceneControls.Zone.RED);
        PlayerControls.score = score;
        GameObject hit = Hit(enemy);
        Assert.Equal(expected, PlayerControls.score);
        Assert.Equal(new[] { sound }, AudioSource.heard);
        Assert.Equal(gameOver, PauseAndGameOverControls.gameOver);
        Assert.DoesNotContain(hit, SceneManager.objects);
    }

    [Fact]
    public void OtherObjectsHitChangeNothing()
    {
        StartGame();
        PlayerControls.score = 10;
        // An untagged object whose name starts with a colour, placed right on the player, must not
        // score, be removed or make a sound.
        var rock = new GameObject("Red Rock");
        rock.AddComponent<Collider>().size = new Vector3(10, 10, 10);
        rock.transform.position = Player.position;
        Engine.Run(1);
        Assert.Equal(10, PlayerControls.score);
        Assert.Contains(rock, SceneManager.objects);
        Assert.Empty(AudioSource.heard);
    }

    [Fact]
    public void TrackKeepsTwentyFiveRowsAndRecyclesThem()
    {
        StartGame();
        Assert.DoesNotContain(Enemies, enemy => enemy.transform.position.z < 250);
        // After 480 frames each track part keeps 25 copies, nearest at z 375; enemies in a row
        // take different lanes among -25, 0 and 25, and light rows sit at multiples of 375 with
        // three lights of one colour and no enemies.
        Program.Command("wait 480");
        foreach (var part in new[] { "Left Tile", "Middle Tile", "Right Tile", "East Wall", "West Wall" })
        {
            Assert.Equal(25, Named(part).Count());
            Assert.Equal(375, Named(part).Min(tile => tile.transform.position.z));
        }
        Assert.All(Enemies.GroupBy(enemy => enemy.transform.position.z), row =>
            Assert.Equal(row.Count(), row.Select(enemy => enemy.transform.position.x).Distinct().Count(x => x is -25 or 0 or 25)));
        Assert.All(Lights.GroupBy(light => light.transform.position.z), row =>
        {
            Assert.Equal(0, row.Key % 375);
            Assert.Equal(3, row.Count());
            Assert.Single(row.Select(light => light.GetComponent<Light>().color).Distinct());
            Assert.DoesNotContain(Enemies, enemy => enemy.transform.position.z == row.Key);
        });
    }

    [Fact]
    public void ZoneColoursThePlayerOnce()
    {
        StartGame();
        // After 460 frames the player has passed the lights at z 375, so its colour and the zone
        // must match them, the zone checked against the start of the capitalised light name.
        Program.Command("wait 460");
        GameObject light = Lights.First(obj => obj.transform.position.z == 375);
        Assert.Equal(light.GetComponent<Light>().color, PlayerColour);
        Assert.StartsWith(SceneControls.currZone.ToString(), light.name.ToUpper());
        SceneControls.Zone other = SceneControls.currZone == SceneControls.Zone.RED ? SceneControls.Zone.BLUE : SceneControls.Zone.RED;
        SceneControls.ChangeZone(other);
        // A zone set by hand must still stand ten frames later.
        Program.Command("wait 10");
        Assert.Equal(other, SceneControls.currZone);
    }

    [Theory]
    [InlineData(SceneControls.Zone.RED)]
    [InlineData(SceneControls.Zone.GREEN)]
    [InlineData(SceneControls.Zone.BLUE)]
    public void HudShowsScoreAndZone(SceneControls.Zone zone)
    {
        StartGame();
        SceneControls.ChangeZone(zone);
        PlayerControls.score = 20;
        Engine.Run(1);
        Assert.Equal($"SCORE: 20\nZONE: {zone}", Scenes.hud.text);
    }

    [Fact]
    public void CameraSwitchesButNotWhilePaused()
    {
        StartGame();
        Camera main = Camera.main, top = GameObject.FindGameObjectWithTag("TopCamera").GetComponent<Camera>();
        // c toggles the two cameras; after a second c and esc pauses, a third c must be ignored,
        // leaving the main camera on.
        Program.Command("c");
        Assert.True(top.enabled && !main.enabled);
        Program.Command("c");
        Program.Command("esc");
        Program.Command("c");
        Assert.True(main.enabled && !top.enabled);
    }

    [Fact]
    public void TopCameraFollowsThePlayer()
    {
        StartGame();
        Program.Command("wait 300");
        Transform top = GameObject.FindGameObjectWithTag("TopCamera").transform;
        // The top camera starts 40 behind and 60 above the player; after 300 frames it must still
        // be about 40 behind and 50 to 60 above.
        Assert.InRange(top.position.z - Player.position.z, -41, -39);
        Assert.InRange(top.position.y - Player.position.y, 50, 60);
    }

    [Fact]
    public void EscPausesAndResumes()
    {
        StartGame();
        Program.Command("esc");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "Pause menu" }, Shown());
        Assert.False(PlayerControls.src.isPlaying);
        Assert.True(PauseAndGameOverControls.menuSrc.isPlaying);
        float z = Player.position.z;
        Program.Command("wait 60");
        // With timeScale 0, deltaTime is 0, so sixty frames move the player nowhere.
        Assert.Equal(z, Player.position.z);
        Program.Command("esc");
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Shown());
        Assert.True(PlayerControls.src.isPlaying);
        Assert.False(PauseAndGameOverControls.menuSrc.isPlaying);
        Program.Command("esc");
        // The resume button must give the same state as a second esc.
        Program.Command("resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Shown());
        Assert.False(PauseAndGameOverControls.isPaused);
        Assert.True(PlayerControls.src.isPlaying);
        Assert.False(PauseAndGameOverControls.menuSrc.isPlaying);
    }

    [Fact]
    public void GameOverStopsTimeAndPlaysMenuSoundOnce()
    {
        StartGame();
        SceneControls.ChangeZone(SceneControls.Zone.RED);
        Hit("Blue Enemy");
        // The later frames and esc press must neither open the pause menu nor replay the menu
        // sound, so heard holds the miss and one menu sound.
        Program.Command("wait 120");
        Program.Command("esc");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "Game over" }, Shown());
        Assert.Equal(new[] { "miss", "menu sound" }, AudioSource.heard);
    }

    [Fact]
    public void RestartStartsAfresh()
    {
        StartGame();
        PlayerControls.score = 30;
        Program.Command("esc");
        // Restart reloads scene 1; Command sees the new handle and runs one frame, moving the
        // player about 0.8 in z.
        Program.Command("restart");
        Assert.Equal(0, PlayerControls.score);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Shown());
        Assert.False(PauseAndGameOverControls.isPaused || PauseAndGameOverControls.gameOver);
        Assert.InRange(Player.position.z, 0, 1);
    }

    [Fact]
    public void QuitReturnsToStartMenu()
    {
        StartGame();
        Program.Command("esc");
        Program.Command("quit");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(new[] { "Main menu" }, Shown());
    }
}
