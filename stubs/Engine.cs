// Stand-in for the game engine's player loop and scene loading, with the small host side that the start and the
// tests drive: register a scene builder, load a scene, run a frame or some seconds, press a key, show the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static bool building;
        internal static string nextScene;
        // Set by Application.Quit.
        public static bool quit;
        // True from a scene load until the next frame, which runs the new scene's Start before a button can be pressed.
        public static bool justLoaded;
        // Tests set it so that what a script throws fails them instead of being logged.
        public static bool rethrow;

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Every object goes, the scene's builder runs, then Awake for the scripts on active objects.
        public static void LoadScene(string name)
        {
            foreach (var go in objects.ToList())
                Destroy(go);
            destroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            contacts.Clear();
            nextScene = null;
            Debug.Log("Scene loaded: " + name);
            building = true;
            scenes[name]();
            building = false;
            justLoaded = true;
            foreach (var go in objects.ToList())
                Wake(go, false);
        }

        public static void Frame()
        {
            justLoaded = false;
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Triggers();
            var scripts = Active<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var b in scripts.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in scripts.Where(b => b.started && Live(b)))
                b.Call("Update");
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (!i.target.destroyed)
                    i.target.Call(i.method);
            }
            foreach (var c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (c.frame <= Time.frameCount && c.time <= Time.time && !c.Step())
                    coroutines.Remove(c);
            }
            foreach (var d in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(d);
                Destroy(d.obj);
            }
            if (nextScene != null)
                LoadScene(nextScene);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++)
                Frame();
        }

        // The key is down for the next frame, which runs.
        public static void Press(KeyCode key)
        {
            Input.down.Add(key);
            Frame();
            Input.down.Clear();
        }

        // The active objects, indented under their parents, with each Text's text and each Image's fill.
        public static string Show()
        {
            var s = new StringBuilder();
            foreach (var go in objects.Where(o => o.transform.parent == null))
                Show(go.transform, "", s);
            return s.ToString();
        }

        static void Show(Transform t, string indent, StringBuilder s)
        {
            if (!t.gameObject.activeSelf)
                return;
            s.Append(indent + t.gameObject.name);
            if (t.GetComponent<Text>() is Text text)
                s.Append(": \"" + text.text + "\"");
            if (t.GetComponent<Image>() is Image image)
                s.Append($" [fill {image.fillAmount:0.00}]");
            if (t is RectTransform && t.localPosition != Vector3.zero)
                s.Append(" at " + t.localPosition);
            s.AppendLine();
            foreach (var child in t.children)
                Show(child, indent + "  ", s);
        }

        internal static IEnumerable<T> Active<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        // Awake, once, for the scripts of an object (and its children) that are now active; not while a scene builds.
        internal static void Wake(GameObject go, bool children = true)
        {
            if (building || !go.activeInHierarchy)
                return;
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                b.Call("Awake");
            }
            if (children)
                foreach (var child in go.transform.children.ToList())
                    Wake(child.gameObject);
        }

        // Boxes on active objects, at least one a trigger, that began to overlap: OnTriggerEnter on both sides.
        static void Triggers()
        {
            var boxes = Active<BoxCollider>().ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].gameObject != boxes[j].gameObject && boxes[i].Overlaps(boxes[j]))
                        now.Add((boxes[i], boxes[j]));
            var began = now.Where(c => !contacts.Contains(c)).ToList();
            contacts = now;
            foreach (var (a, b) in began)
            {
                foreach (var s in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                    s.Call("OnTriggerEnter", b);
                foreach (var s in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                    s.Call("OnTriggerEnter", a);
            }
        }

        static void Destroy(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is Component c)
                c.gameObject.components.Remove(c);
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                    Destroy(child.gameObject);
                go.transform.parent = null;
                objects.Remove(go);
                foreach (var component in go.components)
                    component.destroyed = true;
            }
            obj.destroyed = true;
        }

        // What a script throws is logged, as the engine does, and the frame goes on.
        internal static void Guard(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e) when (!rethrow)
            {
                Debug.Log((e is TargetInvocationException ? e.InnerException : e).ToString());
            }
        }
    }
}
