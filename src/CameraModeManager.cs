/// <summary>
/// The camera mode: the single, non-VR screen by default, or VR3D.
/// </summary>
public static class CameraModeManager
{
    public enum CameraMode { NonVR, VR3D }

    public static CameraMode cameraMode;
}
