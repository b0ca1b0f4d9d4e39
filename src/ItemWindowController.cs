using UnityEngine;
using UnityEngine.UI;

public class ItemWindowController : MonoBehaviour {

    private Sprite[] item;

    private Image image;

    void Awake()
    {
        // Sprite index matches the argument given to UpdateItemWindow; index 0 is the starting
        // image.
        item = Resources.LoadAll<Sprite>("Sprites/HUD/Powerups");
    }

    void Start()
    {
        image = GetComponent<Image>();
        image.sprite = item[0];
    }

    public void UpdateItemWindow(int itemIndex)
    {
        // itemIndex must be a valid index into the loaded sprites, or this throws.
        image.sprite = item[itemIndex];
    }
}
