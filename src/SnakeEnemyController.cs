/*
 * Enemy with no special behaviour: while within active distance, it runs the shared direction,
 * flip, gravity, input and move steps each frame.
 */
using UnityEngine;

public class SnakeEnemyController : BasicEnemyController
{
    void Update()
    {
        CalculateDistanceToPlayer();

        if (WithinActiveDistance())
        {
            DetectDirection();
            DetectFlip();
            GravityModifyVelocity();
            InputModifyVelocity();
            ClampYSpeed();
            controller.Move(velocity * Time.deltaTime);
        }
    }
}
