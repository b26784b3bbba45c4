// Stand-in for the Unity engine, not Unity itself: the few calls with which a host plays the
// engine's part - runs a frame, presses a key, makes prefabs and Resources, selects an object and
// quits.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        internal static HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        internal static List<GameObject> s_toDestroy = new List<GameObject>();
        internal static Dictionary<string, Object> s_resources = new Dictionary<string, Object>();

        static HashSet<KeyCode> s_keysPressed = new HashSet<KeyCode>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> s_touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static GameObject s_selected;

        // Down on the next frame.
        public static void PressKey(KeyCode key)
        {
            s_keysPressed.Add(key);
        }

        // Takes a built object out of the scene: no messages, not found, no collisions.
        public static void MakePrefab(GameObject go)
        {
            foreach (GameObject g in go.Hierarchy().ToList())
            {
                g.m_prefab = true;
                GameObject.s_scene.Remove(g);
            }
            go.m_activeSelf = true;
        }

        public static void AddResource(string path, Object asset)
        {
            s_resources[path] = asset;
        }

        // The object selected in the editor, whose gizmos are drawn.
        public static void Select(GameObject go)
        {
            s_selected = go;
        }

        internal static List<T> Active<T>()
        {
            return GameObject.s_scene.Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.OfType<T>()).ToList();
        }

        public static void RunFrame()
        {
            s_keysDown = s_keysPressed;
            s_keysPressed = new HashSet<KeyCode>();

            // FixedUpdate runs exactly once per frame here, before the physics step, whereas Unity
            // runs it zero or more times per frame on its own fixed timestep.
            SendToAll("FixedUpdate");
            StepPhysics();
            SendToAll("Update");
            Active<MonoBehaviour>().ForEach(b => b.StepCoroutines());
            Active<AudioSource>().ForEach(a => a.Advance(FrameTime));
            if (s_selected != null && s_selected.activeInHierarchy)
            {
                s_selected.m_components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send("OnDrawGizmosSelected"));
            }

            s_toDestroy.ForEach(go => go.DestroyNow());
            s_toDestroy.Clear();
            // Time.time always advances by the fixed 0.02 seconds per frame here, unlike Unity,
            // where it follows the real time elapsed.
            Time.time += FrameTime;
        }

        // OnApplicationQuit, then the scene emptied.
        public static void Quit()
        {
            Active<MonoBehaviour>().ForEach(b => b.Send("OnApplicationQuit"));
            GameObject.s_scene.Where(g => g.transform.parent == null).ToList().ForEach(g => g.DestroyNow());
            s_toDestroy.Clear();
            s_touching.Clear();
            s_keysPressed.Clear();
            s_keysDown.Clear();
            s_selected = null;
            Time.time = 0;
        }

        // Start before the first update of each behaviour.
        static void SendToAll(string message)
        {
            foreach (MonoBehaviour b in Active<MonoBehaviour>())
            {
                if (b != null && b.gameObject.activeInHierarchy)
                {
                    if (!b.m_started)
                    {
                        b.m_started = true;
                        b.Send("Start");
                    }
                    b.Send(message);
                }
            }
        }

        // Enter when a pair starts to overlap, Stay on the steps after, Exit once apart.
        static void StepPhysics()
        {
            List<BoxCollider2D> all = Active<BoxCollider2D>();
            HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (all[i].Overlaps(all[j]))
                    {
                        // Any overlapping pair counts here, unlike Unity, which sends trigger
                        // messages only when at least one collider is a trigger and a Rigidbody2D
                        // is involved.
                        touching.Add((all[i], all[j]));
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching)
            {
                Touch(a, b, s_touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in s_touching.Where(p => !touching.Contains(p)).ToList())
            {
                Touch(a, b, "OnTriggerExit2D");
            }
            s_touching = touching;
        }

        static void Touch(BoxCollider2D a, BoxCollider2D b, string message)
        {
            foreach ((BoxCollider2D self, BoxCollider2D other) in new[] { (a, b), (b, a) })
            {
                if (self != null && self.gameObject.activeInHierarchy)
                {
                    self.gameObject.m_components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send(message, other));
                }
            }
        }
    }
}
