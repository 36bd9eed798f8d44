/*
 * Fades a full-screen GUI texture from its starting colour to clear when the scene opens, and
 * fades it to black before loading the next level once Fade is called. Update runs one of the two
 * fades each frame, and Fade switches from the first to the second. Color.Lerp with fadeSpeed *
 * Time.deltaTime only nears its target, so thresholds end each fade. For example, at 1.5 and 0.02
 * seconds each frame covers 3% of the remaining distance.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenFade : MonoBehaviour
{
    public float fadeSpeed;
    public float threshhold;
    private bool sceneStarting;
    private bool fading;
    public ScreenFade()
    {
        fadeSpeed = 1.5f;
        threshhold = 0.95f;
        sceneStarting = true;
    }
    public virtual void Start()
    {
        SetScrSize();
    }
    public virtual void SetScrSize()
    {
        // Stretches the texture over the whole screen, one pixel wider than its width.
        guiTexture.pixelInset = new Rect(0, 0, Screen.width + 1, Screen.height);
    }
    public virtual void Update()
    {
        if (sceneStarting) StartScene();
        if (fading) NextScene();
    }
    public virtual void FadeToClear()
    {
        guiTexture.color = Color.Lerp(guiTexture.color, Color.clear, fadeSpeed * Time.deltaTime);
    }
    public virtual void FadeToBlack()
    {
        guiTexture.color = Color.Lerp(guiTexture.color, Color.black, fadeSpeed * Time.deltaTime);
    }
    public virtual void StartScene()
    {
        FadeToClear();
        // Snaps to fully clear and disables the texture once alpha is at or below 0.01.
        if (guiTexture.color.a > 0.01f) return;
        guiTexture.color = Color.clear;
        guiTexture.enabled = false;
        sceneStarting = false;
    }
    public virtual void Fade()
    {
        guiTexture.pixelInset = new Rect(0, 0, Screen.width + 1, Screen.height);
        fading = true;
        // Clearing sceneStarting stops the fade to clear from working against the fade to black.
        sceneStarting = false;
    }
    public virtual void NextScene()
    {
        guiTexture.enabled = true;
        FadeToBlack();
        // Loads the next build index once alpha reaches threshhold.
        if (guiTexture.color.a < threshhold) return;
        Application.LoadLevel(Application.loadedLevel + 1);
    }
}
