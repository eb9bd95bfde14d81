// The start, host's part: builds the two scenes in code, as Unity's scene files and inspector would
// hold them. Art is a blank placeholder: objects with names, tags, colours and sizes only.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes for SceneManager: each builder runs inside LoadScene after the previous
/// scene's objects are cleared, so every GameObject made here lands in the new scene.
/// </summary>
public static class Scenes
{
    // What the start clicks and shows in the open scene.
    public static readonly List<GameObject> panels = new();
    /// <summary>
    /// Each is set by the builder of the scene it belongs to and left as it was by the other
    /// builder.
    /// </summary>
    public static StartMenuControls menu;
    public static PauseAndGameOverControls pauseAndGameOver;
    public static Text hud;

    public static void Register()
    {
        // Clearing first keeps the builders at build index 0 and 1 when Register runs more than
        // once, as it does for every test through Program.Open.
        SceneManager.buildScenes.Clear();
        SceneManager.buildScenes.Add(BuildStartMenu);
        SceneManager.buildScenes.Add(BuildGame);
    }

    public static void BuildStartMenu()
    {
        // LoadScene clears only SceneManager.objects, so the previous scene's panels are dropped
        // here, or Command and Screen would still treat them as on the screen.
        panels.Clear();
        menu = new GameObject("Start Menu", typeof(StartMenuControls)).GetComponent<StartMenuControls>();
        menu.mainMenuAudioClip = Clip("menu music");
        menu.gameObject.AddComponent<AudioSource>().clip = menu.mainMenuAudioClip;
        menu.mainMenu = Panel("Main menu", true);
        menu.optionsMenu = Panel("Options", false);
        menu.credits = Panel("Credits", false);
        menu.gameRules = Panel("Rules", false);
    }

    public static void BuildGame()
    {
        panels.Clear();
        var player = new GameObject("Player", typeof(PlayerControls), typeof(Renderer), typeof(AudioSource)) { tag = "Player" };
        player.transform.position = new Vector3(0, 5, 0);
        player.GetComponent<Renderer>().material.color = Color.red;
        // A 10-unit box about y 5; enemies get the same size, so two boxes touch when every axis
        // gap is under 10.
        player.AddComponent<Collider>().size = new Vector3(10, 10, 10);
        var controls = player.GetComponent<PlayerControls>();
        controls.spinner = new GameObject("Spinner");
        // Placed before parenting because SetParent keeps world positions; from then on moving the
        // player moves the spinner and the main camera by the same amount.
        controls.spinner.transform.position = player.transform.position;
        controls.spinner.transform.SetParent(player.transform);
        controls.matchingCollisionEffect = Clip("match");
        controls.nonMatchingCollisionEffect = Clip("miss");
        controls.racerTrack = Clip("race track");
        var track = player.GetComponent<AudioSource>();
        track.clip = controls.racerTrack;
        // Playing here logs the race track sound in AudioSource.heard while the scene is built,
        // unless muted.
        track.Play();

        var mainCamera = new GameObject("Main Camera", typeof(Camera), typeof(CameraControls)) { tag = "MainCamera" };
        mainCamera.transform.position = new Vector3(0, 20, -30);
        mainCamera.transform.SetParent(player.transform);
        // Not parented, so moving the player leaves this camera where it is.
        new GameObject("Top Camera", typeof(Camera)) { tag = "TopCamera" }.transform.position = new Vector3(0, 65, -40);

        var tiles = new GameObject("Tile Manager", typeof(TileManager)).GetComponent<TileManager>();
        // While out of the scene they get no frames or triggers and are not listed; Instantiate
        // puts copies in.
        tiles.tilePrefabs = new[] { Prefab("Left Tile"), Prefab("Middle Tile"), Prefab("Right Tile") };
        tiles.wallPrefabs = new[] { Prefab("East Wall"), Prefab("West Wall") };
        tiles.opponentPrefabs = Array.ConvertAll(new[] { "Blue", "Red", "Green" }, colour =>
        {
            var enemy = Prefab(colour + " Enemy");
            enemy.tag = "Enemy";
            enemy.AddComponent<Collider>().size = new Vector3(10, 10, 10);
            return enemy;
        });
        tiles.spotLightPrefabs = Array.ConvertAll(new[] { ("Red", Color.red), ("Green", Color.green), ("Blue", Color.blue) }, colour =>
        {
            var light = Prefab(colour.Item1 + " Spot Light").AddComponent<Light>();
            light.color = colour.Item2;
            return light;
        });

        // Program.Screen and the tests read the HUD text through this field.
        hud = new GameObject("HUD", typeof(Text), typeof(InfoText)).GetComponent<Text>();
        pauseAndGameOver = new GameObject("Pause And Game Over", typeof(PauseAndGameOverControls)).GetComponent<PauseAndGameOverControls>();
        pauseAndGameOver.gameObject.AddComponent<AudioSource>().clip = Clip("menu sound");
        pauseAndGameOver.pauseMenu = Panel("Pause menu", false);
        pauseAndGameOver.gameOverMenu = Panel("Game over", false);
        new GameObject("Scene Controls", typeof(SceneControls));
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static GameObject Panel(string name, bool shown)
    {
        var panel = new GameObject(name);
        panel.SetActive(shown);
        panels.Add(panel);
        return panel;
    }

    // Prefabs are kept out of the scene.
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // The constructor has already added the object to the open scene, so it is taken back out.
        SceneManager.objects.Remove(prefab);
        return prefab;
    }
}
