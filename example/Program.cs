// The start, host's part: registers the two scenes as build index 0 (start menu) and 1 (game), loads
// scene 0, then reads commands, one a line, runs frames and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the game from text: Main opens the start menu, then for each input line prints Command's
/// message, empty on success, followed by Screen.
/// </summary>
public static class Program
{
    static readonly Dictionary<string, KeyCode> keys = new()
    {
        ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow, ["a"] = KeyCode.A, ["d"] = KeyCode.D,
        ["c"] = KeyCode.C, ["esc"] = KeyCode.Escape,
    };

    // Each button with the panels it stands on.
    static readonly Dictionary<string, (string panels, Action click)> buttons = new()
    {
        ["start"] = ("Main menu", () => Scenes.menu.StartGame()),
        ["options"] = ("Main menu Credits Rules", () => Scenes.menu.ShowOptionsMenu()),
        ["credits"] = ("Options", () => Scenes.menu.ShowCredits()),
        ["rules"] = ("Options", () => Scenes.menu.ShowGameRules()),
        ["mute"] = ("Main menu Options", () => Scenes.menu.ToggleMute()),
        ["back"] = ("Options", () => Scenes.menu.ReturnToMainMenu()),
        ["resume"] = ("Pause menu", () => Scenes.pauseAndGameOver.ResumeGame()),
        ["restart"] = ("Pause menu Game over", () => Scenes.pauseAndGameOver.RestartGame()),
        ["quit"] = ("Pause menu Game over", () => Scenes.pauseAndGameOver.QuitGame()),
    };

    public static void Main()
    {
        Open();
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Command(line.Trim()) + Screen());
    }

    public static void Open()
    {
        Scenes.Register();
        // Loading builds scene 0 but runs no frame, so Run(1) gives its behaviours Start and a
        // first Update before anything is shown.
        SceneManager.LoadScene(0);
        Engine.Run(1);
    }

    // A key is pressed for a frame and released the next; a loaded scene runs its first frame.
    public static string Command(string command)
    {
        Scene scene = SceneManager.GetActiveScene();
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Cases are tried in order: key word, then wait with a count of 0 or more, then button; a
        // button works only while a panel named in its entry is active, so options answers on Main
        // menu, Credits or Rules.
        if (keys.TryGetValue(command, out KeyCode key))
        {
            Input.Press(key);
            // Two frames because Input moves a press one step a frame: GetKeyDown(key) holds in
            // the first and GetKeyUp(key) in the second, after which the key is gone.
            Engine.Run(2);
        }
        else if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int frames) && frames >= 0)
            Engine.Run(frames);
        else if (!buttons.TryGetValue(command, out var button))
            return $"unknown command: {command}\n";
        else if (!Scenes.panels.Any(panel => panel.activeSelf && button.panels.Contains(panel.name)))
            return $"no {command} button on the screen\n";
        else
            button.click();
        // Scene compares handle as well as build index, and each load raises the handle, so a
        // restart into scene 1 counts as a change and the fresh scene gets its first frame.
        if (SceneManager.GetActiveScene() != scene)
            Engine.Run(1);
        return "";
    }

    public static string Screen()
    {
        var shown = Scenes.panels.Where(panel => panel.activeSelf).Select(panel => panel.name);
        string screen = $"scene {SceneManager.GetActiveScene().buildIndex} | panels: {string.Join(", ", shown.DefaultIfEmpty("none"))}"
            + (AudioListener.pause ? " | muted" : "") + (Time.timeScale == 0 ? " | time stopped" : "") + "\n";
        // Only the game scene has an active Player-tagged object, so the menu scene prints the
        // status line alone.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            Camera camera = SceneManager.objects.Select(obj => obj.GetComponent<Camera>()).First(c => c != null && c.enabled);
            Vector3 at = player.transform.position;
            screen += $"HUD: {Scenes.hud.text.Replace("\n", " | ")}\ncamera: {camera.name} at {camera.transform.position}\n"
                + $"player: {player.GetComponent<PlayerControls>().currLane} lane, z {at.z:0.0}\n";
            // Enemies level with or behind the player, with z not greater than its z, are left
            // out.
            var enemies = SceneManager.objects.Where(obj => obj.tag == "Enemy" && obj.transform.position.z > at.z)
                .Select(enemy => $"{enemy.name} {Lane(enemy.transform.position.x)} z {enemy.transform.position.z}");
            // Lights are grouped by z, one entry a row, named by its first light.
            var lights = SceneManager.objects.Where(obj => obj.GetComponent<Light>() != null).GroupBy(light => light.transform.position.z)
                .Select(row => $"{row.First().name} z {row.Key}");
            screen += $"enemies ahead: {string.Join(", ", enemies.DefaultIfEmpty("none"))}\nzone lights: {string.Join(", ", lights)}\n";
        }
        screen += string.Concat(AudioSource.heard.Select(sound => $"sound: {sound}\n"));
        // Clearing after printing shows each sound once, under the command that caused it.
        AudioSource.heard.Clear();
        return screen;
    }

    static string Lane(float x) => x < 0 ? "LEFT" : x > 0 ? "RIGHT" : "MIDDLE";
}
