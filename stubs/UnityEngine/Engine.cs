// Stand-in for the Unity engine's player loop, run by the host: scenes registered in build order,
// one frame at a time with the time step the host gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float wait, until;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> toDestroy = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static List<Action> answers = new List<Action>();
        internal static bool loading;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static float fixedTime;

        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

        // A clean engine: no objects, scenes, stored prefs or input.
        public static void Reset()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) Kill(o);
            toDestroy.Clear(); routines.Clear(); scenes.Clear(); loads.Clear(); answers.Clear(); touching.Clear();
            SceneManager.Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1; Time.realtimeSinceStartup = fixedTime = 0;
            Input.touches = new Touch[0]; Input.keysDown.Clear();
            Input.deviceOrientation = DeviceOrientation.Unknown; Input.gyro.enabled = false;
            Screen.autorotateToLandscapeLeft = Screen.autorotateToLandscapeRight = true;
            Application.internetReachability = NetworkReachability.NotReachable;
            AudioListener.volume = 1;
            Debug.unityLogger.logEnabled = true;
            CloudOnce.Cloud.Clear();
        }

        public static void Frame(float deltaTime)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            foreach (Behaviour b in Behaviours())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; b.Send("Start"); }
            fixedTime += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            while (Time.timeScale > 0 && fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics();
            }
            Time.deltaTime = frameDelta;
            // No LateUpdate is ever sent, unlike Unity, which calls it each frame after Update and
            // the coroutines. OnGUI goes out once a frame, where Unity calls it once for each GUI
            // event.
            Send("Update");
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r) || (r.wait -= Time.deltaTime) > 0 || Time.realtimeSinceStartup < r.until) continue;
                routines.Remove(r);
                Step(r);
            }
            Send("OnGUI");
            List<Action> answered = answers.ToList();
            answers.Clear();
            answered.ForEach(answer => answer());
            foreach (GameObject o in toDestroy.ToList()) Kill(o);
            toDestroy.Clear();
            foreach (AsyncOperation load in loads.Where(l => l.allowSceneActivation).ToList())
            {
                loads.Remove(load);
                SceneManager.Load(load.buildIndex);
                load.isDone = true;
            }
            Input.keysDown.Clear();
        }

        // The device's app gaining or losing focus.
        public static void Focus(bool focus) { Send(Behaviours(), "OnApplicationFocus", focus); }

        // Runs a coroutine to its next yield and keeps it while it has more.
        internal static void Step(Routine r)
        {
            if (!r.routine.MoveNext()) return;
            r.wait = r.routine.Current is WaitForSeconds w ? w.seconds : 0;
            r.until = r.routine.Current is WaitForSecondsRealtime rt ? Time.realtimeSinceStartup + rt.seconds : 0;
            routines.Add(r);
        }

        internal static IEnumerable<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();
        }

        // The behaviours that are active and enabled now.
        internal static IEnumerable<T> Enabled<T>(IEnumerable<T> behaviours) where T : Behaviour
        {
            return behaviours.Where(b => b.isActiveAndEnabled).ToList();
        }

        static IEnumerable<Behaviour> Behaviours() { return Enabled(Live<Behaviour>()); }

        // Each behaviour is checked again when its turn comes, as an earlier one may switch it off.
        static void Send(IEnumerable<Behaviour> behaviours, string message, params object[] args)
        {
            foreach (Behaviour b in behaviours) if (b.isActiveAndEnabled) b.Send(message, args);
        }

        static void Send(string message) { Send(Behaviours(), message); }

        // Each collider is a circle in x and y; overlapping pairs get OnTriggerEnter2D once, then
        // OnTriggerStay2D every step.
        static void Physics()
        {
            List<Collider2D> colliders = Enabled(Live<Collider2D>()).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j].transform.position, colliders[j].radius)) now.Add((colliders[i], colliders[j]));
            foreach ((Collider2D a, Collider2D b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(Enabled(a.gameObject.components.OfType<Behaviour>()), message, b);
                Send(Enabled(b.gameObject.components.OfType<Behaviour>()), message, a);
            }
            // Pairs that stop overlapping are dropped without any OnTriggerExit2D, unlike Unity,
            // which sends it to both colliders.
            touching = now;
        }

        internal static void Kill(GameObject go)
        {
            foreach (GameObject o in go.Subtree())
            {
                // Only OnDisable is sent, unlike Unity, which also calls OnDestroy on destroyed
                // behaviours that were once active.
                foreach (Behaviour b in o.components.OfType<Behaviour>().Where(b => b.live)) { b.live = false; b.Send("OnDisable"); }
                foreach (Component c in o.components) c.destroyed = true;
                o.destroyed = true;
                objects.Remove(o);
                routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, o));
            }
            go.transform.Attach(null);
        }
    }
}
