using UnityEngine;
using UnityEngine.UI;

public class JumpUINumber : MonoBehaviour
{
    protected Text txt;

    // Start is called before the first frame update
    void Start()
    {
        txt = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Does nothing until Start has found a Text component on this same object.
    /// </summary>
    public void SetJumpCount(int jumpCount)
    {
        if (txt != null)
        {
            txt.text = jumpCount.ToString();
        }
    }
}
