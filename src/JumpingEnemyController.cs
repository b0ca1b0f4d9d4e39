/*
 * Enemy that runs the shared enemy steps each frame while within active distance and adds upward
 * jump velocity whenever its controller reports ground below.
 */
using UnityEngine;

[RequireComponent(typeof(Controller2D))]
public class JumpingEnemyController : BasicEnemyController
{

    float timeToJumpApex;
    float jumpVelocity;


	public override void Start ()
    {
        base.Start();
        timeToJumpApex = 0.4f;
        // With gravity at -20 this gives 20 * 0.4 + 1 = 9 units per second upward.
        jumpVelocity = -(gravity) * timeToJumpApex + 1.0f;
	}
	

	void Update ()
    {
        CalculateDistanceToPlayer();

        if (WithinActiveDistance())
        {
            DetectDirection();
            DetectFlip();
            GravityModifyVelocity();
            InputModifyVelocity();

            // Specialty: Jumping enemy should jump every time it hits the ground
            if (controller.collisions.below)
            { 
                velocity.y += jumpVelocity;
            }

            ClampYSpeed();
            controller.Move(velocity * Time.deltaTime);
        }
    }
}
