using UnityEngine;

public class EnemyProjectileFunction : MonoBehaviour {
	
	public LayerMask ObstacleCollideLayer;
	public LayerMask EnemyCollideLayer;
	public float projectileHitDistance;
	
	public float projectileSpeed;
	public int projectileDamage;
	
	private float originalAngleOfRotation;
	private float angleOfRotation;
	
	private Vector2 startPosition;
	
	public float range;
	protected RaycastHit2D hitWorld;
	protected RaycastHit2D hitEnemy;
	
	
	protected virtual void Start () {
		//initialize starting position
		originalAngleOfRotation = transform.localEulerAngles.z;
		angleOfRotation = originalAngleOfRotation;
		startPosition = transform.position;
	}
	
	/**
	* Each time a projectile moves it checks the hitbox of the projectile with
	* the LayerMask that can be hit
	* 
	*/
	protected virtual void Update () {
		HandleProjectileHitDetection();
		
		if (isCollidedOrMaxRange()) {
			DealWithCollision();
		}
		
		HandleProjectileTrajectory();
	}
	
	protected virtual bool isCollidedOrMaxRange() {
		return (hitEnemy) || (hitWorld) || (Vector2.Distance(startPosition, transform.position) > range);
	}
	
	protected virtual void HandleProjectileHitDetection(){
		angleOfRotation = originalAngleOfRotation;
		//handle checking for hit enemy and hit world
		for (int i = 0; i < 4 && (!hitEnemy && !hitWorld) ; i++) {
			//step to the next position
			float x = Mathf.Cos(angleOfRotation * Mathf.Deg2Rad) * projectileSpeed;
			float y = Mathf.Sin(angleOfRotation * Mathf.Deg2Rad) * projectileSpeed;
			
			// dir is the step itself, so the ray points along the heading wherever the projectile is.
			Vector2 dir = new Vector2(x,y);
			
			//perform checks
			hitWorld = Physics2D.Raycast(transform.position, dir, projectileHitDistance, ObstacleCollideLayer);
			hitEnemy = Physics2D.Raycast(transform.position, dir, projectileHitDistance, EnemyCollideLayer);
			//only works if the transform.position is centered on the object.
			angleOfRotation += 90.0f;
		}
	}
	
	protected virtual void HandleProjectileTrajectory() {
		float x = transform.position.x + Mathf.Cos(angleOfRotation * Mathf.Deg2Rad) * projectileSpeed * Time.deltaTime;
		float y = transform.position.y + Mathf.Sin(angleOfRotation * Mathf.Deg2Rad) * projectileSpeed * Time.deltaTime;
		
		transform.position = new Vector3(x,y,0);
	}
	
	protected virtual void DealWithCollision() {
		//execute collide function of hit collider, destroy itself,
		if (hitEnemy) {
			// Assumes anything on the enemy layer has a BasicCharacter.
			hitEnemy.transform.GetComponent<BasicCharacter>().DecrementHealth(projectileDamage);
		}
		Destroy(gameObject);
	}
	
	public virtual void InitializeProjectile(int projectileSpeed) {
		this.projectileSpeed = projectileSpeed;
	}
}
