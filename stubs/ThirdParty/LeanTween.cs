// Stands in for the LeanTween tweening asset: scale and CanvasGroup alpha tweens that run over frames.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Easing curves are not drawn here: every tween runs linearly.
/// </summary>
public enum LeanTweenType
{
    easeOutCubic,
    easeOutBack
}

/// <summary>
/// One running tween, set up with the fluent calls.
/// </summary>
public class LTDescr
{
    internal GameObject gameObject;
    internal CanvasGroup canvasGroup;
    internal Vector3 from;
    internal Vector3 to;
    internal float time;
    internal float passed;
    internal bool started;
    internal int frame;
    internal Action onComplete;
    internal bool destroyOnComplete;

    public LTDescr setEase(LeanTweenType easeType)
    {
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setDestroyOnComplete(bool doesDestroy)
    {
        destroyOnComplete = doesDestroy;
        return this;
    }

    internal Vector3 Value
    {
        get { return (object)canvasGroup != null ? new Vector3(canvasGroup.alpha, 0, 0) : gameObject.transform.localScale; }
        set
        {
            if ((object)canvasGroup != null)
            {
                canvasGroup.alpha = value.x;
            }
            else
            {
                gameObject.transform.localScale = value;
            }
        }
    }
}

/// <summary>
/// Tweens advance from the frame after they are made, in the Update of a hidden driver object made
/// on first use. At the end the final value is set, then onComplete runs.
/// </summary>
public class LeanTween : MonoBehaviour
{
    private static LeanTween _driver;
    private readonly List<LTDescr> _tweens = new List<LTDescr>();

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr { gameObject = gameObject, to = to, time = time });
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return Add(new LTDescr { gameObject = canvasGroup.gameObject, canvasGroup = canvasGroup, to = new Vector3(to, 0, 0), time = time });
    }

    /// <summary>
    /// Drops every tween of the object; their onComplete runs only when callOnComplete.
    /// </summary>
    public static void cancel(GameObject gameObject, bool callOnComplete)
    {
        if (_driver == null)
        {
            return;
        }
        foreach (LTDescr tween in _driver._tweens.ToArray())
        {
            if (ReferenceEquals(tween.gameObject, gameObject) && _driver._tweens.Remove(tween) && callOnComplete && tween.onComplete != null)
            {
                tween.onComplete();
            }
        }
    }

    private static LTDescr Add(LTDescr tween)
    {
        if (_driver == null)
        {
            _driver = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        tween.frame = Time.frameCount;
        _driver._tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        foreach (LTDescr tween in _tweens.ToArray())
        {
            if (tween.frame == Time.frameCount || !_tweens.Contains(tween))
            {
                continue;
            }
            if (tween.gameObject == null)
            {
                _tweens.Remove(tween);
                continue;
            }
            tween.passed += Time.deltaTime;
            if (!tween.started)
            {
                tween.started = true;
                tween.from = tween.Value;
            }
            float k = tween.time > 0 ? Mathf.Clamp01((tween.passed + 1e-5f) / tween.time) : 1;
            tween.Value = tween.from + (tween.to - tween.from) * k;
            if (k >= 1)
            {
                _tweens.Remove(tween);
                if (tween.onComplete != null)
                {
                    tween.onComplete();
                }
                if (tween.destroyOnComplete)
                {
                    Destroy(tween.gameObject);
                }
            }
        }
    }
}
