using UnityEngine;

[RequireComponent(typeof(Controller2D))]
public class SlimeEnemyController : BasicEnemyController
{
    protected float gravityDirection;       // Whether gravity should equal 1 or -1

    public override void Start ()
    {
        base.Start();
        // Starts falling toward the floor; the sign of gravity decides floor or ceiling.
        gravity = -20f;
        gravityDirection = 1f;
    }

	void Update ()
    {
        CalculateDistanceToPlayer();

        if (WithinActiveDistance())
        {
            DetectDirection();
            DetectFlip();
            DetectDistanceGreatEnoughToCrawlOnRoof();
            GravityModifyVelocity();
            InputModifyVelocity();
            ClampYSpeed();
            controller.Move(velocity * Time.deltaTime);
        }
    }

    /*
     *  Specialty: Determines whether or not gravity should be at its negative. If the player gets too close, set its negative value
     */ 
    protected void DetectDistanceGreatEnoughToCrawlOnRoof()
    {
        // Between 3 and 10 units gravity keeps its last sign, so the slime does not flip back and
        // forth at one threshold.
        if (distanceToPlayerUnsigned < 3.0f)
        {
            gravity = -20.0f;
        }
        else if (distanceToPlayerUnsigned > 10.0f)
        {
            gravity = 20.0f;
        }
    }

    /*
     *  Specialty: Flip the direction of gravity
     */ 
    protected override void FlipGravity()
    {
        // Multiplying by -1 flips the sign every time this runs while the player is closer than 3
        // units.
        if (distanceToPlayerUnsigned < 3.0f)
        {
            gravity *= -1.0f;
        }
        else if (distanceToPlayerUnsigned > 10.0f)
        {
            gravity = 20.0f;
        }
    }
}
