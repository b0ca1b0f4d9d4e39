/*
 * Shifts its local x by the camera delta times parallaxFactor: with a factor of 1 the layer
 * follows the camera fully, and with 0 it stays put.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParallaxLayer : MonoBehaviour
{
    public float parallaxFactor;

    public void Move(float delta)
    {
        Vector3 nextLocalPosition = transform.localPosition;

        nextLocalPosition.x -= delta * parallaxFactor;

        transform.localPosition = nextLocalPosition;
    }
}
