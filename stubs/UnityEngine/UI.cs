// Stand-in for Unity's UI (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems, Canvas):
// only the members that src/ and player/ call. The EventSystem also does the UI input module's
// part: navigation, submit and pointer events, which the host calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners added at run time; an instantiated copy starts without them.
    /// </summary>
    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(listener => listener());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ToList().ForEach(listener => listener(arg0));
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        /// <summary>
        /// Does nothing here, while Unity brings the layout of every canvas up to date.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        internal override string Describe() => $"image: {sprite?.name ?? "none"} {color}";
    }

    public class AspectRatioFitter : MonoBehaviour
    {
        /// <summary>
        /// Only stored; Unity's fitter resizes the rect to this ratio, but this stub leaves its
        /// sizeDelta as it is.
        /// </summary>
        public float aspectRatio { get; set; } = 1;
    }

    public class GraphicRaycaster : MonoBehaviour
    {
        internal override string Describe() => $"raycaster {(enabled ? "on" : "off")}";
    }

    public class ScrollRect : MonoBehaviour
    {
        private Vector2 position = new Vector2(0, 1);

        /// <summary>
        /// Kept within 0..1; y = 1 is the top.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get => position;
            set => position = new Vector2(Mathf.Clamp(value.x, 0f, 1f), Mathf.Clamp(value.y, 0f, 1f));
        }

        internal override string Describe() => $"scroll: {position.y:0.00}";
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Pixels of one line of text.
        /// </summary>
        private const float LINE_HEIGHT = 40;

        /// <summary>
        /// Sizes the rect to the text it holds: its lines times a line height.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            // Unity runs the layout groups and fitters instead; here each text counts its
            // newline-split lines, so texts of 1 and 3 lines give a height of 4 × 40 = 160, with
            // the width kept.
            int lines = layoutRoot.GetComponentsInChildren<TMPro.TMP_Text>().Sum(t => (t.text ?? "").Split('\n').Length);
            layoutRoot.sizeDelta = new Vector2(layoutRoot.sizeDelta.x, lines * LINE_HEIGHT);
        }
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
    }

    public struct Navigation
    {
        public enum Mode
        {
            None,
            Automatic,
            Explicit
        }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; } = new Navigation { mode = Navigation.Mode.Automatic };
        public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, selectedColor = Color.white };

        internal bool CanSelect => interactable && isActiveAndEnabled;

        /// <summary>
        /// Explicit navigation gives selectOnUp; automatic the previous selectable sibling.
        /// </summary>
        public Selectable FindSelectableOnUp() => Find(navigation.selectOnUp, -1);

        public Selectable FindSelectableOnDown() => Find(navigation.selectOnDown, 1);

        private Selectable Find(Selectable explicitTarget, int step)
        {
            switch (navigation.mode)
            {
                case Navigation.Mode.Explicit:
                    return explicitTarget;
                case Navigation.Mode.Automatic:
                    // Unity's automatic mode searches all selectables by on-screen direction; here
                    // only siblings are walked, in child order, skipping those not interactable or
                    // not active and enabled, and an object with no parent finds none.
                    var siblings = transform.parent?.children ?? new List<Transform>();
                    for (int i = siblings.IndexOf(transform) + step; i >= 0 && i < siblings.Count; i += step)
                    {
                        var sibling = siblings[i].GetComponent<Selectable>();
                        if (sibling != null && sibling.CanSelect)
                        {
                            return sibling;
                        }
                    }

                    return null;
                default:
                    return null;
            }
        }

        internal bool IsSelected => EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;

        internal override string Describe() => $"button {(IsSelected ? colors.selectedColor : colors.normalColor)}{(interactable ? "" : ", not interactable")}";
    }

    public class Button : Selectable, ISubmitHandler, IPointerClickHandler
    {
        public UnityEngine.Events.UnityEvent onClick { get; set; } = new UnityEngine.Events.UnityEvent();

        public void OnSubmit(BaseEventData eventData) => Press();
        public void OnPointerClick(PointerEventData eventData) => Press();

        private void Press()
        {
            if (CanSelect)
            {
                onClick.Invoke();
            }
        }

    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
        private GameObject hovered;

        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// Deselects the old object and selects the new one, calling their handlers.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject)
            {
                return;
            }

            var eventData = new BaseEventData(this);
            Execute<IDeselectHandler>(currentSelectedGameObject, h => h.OnDeselect(eventData));
            currentSelectedGameObject = selected;
            Execute<ISelectHandler>(selected, h => h.OnSelect(eventData));
        }

        /// <summary>
        /// Moves the selection along its navigation: y above 0 is up, below 0 down.
        /// </summary>
        public void Navigate(Vector2 move)
        {
            var selectable = currentSelectedGameObject?.GetComponent<Selectable>();
            // Only y is read, so a purely sideways move does nothing, while Unity also navigates
            // left and right.
            var next = selectable == null || move.y == 0 ? null : move.y > 0 ? selectable.FindSelectableOnUp() : selectable.FindSelectableOnDown();
            if (next != null)
            {
                SetSelectedGameObject(next.gameObject);
            }
        }

        public void Submit()
        {
            Execute<ISubmitHandler>(currentSelectedGameObject, h => h.OnSubmit(new BaseEventData(this)));
        }

        /// <summary>
        /// The pointer leaves the object it was over and enters this one.
        /// </summary>
        public void PointerEnter(GameObject target)
        {
            if (target == hovered)
            {
                return;
            }

            var eventData = new PointerEventData(this);
            Execute<IPointerExitHandler>(hovered, h => h.OnPointerExit(eventData));
            hovered = target;
            Execute<IPointerEnterHandler>(target, h => h.OnPointerEnter(eventData));
        }

        /// <summary>
        /// A click selects a selectable object first.
        /// </summary>
        public void PointerClick(GameObject target)
        {
            PointerEnter(target);
            if (target.GetComponent<Selectable>() != null)
            {
                SetSelectedGameObject(target);
            }

            Execute<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData(this)));
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            // Unity falls back to another enabled EventSystem; here current becomes null.
            if (current == this)
            {
                current = null;
            }
        }

        private static void Execute<T>(GameObject target, Action<T> handle)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }

            foreach (var handler in target.components.OfType<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList())
            {
                handle(handler);
            }
        }
    }
}
