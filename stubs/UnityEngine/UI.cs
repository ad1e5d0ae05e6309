// Stands in for Unity's UI package (UnityEngine.UI), its event system interfaces and UnityEvents.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners are called in the order they were added; a clone's listeners on its own scripts
    /// point at the clone's scripts.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { _calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in _calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { _calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    /// <summary>
    /// There is no input here: a test or the Host fills the positions and calls the handler.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }

        public PointerEventData(EventSystem eventSystem = null) : base(eventSystem)
        {
        }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color _color = Color.white;
        private bool _raycastTarget = true;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return _raycastTarget; }
            set { _raycastTarget = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MaskableGraphic
    {
        private string _text = string.Empty;

        public virtual string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// Selecting tells the ISelectHandler scripts of this object.
        /// </summary>
        public virtual void Select()
        {
            // Unity's Select goes through the current EventSystem, which does nothing when there
            // is none and deselects the previous object. This stub calls this object's
            // ISelectHandler scripts directly.
            foreach (ISelectHandler handler in GetComponents<ISelectHandler>())
            {
                handler.OnSelect(new BaseEventData(null));
            }
        }
    }

    public class Button : Selectable
    {
    }

    /// <summary>
    /// onValueChanged is raised only on a real change. In a group, switching one on switches the
    /// others off; the last one on stays on unless the group allows switching off.
    /// </summary>
    public class Toggle : Selectable
    {
        private bool _isOn;
        private ToggleGroup _group;

        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                if (_group != null)
                {
                    if (value)
                    {
                        _group.NotifyToggleOn(this);
                    }
                    else if (!_group.allowSwitchOff && !_group.AnyTogglesOn())
                    {
                        // Unity also keeps the last toggle on here but still raises
                        // onValueChanged(true), which this stub skips. Unity also applies group
                        // rules only when the group and toggle are active.
                        _isOn = true;
                        return;
                    }
                }
                onValueChanged.Invoke(_isOn);
            }
        }

        /// <summary>
        /// Setting registers with the new group; a toggle that is on switches the group's others off.
        /// </summary>
        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (ReferenceEquals(_group, value))
                {
                    return;
                }
                if ((object)_group != null)
                {
                    _group.UnregisterToggle(this);
                }
                _group = value;
                if ((object)value != null)
                {
                    value.RegisterToggle(this);
                    if (_isOn)
                    {
                        value.NotifyToggleOn(this);
                    }
                }
            }
        }

        internal override void OnCloned()
        {
            if ((object)_group != null)
            {
                _group.RegisterToggle(this);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [NonSerialized] private readonly List<Toggle> _toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        public void RegisterToggle(Toggle toggle)
        {
            if (!_toggles.Contains(toggle))
            {
                _toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            _toggles.Remove(toggle);
        }

        public bool AnyTogglesOn()
        {
            return _toggles.Exists(t => t != null && t.isOn);
        }

        public void NotifyToggleOn(Toggle toggle)
        {
            // Unity throws an ArgumentException when the toggle is not in the group; this stub
            // does not check.
            foreach (Toggle other in _toggles.ToArray())
            {
                if (other != null && !ReferenceEquals(other, toggle))
                {
                    other.isOn = false;
                }
            }
        }

        public void SetAllTogglesOff()
        {
            bool allow = allowSwitchOff;
            allowSwitchOff = true;
            foreach (Toggle toggle in _toggles.ToArray())
            {
                if (toggle != null)
                {
                    toggle.isOn = false;
                }
            }
            allowSwitchOff = allow;
        }
    }

    /// <summary>
    /// Writing text raises onValueChanged when it changes.
    /// </summary>
    public class InputField : Selectable
    {
        private string _text = string.Empty;

        public Graphic placeholder { get; set; }
        public UnityEvent<string> onValueChanged { get; set; } = new UnityEvent<string>();

        public string text
        {
            get { return _text; }
            set
            {
                // Unity's InputField also applies characterLimit and content-type validation here;
                // this stub stores the value unchanged.
                string text = value ?? string.Empty;
                if (_text != text)
                {
                    _text = text;
                    onValueChanged.Invoke(text);
                }
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        private float _vertical = 1;

        /// <summary>
        /// 1 is the top, 0 the bottom.
        /// </summary>
        public float verticalNormalizedPosition
        {
            // Unity derives this from the content and viewport bounds; here it is only a stored
            // number.
            get { return _vertical; }
            set { _vertical = Mathf.Clamp01(value); }
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
