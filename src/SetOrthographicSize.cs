using UnityEngine;

public class SetOrthographicSize : MonoBehaviour
{

    private Camera cam;
    // Start is called before the first frame update
    void Start()
    {
        cam = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Half the screen height at 16 pixels per unit, so one unit stays 16 screen pixels: 1080
        // px gives size 33.75.
        cam.orthographicSize = Screen.height / 32.0f;
    }
}
