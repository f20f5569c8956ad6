// Stand-in for the Unity player's part (not Unity's code): the scenes by name, the loaded scene's objects,
// the input the host feeds in, and a step that runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Scene builders by name: each makes the scene's objects and sets their fields.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string Scene { get; private set; }
        public static bool Quit;
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static int TouchCount;
        public static Vector3 Acceleration;
        /// <summary>Runs each frame after the coroutines with the frame's scaled time (the tween library's hook).</summary>
        public static event Action<float> Tick;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static string Pending;
        /// <summary>The keys down in the frame before, so a key counts as pressed in its first frame only.</summary>
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float due;
            public int frame;
        }

        /// <summary>Replaces the scene's objects with the builder's; Awake runs once every field is set.</summary>
        public static void Load(string name)
        {
            Pending = null;
            Objects.Clear();
            routines.Clear();
            Scene = name;
            Scenes[name]();
            foreach (GameObject root in Objects.Where(o => o.transform.parent == null).ToList())
                Wake(root);
        }

        /// <summary>Takes a builder's object and its children out of the scene, as a prefab asset.</summary>
        public static GameObject Prefab(GameObject root)
        {
            Remove(root);
            return root;
        }

        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour script in Live().Where(s => !s.started))
            {
                Awake(script);
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in Live().Where(s => s.started)) Call(script, "Update");
            foreach (MonoBehaviour script in Live().Where(s => s.started)) Call(script, "LateUpdate");
            foreach (Routine routine in routines.ToList())
            {
                if (!Objects.Contains(routine.owner.gameObject)) routines.Remove(routine);
                else if (routines.Contains(routine) && routine.frame < frame && routine.due <= Time.time) Advance(routine);
            }
            Tick?.Invoke(Time.deltaTime);
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                body.transform.position += body.velocity * Time.deltaTime;
            Held.Clear();
            Held.UnionWith(Keys);
            if (Pending != null) Load(Pending);
        }

        static List<MonoBehaviour> Live() => Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled).ToList();

        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToList()) Awake(script);
            for (int i = 0; i < gameObject.transform.childCount; i++) Wake(gameObject.transform.GetChild(i).gameObject);
        }

        static void Awake(MonoBehaviour script)
        {
            if (script.awoken) return;
            script.awoken = true;
            Call(script, "Awake");
        }

        internal static void Remove(GameObject gameObject)
        {
            Objects.Remove(gameObject);
            for (int i = 0; i < gameObject.transform.childCount; i++) Remove(gameObject.transform.GetChild(i).gameObject);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        internal static void Stop(IEnumerator body) => routines.RemoveAll(r => r.body == body);

        static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.due = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        /// <summary>Calls a script's method by name, public or not, where the script has one.</summary>
        internal static void Call(MonoBehaviour script, string method, params object[] args)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : args, null);
        }
    }
}
