/*
 * Flying enemy that keeps setting a heading toward the player, with random spread, and flies
 * straight along it. While the player is within 30 units horizontally, Update re-aims on a
 * jittered timer, keeps to the height band from InitializeEnemy, follows a guard's rotation when
 * it hits one, and picks a random heading after other collisions. directionChangeCooldown is not
 * set in Start, so it comes from the Inspector or from InitializeEnemy.
 */
using UnityEngine;

public class BasicRammingEnemy : BasicEnemyController, PGCableEnemy
{
    protected float angleOfMovement;
    protected float randomAngleVariation;
    protected int minHeight;
    protected int maxHeight;

    protected float timeOfLastDirectionChange;
    public float directionChangeCooldown;

    public override void Start()
    {
        timeOfLastDirectionChange = 0;
        gravity = 0.0f;
        distanceToActivateX = 30.0f;
        minYDif = 20.0f;
        facingRight = true;
        player = GameObject.FindGameObjectsWithTag("Player")[0];
        controller = GetComponent<Controller2D>();
        originalColour = GetComponent<SpriteRenderer>().color;
        PickNewDirection();
    }

    // Update is called once per frame
    void Update()
    {
        CalculateDistanceToPlayer();
        if (WithinActiveDistance())
        {
            if (timeOfLastDirectionChange + directionChangeCooldown + Random.Range(-0.5f, 0.5f) < Time.time) {
                PickNewDirection();
            }

            if (transform.position.y <= minHeight) {
                angleOfMovement = Random.Range(45, 135) * Mathf.Deg2Rad;
            }
            else if (transform.position.y >= maxHeight) {
                angleOfMovement = Random.Range(225, 315) * Mathf.Deg2Rad;
            }
            else if (controller.collisions.enemy) {
                GameObject collisionObject = controller.collisions.detectedObject;
                if (collisionObject != null && collisionObject.tag.Equals("Guard")) {
                    angleOfMovement = collisionObject.transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
                    timeOfLastDirectionChange = Time.time;
                }
            }
            else if (controller.collisions.AnyCollisions()) {
                angleOfMovement = Random.Range(0, 360) * Mathf.Deg2Rad;
            }

            velocity.x = moveSpeed * Mathf.Cos(angleOfMovement);
            velocity.y = moveSpeed * Mathf.Sin(angleOfMovement);
            controller.Move(velocity * Time.deltaTime);
        }
    }

    public void InitializeEnemy(int difficultyLevel, int minHeight, int maxHeight)
    {
        // At difficulty 10, with integer division: moveSpeed is 5 + 10/2 = 10, the spread is
        // max(15, 40) = 40 degrees, and it re-aims every max(2, 4 - 1) = 3 s.
        moveSpeed = Mathf.Min(20, 5 + (difficultyLevel / 2));
        this.minHeight = minHeight;
        this.maxHeight = maxHeight;
        randomAngleVariation = Mathf.Max(15, 50 - (difficultyLevel));
        directionChangeCooldown = Mathf.Max(2, 4 - (difficultyLevel/10));
    }

    void PickNewDirection() {
        // Atan2 already returns radians here, so only the spread is converted from degrees.
        float rotationZ = Mathf.Atan2(player.transform.position.y - transform.position.y, player.transform.position.x - transform.position.x);
        angleOfMovement = rotationZ + (Random.Range(-randomAngleVariation,randomAngleVariation) * Mathf.Deg2Rad);
        timeOfLastDirectionChange = Time.time;
    }

    public bool canBeSpawnedOnTile(int tileNumber) {
        return true;
    }
}
