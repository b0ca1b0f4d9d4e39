/*
 * Shared base for the enemies. Start fills movement defaults and finds the first object tagged
 * Player. Subclasses call the protected helpers from their own Update to measure horizontal
 * distance to the player, choose and face a direction, build velocity and hand it to
 * Controller2D.Move. DecrementHealth is where damage arrives. On death it schedules a respawn
 * through the spawn point, counts the kill, awards points unless deadFromWall was set, and
 * destroys the object.
 */
using UnityEngine;

[RequireComponent(typeof(Controller2D))]
public class BasicEnemyController : MonoBehaviour, BasicCharacter
{
    public int enemyHealth;
    public int enemyMaxHealth;

    public int damage;

    public float moveSpeed;

    protected float gravity;
    protected Vector3 velocity;

    public int direction;

    public float distanceToActivateX;
    public float minYDif;

    public bool facingRight;

    public float maxYSpeed;

    protected Controller2D controller;
    protected GameObject player;

    protected float distanceToPlayerSigned;
    protected float distanceToPlayerUnsigned;

    protected bool deadFromWall;

    public GameObject spawnPoint;

    public float spawnTime;

    public int ENEMY_SLAIN_POINTS;
    protected Color originalColour;
    // Start is called before the first frame update
    public virtual void Start()
    {
        moveSpeed = 2;
        maxYSpeed = 15f;
        distanceToActivateX = 30.0f;
        minYDif = 20.0f;
        facingRight = true;
        // Takes the first object tagged Player; if there is none, indexing the empty array throws.
        player = GameObject.FindGameObjectsWithTag("Player")[0];
        controller = GetComponent<Controller2D>();
        gravity = -20f;
        direction = 0;
        spawnTime = 60f;
        originalColour = GetComponent<SpriteRenderer>().color;
    }

    protected void CalculateDistanceToPlayer()
    {
        // Only x is measured, and the sign tells which side the player is on: a player at x 4 and
        // an enemy at x 10 gives -6, so direction becomes -1.
        distanceToPlayerSigned = player.transform.position.x - transform.position.x;
        distanceToPlayerUnsigned = Mathf.Abs(distanceToPlayerSigned);
    }

    protected void DetectDirection()
    {
        direction = 0;
        direction = distanceToPlayerSigned > 0 ? 1 : -1;
    }

    protected bool WithinActiveDistance()
    {

        return distanceToPlayerUnsigned < distanceToActivateX;
    }

    protected void DetectFlip()
    {
        // The 0.5 unit dead zone keeps an enemy almost level with the player from turning back and
        // forth each time the sign of the gap changes.
        if (distanceToPlayerUnsigned > 0.5)
        {
            if (facingRight && direction < 0)
            {
                Flip();
            }
            else if (!facingRight && direction > 0)
            {
                Flip();
            }
        }
    }

    protected void Flip()
    {
        facingRight = !facingRight;
        // A 180 degree turn about y mirrors the sprite, and each call also toggles facingRight, so
        // the two stay in step.
        transform.Rotate(new Vector3(0, 180, 0));
    }

    protected void GravityModifyVelocity()
    {
        // Vertical speed is reset on contact and gravity is then added, so with gravity -20 and a
        // 0.02 s frame the enemy starts that frame at -0.4.
        if (controller.collisions.above || controller.collisions.below) // Is the player touching the ground?
        {
            velocity.y = 0; // Stop any downward velocity.
        }
        velocity.y += gravity * Time.deltaTime; // Apply gravity over time.
    }

    protected void InputModifyVelocity()
    {
        velocity.x = direction * moveSpeed;
    }

    protected void ClampYSpeed()
    {
        velocity.y = Mathf.Clamp(velocity.y, -maxYSpeed, maxYSpeed);
    }

    protected virtual void FlipGravity()
    {
        // Calling it twice restores the original pull; with gravity 0, as the flying subclasses
        // set it, it has no effect.
        gravity *= -1;
    }

    public void DecrementHealth(int damage) {
        // Already killed this frame (Destroy waits for the frame's end): not counted again.
        if (enemyHealth <= 0) {
            return;
        }
        enemyHealth -= damage;
        if (enemyHealth <= 0) {
            if (spawnPoint != null) {
                // Respawn is handed to the spawn point, which must carry a SpawnEnemy component;
                // an enemy without a spawn point is just removed.
                spawnPoint.GetComponent<SpawnEnemy>().DestroyAndSetSpawnInGivenTime(spawnTime);
            }
            ScoreKillsController.IncreaseKillCount();
            if (!deadFromWall) {
                ScoreNumberController.gainScorePoints(ENEMY_SLAIN_POINTS);
            }
            Destroy(gameObject);
        }
        // This also runs after a killing hit, and revertColour is reached by name through Invoke,
        // so that method name must stay as written.
        GetComponent<SpriteRenderer>().color = Color.red;
        Invoke("revertColour", 0.5f);

    }

    public int getEnemyPointValue() {
        return ENEMY_SLAIN_POINTS;
    }

    /// <summary>
    /// Set this before the killing hit so the kill is counted without awarding ENEMY_SLAIN_POINTS.
    /// </summary>
    public void setDeadFromWall(bool changeDead){
        deadFromWall = changeDead;
    }

    protected void revertColour(){
        GetComponent<SpriteRenderer>().color = originalColour;
    }
}
