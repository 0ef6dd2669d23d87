/*
 * Each frame renders the camera into a temporary texture sized to its pixel rect, then draws that
 * texture into stereoScreen, or the screen when it is null, at the same rect. Start must run first
 * to cache the rect and the target's size, depth and format.
 */
using UnityEngine;

public class CardboardRenderTarget : MonoBehaviour {
    public StereoController controller;

    RenderTexture stereoScreen;

    Camera camera;
    int screenWidth, screenHeight;

    int depth;
    RenderTextureFormat format;

    Rect pixRect;
    
    // Use this for initialization
    void Start () {
        camera = gameObject.GetComponent<Camera>();
        camera.targetTexture = stereoScreen;

        // Read once here, so later viewport changes are not picked up.
        pixRect = camera.pixelRect;
        screenWidth = stereoScreen ? stereoScreen.width : Screen.width;
        screenHeight = stereoScreen ? stereoScreen.height : Screen.height;

        depth = stereoScreen ? stereoScreen.depth : 16;
        format = stereoScreen ? stereoScreen.format : RenderTextureFormat.RGB565;
    }

    void LateUpdate() {

        camera.targetTexture = RenderTexture.GetTemporary((int)pixRect.width, (int)pixRect.height, depth, format);
        camera.Render();

        RenderTexture oldRenderTex = RenderTexture.active;

        RenderTexture.active = stereoScreen;

        GL.PushMatrix();
        GL.LoadPixelMatrix(0.0f, screenWidth, screenHeight, 0.0f); //w, h
        Rect targetPosition = pixRect;
        // Converts the bottom-left pixelRect origin to the top-down pixel matrix: screenHeight
        // 1080, height 540, y 0 gives 540.
        targetPosition.y = (screenHeight - pixRect.height) - pixRect.y;
        Debug.Log(camera.targetTexture);
        Graphics.DrawTexture(targetPosition, camera.targetTexture);
        GL.PopMatrix();
        
        RenderTexture.active = oldRenderTex;
        // Released and cleared every frame, so each LateUpdate renders into a fresh temporary
        // texture.
        RenderTexture.ReleaseTemporary(camera.targetTexture);
        camera.targetTexture = null;
    }
}
