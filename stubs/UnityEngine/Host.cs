// Stand-in for the Unity engine, not Unity's code: the part of Unity's player that hosts the
// scripts. The host (example/) registers scenes and assets here, then drives frames, taps, keys,
// focus, pause and quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Game time of one frame, which runs one FixedUpdate and one Update.
        /// </summary>
        public const float FrameTime = 0.02f;

        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<GameObject> Doomed = new List<GameObject>();
        internal static readonly List<Routine> Routines = new List<Routine>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object[]> Assets = new Dictionary<string, Object[]>();
        internal static readonly HashSet<KeyCode> Released = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releasing = new HashSet<KeyCode>();
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
        internal static string ActiveScene, PendingScene;
        static double time;
        static int frame;

        internal class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public double Due;
            public int Frame;
        }

        public static void AddScene(string name, Action build)
        {
            Scenes[name] = build;
        }

        /// <summary>
        /// What Resources.Load finds at this path; a GameObject given here is a prefab, not part
        /// of any scene.
        /// </summary>
        public static void AddAsset(string path, params Object[] assets)
        {
            Objects.RemoveAll(o => assets.Contains(o));
            Assets[path] = assets;
        }

        /// <summary>
        /// Ends every object, as at a new launch, and loads the first scene.
        /// </summary>
        public static void Start(string scene)
        {
            Objects.ToList().ForEach(Remove);
            Routines.Clear();
            Doomed.Clear();
            releasing.Clear();
            touching.Clear();
            PendingScene = null;
            time = frame = 0;
            Load(scene);
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>
        /// Every frame runs exactly one FixedUpdate and one Update, whereas Unity's player runs
        /// FixedUpdate zero or more times a frame on its own fixed step.
        /// </summary>
        public static void Frame()
        {
            frame++;
            time += FrameTime;
            Released.Clear();
            Released.UnionWith(releasing);
            releasing.Clear();
            Objects.Where(o => o.activeInHierarchy).ToList().ForEach(Awake);
            foreach (MonoBehaviour behaviour in Behaviours(Objects).Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Broadcast("FixedUpdate");
            Collide();
            Broadcast("Update");
            foreach (Routine routine in Routines.Where(r => r.Frame < frame && r.Due <= time + 1e-6).ToList())
            {
                if (Routines.Remove(routine))
                {
                    Step(routine);
                }
            }
            Doomed.ForEach(Remove);
            Doomed.Clear();
            if (PendingScene != null)
            {
                string scene = PendingScene;
                PendingScene = null;
                Load(scene);
            }
        }

        /// <summary>
        /// Unity sends these only to objects with a collider under the pointer, while here any
        /// active target gets both, back to back with no frame between.
        /// </summary>
        public static void Tap(GameObject target)
        {
            Message(target, "OnMouseDown");
            Message(target, "OnMouseUp");
        }

        public static void ReleaseKey(KeyCode key)
        {
            releasing.Add(key);
        }

        public static void Focus()
        {
            Broadcast("OnApplicationFocus", true);
        }

        public static void Pause()
        {
            Broadcast("OnApplicationPause", true);
        }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            Objects.ToList().ForEach(Remove);
        }

        internal static void Step(Routine routine)
        {
            try
            {
                if (!routine.Body.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return;
            }
            // A yielded IEnumerator or Coroutine only waits one frame here, whereas Unity waits
            // until that nested routine has finished.
            routine.Due = time + ((routine.Body.Current as WaitForSeconds)?.seconds ?? 0);
            routine.Frame = frame;
            Routines.Add(routine);
        }

        /// <summary>
        /// Calls the named method, with or without the arguments as it is written; null when the
        /// target has no such method.
        /// </summary>
        internal static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            return method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
        }

        internal static void Awake(GameObject created)
        {
            foreach (MonoBehaviour behaviour in Behaviours(new[] { created }).Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        static void Load(string scene)
        {
            Objects.Where(o => !o.kept).ToList().ForEach(Remove);
            ActiveScene = scene;
            int first = Objects.Count;
            Scenes[scene]();
            Objects.Skip(first).ToList().ForEach(Awake);
            Console.WriteLine("scene: " + scene);
        }

        static void Remove(GameObject gone)
        {
            gone.destroyed = true;
            gone.components.ForEach(c => c.destroyed = true);
            Objects.Remove(gone);
            Routines.RemoveAll(r => r.Owner.gameObject == gone);
        }

        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects)
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>
        /// Calls the message on every active behaviour that has it.
        /// </summary>
        static void Broadcast(string message, params object[] args)
        {
            Behaviours(Objects).ForEach(b => Send(b, message, args));
        }

        static void Message(GameObject target, string message, params object[] args)
        {
            Behaviours(new[] { target }).ForEach(b => Send(b, message, args));
        }

        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (!behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            try
            {
                Call(behaviour, message, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        /// <summary>
        /// Two boxes that begin to overlap each get OnCollisionEnter2D with the other.
        /// </summary>
        static void Collide()
        {
            List<BoxCollider2D> boxes = Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();
            HashSet<(GameObject, GameObject)> overlapping = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    GameObject a = boxes[i].gameObject, b = boxes[j].gameObject;
                    // Boxes are centred on the position and ignore scale, rotation and offset, and
                    // no Rigidbody2D is needed, unlike Unity, which needs one on a side and also
                    // sends OnCollisionExit2D.
                    if (Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < boxes[i].size.x + boxes[j].size.x && Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < boxes[i].size.y + boxes[j].size.y)
                    {
                        overlapping.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Message(a, "OnCollisionEnter2D", new Collision2D { gameObject = b });
                            Message(b, "OnCollisionEnter2D", new Collision2D { gameObject = a });
                        }
                    }
                }
            }
            touching = overlapping;
        }
    }
}
