// Stand-in for the LeanTween tween library: moveX/moveY slide a RectTransform's anchoredPosition over
// scaled game time, and setDelay holds the start back. Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal RectTransform rect;
    internal bool vertical;
    internal float from, to, time, delay, elapsed;
    bool begun;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    // Moves the rect for one frame; false once the tween has ended.
    internal bool Advance(float deltaTime)
    {
        elapsed += deltaTime;
        if (elapsed < delay) return true;
        Vector2 at = rect.anchoredPosition;
        if (!begun) from = vertical ? at.y : at.x;
        begun = true;
        float done = Math.Min(1, (elapsed - delay) / time);
        float value = from + (to - from) * done;
        rect.anchoredPosition = vertical ? new Vector2(at.x, value) : new Vector2(value, at.y);
        return done < 1;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween() => Host.Tick += deltaTime => tweens.RemoveAll(tween => !tween.Advance(deltaTime));

    public static LTDescr moveX(RectTransform rect, float to, float time) => Add(rect, false, to, time);

    public static LTDescr moveY(RectTransform rect, float to, float time) => Add(rect, true, to, time);

    static LTDescr Add(RectTransform rect, bool vertical, float to, float time)
    {
        var tween = new LTDescr { rect = rect, vertical = vertical, to = to, time = time };
        tweens.Add(tween);
        return tween;
    }
}
