using UnityEngine;

public class PixelPerfectScale : MonoBehaviour
{
    public int screenHorizontalPixels = 560;
    public int screenVerticalPixels = 320;

    private double screenPixelsX, screenPixelsY, widthRatio, heightRatio, ratioX, ratioY, ratio;

    private Vector2 nativeSize;

    // Start is called before the first frame update
    void Start()
    {
        nativeSize = new Vector2(35f, 20f);
    }

    // Update is called once per frame
    void Update()
    {
        screenPixelsX = Screen.width;
        screenPixelsY = Screen.height;

        heightRatio = screenPixelsY / screenVerticalPixels;
        ratioY = Mathf.Floor((float)heightRatio);

        widthRatio = screenPixelsX / screenHorizontalPixels;
        ratioX = Mathf.Floor((float)widthRatio);

        // Largest whole multiple of 560x320 that fits the screen: at 1920x1080 the ratio is 3 and
        // the scale becomes 105x60 (a smaller screen keeps 1). It is recomputed every frame, so a
        // resize applies at once.
        ratio = Mathf.Max(1, Mathf.Min((float)ratioX, (float)ratioY));

        transform.localScale = nativeSize * (float)ratio;

    }
}
