// Stand-in for the NGUI user-interface library: tweens and the typewriter effect, working as the game's
// scripts drive them (they advance while enabled, in real time, and run their onFinished delegates).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Style style = Style.Once;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [NonSerialized] float factor;
    [NonSerialized] int direction = 1;

    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0f : 1f;
        Sample(factor);
    }

    public void PlayForward()
    {
        direction = 1;
        enabled = true;
    }

    void Update()
    {
        factor += direction * Time.unscaledDeltaTime / Math.Max(duration, 1e-5f);
        if (style == Style.Loop && factor > 1f)
        {
            factor -= (float)Math.Floor(factor);
        }
        else if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            factor = factor > 1f ? 2f - factor : -factor;
            direction = -direction;
        }
        bool ended = style == Style.Once && (factor >= 1f || factor <= 0f);
        factor = Mathf.Clamp01(factor);
        Sample(factor);
        if (ended)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void Sample(float t);
}

/// <summary>Sets the alpha of the widget, panel or sprite renderer on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            UIPanel panel = GetComponent<UIPanel>();
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            return widget != null ? widget.alpha : panel != null ? panel.alpha : sprite != null ? sprite.color.a : 1f;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            UIPanel panel = GetComponent<UIPanel>();
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            if (widget != null)
            {
                widget.alpha = value;
            }
            if (panel != null)
            {
                panel.alpha = value;
            }
            if (sprite != null)
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, value);
            }
        }
    }

    public void SetStartToCurrentValue()
    {
        from = value;
    }

    protected override void Sample(float t)
    {
        value = Mathf.Lerp(from, to, t);
    }
}

/// <summary>Moves its object's local position.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t)
    {
        transform.localPosition = Vector3.Lerp(from, to, t);
    }
}

/// <summary>Turns its object's local rotation through the Euler angles.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, t));
    }
}

/// <summary>Scales its object.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float t)
    {
        transform.localScale = Vector3.Lerp(from, to, t);
    }
}

/// <summary>Reveals its label's text a few characters at a time and runs onFinished once it is all shown;
/// disabling it stops it where it is.</summary>
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [NonSerialized] string fullText;
    [NonSerialized] float shown;

    public bool isActive
    {
        get { return enabled && fullText != null; }
    }

    /// <summary>Starts again from an empty label with the whole text.</summary>
    public void ResetToBeginning()
    {
        if (fullText != null)
        {
            GetComponent<UILabel>().text = fullText;
        }
        fullText = null;
    }

    /// <summary>Shows the whole text at once.</summary>
    public void Finish()
    {
        if (fullText != null)
        {
            shown = fullText.Length;
            Update();
        }
    }

    void Update()
    {
        UILabel label = GetComponent<UILabel>();
        if (fullText == null)
        {
            fullText = label.text;
            shown = 0f;
        }
        shown += charsPerSecond * Time.unscaledDeltaTime;
        int count = Math.Min(fullText.Length, (int)shown);
        label.text = fullText.Substring(0, count);
        if (count >= fullText.Length)
        {
            label.text = fullText;
            fullText = null;
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }
}
