/*
 * Fits the game's fixed 480×854 design area into the current screen by resizing the main camera's
 * viewport rect. SetDestRect keeps the design aspect ratio, centres the area, and stores the width
 * and height fractions in ratioW and ratioH. GetCalcWidth and the border getters read those
 * fractions back, so SetDestRect must run before them. SetDestRect2 letterboxes the camera on this
 * GameObject in the same way but keeps no state.
 */
using UnityEngine;

public class AspectManager : MonoBehaviour
{

    public Vector3 viewportPos;
    /// <summary>
    /// Share of the screen width and height that the camera rect covers, from 0 to 1, written by
    /// SetDestRect.
    /// </summary>
    public float ratioW;
    public float ratioH;
    /// <summary>
    /// Pixel size of the centred area that has the design aspect ratio.
    /// </summary>
    private float fw;
    private float fh;
    public float MAKE_WIDTH = 480f;
    public float MAKE_HEIGHT = 854f;

    void Awake()
    {
    }

    void OnApplicationQuit()
    {
        Destroy(this.gameObject);
    }
    // 카메라 전체 화면 처리   
    public void SetDestRect()
    {
        float initWidth = Screen.width;      // 가변 해상도를 위해 Screen.n .. 으로..
        float initHeight = Screen.height;    // 가변 해상도를 위해 Screen.n .. 으로..
        float fx = 0f;
        float fy = 0f;
        // Example with a 1920×1080 screen: fw = 480×1080/854 ≈ 607 and fh = 854×1920/480 = 3416,
        // which is taller than the screen.
        fw = (MAKE_WIDTH * initHeight) / MAKE_HEIGHT;
        fh = (MAKE_HEIGHT * initWidth) / MAKE_WIDTH;
        if (fw > initWidth)
        {
            // On a screen narrower than the design ratio, this makes fw equal the screen width,
            // because fh was derived from that width.
            fw = (MAKE_WIDTH  * fh) / MAKE_HEIGHT;
        }
        if (fh > initHeight)
        {
            // In the 1920×1080 example, fh becomes 854×607/480 ≈ 1080. That gives ratioW ≈ 0.316,
            // ratioH = 1, fx ≈ 656 and fy = 0.
            fh = (MAKE_HEIGHT * fw) / MAKE_WIDTH;
        }
        if(initWidth > fw) { fx = (initWidth - fw) / 2; }
        if (initHeight > fh) { fy = (initHeight - fh) / 2; }
        ratioW = (fw / initWidth);
        ratioH = (fh / initHeight);
        // Turns the pixel offset of the centred area into viewport units, so it can serve as the
        // origin of the camera rect.
        Vector3 vec = Camera.main.ScreenToViewportPoint(new Vector3(fx,fy,0));
        Camera.main.rect = new Rect(vec.x, vec.y, ratioW, ratioH);
        
    }

    // 카메라 전체 화면 처리
    public void SetDestRect2()
    {
        float targetWidth = MAKE_WIDTH;                         // 게임 가로 사이즈 
        float targetHeight = MAKE_HEIGHT;                       // 게임 세로 사이즈
        float targetRatio = targetWidth / targetHeight;
        float windowWidth = Screen.width;   // 가변 해상도를 위해 Screen.n .. 으로..
        float windowHeight = Screen.height; // 가변 해상도를 위해 Screen.n .. 으로..
        float windowRatio = windowWidth / windowHeight;
        // Greater than 1 means the window is wider than the design. For 1920×1080: 1.778 / 0.562 ≈
        // 3.16, so the width is 0.316 and x is 0.342.
        float ratio = windowRatio / targetRatio;
        Camera cam = GetComponent<Camera>();
        if (ratio < 1)
        {
            Rect rect = cam.rect;
            rect.width = 1;
            rect.height = ratio;
            rect.x = 0;
            // A window that is too tall keeps full width, gets height = ratio, and is centred
            // vertically.
            rect.y = (1 - ratio) / 2;
            cam.rect = rect;
        }
        else // ratio >= 1
        {
            float scaleWidth = 1f / ratio;
            Rect rect = cam.rect;
            rect.width = scaleWidth;
            rect.height = 1;
            rect.x = (1 - scaleWidth) / 2;
            rect.y = 0;
            cam.rect = rect;
        }
    }

    public float GetCalcWidth()
    {
        return ratioW;
    }

    public float GetLeftBorder()
    {
        return viewportPos.x;
    }

    public float GetRightBorder()
    {
        // The right edge is the left edge plus the width fraction set by SetDestRect.
        return (viewportPos.x + ratioW);
    }
}
