using UnityEngine;
using System.Collections;

/// <summary>
/// Full-screen overlay whose alpha moves toward opaque or clear on every OnGUI call. It starts
/// fully opaque.
/// </summary>
public class Fading : MonoBehaviour
{

    public Texture2D fadeOutTexture;// the texture that will overlay the screen.
                                         //This can be a black image or a loading graphic
    public float fadeSpeed = 0.8f; //Fade speed
    /// <summary>
    /// Lower GUI.depth draws on top, so this overlay covers other OnGUI output.
    /// </summary>
    private int drawDepth = -1000;//texture's order in the draw hierarchy:

    private float alpha = 1.0f;
    private int fadeDir = 1;

    void Start()
    {
    }

    public void Fade()
    {
        StartCoroutine(FaderIn(1));
    }

    public void FadeIn1()
    {
        BeginFade(1);
    }

    public void FadeOut1()
    {
        BeginFade(-1);
    }

    /// <summary>
    /// Waits delay seconds, fades to opaque, then fades back out 3 s later.
    /// </summary>
    IEnumerator FaderIn(float delay)
    {
        yield return new WaitForSeconds(delay);
        BeginFade(1);
        StartCoroutine(FaderOut(3));
    }

    IEnumerator FaderOut(float delay)
    {
        yield return new WaitForSeconds(delay);
        BeginFade(-1);
    }

    void OnGUI()
    {
        // OnGUI runs more than once per frame for layout and repaint, so the fade moves faster
        // than fadeSpeed per second. At 0.8 a full fade takes at most 1.25 s.
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);
        GUI.color = new Color(GUI.color.r,
        GUI.color.g,
        GUI.color.b, alpha);
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0,
        0,
        Screen.width,
        Screen.height),
        fadeOutTexture);
    }

    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return (fadeSpeed);
    }
}
