// Stand-in for the engine's UI and events (UnityEngine.UI, UnityEngine.Events) and for TextMesh Pro
// (TMPro), not those packages: just the members that the game's scripts call. Nothing is drawn; the
// host reads and drives these components.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        float fill = 1f;

        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class RawImage : Behaviour
    {
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Button : Behaviour
    {
        /// <summary>
        /// Nothing here ever fires onClick, unlike Unity's Button, which invokes it on a pointer
        /// click when the button is active and interactable; the host calls Invoke itself, and
        /// nothing in this stub reads interactable.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Toggle : Behaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool on;

        /// <summary>Setting a new value fires onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.Events;

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }

    public class TMP_InputField : Behaviour
    {
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        string value = "";

        /// <summary>Setting a new text fires onValueChanged.</summary>
        public string text
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
