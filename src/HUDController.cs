using UnityEngine;
using UnityEngine.UI;

/*
 * Defines the modifications to be made to the HUD and provides functionality to the children
 */
public class HUDController : MonoBehaviour {

    //Player execution data
    public GameObject playerObject;
}
