// Replacement of the LeanTween plug-in: eased scale and move tweens played each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub has only linear and easeOutBounce, unlike LeanTween, whose LeanTweenType offers many
/// more eases.
/// </summary>
public enum LeanTweenType { linear, easeOutBounce }

public class LTDescr
{
    internal Func<Vector3> from;
    internal Action<Vector3> apply;
    internal Vector3 start;
    internal Vector3 to;
    internal float time;
    internal float delay;
    internal float passed;
    internal bool begun;
    internal LeanTweenType ease;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    /// <summary>Advances the tween; true when it has ended.</summary>
    internal bool Advance(float deltaTime)
    {
        if (delay > 0)
        {
            delay -= deltaTime;
            return false;
        }
        if (!begun)
        {
            start = from();
            begun = true;
        }
        passed += deltaTime;
        float t = time <= 0 ? 1 : Mathf.Clamp(passed / time, 0, 1);
        apply(start + (to - start) * (ease == LeanTweenType.easeOutBounce ? Bounce(t) : t));
        return t >= 1;
    }

    static float Bounce(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
        if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
        return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }
}

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(new LTDescr { from = () => rectTrans.localScale, apply = v => { if (rectTrans) rectTrans.localScale = v; }, to = to, time = time });
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr { from = () => gameObject.transform.position, apply = v => { if (gameObject) gameObject.transform.position = v; }, to = to, time = time });
    }

    static LTDescr Add(LTDescr tween)
    {
        if (runner == null) runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        runner.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        tweens.RemoveAll(tween => tween.Advance(Time.deltaTime));
    }
}
