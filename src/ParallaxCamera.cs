/*
 * Reports each change of the object's x position to the subscribers of onCameraTranslate, at most
 * once per Update, in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParallaxCamera : MonoBehaviour
{
    public delegate void ParallaxCameraDelegate(float deltaMovement);
    public ParallaxCameraDelegate onCameraTranslate; 

    float oldPosition;

   
    void Start()
    {
        oldPosition = transform.position.x;
    }

    void Update()
    {
        if(transform.position.x != oldPosition)
        {
            if(onCameraTranslate != null)
            {
                // This is old minus new, so moving right by 2 gives -2.
                float delta = oldPosition - transform.position.x;
                onCameraTranslate(delta);
            }

            oldPosition = transform.position.x;
        }
    }

}
