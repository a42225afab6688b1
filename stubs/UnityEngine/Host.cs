// A stand-in for the Unity engine: the player loop that the host program drives
// (scenes by build index, frames of 0.02 s, messages, coroutines, prefabs and input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float frameTime = 0.02f;
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static int pendingScene = -1;
        internal static string sceneName;

        private static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static double time;
        private static int frameCount;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
            public int frame;
        }

        public static IEnumerable<GameObject> Objects
        {
            get { return objects; }
        }

        public static void AddScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = (name, build);
        }

        // Destroys every object of the scene, builds the new one and awakes it
        public static void Load(int buildIndex)
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.isDestroyed = true;
            }
            objects.Clear();
            destroyed.Clear();
            routines.Clear();
            Physics2D.touching.Clear();
            pendingScene = -1;
            sceneName = scenes[buildIndex].name;
            scenes[buildIndex].build();
            Awake(objects.ToArray());
        }

        // Takes a built object and its children out of the scene, to be instantiated later
        public static GameObject Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
            {
                Prefab(child.gameObject);
            }
            return prefab;
        }

        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        public static void Hold(float horizontal, float vertical)
        {
            Input.horizontal = horizontal;
            Input.vertical = vertical;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frameTime); i++)
            {
                Step();
            }
        }

        public static void Step()
        {
            frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            Time.time = (float)time;
            Input.down = new HashSet<KeyCode>(Input.pressed);
            Input.pressed.Clear();

            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run exactly once per frame here, unlike Unity,
                // where a frame may contain zero or several fixed steps.
                Each("FixedUpdate");
                Physics2D.Step();
            }
            Each("Update");
            RunCoroutines();
            Each("LateUpdate");

            foreach (GameObject gameObject in destroyed.ToArray())
            {
                DestroyNow(gameObject);
            }
            destroyed.Clear();
            if (pendingScene >= 0)
            {
                Load(pendingScene);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
            {
                routines.Add(routine);
            }
        }

        // Sends a message to every MonoBehaviour of an active object
        internal static void Send(GameObject gameObject, string message, object argument)
        {
            if (gameObject.isDestroyed || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Call(behaviour, message, argument);
                }
            }
        }

        internal static GameObject Copy(GameObject original, Vector3 position)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>();
            List<GameObject> made = new List<GameObject>();
            GameObject copy = CopyTree(original, null, copies, made);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;

            // Fields that point into the original's hierarchy point into the copy's
            foreach (object value in copies.Values)
            {
                if (!(value is Component component) || component is Transform)
                {
                    continue;
                }
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object fieldValue = field.GetValue(component);
                        if (fieldValue is Material material)
                        {
                            field.SetValue(component, new Material(material));
                        }
                        else if (fieldValue != null && copies.TryGetValue(fieldValue, out object inCopy))
                        {
                            field.SetValue(component, inCopy);
                        }
                    }
                }
            }
            Awake(made.ToArray());
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> copies, List<GameObject> made)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            made.Add(copy);
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    // MemberwiseClone makes a shallow copy, so an array or list field of the copy
                    // is the same object as in the original, unlike Unity's Instantiate, which
                    // copies serialized arrays and lists.
                    Component componentCopy = (Component)component.CopyFields();
                    copy.components.Add(componentCopy);
                    copies[component] = componentCopy;
                }
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, copies, made);
            }
            return copy;
        }

        private static void Awake(GameObject[] gameObjects)
        {
            foreach (GameObject gameObject in gameObjects)
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && !behaviour.awoken && gameObject.activeInHierarchy)
                    {
                        behaviour.awoken = true;
                        Call(behaviour, "Awake");
                    }
                }
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects)
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (Component component in gameObject.components)
                    {
                        if (component is MonoBehaviour behaviour)
                        {
                            behaviours.Add(behaviour);
                        }
                    }
                }
            }
            return behaviours;
        }

        private static void Each(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.gameObject.isDestroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, message);
                }
            }
        }

        private static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, message)] = method;
            }
            if (method != null)
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : arguments, null);
            }
        }

        private static void RunCoroutines()
        {
            foreach (Routine routine in routines.ToArray())
            {
                // Unity stops the coroutines of a destroyed or deactivated object
                if (routine.owner.gameObject.isDestroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                    continue;
                }
                if (routine.frame == frameCount)
                {
                    continue;
                }
                routine.wait -= Time.deltaTime;
                if (routine.wait <= 0.0001f && !Advance(routine))
                {
                    routines.Remove(routine);
                }
            }
        }

        private static bool Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                return false;
            }
            // Any yielded value other than WaitForSeconds resumes on the next frame here, unlike
            // Unity, where for example WaitForFixedUpdate or a yielded IEnumerator is waited for.
            routine.wait = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f;
            routine.frame = frameCount;
            return true;
        }

        /// <summary>
        /// Objects destroyed here get no OnDestroy message, unlike Unity, which sends one.
        /// </summary>
        private static void DestroyNow(GameObject gameObject)
        {
            gameObject.isDestroyed = true;
            objects.Remove(gameObject);
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
        }
    }
}
