/*
 * Moves a trap back and forth from where it stood at setup. SetUpTrap must run first, since it
 * stores the speed, the spans and the start point. After that, Update sets the position each frame
 * from Time.time alone rather than from the previous position.
 */
using UnityEngine;

public class BasicTrap : BasicEnemyController {

    public float xPatrolArea;
    public float yPatrolArea;

    public float xStartingPosition;
    public float yStartingPosition;

    void Update()
    {
        Patrol();
    }

    private void Patrol()
    {
        transform.position = new Vector3(PingPongOffset(Time.time * moveSpeed, xStartingPosition, xStartingPosition + xPatrolArea),
                                         PingPongOffset(Time.time * moveSpeed, yStartingPosition, yStartingPosition + yPatrolArea),
                                         transform.position.z);
    }

    /*
     * Ping Pong between two values
     */
    private float PingPongOffset(float theValue, float min, float max)  
    {
        float offsetValue = min;

        if (min != max)
        {
            // Mathf.PingPong bounces between 0 and the span. For example, min 2 and max 5 goes 2
            // to 5 and back. If min equals max, the axis stays at min.
            offsetValue += Mathf.PingPong(theValue, max - min);
        }

        return offsetValue;
    }

    public void SetUpTrap(int speed, int xPatrolArea, int yPatrolArea)
    {
        moveSpeed = speed;
        this.xPatrolArea = xPatrolArea;
        this.yPatrolArea = yPatrolArea;

        xStartingPosition = transform.position.x;
        yStartingPosition = transform.position.y;

        //If the trap is not moving
        if (xPatrolArea == 0 && yPatrolArea == 0)
        {   //Make it move vertically so animations still display properly
            // A span of 1 makes the trap bob one unit above its starting height.
            this.yPatrolArea++;
        }
    }
}
