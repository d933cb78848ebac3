// Stand-in for the Unity engine (see README): objects, components and transforms. Engine.cs runs
// their lifecycle; nothing here draws or plays sound.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string ObjectName = "";
        internal bool Destroyed;

        public virtual string name { get { return ObjectName; } set { ObjectName = value; } }

        // A destroyed object compares equal to null and converts to false, as in the engine.
        private static bool IsNull(Object _o) => ReferenceEquals(_o, null) || _o.Destroyed;

        public static bool operator ==(Object _a, Object _b)
        {
            if (IsNull(_a) || IsNull(_b))
            {
                return IsNull(_a) && IsNull(_b);
            }
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b) => !(_a == _b);
        public static implicit operator bool(Object _o) => !IsNull(_o);
        public override bool Equals(object _o) => ReferenceEquals(this, _o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T _original) where T : Object => (T)Engine.Instantiate(_original, null, false);
        public static T Instantiate<T>(T _original, Transform _parent) where T : Object => (T)Engine.Instantiate(_original, _parent, true);
        public static void Destroy(Object _obj) => Engine.Destroy(_obj);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool Active = true;

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws when the tag being set is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Passing typeof(RectTransform) gives the object a RectTransform, as a UI object has.
        /// </summary>
        public GameObject(string _name, params Type[] _components)
        {
            name = _name;
            transform = Array.IndexOf(_components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.Owner = this;
            Components.Add(transform);
            foreach (Type type in _components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf => Active;
        public bool activeInHierarchy => Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool _value)
        {
            if (Active == _value) return;
            bool wasActive = activeInHierarchy;
            Active = _value;
            Engine.HierarchyChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type _type)
        {
            Component component = (Component)Activator.CreateInstance(_type);
            component.Owner = this;
            Components.Add(component);
            Engine.Register(component);
            if (activeInHierarchy)
            {
                Engine.Wake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in Components)
            {
                if (component is T found && !component.Destroyed) return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in Components)
            {
                if (component is T match && !component.Destroyed) found.Add(match);
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;
        internal bool Awoken, Started;

        public GameObject gameObject => Owner;
        public Transform transform => Owner.transform;
        public override string name { get { return Owner.name; } set { Owner.name = value; } }
        public T GetComponent<T>() => Owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here only stores the flag; in Unity, turning a MonoBehaviour off or on
        /// also calls its OnDisable or OnEnable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator _routine) => Engine.StartCoroutine(this, _routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component, IEnumerable
    {
        private Transform Parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        /// <summary>
        /// rotation here is a plain stored value that ignores the parent; in Unity it is the world
        /// rotation, built from the parent's rotation and localRotation.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return Parent; } set { SetParent(value, true); } }
        public int childCount => Children.Count;
        public Transform GetChild(int _index) => Children[_index];
        public Vector3 lossyScale => Parent == null ? localScale : Vector3.Scale(Parent.lossyScale, localScale);

        // World position = parent's world position + parent's scale x local position; rotation
        // does not move children.
        public Vector3 position
        {
            get { return Parent == null ? localPosition : Parent.position + Vector3.Scale(Parent.lossyScale, localPosition); }
            set
            {
                if (Parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = Parent.lossyScale;
                Vector3 offset = value - Parent.position;
                localPosition = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
            }
        }

        private static float Divide(float _a, float _b) => _b == 0 ? 0 : _a / _b;

        public void SetParent(Transform _parent) => SetParent(_parent, true);

        public void SetParent(Transform _parent, bool _worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            Attach(_parent);
            if (_worldPositionStays)
            {
                position = world;
            }
            Engine.HierarchyChanged(gameObject, wasActive);
        }

        // Sets the parent with no change of position and no wake; for building copies.
        internal void Attach(Transform _parent)
        {
            Parent?.Children.Remove(this);
            Parent = _parent;
            _parent?.Children.Add(this);
        }

        public IEnumerator GetEnumerator() => Children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Here anchoredPosition is just the x and y of localPosition; in Unity it is measured from
        /// the anchor reference point, so the two match only when the anchors sit at the parent's
        /// pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float _seconds) { Seconds = _seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string _header) { header = _header; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
