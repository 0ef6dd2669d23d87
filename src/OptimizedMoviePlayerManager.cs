/*
 * Plays an intro as a flipbook of sprites at a fixed frame rate alongside an audio clip, drawing
 * each frame onto the VR or flat screen picked by the camera mode. PlayIntro starts the audio and
 * the frame coroutine. Near the end, the frame coroutine starts a one-second fade of the chosen
 * canvas group. Once the last sprite is passed, it calls IntroDone. Awake must run first so the
 * shared instance and the audio source are set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OptimizedMoviePlayerManager : MonoBehaviour
{
    public static OptimizedMoviePlayerManager instance { get; private set; }
    public Sprite[] introVideo;
    public RawImage singleScreen;
    public RawImage cardboardScreen;
    public AudioClip introClipRef, tagClipRef;

    /// <summary>
    /// Playback speed in sprites per second. It is scaled by real frame time, so the intro's length
    /// does not depend on the render rate.
    /// </summary>
    float FPS = 30;

    private float currentIndex;

    private Texture VideoOutput
    {
        set
        {
            if (CameraModeManager.cameraMode == CameraModeManager.CameraMode.VR3D)
                cardboardScreen.texture = value;
            else
                singleScreen.texture = value;
        }
    }

    public CanvasGroup vrCanvasGroup;
    public CanvasGroup nonVRCanvasGroup;

    private CanvasGroup canvasGroupRef;
    private AudioSource audioSourceRef;

    /// <summary>
    /// Resolved on first access and then cached, so a camera mode change after that does not switch
    /// canvas groups.
    /// </summary>
    public CanvasGroup CanvasGroupRef
    {
        get
        {
            if (canvasGroupRef == null)
            {
                if (CameraModeManager.cameraMode == CameraModeManager.CameraMode.VR3D)
                    canvasGroupRef = vrCanvasGroup;
                else
                    canvasGroupRef = nonVRCanvasGroup;
            }

            return canvasGroupRef;
        }
    }

    private void Awake()
    {
        instance = this;
        audioSourceRef = GetComponent<AudioSource>();
    }

    private bool isFadingOut;

    public void PlayIntro()
    {
        audioSourceRef.clip = introClipRef;
        audioSourceRef.time = 0;

        audioSourceRef.Play();
        StartCoroutine(IntroVideoRoutine());
    }

    IEnumerator IntroVideoRoutine()
    {
        while (currentIndex < introVideo.Length)
        {
            VideoOutput = introVideo[(int)currentIndex].texture;
            // Advances by elapsed time, not by one each frame. At 30 FPS with a 60 Hz render, the
            // index moves half a sprite per frame, so each sprite shows twice.
            currentIndex += FPS * Time.deltaTime;

            // Fading starts inside the last 30 sprites, about one second at 30 FPS, which matches
            // the fade's length. With 300 sprites, it starts when the index passes 270.
            if ((int)currentIndex > introVideo.Length - 30 && !isFadingOut)
            {
                StartCoroutine(FadeOutRoutine());
            }
            yield return null;
        }

        MainControl.ins.IntroDone();
        CanvasGroupRef.alpha = 0;
    }

    private IEnumerator FadeOutRoutine()
    {
        isFadingOut = true;
        float lerpValue = 0;

        while (lerpValue < 1)
        {
            lerpValue += Time.deltaTime;
            CanvasGroupRef.alpha = Mathf.Lerp(1, 0, lerpValue);
            yield return null;
        }
    }

    [ContextMenu("Sort introVideo")]
    private void AlphabeticalSort()
    {
        for (int i = 1; i < introVideo.Length; i++)
        {
            if (i <= 0) continue;
            if (introVideo[i].name.CompareTo(introVideo[i - 1].name) < 0)
            {
                Sprite temp = introVideo[i];
                introVideo[i] = introVideo[i - 1];
                introVideo[i - 1] = temp;
                // Steps back one after a swap, so the moved sprite keeps sinking until it is in
                // name order. The i <= 0 check then skips index zero.
                i -= 2;
            }
        }
    }
}
