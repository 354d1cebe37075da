/*
 * Chooses frame rate, physics step, vsync and render resolution from the active graphics tier, and
 * sets static flags that other code reads. It then creates the haptic manager that HapticFeedback
 * forwards to. Configure must therefore run before HapticFeedback.
 */
using UnityEngine;
using UnityEngine.Rendering;

public static class Device
{
    public static bool IsLowMemoryDevice = false;
    public static bool DisablePostProcessingFX = false;

    public static float CanvasResizeScale;

    // Hook Singleton Member ------------------------------------------------------------------------

    private static HapticFeedbackManager _hapticFeedbackManager;

    // Device Static Methods -------------------------------------------------------------------------

    public static void Configure()
    {
        // A tier outside the three cases leaves all settings and flags unchanged; only the haptic
        // setup below still runs.
        switch (Graphics.activeTier)
        {
            case GraphicsTier.Tier1:
                Application.targetFrameRate = 30;
                Time.fixedDeltaTime = 1f / 50f;
                // vSyncCount 2 presents on every second vertical blank, for example 30 fps on a 60
                // Hz display, which matches the 30 target.
                QualitySettings.vSyncCount = 2;

                IsLowMemoryDevice = true;
                DisablePostProcessingFX = true;
                // Halves each screen dimension in full-screen mode, for example 1080x1920 becomes
                // 540x960.
                Screen.SetResolution(Mathf.RoundToInt(Screen.width * 0.5f), Mathf.RoundToInt(Screen.height * 0.5f), true);
                CanvasResizeScale = 1f;
                break;
            case GraphicsTier.Tier2:
                Application.targetFrameRate = 30;
                Time.fixedDeltaTime = 1f / 50f;
                QualitySettings.vSyncCount = 2;

                IsLowMemoryDevice = false;
                DisablePostProcessingFX = true;
                // Scales each dimension by three quarters, for example 1080x1920 becomes 810x1440.
                Screen.SetResolution(Mathf.RoundToInt(Screen.width * 0.75f), Mathf.RoundToInt(Screen.height * 0.75f), true);
                CanvasResizeScale = 1f;
                break;
            case GraphicsTier.Tier3:
                Application.targetFrameRate = 60;
                Time.fixedDeltaTime = 1f / 100f;
                QualitySettings.vSyncCount = 1;

                IsLowMemoryDevice = false;
                DisablePostProcessingFX = false;
                CanvasResizeScale = 1f;
                break;
        }

        // Each call to Configure replaces any earlier manager with a fresh one.
        _hapticFeedbackManager = new HapticFeedbackManager();
        _hapticFeedbackManager.Init();
    }

    public static void HapticFeedback(HapticFeedbackType type)
    {
        _hapticFeedbackManager.Trigger(type);
    }
}
