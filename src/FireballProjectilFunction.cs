using UnityEngine;

public class FireballProjectilFunction : RegularProjectileFunction {

	public GameObject Fireball;
	
	/// <summary>
	/// Spawns the Fireball object once, using soundPlaying as a once-only flag, then runs the base
	/// collision handling.
	/// </summary>
	protected override void DealWithCollision() {
		if (!soundPlaying) {
			Instantiate(Fireball, transform.position, transform.rotation);
			soundPlaying = true;
		}
		
		base.DealWithCollision();
	}
	
}
