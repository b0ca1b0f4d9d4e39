using UnityEngine;

/// <summary>
/// Toggles timeScale and the pause menu on escape, in every scene except the first.
/// </summary>
public class PauseAndUnpause : MonoBehaviour
{

    public float timeScale = 0.0f;
    public GameObject pauseMenu;
    private static PauseAndUnpause instance;

    void Start()
    {
        // Kept across scene loads, so one instance serves every level; the copy that comes with
        // loading the first scene again removes itself.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(transform.gameObject);
    }

    void Update()
    {
        if (Input.GetKeyDown("escape") && Application.loadedLevel > 0)
        {
            Pause();
        }
    }

    void Pause()
    {
        // Only an exact 1.0 counts as running; any other scale, slowed as well as paused, is set
        // back to 1.
        if (Time.timeScale == 1.0)
        {
            Time.timeScale = 0.0f;
            pauseMenu.SetActive(true);
        }
        else
        {
            Time.timeScale = 1.0f;
            pauseMenu.SetActive(false);
        }

    }
}
