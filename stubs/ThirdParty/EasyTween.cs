// Stands in for the EasyTween UI animation asset: an open/close tween of position and scale that raises an event at each end.
using System;
using UnityEngine;
using UnityEngine.Events;
using UITween;

namespace UITween
{
    /// <summary>
    /// A part is tweened only when Active: to End* on the intro, back to Start* on the exit.
    /// </summary>
    [Serializable]
    public class PositionPropetiesAnim
    {
        public bool Active;
        public Vector3 StartPos;
        public Vector3 EndPos;
    }

    [Serializable]
    public class ScalePropetiesAnim
    {
        public bool Active;
        public Vector3 StartScale = Vector3.one;
        public Vector3 EndScale = Vector3.one;
    }

    [Serializable]
    public class AnimationParts
    {
        public PositionPropetiesAnim PositionPropetiesAnim = new PositionPropetiesAnim();
        public ScalePropetiesAnim ScalePropetiesAnim = new ScalePropetiesAnim();
    }
}

/// <summary>
/// Each OpenCloseObjectAnimation plays the intro when closed, the exit when open, over duration
/// seconds from the next frame, then raises onIntroEnd or onExitEnd. It plays while this object and
/// the tweened one are active.
/// </summary>
public class EasyTween : MonoBehaviour
{
    /// <summary>
    /// The tweened object; this object's transform when empty.
    /// </summary>
    public RectTransform rectTransform;
    public AnimationParts animationParts = new AnimationParts();
    public float duration = 0.3f;
    public UnityEvent onIntroEnd = new UnityEvent();
    public UnityEvent onExitEnd = new UnityEvent();

    private bool _opened;
    private bool _playing;
    private float _passed;
    private int _frame;
    private Vector3 _fromPos;
    private Vector3 _fromScale;

    private Transform Target
    {
        get { return rectTransform != null ? rectTransform : transform; }
    }

    public void OpenCloseObjectAnimation()
    {
        _opened = !_opened;
        _playing = true;
        _passed = 0;
        _frame = Time.frameCount;
        _fromPos = Target.localPosition;
        _fromScale = Target.localScale;
    }

    /// <summary>
    /// The state the last toggle set, so before the next toggle flips it.
    /// </summary>
    public bool IsObjectOpened()
    {
        return _opened;
    }

    /// <summary>
    /// Sets the state at once, stopping a running tween without its event.
    /// </summary>
    public void ChangeSetState(bool opened)
    {
        _opened = opened;
        _playing = false;
    }

    private void Update()
    {
        Transform target = Target;
        if (!_playing || _frame == Time.frameCount || !target.gameObject.activeInHierarchy)
        {
            return;
        }
        _passed += Time.deltaTime;
        float k = duration > 0 ? Mathf.Clamp01((_passed + 1e-5f) / duration) : 1;
        PositionPropetiesAnim position = animationParts.PositionPropetiesAnim;
        ScalePropetiesAnim scale = animationParts.ScalePropetiesAnim;
        if (position.Active)
        {
            target.localPosition = _fromPos + ((_opened ? position.EndPos : position.StartPos) - _fromPos) * k;
        }
        if (scale.Active)
        {
            target.localScale = _fromScale + ((_opened ? scale.EndScale : scale.StartScale) - _fromScale) * k;
        }
        if (k >= 1)
        {
            _playing = false;
            (_opened ? onIntroEnd : onExitEnd).Invoke();
        }
    }
}
