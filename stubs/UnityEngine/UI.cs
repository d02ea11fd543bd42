// A stand-in for the Unity engine's API, not the engine: the UI, event system and TextMeshPro
// members that this project calls. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { PreRender }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        // Nothing is drawn here, so there is nothing to rebuild.
        public void Rebuild(CanvasUpdate update) { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
        public Vector2 scrollDelta;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IScrollHandler { void OnScroll(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        private Action<T> listeners;

        public void AddListener(Action<T> call) => listeners += call;
        public void Invoke(T arg) => listeners?.Invoke(arg);
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class TMP_Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        private int selected;

        // Invokes onValueChanged only when the index changes.
        public int value
        {
            get => selected;
            set
            {
                // TMP_Dropdown clamps the index to its options; this stub stores any number.
                if (value == selected) return;
                selected = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions() => options.Clear();

        public void AddOptions(List<string> names) => options.AddRange(names.Select(n => new OptionData { text = n }));
    }
}
