// Stand-in for Unity's player loop internals (UnityEngine): object registry, build frames, Awake/OnEnable/OnDisable/OnDestroy, Destroy queue.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private sealed class BuildFrame
        {
            public bool template;
            public readonly List<Component> components = new List<Component>();
        }

        private static long serialCounter;
        private static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        private static readonly List<BuildFrame> frames = new List<BuildFrame>();
        private static readonly List<Object> destroyQueue = new List<Object>();

        internal static bool InTemplateBuild
        {
            get { return frames.Count > 0 && frames[frames.Count - 1].template; }
        }

        internal static void Register(GameObject go)
        {
            go.serial = ++serialCounter;
            if (InTemplateBuild)
            {
                go.isTemplate = true;
            }
            else
            {
                roots.Add(go);
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (go.isTemplate || go.destroyed || roots.Contains(go))
            {
                return;
            }
            int i = roots.Count;
            while (i > 0 && roots[i - 1].serial > go.serial)
            {
                i--;
            }
            roots.Insert(i, go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (root.destroyed)
                {
                    continue;
                }
                foreach (GameObject go in Subtree(root))
                {
                    yield return go;
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root.transformField, list);
            return list;
        }

        private static void AddSubtree(Transform t, List<GameObject> list)
        {
            if (t.owner.destroyed)
            {
                return;
            }
            list.Add(t.owner);
            foreach (Transform c in t.children.ToArray())
            {
                AddSubtree(c, list);
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(go.transformField, type, list);
            return list;
        }

        private static void CollectInChildren(Transform t, Type type, List<Component> list)
        {
            GameObject go = t.owner;
            if (go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    list.Add(c);
                }
            }
            foreach (Transform child in t.children)
            {
                CollectInChildren(child, type, list);
            }
        }

        // ---- build frames ----

        internal static void BeginBuild(bool template)
        {
            BuildFrame f = new BuildFrame();
            f.template = template || InTemplateBuild;
            frames.Add(f);
        }

        internal static void EndBuild()
        {
            BuildFrame f = frames[frames.Count - 1];
            frames.RemoveAt(frames.Count - 1);
            if (f.template)
            {
                return;
            }
            if (frames.Count > 0)
            {
                frames[frames.Count - 1].components.AddRange(f.components);
                return;
            }
            foreach (Component c in f.components)
            {
                c.pendingBuild = false;
            }
            List<Component> list = new List<Component>(f.components);
            list.Sort((a, b) => a.serial.CompareTo(b.serial));
            foreach (Component c in list)
            {
                Sync(c);
            }
        }

        // ---- components ----

        internal static RectTransform EnsureRectTransform(GameObject go)
        {
            RectTransform existing = go.transformField as RectTransform;
            if (existing != null)
            {
                return existing;
            }
            Transform old = go.transformField;
            RectTransform rt = new RectTransform();
            rt.Attach(go);
            rt.serial = old.serial;
            rt.CopyPlacementFrom(old);
            rt.parentField = old.parentField;
            if (old.parentField != null)
            {
                int i = old.parentField.children.IndexOf(old);
                old.parentField.children[i] = rt;
            }
            foreach (Transform c in old.children)
            {
                c.parentField = rt;
                rt.children.Add(c);
            }
            old.children.Clear();
            old.parentField = null;
            int ci = go.components.IndexOf(old);
            go.components[ci] = rt;
            go.transformField = rt;
            return rt;
        }

        internal static void AddComponent(GameObject go, Component c)
        {
            Type type = c.GetType();
            // Any UIBehaviour switches the object to a RectTransform here; Unity does so only when
            // a RequireComponent asks for it, so an EventSystem there keeps a plain Transform.
            if (typeof(UIBehaviour).IsAssignableFrom(type))
            {
                EnsureRectTransform(go);
            }
            foreach (RequireComponent req in (RequireComponent[])type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type of each RequireComponent is honored here; Unity also adds
                // the types given in its second and third slots.
                Type t = req.m_Type0;
                if (t == typeof(RectTransform))
                {
                    EnsureRectTransform(go);
                }
                else if (!t.IsAbstract && go.GetComponent(t) == null)
                {
                    go.AddComponent(t);
                }
            }
            Attach(go, c);
            if (!c.pendingBuild)
            {
                Sync(c);
            }
        }

        // Adds without RequireComponent handling (Instantiate's copies) and without lifecycle calls yet.
        internal static void Attach(GameObject go, Component c)
        {
            c.Attach(go);
            c.serial = ++serialCounter;
            go.components.Add(c);
            if (go.isTemplate)
            {
                return;
            }
            components.Add(c);
            if (frames.Count > 0 && !InTemplateBuild)
            {
                c.pendingBuild = true;
                frames[frames.Count - 1].components.Add(c);
            }
        }

        internal static void Sync(Component c)
        {
            if (c.destroyed || c.pendingBuild || c is Transform || c.owner == null || c.owner.isTemplate)
            {
                return;
            }
            GameObject go = c.owner;
            if (!c.awoken && go.activeInHierarchy)
            {
                c.awoken = true;
                Messages.CallLifecycle(c, "Awake");
                if (c.destroyed)
                {
                    return;
                }
            }
            bool en = c.awoken && go.activeInHierarchy && c.IsEnabledForLifecycle;
            if (en && !c.enableCalled)
            {
                c.enableCalled = true;
                Messages.CallLifecycle(c, "OnEnable");
            }
            else if (!en && c.enableCalled)
            {
                c.enableCalled = false;
                Messages.CallLifecycle(c, "OnDisable");
            }
        }

        internal static void SyncHierarchy(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                if (!go.activeInHierarchy)
                {
                    Coroutines.StopAllOn(go);
                }
                foreach (Component c in go.components.ToArray())
                {
                    Sync(c);
                }
            }
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            destroyQueue.Add(obj);
        }

        // Destroys run at the frame's end; those an OnDestroy asks for go in the same pass.
        internal static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                Object target = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyImmediate(target);
            }
        }

        internal static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (!ReferenceEquals(go, null))
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (!ReferenceEquals(c, null))
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the game object instead.");
                    return;
                }
                if (c.enableCalled)
                {
                    c.enableCalled = false;
                    Messages.CallLifecycle(c, "OnDisable");
                }
                if (c.awoken)
                {
                    Messages.CallLifecycle(c, "OnDestroy");
                }
                c.destroyed = true;
                Coroutines.StopAllOf(c);
                if (c.owner != null)
                {
                    c.owner.components.Remove(c);
                }
                return;
            }
            obj.destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            List<GameObject> all = Subtree(go);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.enableCalled && !c.destroyed)
                    {
                        c.enableCalled = false;
                        Messages.CallLifecycle(c, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.awoken && !c.destroyed)
                    {
                        Coroutines.StopAllOf(c);
                        Messages.CallLifecycle(c, "OnDestroy");
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    Coroutines.StopAllOf(c);
                }
                g.destroyed = true;
            }
            Transform t = go.transformField;
            if (t.parentField != null)
            {
                t.parentField.children.Remove(t);
            }
            roots.Remove(go);
        }

        internal static void Compact()
        {
            components.RemoveAll(c => c.destroyed);
        }

        internal static void ResetAll()
        {
            frames.Clear();
            for (int pass = 0; pass < 3 && roots.Count > 0; pass++)
            {
                foreach (GameObject root in roots.ToArray())
                {
                    DestroyGameObject(root);
                }
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
                if (c.owner != null)
                {
                    c.owner.destroyed = true;
                }
            }
            roots.Clear();
            components.Clear();
            frames.Clear();
            destroyQueue.Clear();
        }

        internal static void UnloadScene()
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.dontDestroyOnLoad)
                {
                    DestroyGameObject(root);
                }
            }
        }
    }
}
