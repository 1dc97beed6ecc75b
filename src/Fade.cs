/*
 * Builds an overlay canvas in Start. FadeIn creates a fresh black full-screen image and raises its
 * alpha to 1, then raises OnFadedIn. FadeOut lowers that image's alpha and destroys it, then
 * raises OnFadedOut. Start must run before FadeIn, because the canvas is created there, and
 * FadeOut works on the image that FadeIn made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fade:MonoBehaviour
{
    public static Fade Do;

    GameObject canvas;
    Canvas tempCanvas;
    CanvasScaler tempScaler;
    GameObject FadingImg;
    Image fImg;
    public static event Action OnFadedIn;
    public static event Action OnFadedOut;

    public delegate void Action();


    void Awake()
    {
        if (Do == null)
            Do = this;
    }

    void Start()
    {
        canvas = new GameObject("TempCanvas");
        tempCanvas = canvas.AddComponent<Canvas>();
        tempScaler = canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<GraphicRaycaster>();

        tempCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        // Sorting order 1000 draws the fade above canvases with lower orders.
        tempCanvas.sortingOrder = 1000;

        tempScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // The reference resolution equals the screen size at startup, so scaling starts at a
        // factor of 1.
        tempScaler.referenceResolution = new Vector2(Screen.width, Screen.height);

    }

    public void FadeIn(float speed)
    {
        // Stops a running fade so two coroutines never change the alpha at once, and removes any
        // earlier image.
        StopAllCoroutines();
        if (FadingImg != null)
            Destroy(FadingImg);
        FadingImg = new GameObject();
        FadingImg.transform.parent = canvas.transform;
        fImg = FadingImg.AddComponent<Image>();
        fImg.color = new Color(0, 0, 0, 0);
        fImg.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        FadingImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        StartCoroutine(In(speed));
    }

    public void FadeOut(float speed)
    {
        StopAllCoroutines();
        StartCoroutine(Out(speed));
    }

    IEnumerator In(float speed)
    {
        Color color = fImg.color;
        while (fImg.color.a < 1)
        {
            color = fImg.color;
            // Adds speed × 0.01 per frame: with speed 2 it adds 0.02, so it takes 50 frames to
            // become opaque, whatever the frame rate.
            color.a += speed * 0.01f;
            fImg.color = color;
            yield return null;
        }
        if (OnFadedIn != null)
        {
            OnFadedIn();
        }
    }

    IEnumerator Out(float speed)
    {
        Color color = fImg.color;
        // Stops once alpha reaches 0.1 rather than 0; the image is then destroyed, which removes
        // what remains.
        while (fImg.color.a > 0.1f)
        {
            color = fImg.color;
            color.a -= speed * 0.01f;
            fImg.color = color;
            yield return null;
        }
        if (OnFadedOut != null)
        {
            OnFadedOut();
        }

        Destroy(FadingImg);

    }

}
