// Plays the scenes that example/ builds through the stand-in's frame loop, one test at a time.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time because this class keeps static state and every test drives the same
/// shared Host, scene and Time.timeScale.
/// </summary>
static class Game
{
    private static GameObject spawnManager;

    static Game()
    {
        Scenes.Register();
    }

    public static GameObject Player
    {
        get { return GameObject.Find("Player"); }
    }

    public static UI_Manager UI
    {
        get { return GameObject.Find("UI_Manager").GetComponent<UI_Manager>(); }
    }

    // Loads a scene and plays its first frame; without spawns, the spawn manager is switched off after its Start
    public static void Load(int buildIndex, bool spawns = true)
    {
        // A previous test may have ended paused with time stopped.
        Time.timeScale = 1f;
        // Releases any axes still held from the previous test.
        Host.Hold(0f, 0f);
        Host.Load(buildIndex);
        // Found before the first Step, while still active; scenes without a spawn manager leave
        // this null.
        spawnManager = GameObject.Find("Enemy_Spawn_Manager");
        Host.Step();
        // Switched off only after Start has run, so its fields are set but no enemies spawn on
        // their own.
        spawnManager?.SetActive(spawns);
    }

    public static void Press(KeyCode key)
    {
        Host.Press(key);
        Host.Step();
    }

    public static void Move(float horizontal, float vertical, float seconds)
    {
        Host.Hold(horizontal, vertical);
        Host.Run(seconds);
        Host.Hold(0f, 0f);
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    public static int Count(string name)
    {
        return Host.Objects.Count(o => o.name == name);
    }

    public static string State(GameObject gameObject)
    {
        return gameObject.GetComponent<Animator>().state;
    }

    public static Vector3 SpawnPoint(int index)
    {
        // Reads the private "positions" array; index must lie inside it.
        return ((Vector3[])Field(spawnManager.GetComponent<Enemy_Spawn_Manager>(), "positions"))[index];
    }

    // An enemy made from the spawn manager's own prefab, e.g. "_enemyRaider"
    public static GameObject Spawn(string prefab, Vector3 position)
    {
        GameObject original = (GameObject)Field(spawnManager.GetComponent<Enemy_Spawn_Manager>(), prefab);
        return Object.Instantiate(original, position, Quaternion.identity);
    }

    // A point of the lane that runs through spawn point 3 and the player's start
    public static Vector3 Lane3(float x)
    {
        // For example, x = -1 gives (-1, -0.25, 0).
        return new Vector3(x, 0.5f * x + 0.25f, 0f);
    }

    private static object Field(object target, string name)
    {
        // GetField returns null for an unknown name, so a mistyped field fails here.
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
