// Stand-in for NGUI's tweens. A tween plays while it is enabled, waits out its delay, runs on
// unscaled time, and at the end of a Once run calls onFinished and disables itself.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    Callback callback;

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        list.Add(new EventDelegate { callback = callback });
    }

    internal static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.callback();
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float time;

    void Update()
    {
        time += Time.unscaledDeltaTime;
        if (time < delay) return;
        float factor = duration > 0f ? (time - delay) / duration : 1f;
        if (style == Style.Loop) factor -= Mathf.FloorToInt(factor);
        else if (style == Style.PingPong) factor = 1f - System.Math.Abs(1f - factor % 2f);
        else if (factor >= 1f)
        {
            OnUpdate(1f);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        OnUpdate(factor);
    }

    public void PlayForward() { enabled = true; }

    public void ResetToBeginning()
    {
        time = 0f;
        OnUpdate(0f);
    }

    protected abstract void OnUpdate(float factor);
}

// Sets the alpha of the UILabel or UIPanel on its object, else its SpriteRenderer's colour.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        float alpha = from + (to - from) * factor;
        UILabel label = GetComponent<UILabel>();
        UIPanel panel = GetComponent<UIPanel>();
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (label != null) label.alpha = alpha;
        else if (panel != null) panel.alpha = alpha;
        else if (sprite != null) sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
    }
}
