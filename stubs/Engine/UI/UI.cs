// Stand-ins for UnityEngine.UI and UnityEngine.Events, as data holders: Text, Image, Button,
// Slider, InputField, Canvas, Shadow, GraphicRaycaster, layout groups. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg)
        {
            foreach (var l in listeners.ToArray()) l(arg);
        }
    }

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var l in listeners.ToArray()) l();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        [System.NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        /// <summary>
        /// A plain field here: setting it neither clamps the value to a range nor invokes
        /// onValueChanged, as Unity's Slider.value setter does.
        /// </summary>
        public float value;
        [System.NonSerialized] public SliderEvent onValueChanged = new SliderEvent();
    }

    public class InputField : Selectable
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        public string text = string.Empty;
        [System.NonSerialized] public OnValidateInput onValidateInput;
    }

    public class Canvas : Behaviour { }

    public class Shadow : Behaviour { }

    public class GraphicRaycaster : Behaviour { }

    public class LayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize;
        public Vector2 spacing;
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing here; Unity recalculates the layout of the root and its children at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace UnityEngine
{
    public class RectOffset
    {
        public int top;
    }
}
