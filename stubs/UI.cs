// Stand-in for Unity UI (Graphic, Text, Image, Button, Toggle, Slider), UnityEvents, the
// EventSystem's selection and the SceneManagement namespace. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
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

    public sealed class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public sealed class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public sealed class Toggle : Behaviour
    {
        public bool isOn { get; set; } = true;
        /// <summary>
        /// Setting isOn here does not fire onValueChanged, unlike Unity's Toggle, which fires it
        /// whenever the value changes.
        /// </summary>
        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();
    }

    public sealed class Slider : Behaviour
    {
        /// <summary>
        /// value is not clamped and raises no event here, unlike Unity's Slider, which clamps to
        /// its range.
        /// </summary>
        public float value { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public sealed class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        void Awake() => current = this;

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
