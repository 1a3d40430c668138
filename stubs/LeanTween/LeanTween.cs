// Stand-in for LeanTween: each tween moves its value to its target over its time, after its delay, on scaled or unscaled time, then calls its onComplete; linear easing.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    notUsed,
    linear,
    easeOutCirc,
    easeSpring
}

public class LTDescr
{
    internal GameObject target;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal float time, delay, elapsed, waited;
    internal bool ignoreTimeScale, loopDelayed, started, cancelled;
    internal Action onComplete;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    /// <summary>
    /// The ease type is ignored, so every tween here moves linearly, while LeanTween shapes the
    /// motion by the chosen ease, such as easeOutCirc or easeSpring.
    /// </summary>
    public LTDescr setEase(LeanTweenType easeType) => this;

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        ignoreTimeScale = useUnScaledTime;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    /// <summary>Repeats the tween for ever, waiting its delay again before each round and calling onComplete after each.</summary>
    public LTDescr setLoopDelayed()
    {
        loopDelayed = true;
        return this;
    }

    /// <summary>Advances the tween; true once it has finished for good.</summary>
    internal bool Advance(float dt)
    {
        if (target == null) return true;
        if (waited < delay)
        {
            waited += dt;
            if (waited < delay) return false;
            dt = waited - delay;
        }
        if (!started)
        {
            from = get();
            started = true;
        }
        elapsed += dt;
        // Progress is plain elapsed over time with no easing curve: with time 2 and 0.5 s elapsed,
        // t is 0.25 and the value sits a quarter of the way from its start to its target.
        float t = time <= 0 ? 1 : Math.Min(1, elapsed / time);
        set(Vector3.Lerp(from, to, t));
        if (t < 1) return false;
        onComplete?.Invoke();
        if (!loopDelayed || cancelled) return true;
        waited = elapsed = 0;
        started = false;
        return false;
    }
}

public static class LeanTween
{
    static List<LTDescr> tweens = new List<LTDescr>();

    internal static void Reset() => tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Vector3 to, Func<Vector3> get, Action<Vector3> set)
    {
        var d = new LTDescr { target = target, time = time, to = to, get = get, set = set };
        tweens.Add(d);
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        Add(gameObject, time, to, () => gameObject.transform.localScale, v => gameObject.transform.localScale = v);

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        Graphic graphic = rectTrans.GetComponent<Graphic>();
        return Add(rectTrans.gameObject, time, new Vector3(to, 0, 0), () => new Vector3(graphic.color.a, 0, 0),
            v => graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, v.x));
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time) =>
        Add(canvasGroup.gameObject, time, new Vector3(to, 0, 0), () => new Vector3(canvasGroup.alpha, 0, 0), v => canvasGroup.alpha = v.x);

    public static LTDescr moveX(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, new Vector3(to, 0, 0), () => new Vector3(gameObject.transform.position.x, 0, 0), v =>
        {
            Vector3 p = gameObject.transform.position;
            p.x = v.x;
            gameObject.transform.position = p;
        });

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) =>
        Add(gameObject, time, new Vector3(0, to, 0), () => new Vector3(0, gameObject.transform.localPosition.y, 0), v =>
        {
            Vector3 p = gameObject.transform.localPosition;
            p.y = v.y;
            gameObject.transform.localPosition = p;
        });

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens)
            if (d.target == gameObject) d.cancelled = true;
        tweens.RemoveAll(d => d.target == gameObject);
    }

    public static void cancel(RectTransform rectTransform) => cancel(rectTransform.gameObject);

    internal static void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.cancelled) continue;
            if (d.Advance(d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime)) tweens.Remove(d);
        }
    }
}
