// Stand-in for the Unity engine (see README): the player loop. The host (the start or a test)
// builds a scene, sets the input state and calls Frame() once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Frame adds exactly this step to GameTime, so frames never vary in length, while
        /// Unity's frame time follows the real clock.
        /// </summary>
        public const float DeltaTime = 0.02f;

        // What the host sets before a frame.
        public static Vector3 MousePosition;
        public static bool MouseButton;
        public static bool AnyKey;
        public static Vector2 ScrollDelta;
        public static string PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "unity3d", "Game");
        public static string Version = "1.0";

        // What the host reads.
        public static bool QuitRequested;
        public static float GameTime;
        /// <summary>
        /// Exceptions thrown by the game's callbacks; each is printed and the frame goes on.
        /// </summary>
        public static List<Exception> Errors = new List<Exception>();

        internal static List<Component> Scripts = new List<Component>();
        internal static List<Camera> Cameras = new List<Camera>();
        private static List<BoxCollider2D> Colliders = new List<BoxCollider2D>();
        private static List<Object> PendingDestroy = new List<Object>();
        private static List<Routine> Routines = new List<Routine>();
        private static Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        private static GameObject Hovered, Pressed;
        private static bool PreviousMouseButton;

        private enum Wait { Frame, Fixed, EndOfFrame }

        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public Wait Kind;
            public float ResumeAt;
            public bool Done;
        }

        /// <summary>
        /// One frame: starts, FixedUpdate and fixed-step coroutines, mouse events, Update and the
        /// other coroutines, end-of-frame coroutines, then the destroys of the frame.
        /// </summary>
        public static void Frame()
        {
            GameTime += DeltaTime;

            RunStarts();
            // FixedUpdate runs exactly once per frame here; Unity runs it zero or more times a
            // frame, once for each fixed step that has passed.
            foreach (Component script in Scripts.ToArray())
            {
                if (Runs(script)) Send(script, "FixedUpdate");
            }
            Resume(Wait.Fixed);

            MouseEvents();

            RunStarts();
            foreach (Component script in Scripts.ToArray())
            {
                if (Runs(script)) Send(script, "Update");
            }
            Resume(Wait.Frame);
            // End-of-frame coroutines resume straight after the frame's other coroutines, unlike
            // Unity, where they resume after the frame is rendered.
            Resume(Wait.EndOfFrame);

            while (PendingDestroy.Count > 0)
            {
                Object[] batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
            Scripts.RemoveAll(c => c.Destroyed);
            Colliders.RemoveAll(c => c.Destroyed);
            Cameras.RemoveAll(c => c.Destroyed);
        }

        private static bool Runs(Component _c) =>
            !_c.Destroyed && _c.Started && ((Behaviour)_c).enabled && _c.gameObject.activeInHierarchy;

        private static void RunStarts()
        {
            foreach (Component script in Scripts.ToArray())
            {
                if (!script.Started && script.Awoken && !script.Destroyed && ((Behaviour)script).enabled && script.gameObject.activeInHierarchy)
                {
                    script.Started = true;
                    Send(script, "Start");
                }
            }
        }

        internal static void Register(Component _c)
        {
            if (_c is MonoBehaviour) Scripts.Add(_c);
            if (_c is BoxCollider2D box) Colliders.Add(box);
            if (_c is Camera cam) Cameras.Add(cam);
        }

        // Finds a lifecycle or mouse method declared by the game's own classes.
        private static MethodInfo Find(Type _type, string _name)
        {
            if (Methods.TryGetValue((_type, _name), out MethodInfo found)) return found;
            for (Type t = _type; t != null && t.Assembly != typeof(Engine).Assembly && found == null; t = t.BaseType)
            {
                found = t.GetMethod(_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            Methods[(_type, _name)] = found;
            return found;
        }

        private static void Send(Component _c, string _name)
        {
            MethodInfo method = Find(_c.GetType(), _name);
            if (method == null) return;
            try
            {
                method.Invoke(_c, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        private static void SendAll(GameObject _go, string _name)
        {
            foreach (Component c in _go.Components.ToArray())
            {
                if (c is MonoBehaviour && c.Awoken && !c.Destroyed) Send(c, _name);
            }
        }

        private static void Report(Exception _e)
        {
            Errors.Add(_e);
            Console.Error.WriteLine(_e);
        }

        // Awake the first time a component is active in the hierarchy, then OnEnable each time.
        internal static void Wake(Component _c)
        {
            if (_c.Destroyed) return;
            if (!_c.Awoken)
            {
                _c.Awoken = true;
                Send(_c, "Awake");
            }
            if (_c is MonoBehaviour script && script.enabled && _c.gameObject.activeInHierarchy) Send(_c, "OnEnable");
        }

        // Wakes every component that has just become active in the hierarchy, parents first.
        private static void Activate(GameObject _go)
        {
            if (!_go.activeInHierarchy) return;
            foreach (Component c in _go.Components.ToArray())
            {
                Wake(c);
                if (!_go.activeInHierarchy) return;
            }
            foreach (Transform child in _go.transform.Children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void HierarchyChanged(GameObject _go, bool _wasActive)
        {
            bool active = _go.activeInHierarchy;
            if (active && !_wasActive) Activate(_go);
            // No OnDisable is sent when an object goes inactive, unlike Unity, which calls it on
            // each enabled script that leaves the active hierarchy.
            if (!active && _wasActive)
            {
                // Deactivating an object ends the coroutines of the scripts under it.
                foreach (Routine r in Routines)
                {
                    if (!r.Owner.gameObject.activeInHierarchy) r.Done = true;
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _body)
        {
            if (!_owner.gameObject.activeInHierarchy)
            {
                Report(new InvalidOperationException("Coroutine couldn't be started because " + _owner.name + " is inactive"));
                return null;
            }
            Routine r = new Routine { Owner = _owner, Body = _body };
            Routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        private static void Step(Routine _r)
        {
            try
            {
                if (!_r.Body.MoveNext())
                {
                    _r.Done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                _r.Done = true;
                return;
            }
            object current = _r.Body.Current;
            // Any other yielded value, a nested Coroutine included, just waits one frame, whereas
            // Unity waits for a yielded coroutine to finish.
            _r.Kind = current is WaitForFixedUpdate ? Wait.Fixed : current is WaitForEndOfFrame ? Wait.EndOfFrame : Wait.Frame;
            _r.ResumeAt = current is WaitForSeconds seconds ? GameTime + seconds.Seconds - 0.0001f : 0f;
        }

        private static void Resume(Wait _kind)
        {
            foreach (Routine r in Routines.ToArray())
            {
                if (r.Done || r.Kind != _kind || r.ResumeAt > GameTime) continue;
                if (r.Owner.Destroyed || !r.Owner.gameObject.activeInHierarchy)
                {
                    r.Done = true;
                    continue;
                }
                Step(r);
            }
            Routines.RemoveAll(r => r.Done);
        }

        // The pointer's object: the enabled BoxCollider2D under it that is nearest to the camera.
        private static void MouseEvents()
        {
            // Only BoxCollider2D is tested, as a box aligned to the axes with rotation ignored,
            // and the smallest centre z wins; Unity raycasts against every collider, 2D or 3D.
            GameObject target = null;
            Camera cam = Camera.main;
            if (cam != null)
            {
                Vector3 point = cam.ScreenToWorldPoint(MousePosition);
                float nearest = float.MaxValue;
                foreach (BoxCollider2D box in Colliders)
                {
                    if (box.Destroyed || !box.enabled || !box.gameObject.activeInHierarchy) continue;
                    Vector3 centre = box.transform.position + (Vector3)box.offset;
                    Vector3 scale = box.transform.lossyScale;
                    if (Math.Abs(point.x - centre.x) <= Math.Abs(box.size.x * scale.x) / 2 &&
                        Math.Abs(point.y - centre.y) <= Math.Abs(box.size.y * scale.y) / 2 && centre.z < nearest)
                    {
                        nearest = centre.z;
                        target = box.gameObject;
                    }
                }
            }

            // Only enter, exit, down and up are sent; Unity also sends OnMouseOver on each hovered
            // frame, OnMouseDrag while the button is held and OnMouseUpAsButton.
            if (!ReferenceEquals(Hovered, target))
            {
                if (Hovered) SendAll(Hovered, "OnMouseExit");
                Hovered = target;
                if (target) SendAll(target, "OnMouseEnter");
            }
            if (MouseButton && !PreviousMouseButton && target)
            {
                Pressed = target;
                SendAll(target, "OnMouseDown");
            }
            if (!MouseButton && PreviousMouseButton && Pressed)
            {
                GameObject released = Pressed;
                Pressed = null;
                SendAll(released, "OnMouseUp");
            }
            PreviousMouseButton = MouseButton;
        }

        internal static void Destroy(Object _obj)
        {
            if (_obj) PendingDestroy.Add(_obj);
        }

        private static void DestroyNow(Object _obj)
        {
            if (_obj.Destroyed) return;
            if (_obj is GameObject go)
            {
                foreach (Transform child in go.transform.Children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.Components.ToArray())
                {
                    DestroyNow(c);
                }
                go.transform.parent?.Children.Remove(go.transform);
            }
            else if (_obj is Component c)
            {
                // Only OnDestroy is sent, while Unity first calls OnDisable on the enabled scripts
                // of active objects.
                if (c.Awoken) Send(c, "OnDestroy");
                c.gameObject.Components.Remove(c);
            }
            _obj.Destroyed = true;
        }

        internal static Object Instantiate(Object _original, Transform _parent, bool _hasParent)
        {
            GameObject source = _original is Component component ? component.gameObject : (GameObject)_original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, null, map);
            bool active = clone.Active;
            clone.Active = false;
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            }

            if (_hasParent)
            {
                clone.transform.SetParent(_parent, false);
            }
            else
            {
                clone.transform.localPosition = source.transform.position;
            }
            clone.Active = active;
            Activate(clone);
            return map[_original];
        }

        // Creates the objects and components of the copy; none of them wakes here.
        private static GameObject CloneTree(GameObject _source, Transform _parent, Dictionary<Object, Object> _map)
        {
            GameObject clone = _source.transform is RectTransform ? new GameObject(_source.name, typeof(RectTransform)) : new GameObject(_source.name);
            clone.Active = _source.Active;
            clone.tag = _source.tag;
            clone.transform.localPosition = _source.transform.localPosition;
            clone.transform.rotation = _source.transform.rotation;
            clone.transform.localScale = _source.transform.localScale;
            clone.transform.Attach(_parent);
            _map[_source] = clone;
            _map[_source.transform] = clone.transform;

            foreach (Component c in _source.Components)
            {
                if (c is Transform || c.Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.Owner = clone;
                clone.Components.Add(copy);
                Register(copy);
                _map[c] = copy;
            }
            foreach (Transform child in _source.transform.Children)
            {
                if (!child.Destroyed) CloneTree(child.gameObject, clone.transform, _map);
            }
            return clone;
        }

        // Copies what the engine serialises: every field of its own components, and the public or
        // [SerializeField] fields of the game's scripts whose type it can serialise. References
        // into the copied hierarchy point at the copies.
        private static void CopyFields(Component _from, Component _to, Dictionary<Object, Object> _map)
        {
            for (Type t = _from.GetType(); t != typeof(Component) && !typeof(Transform).IsAssignableFrom(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields marked [NonSerialized] are copied here too, though Unity
                    // leaves them out.
                    if (!engineType && (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || !Serialisable(field.FieldType))) continue;
                    field.SetValue(_to, CopyValue(field.GetValue(_from), _map));
                }
            }
        }

        private static bool Serialisable(Type _t)
        {
            if (_t.IsArray) return Serialisable(_t.GetElementType());
            if (_t.IsGenericType && _t.GetGenericTypeDefinition() == typeof(List<>)) return Serialisable(_t.GetGenericArguments()[0]);
            // A game-defined [Serializable] class or struct fails this test, so its field keeps
            // the value the new component was built with, while Unity copies such values.
            return _t.IsPrimitive || _t.IsEnum || _t == typeof(string) || typeof(Object).IsAssignableFrom(_t) ||
                (_t.IsValueType && _t.Assembly == typeof(Engine).Assembly);
        }

        private static object CopyValue(object _value, Dictionary<Object, Object> _map)
        {
            if (_value is Object obj)
            {
                return _map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (_value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), _map), i);
                return copy;
            }
            if (_value is IList list && _value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(_value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, _map));
                return copy;
            }
            return _value;
        }
    }
}
