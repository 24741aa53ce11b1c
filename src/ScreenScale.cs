/*
 * Lowers the fullscreen resolution so that the height does not exceed maxHeight, keeping the
 * aspect ratio and never scaling up.
 */
using UnityEngine;

/// <summary>
/// Demoシーン用画面スケールスクリプト
/// </summary>
public class ScreenScale : MonoBehaviour
{

    public int maxHeight = 1024;
    
    void Start()
    {
        // スクリーンサイズ縮小
        float scale = (float)this.maxHeight / (float) Screen.height;
        // Example: maxHeight 1024 on a 1920×1080 screen gives scale ≈0.948, so the resolution
        // becomes 1820×1024.
        if (scale > 1)
            scale = 1;
        int x = (int)(Screen.width * scale);
        int y = (int)(Screen.height * scale);
        // Skips the call when the height is already within the limit.
        if (Screen.height != y)
            Screen.SetResolution(x, y , true, 15);
    }
}
