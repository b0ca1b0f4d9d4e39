/*
 * Turns the mouse's screen position into a world position for a pixel-art view of 560 by 320
 * pixels at 16 pixels per unit. Calculate runs in Start and again when the screen size changes,
 * and finds the screen centre and the units per screen pixel. Update then offsets the main camera
 * position by the mouse's distance from that centre. GetCursorPos returns the result of the latest
 * Update.
 */
using UnityEngine;

public class CursorTracker : MonoBehaviour
{
    private Vector2 cursorPos;
    private float pixelToUnit;
    private float ppu = 16;
    public bool integerScaled = true;
    private Vector2 mousePos;
    private Vector2 nativeRes = new Vector2(560, 320);
    private Vector2 curRes;
    private Vector2 prevRes;
    private Vector2 scalingFactor;
    private Vector2 center;
    private Vector2 pixelsFromScreenCenter;
    private Vector2 unitsFromCamCenter;

    private float widthRatio, heightRatio, ratioX, ratioY, ratio;
    // Start is called before the first frame update
    void Start()
    {
        pixelToUnit = 1f / ppu;
        curRes = new Vector2(Screen.width,  Screen.height);
        prevRes = new Vector2(curRes.x, curRes.y);
        Calculate();
    }

    void Calculate() {
        curRes.Set(Screen.width, Screen.height);
        // The centre comes from the real screen size, before integer scaling replaces curRes.
        center.Set(curRes.x / 2, curRes.y / 2);
        
        if (integerScaled) {
            CalculateRealResolution();
        }
        prevRes.Set(curRes.x, curRes.y);
        // At 1920 by 1080 with integer scaling, curRes is 1680 by 960, so each axis gets 560 /
        // 1680 / 16 = 1/48 unit per screen pixel; a mouse 48 pixels right of centre lands 1 unit
        // right of the camera.
        scalingFactor.Set(nativeRes.x / curRes.x * pixelToUnit, nativeRes.y / curRes.y * pixelToUnit);
    }

    // Update is called once per frame
    void Update()
    {
        if ( ResolutionHasChanged()) {

            Calculate();
        }
        mousePos = Input.mousePosition;
       
        pixelsFromScreenCenter.Set(mousePos.x - center.x, mousePos.y - center.y);

        unitsFromCamCenter = pixelsFromScreenCenter;
        unitsFromCamCenter.Scale(scalingFactor);

        // Only the camera's x and y are used, so the result follows the camera as it moves.
        cursorPos = Camera.main.transform.position;
        cursorPos.Set(cursorPos.x + unitsFromCamCenter.x, cursorPos.y + unitsFromCamCenter.y);



    }

    bool ResolutionHasChanged() {
        return !(curRes.x == Screen.width && curRes.y == Screen.height);
    }

    public Vector2 GetCursorPos() {
        return cursorPos;
    }

    private void CalculateRealResolution () {
    
        heightRatio = Screen.height / nativeRes.y;
        ratioY = Mathf.Floor(heightRatio);

        widthRatio = Screen.width / nativeRes.x;
        ratioX = Mathf.Floor(widthRatio);

        // A window smaller than 560x320 keeps the native scale.
        ratio = Mathf.Max(1, Mathf.Min(ratioX, ratioY));

        curRes = nativeRes * ratio;
    }
}
