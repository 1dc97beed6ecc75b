// Stand-in for the tween components (TweenPosition, TweenScale, TweenAlpha, TweenRotation): each
// plays from -> to over its duration while enabled, forward or in reverse, then raises onFinished.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public UnityEvent onFinished = new UnityEvent();

    private float factor;
    private float direction = 1f;

    protected abstract void Apply(float t);

    void Update()
    {
        // Tweens ignore the time scale, so they play on a paused screen.
        factor += (duration > 0 ? Time.unscaledDeltaTime / duration : 1f) * direction;
        bool finished = false;
        if (style == Style.PingPong)
        {
            if (factor >= 1f || factor <= 0f) direction = -direction;
            factor = Mathf.Clamp01(factor);
        }
        else if (factor >= 1f || factor <= 0f)
        {
            factor = Mathf.Clamp01(factor);
            finished = true;
        }
        Apply(factor);
        if (finished)
        {
            enabled = false;
            onFinished.Invoke();
        }
    }

    public void ResetToBeginning()
    {
        factor = direction < 0 ? 1f : 0f;
        Apply(factor);
    }

    public void PlayForward() { Play(1f); }

    public void PlayReverse() { Play(-1f); }

    private void Play(float dir)
    {
        direction = dir;
        enabled = true;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Apply(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

// Turns from no rotation to the angles in to.
public class TweenRotation : UITweener
{
    public Vector3 to;
    protected override void Apply(float t) { transform.localRotation = Quaternion.Euler(to * t); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void Apply(float t)
    {
        float a = Mathf.Lerp(from, to, t);
        foreach (Graphic g in gameObject.GetComponents<Graphic>()) g.color = new Color(g.color.r, g.color.g, g.color.b, a);
    }
}
