/*
 * Ground enemy that wanders left and right under gravity. Each Update, PickNewDirection decides on
 * a jittered timer whether to keep walking, turn around or stand still. A guard it touches then
 * sets which side it walks to, and velocity built from direction and gravity is passed to
 * Controller2D. direction starts at 0, so the enemy stays in place until its first turn or guard
 * hit.
 */
using UnityEngine;

public class BasicWalkingEnemy : BasicEnemyController, PGCableEnemy
{
    private float timeOfLastDirectionChange;
    private float directionChangeCooldown;
    private float originalSpeed;
    public override void Start()
    {
        distanceToActivateX = 30.0f;
        minYDif = 20.0f;
        facingRight = true;
        player = GameObject.Find("Player");
        controller = GetComponent<Controller2D>();
        gravity = -20f;
        direction = 0;
        spawnTime = 60f;
        spawnPoint = null; // Setting the spawn point will need to be done using SetSpawnPoint()
        directionChangeCooldown = 1.0f;
        timeOfLastDirectionChange = 0f;
        // moveSpeed is captured here, so InitializeEnemy must run before Start for its speed to
        // survive the later resets to originalSpeed.
        originalSpeed = moveSpeed;
        originalColour = GetComponent<SpriteRenderer>().color;
        PickNewDirection();
    }

    // Update is called once per frame
    void Update()
    {
        PickNewDirection();
        if (controller.collisions.enemy) {
            GameObject collisionObject = controller.collisions.detectedObject;

            if (collisionObject != null && collisionObject.tag.Equals("Guard")) {
                // The guard's z rotation picks the side: 30 degrees sends the enemy right, 180
                // sends it left.
                direction = ((collisionObject.transform.eulerAngles.z < 90f || collisionObject.transform.eulerAngles.z > 270f) ? 1 : -1);
                // The sprite turns to match, so facing and direction stay in step.
                if ((direction == 1) != facingRight) {
                    Flip();
                }
                moveSpeed = originalSpeed;
                timeOfLastDirectionChange = Time.time;
            }
        }
        InputModifyVelocity();
        GravityModifyVelocity();
        controller.Move(velocity * Time.deltaTime);
        
    }

    void PickNewDirection() {
        // After the 1 s cooldown plus 0 to 0.5 s of jitter, the roll is 0 to 99: under 50 it walks
        // on, 50 to 74 it turns around, and 75 or more it stops.
        if (Time.time > timeOfLastDirectionChange + directionChangeCooldown + Random.Range(0f, 0.5f)) {
            int newDir = Random.Range(0, 100);
            if (newDir < 50) {
                moveSpeed = originalSpeed;
            }
            else if (newDir < 75) {
                moveSpeed = originalSpeed;
                Flip();
                // Taken from the facing rather than negated, so an enemy still at direction 0 also
                // gets a side here.
                direction = facingRight ? 1 : -1;
            }
            else {
                moveSpeed = 0;
            }
            timeOfLastDirectionChange = Time.time;
        }
    }

    /// <summary>
    /// Restarting the timer keeps a random turn from undoing this one straight away; a direction of
    /// 0 stays 0, but the sprite still flips.
    /// </summary>
    public void TurnAround() {
        timeOfLastDirectionChange = Time.time;
        Flip();
        direction *= -1;
    }

    public void InitializeEnemy(int difficultyLevel, int minHeight, int maxHeight) {
        moveSpeed = 2 + (difficultyLevel/2);
    }

    public bool canBeSpawnedOnTile(int tileNumber) {
        return tileNumber == 1 || tileNumber == 15 || tileNumber == 16;
    }
}
