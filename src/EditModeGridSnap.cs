using UnityEngine;

[ExecuteInEditMode]
public class EditModeGridSnap : MonoBehaviour
{
    public float snapValue = 0.5f;
	public float depth;
    void Update()
    {
        //This script will automatically delete itself when play mode starts.
        if (Application.isPlaying)
            Destroy(this);
        else
        {
            //calculate new values for the x and y position of the object:
            float snapMulti = 1 / snapValue;
            float x = Mathf.Round(transform.position.x * snapMulti) / snapMulti;
            float y = Mathf.Round(transform.position.y * snapMulti) / snapMulti;
            // z is always set to depth, whatever the object's current z.
            //assign the new position values to the object:
            transform.position = new Vector3(x, y, depth);
        }
    }
}
