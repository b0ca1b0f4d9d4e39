using UnityEngine;

/// <summary>
/// Enter or return hides the title screen and loads the next scene by build index.
/// </summary>
public class TitleScreenLoadLevel : MonoBehaviour
{
    private GameObject titleScreen;

    // Use this for initialization
    void Start()
    {
        // Kept across loads; every later scene still responds to enter by loading the next scene.
        DontDestroyOnLoad(transform.gameObject);
        titleScreen = GameObject.Find("TitleScreen");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("enter") || Input.GetKeyDown("return"))
        {
            // The title screen went with the first scene; later scenes only load the next one.
            if (titleScreen != null)
            {
                titleScreen.SetActive(false);
            }
            Application.LoadLevel(Application.loadedLevel + 1);
        }
    }
}
