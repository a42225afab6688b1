// The host's part of Unity: starts the game at the main menu, turns typed commands into
// button clicks, key presses and frames, and prints what the scene shows after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Reads one command per console line and dispatches it on its first word: first to a menu button
// that the current screen offers, then to the key table, then to move and wait. Anything else
// prints the usage and skips the status line. Each handled command advances the Host by one or
// more frames before the status is printed. The loop ends when input runs out or the game has
// asked to quit. Setting the invariant culture first makes float.Parse and the printed numbers use
// a dot, whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
{
    ["space"] = KeyCode.Space, ["1"] = KeyCode.Alpha1, ["2"] = KeyCode.Alpha2, ["3"] = KeyCode.Alpha3,
    ["r"] = KeyCode.R, ["esc"] = KeyCode.Escape
};
const string usage = "commands: endless, freeplay, demo, quit (main menu); resume, menu (pause menu); "
    + "space, 1, 2, 3, r, esc (a key for one frame); move X Y S (hold the axes S seconds); wait S";

Scenes.Register();
Host.Load(0);
Console.WriteLine(Status());
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    MenuMenu menu = GameObject.Find("Main_Menu")?.GetComponent<MenuMenu>();
    // The pause buttons count only away from the main menu and while the pause menu shows, so
    // "resume" typed at the main menu ends in the usage text.
    bool paused = menu == null && Scenes.pauseMenu.activeInHierarchy;
    Action button = words[0] switch
    {
        "endless" when menu != null => menu.LoadEndless,
        "freeplay" when menu != null => menu.LoadFreeplay,
        "demo" when menu != null => menu.LoadDemo,
        "quit" when menu != null => menu.QuitGame,
        "resume" when paused => GameObject.Find("Game_Manager").GetComponent<GameManager>().Resume,
        "menu" when paused => GameObject.Find("UI_Manager").GetComponent<UI_Manager>().QuitGame,
        _ => null
    };
    if (button != null)
    {
        button();
        // One frame runs so that the click is acted on before the status is read.
        Host.Step();
    }
    else if (keys.TryGetValue(words[0], out KeyCode key))
    {
        Host.Press(key);
        Host.Step();
    }
    else if (words[0] == "move" && words.Length == 4)
    {
        // For example, "move 1 0 0.5" holds right for Math.Round(0.5 / 0.02) = 25 frames and then
        // releases both axes.
        Host.Hold(float.Parse(words[1]), float.Parse(words[2]));
        Host.Run(float.Parse(words[3]));
        Host.Hold(0f, 0f);
    }
    else if (words[0] == "wait" && words.Length == 2)
    {
        Host.Run(float.Parse(words[1]));
    }
    else
    {
        Console.WriteLine(usage);
        continue;
    }
    if (!Application.quitRequested)
    {
        Console.WriteLine(Status());
    }
}

// On the main menu only the title's height is reported. In a game scene the HUD texts, the
// player's position and animator state, the clone counts and the three hidden-at-start objects are
// joined with " | ".
static string Status()
{
    string scene = SceneManager.GetActiveScene().name;
    if (scene == "MainMenu")
    {
        return $"{scene} | title y {GameObject.Find("Title").transform.position.y:0.00}";
    }
    GameObject player = GameObject.Find("Player");
    // Clones are counted by name, so two live Defense_Bat(Clone) objects give "Defense_Bat(Clone)
    // x2".
    IEnumerable<string> counts = Host.Objects.Where(o => o.name.EndsWith("(Clone)")).GroupBy(o => o.name)
        .Select(g => $"{g.Key} x{g.Count()}");
    return string.Join(" | ", scene, Text("Time_Text"), Text("Score_Text"), Text("Health_Text"), Text("Intruder_Text"),
        $"player ({player.transform.position.x:0.00}, {player.transform.position.y:0.00}) {player.GetComponent<Animator>().state}",
        string.Join(", ", counts),
        $"game over image: {Shows(Scenes.gameOverImage)}, restart text: {Shows(Scenes.restartText)}, pause menu: {Shows(Scenes.pauseMenu)}");
}

static string Text(string name)
{
    return GameObject.Find(name).GetComponent<Text>().text;
}

static string Shows(GameObject gameObject)
{
    return gameObject.activeInHierarchy ? "shows" : "hidden";
}
