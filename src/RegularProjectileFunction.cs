using UnityEngine;

/// <summary>
/// Moves along its starting z rotation, raycasts for hits each frame, and on a hit or past range
/// damages, hides and then destroys itself.
/// </summary>
public class RegularProjectileFunction : MonoBehaviour {



    //To be customized in each unique prefab
    public LayerMask ObstacleCollideLayer;

    /// <summary>
    /// Layers checked for damageable targets; the hit object must carry a BasicCharacter or the
    /// damage call fails.
    /// </summary>
    public LayerMask EnemyCollideLayer;

    /// <summary>
    /// Length of each probe ray, in world units.
    /// </summary>
    public float projectileHitDistance;

    public float projectileSpeed;

    public int projectileDamage;



    /// <summary>
    /// Z rotation captured at Start; every frame's ray sweep restarts from this angle.
    /// </summary>
    private float originalAngleOfRotation;
    /// <summary>
    /// Left at the last swept angle after hit detection, and movement then uses it as the heading.
    /// </summary>
    private float angleOfRotation;


    private Vector2 startPosition;
    /// <summary>
    /// Past this distance from the spawn point the projectile is treated as collided.
    /// </summary>
    public float range;


    protected RaycastHit2D hitWorld;
    protected RaycastHit2D hitEnemy;

    //Does the projectile play a sound when it hits an enemy?
    private AudioSource source;
    public AudioClip hit;
    /// <summary>
    /// Keeps damage and sound to a single time while the object lingers before Destroy.
    /// </summary>
    protected bool soundPlaying;

    // Use this for initialization
    protected virtual void Start() {
        //initialize the position and rotation values
        originalAngleOfRotation = transform.localEulerAngles.z;
        angleOfRotation = originalAngleOfRotation;
        startPosition = transform.position;
        source = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    protected virtual void Update() {
        // Detection runs before movement, so a hit found this frame is handled before the
        // projectile moves again.
        HandleProjectileHitDetection();
        if (isCollidedOrMaxRange()) {
           
            DealWithCollision();
        }
        //Handle the movement of the projectile
        HandleProjectileTrajectory();
    }

    /// <summary>
    /// A hit from any earlier frame stays set, so once true this stays true until the object is
    /// destroyed.
    /// </summary>
    protected virtual bool isCollidedOrMaxRange() {
        return hitEnemy || hitWorld || (Vector2.Distance(startPosition, transform.position) > range);
    }

    //Detect a Collision using raycasts
    protected virtual void HandleProjectileHitDetection() {
        // Restarting from the original angle keeps the sweep from drifting 360 degrees further
        // each frame.
        angleOfRotation = originalAngleOfRotation;

        // The sweep stops at the first hit, so angleOfRotation stays on the direction that hit,
        // and the ray was cast before the 90 degree step.
        for (int i = 0; i < 4; i++) {
            if (hitEnemy || hitWorld) {
                break;
            }
            //Cast rays in four directions, turning 90 degrees each loop
            Vector2 dir = new Vector2(Mathf.Cos(angleOfRotation * Mathf.Deg2Rad) * projectileSpeed,
                                      Mathf.Sin(angleOfRotation * Mathf.Deg2Rad) * projectileSpeed);

            //Check for a hit with obstacles
            hitWorld = Physics2D.Raycast(transform.position, dir, projectileHitDistance, ObstacleCollideLayer);

            //Check for hits with enemies
            hitEnemy = Physics2D.Raycast(transform.position, dir, projectileHitDistance, EnemyCollideLayer);

            // With no hit all four turns run, which ends at original + 360, the same heading as
            // the start.
            angleOfRotation += 90;

        }
    }


    //Extending the class can change the trajectory of the projectile.
    protected virtual void HandleProjectileTrajectory() {
        //Calculate the movement of the projectile over the shot, and change it 
        //based upon movement over the last Time.deltatime seconds
        float x = transform.position.x + Mathf.Cos(angleOfRotation * Mathf.Deg2Rad) * projectileSpeed * Time.deltaTime;
        float y = transform.position.y + Mathf.Sin(angleOfRotation * Mathf.Deg2Rad) * projectileSpeed * Time.deltaTime;
        // z is forced to 0 on every move.
        transform.position = new Vector3(x,y,0);
    }

    protected virtual void DealWithCollision()
    {
        if (hitEnemy && !soundPlaying)
        {
            source.PlayOneShot(hit);
            hitEnemy.transform.gameObject.GetComponent<BasicCharacter>().DecrementHealth(projectileDamage);
            soundPlaying = true;
        }
        GetComponent<Renderer>().enabled = false;

        GetComponent<Collider2D>().enabled = false;

        // Waiting for the clip length lets the hit sound finish; hit must be assigned or this
        // throws even when nothing was struck.
        Destroy(gameObject, hit.length);
    }

    /// <summary>
    /// Takes an int, so any fractional speed passed in is lost.
    /// </summary>
    public virtual void InitializeProjectile(int projectileSpeed) {
        this.projectileSpeed = projectileSpeed;
    }
}
