/*
 * Flying enemy that drifts along random straight lines and shoots at the player. Start turns
 * gravity off and picks a first heading. InitializeEnemy sets the fire rate, bullet speed, aim
 * spread, speed and height band from the difficulty level. Each Update, while the player is within
 * 30 units horizontally, the enemy may fire, then steers by a jittered timer, the height band and
 * guard hits, and moves along angleOfMovement.
 */
using UnityEngine;

public class BasicProjectileEnemy : BasicEnemyController, PGCableEnemy
{
    protected int projectileSpeed;
    protected int projectileDamage;
    protected float randomAngleVariation;
    protected float fireRate;
    protected float angleOfMovement;

    public GameObject projectile;
    protected GameObject projectileParent;
    protected float timeOfLastShot;

    protected int minHeight;
    protected int maxHeight;

    protected float timeOfLastDirectionChange;
    public float directionChangeCooldown;

    public override void Start()
    {
        timeOfLastShot = 0;
        gravity = 0.0f;
        distanceToActivateX = 30.0f;
        minYDif = 20.0f;
        facingRight = true;
        player = GameObject.FindGameObjectsWithTag("Player")[0];
        controller = GetComponent<Controller2D>();
        originalColour = GetComponent<SpriteRenderer>().color;
        projectileParent = GameObject.Find("ProjectileParent");
        timeOfLastDirectionChange = 0f;
        directionChangeCooldown = 2f;
        PickNewDirection();
    }

    // Update is called once per frame
    void Update()
    {
        CalculateDistanceToPlayer();

        if (WithinActiveDistance())
        {
            ShootAtPlayer();
        }

        if (WithinActiveDistance())
        {

            // The cooldown gets a fresh ±0.5 s jitter every frame, so with the default 2 s a new
            // heading comes after roughly 1.5 to 2.5 s.
            if (timeOfLastDirectionChange + directionChangeCooldown + Random.Range(-0.5f, 0.5f) < Time.time) {
                PickNewDirection();
            }

            // The height limits win over other steering: at or below minHeight the heading is
            // drawn from 45 to 134 degrees (upward), and at or above maxHeight from 225 to 314
            // degrees (downward).
            if (transform.position.y <= minHeight) {
                angleOfMovement = Random.Range(45, 135) * Mathf.Deg2Rad;
            }
            else if (transform.position.y >= maxHeight) {
                angleOfMovement = Random.Range(225, 315) * Mathf.Deg2Rad;
            }
            else if (controller.collisions.enemy) {
                GameObject collisionObject = controller.collisions.detectedObject;
                if (collisionObject != null && collisionObject.tag.Equals("Guard")) {
                    // The guard's z rotation becomes the new heading and the timer restarts, so
                    // the enemy keeps moving the way the guard faces for a full cooldown.
                    angleOfMovement = collisionObject.transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
                    timeOfLastDirectionChange = Time.time;
                }
            }

            // Speed is constant; only the angle, in radians, decides how it splits between x and
            // y.
            velocity.x = moveSpeed * Mathf.Cos(angleOfMovement);
            velocity.y = moveSpeed * Mathf.Sin(angleOfMovement);
            controller.Move(velocity * Time.deltaTime);
        }
    }

    void ShootAtPlayer()
    {
        if (IsShootingAllowed())
        {
            // This is the angle to the player in degrees; the bullet is rotated by it plus a
            // random spread of up to randomAngleVariation either way.
            float rotationZ = Mathf.Atan2(player.transform.position.y - transform.position.y, player.transform.position.x - transform.position.x) * Mathf.Rad2Deg;
            GameObject bullet = Instantiate(projectile, transform.position, Quaternion.Euler(0, 0, rotationZ + Random.Range(-randomAngleVariation, randomAngleVariation)));
            bullet.GetComponent<EnemyProjectileFunction>().InitializeProjectile(projectileSpeed);
            bullet.transform.SetParent(projectileParent.transform); // Set the new projectile's parent to the defined projectile parent.
            DisableShooting();
        }
    }

    public void InitializeEnemy(int difficultyLevel, int minHeight, int maxHeight)
    {
        // Integer division applies where both operands are int. At difficulty 8, fireRate is
        // max(2, 3) = 3 s, projectileSpeed is 5 + 8/3 = 7, the spread is 42 degrees and moveSpeed
        // is 2 + 8/10 = 2. fireRate reaches its 2 s floor at difficulty 12.
        fireRate = Mathf.Max(2, 5 - (difficultyLevel) * 0.25f);
        projectileSpeed = 5 + (difficultyLevel / 3);
        randomAngleVariation = Mathf.Max(0, 50 - (difficultyLevel));
        moveSpeed = Mathf.Min(15, 2 + (difficultyLevel / 10));
        this.minHeight = minHeight;
        this.maxHeight = maxHeight;
    }

    void DisableShooting()
    {
        timeOfLastShot = Time.time;
    }

    bool IsShootingAllowed()
    {
        // Fires only once a jittered fireRate has passed and the player is closer than 15.5 units
        // horizontally, which is a tighter range than the 30 units that wake the enemy.
        return timeOfLastShot + fireRate + (Random.Range(-0.5f, 0.5f)) < Time.time && distanceToPlayerUnsigned < 15.5;
    }

    void PickNewDirection() {
        angleOfMovement = Random.Range(0, 360) * Mathf.Deg2Rad;
        timeOfLastDirectionChange = Time.time;
    }

    public bool canBeSpawnedOnTile(int tileNumber) {
        return true;
    }
}
