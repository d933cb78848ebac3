// Stand-in for the Unity engine (see README): the UI controls hold their values and call their
// listeners when a value changes or a button is clicked; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T _value);

    public class UnityEvent
    {
        private readonly List<UnityAction> Listeners = new List<UnityAction>();

        public void AddListener(UnityAction _call) => Listeners.Add(_call);

        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T>
    {
        private readonly List<UnityAction<T>> Listeners = new List<UnityAction<T>>();

        public void AddListener(UnityAction<T> _call) => Listeners.Add(_call);

        public void Invoke(T _value)
        {
            foreach (UnityAction<T> call in Listeners.ToArray()) call(_value);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : Selectable
    {
        private float Value, Min, Max = 1f;

        public bool wholeNumbers { get; set; }
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float minValue { get { return Min; } set { Min = value; this.value = Value; } }
        public float maxValue { get { return Max; } set { Max = value; this.value = Value; } }

        /// <summary>
        /// Kept between the bounds (and whole where wholeNumbers is set); a change calls the
        /// listeners.
        /// </summary>
        public float value
        {
            get { return Value; }
            set
            {
                float next = Mathf.Clamp(wholeNumbers ? Mathf.RoundToInt(value) : value, Min, Max);
                if (next == Value) return;
                Value = next;
                onValueChanged.Invoke(next);
            }
        }
    }

    public class Toggle : Selectable
    {
        private bool On;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get { return On; }
            set
            {
                if (On == value) return;
                On = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Selectable
    {
        private int Value;

        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        /// <summary>
        /// Any int is stored here, since this stub keeps no option list; Unity's Dropdown clamps
        /// value to the range of its options.
        /// </summary>
        public int value
        {
            get { return Value; }
            set
            {
                if (Value == value) return;
                Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Nothing of it is called; the namespace is named by the game.
    /// </summary>
    public static class SceneManager { }
}
