// A stand-in for the Unity engine: time, input, logging, layers, rendering state, animators, grids and UI text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates part of the Unity API, reading time, layers and scene state from a Host class.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime
        {
            // Read-only and taken from the host's frame time, while Unity's fixedDeltaTime is
            // settable.
            get { return Host.frameTime; }
        }
    }

    public enum KeyCode
    {
        Space,
        Escape,
        R,
        Alpha1,
        Alpha2,
        Alpha3
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static float horizontal;
        internal static float vertical;

        // True during the one frame after the host pressed the key
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            // An unknown axis gives 0 here, while Unity throws an ArgumentException.
            return axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0f;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Draws nothing here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            // Only sets a flag, while Unity closes the player.
            quitRequested = true;
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            return Host.layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    public class Material
    {
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public int sortingOrder;
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
    }

    // Records what the scripts ask of it
    public class Animator : Component
    {
        public string state;
        public string trigger;

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void SetTrigger(string name)
        {
            trigger = name;
        }

        public static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }
    }

    // A rectangular grid: a cell's world position is its lower left corner
    public class GridLayout : Component
    {
        public Vector3 cellSize = new Vector3(1f, 1f, 0f);

        public Vector3Int WorldToCell(Vector3 position)
        {
            return new Vector3Int(Mathf.FloorToInt(position.x / cellSize.x), Mathf.FloorToInt(position.y / cellSize.y), 0);
        }

        public Vector3 CellToWorld(Vector3Int cell)
        {
            return new Vector3(cell.x * cellSize.x, cell.y * cellSize.y, 0f);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.sceneName };
        }
    }
}
