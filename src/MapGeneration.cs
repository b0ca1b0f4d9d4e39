using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/**
 * World Builder
 * 
 * World that is generated starts off as an empty world. Then sections get built onto it depending on the 
 * difficulty level.
 * 
 * Difficulty Level increases telling the world generator to build harder and harder worlds.
 * 
 * */
public class MapGeneration : MonoBehaviour {
	public int difficultyLevel;
	protected GameObject projectileHolder;
	public GameObject emptyWorldSection;
	public GameObject tileSetHolder;
	public GameObject worldTransition;
	public GameObject wallOfDeath;
	public GameObject triggerWorldBuilding;
	
	public int sectionUnit;
	public int backgroundUnit;
	public int sectionsBuiltPerRun;
	
	public int minWorldLength;
	public int maxWorldLength;
	
	protected int sectionsToBuild;
	protected int sectionsBuilt;
	protected int heightOfLastSection;
	protected int heightOfLastRoof;
	protected int spaceToRoof;
	protected bool isBuildingRoof;
	protected int backgroundsBuilt;
	
	protected GameObject[] tileSet;
	protected GameObject[] backgroundSet;
	
	//WORLD CREATION VARIABLES
	public int spaceToRoofMin;
	public int spaceToRoofMax;
	
	public int planeLowestMin;
	public int planeHighestMin;
	public int planeLowestMax;
	public int planeHighestMax;
	
	public int rampLowestMin;
	public int rampHighestMin;
	public int rampLowestMax;
	public int rampHighestMax;
	
	public int absolutMaxDifficultyOfGaps;
	public int minDifficultyOfGaps;
	public int maxDifficultyOfGaps;
	
	public int minPlanceChance;
	public int maxPlanceChance;
	public int minGapChance;
	public int maxGapChance;
	public int minRampChance;
	public int maxRampChance;
	public int minFloatingPlatformChance;
	public int maxFloatingPlatformChance;
	public int minHeightChangeChance;
	public int maxHeightChangeChance;
	public int minRoofHeightChangeChance;
	public int maxRoofHeightChangeChance;
	
	//WORLD CREATION
	protected int gapLowestMin;
	protected int gapHighestMin;
	protected int gapLowestMax;
	protected int gapHighestMax;
	
	protected int planeMin;
	protected int planeMax;
	protected int gapMin;
	protected int gapMax;
	protected int rampMin;
	protected int rampMax;
	protected int planceChance;
	protected int gapChance;
	protected int rampChance;
	protected int floatingPlatformChance;
	protected int heightChangeChance;
	protected int roofHeightChangeChance;
	protected int trapChance;
	
	//enemies
	public TrapAndEnemyHolder trapsAndEnemies;
	public int projectileSpeedLowestMin;
	public int projectileSpeedHighestMin;
	public int projectileSpeedLowestMax;
	public int projectileSpeedHighestMax;
	public int aimAngleVarianceMin;
	public int aimAngleVarianceMax;
	public int maxEnemiesToSpawn;
	public int enemyMoveSpeed;
	public float rateOfFireMax;
	public float rateOfFireMin;
	
	protected GameObject enemy;
	protected int projectileSpeedMin;
	protected int projectileSpeedMax;
	protected int aimAngleVariance;
	protected int clampedEnemyMoveSpeed;
	protected float rateOfFire;
	
	protected SmoothFollowCamera2D cam;
	public Player player;
	public Abilities playerAbilities;
	
	//power up attaining information
	public bool[] powerUpsAttained;//start falling, dash, flight, swimming, fireball, mini, top of level, done
	public int powerUpSpawnChance;
	public GameObject FallingDeath;

	AudioSource audioSource;
	internal MusicController musicController;

	// Use this for initialization
	void Start ()
	{
		// upon start really just initialized the player, the camera, and the TileSetHolder Object.
		player = GameObject.Find("Player").GetComponent<Player>();

        playerAbilities = GameObject.Find("Player").GetComponent<Abilities>();
		tileSetHolder = GameObject.Find("TileSetHolder");
		trapsAndEnemies = GameObject.Find("TrapAndEnemyHolder").GetComponent<TrapAndEnemyHolder>();
		cam = GameObject.Find("RealCam").GetComponent<SmoothFollowCamera2D>();
		powerUpsAttained = new bool[playerAbilities.abilities.Length];

		audioSource = GetComponent<AudioSource>();
		
		projectileHolder = GameObject.Find("ProjectileParent");
		
		musicController = GetComponent<MusicController>();
	}

	public void StartCreatingWorld() {
		
		InitializeWorldCreation();
		
		CreateLevelBeginning();
		CreateMoreWorld();
	}
	
	/**
	 * Creates a bit of world before setting up the rest of the world
	 * that way it doesnt jump to create a world
	 * */
	void CreateLevelBeginning() {
		GameObject newSection = Instantiate( emptyWorldSection, transform.position, Quaternion.identity);
		newSection.transform.SetParent(transform);
		
		CreateWorldSection sectionBuilder = newSection.GetComponent<CreateWorldSection>();
		sectionBuilder.SetTileSet(tileSet);
		sectionBuilder.CreateWorldStart(isBuildingRoof);
		
		heightOfLastSection = sectionBuilder.GetEndingHeight();
		heightOfLastRoof = sectionBuilder.GetEndingRoofHeight();
		
		GameObject newBackground = Instantiate( backgroundSet[Random.Range(0, backgroundSet.Length)], transform.position + new Vector3(-backgroundUnit/2 - 1, 3.5f, 0), Quaternion.identity);
		newBackground.transform.SetParent(sectionBuilder.transform);
		
		GameObject newDeathReboot = Instantiate(FallingDeath, transform.position + new Vector3(-sectionUnit/2 + 1, -8.0f, 0), Quaternion.identity);
		newDeathReboot.transform.SetParent(newSection.transform);
	}
	
	
	//Build the rest of the world, builds for the length of time before deciding to close off portal.
	public void CreateMoreWorld() {
		StartCoroutine("WorldCreation");
	}
	
	/// <summary>
	/// Rebuilds every per-level value from the inspector ranges, so it must run before
	/// CreateLevelBeginning and the WorldCreation coroutine, which read tileSet, isBuildingRoof and
	/// the gap values.
	/// </summary>
	public void InitializeWorldCreation() {
		//for gaps set the difficult of gaps per the difficulty of the game, with respect to the player and what they can clear.
		maxDifficultyOfGaps = Mathf.Min(maxDifficultyOfGaps, absolutMaxDifficultyOfGaps);
		minDifficultyOfGaps = Mathf.Min(minDifficultyOfGaps, maxDifficultyOfGaps);
		
		gapHighestMax = (player.maxJumps - 1) * maxDifficultyOfGaps; 
		gapLowestMin = (player.maxJumps - 1) * minDifficultyOfGaps;
		
		// Keeps the low range below half of the highest gap and the high range above it, e.g.
		// gapHighestMax 8 gives gapHighestMin at most 4 and gapLowestMax from 4 to 8.
		gapHighestMin = Mathf.Clamp(gapHighestMin, gapLowestMin, gapHighestMax/2);
		gapLowestMax = Mathf.Clamp(gapLowestMax, gapHighestMax/2, gapHighestMax);
		
		//WORLD CREATION VARIABLES========================================================
		planeMin = Random.Range(planeLowestMin, planeHighestMin);
		planeMax = Random.Range(planeLowestMax, planeHighestMax);

		// Int Random.Range excludes the upper bound, so gapMin never reaches gapHighestMin unless
		// both are equal, in which case it returns that value.
		gapMin = Random.Range(gapLowestMin, gapHighestMin);
		gapMax = Random.Range(gapLowestMax, gapHighestMax);
		
		rampMin = Random.Range(rampLowestMin, rampHighestMin);
		rampMax = Random.Range(rampLowestMax, rampHighestMax);
		
		// Random.value rounds to 0 or 1, so roofs are built in about half of the levels.
		isBuildingRoof = Mathf.RoundToInt(Random.value) == 1;
		spaceToRoof = Random.Range(spaceToRoofMin, spaceToRoofMax);
		planceChance = Random.Range(minPlanceChance, maxPlanceChance);
		gapChance = Random.Range(minGapChance, maxGapChance);
		rampChance = Random.Range(minRampChance, maxRampChance);
		floatingPlatformChance = Random.Range(minFloatingPlatformChance, maxFloatingPlatformChance);
		heightChangeChance = Random.Range(minHeightChangeChance, maxHeightChangeChance);
		roofHeightChangeChance = Random.Range(minRoofHeightChangeChance, maxRoofHeightChangeChance);
		
		// Upper bound is exclusive here too, so a level never has exactly maxWorldLength sections.
		sectionsToBuild = Random.Range(minWorldLength, maxWorldLength);
		
		//TILE SET HOLDER BACKGROUND AND TILE SET
		tileSetHolder.GetComponent<TileSetHolder>().ChooseNewVisualStyle();
		
		// ChooseNewVisualStyle has to run first, since both getters index by the style it picks.
		tileSet = tileSetHolder.GetComponent<TileSetHolder>().getTileSet();
		backgroundSet = tileSetHolder.GetComponent<TileSetHolder>().getBackgroundSet();
		
		SpriteRenderer backgroundRender = backgroundSet[0].GetComponent<SpriteRenderer>();
		// Background width is taken from the first background prefab, so every background in a set
		// is assumed to share that width.
		backgroundUnit = (int)backgroundRender.bounds.size.x;
		musicController.SetCurrentSong(TileSetHolder.GetVisualStyle());
		
		heightOfLastSection = 0;
		heightOfLastRoof = 10;
		
		sectionsBuilt = 0;
		backgroundsBuilt = 0;
		
		// A fresh copy of the player's abilities, so marking spawned power-ups never writes back
		// into playerAbilities.
		powerUpsAttained = new bool[playerAbilities.abilities.Length];
		playerAbilities.abilities.CopyTo(powerUpsAttained, 0);
		
		//Create enemy projectile values
		projectileSpeedMin = Random.Range(projectileSpeedLowestMin, projectileSpeedHighestMin);
		projectileSpeedMax = Random.Range(projectileSpeedLowestMax, projectileSpeedHighestMax);
		aimAngleVariance = Random.Range(aimAngleVarianceMin, aimAngleVarianceMax);
		rateOfFire = Random.Range(rateOfFireMin, rateOfFireMax);
		
		// Provisional camera limit; CreateEndOfWorld replaces it once the real end is known.
		cam.SetMaxX(sectionsToBuild * sectionUnit + 5);
		
		// At least two sections per run, because the trigger for the next run is only placed when
		// i == 1.
		sectionsBuiltPerRun = Mathf.Max(2, sectionsBuiltPerRun);
		// Enemy cap grows by one every two levels and stops at 5, e.g. level 7 gives 3.
		maxEnemiesToSpawn = Mathf.Min(5, difficultyLevel/2);
	}

	// WorldCreation will loop through and create the rest of the world
	IEnumerator WorldCreation() {
		for (int i = 0; i < sectionsBuiltPerRun; i++) {
			
			enemy = trapsAndEnemies.getEnemy();
		
			// The trigger goes at the start of the second section of this run, and only while this
			// run will not reach sectionsToBuild, so later runs start when the player walks into it.
			if (i == 1 && (sectionsBuilt + sectionsBuiltPerRun - 1) < sectionsToBuild) {
				//spawn in a gameobject that will tell next world to create, so build only invokes when player is about to enter the next level.
				GameObject triggerMoreWorldCreation = Instantiate( triggerWorldBuilding, transform.position + new Vector3(sectionUnit * sectionsBuilt, 0, 0), Quaternion.identity);
				triggerMoreWorldCreation.transform.SetParent(transform);
			}
			
			//spawn in world, create the section
			GameObject newSection = Instantiate( emptyWorldSection, transform.position + new Vector3(sectionUnit * sectionsBuilt, 0, 0), Quaternion.identity);
			newSection.transform.SetParent(transform);
			
			CreateWorldSection sectionBuilder = newSection.GetComponent<CreateWorldSection>();
			sectionBuilder.SetTileSet(tileSet);
			sectionBuilder.SetCreationProbabilities(planceChance, gapChance, rampChance, floatingPlatformChance, heightChangeChance, roofHeightChangeChance, powerUpSpawnChance);
			// Jump count times 2.5, rounded, e.g. 2 jumps gives 5.
			sectionBuilder.SetCreationStats(difficultyLevel, planeMin, planeMax, gapMin, gapMax, rampMin, rampMax, spaceToRoof, Mathf.RoundToInt(player.maxJumps * 2.5f), isBuildingRoof);
			sectionBuilder.SetPowerUpsAvailable(powerUpsAttained);
			sectionBuilder.SetEnemy(enemy, maxEnemiesToSpawn, rateOfFire, projectileSpeedMin, projectileSpeedMax, aimAngleVariance, enemyMoveSpeed);
			// Each section starts at the floor and roof heights the previous one ended at, which
			// keeps the terrain joined.
			sectionBuilder.CreateSection(heightOfLastSection , heightOfLastRoof, sectionUnit);
			
			heightOfLastSection = sectionBuilder.GetEndingHeight();
			heightOfLastRoof = sectionBuilder.GetEndingRoofHeight();
			
			// Carries forward which power-ups already exist, so later sections can see what has
			// been spawned.
			powerUpsAttained = sectionBuilder.GetPowerUpsSpawned();
			
			GameObject newDeathReboot = Instantiate(FallingDeath, transform.position + new Vector3(sectionUnit * sectionsBuilt + sectionUnit/2, -8.0f, 0), Quaternion.identity);
			newDeathReboot.transform.SetParent(newSection.transform);
			
			//create background section object
			GameObject newBackground = Instantiate( backgroundSet[Random.Range(0, backgroundSet.Length)], transform.position + new Vector3(backgroundUnit * backgroundsBuilt + backgroundUnit/2, 3.5f, 0), Quaternion.identity);
			newBackground.transform.SetParent(sectionBuilder.transform);
			
			backgroundsBuilt++;
			
			sectionsBuilt++;
			yield return new WaitForSeconds(0.25f);
		}
		
		//if the current number of sections built is greater then sectionsToBuild, create end of world.
		if ( sectionsBuilt >= sectionsToBuild) {
			CreateEndOfWorld();
		}
	}
	
	public void CreateEndOfWorld() {
		//objects created should pos(i) but pos + to the length of sections built, (-1 for doors)
		GameObject newSection = Instantiate( emptyWorldSection, transform.position + new Vector3(sectionUnit * sectionsBuilt, 0, 0), Quaternion.identity);
		newSection.transform.SetParent(transform);
		CreateWorldSection sectionBuilder = newSection.GetComponent<CreateWorldSection>();
		
		sectionBuilder.SetTileSet(tileSet);
		sectionBuilder.CreateWorldEnd(isBuildingRoof, heightOfLastSection, heightOfLastRoof, spaceToRoof);
		
		//worldTransition = trigger for another instance of IncreaseDifficulty(); that will happen when player exits through world.
		Instantiate( worldTransition, transform.position + new Vector3(sectionUnit * sectionsBuilt + 5, heightOfLastSection + 2, 0), Quaternion.identity);
		// Stops the camera 9.5 units short of the end section's start.
		cam.SetMaxX(sectionsBuilt * sectionUnit - 9.5f);
				
		GameObject newBackground = Instantiate( backgroundSet[Random.Range(0, backgroundSet.Length)], transform.position + new Vector3(backgroundUnit * backgroundsBuilt + backgroundUnit/2, 3.5f, 0), Quaternion.identity);
		newBackground.transform.SetParent(sectionBuilder.transform);
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, so the children are still present while they
	/// are being enumerated.
	/// </summary>
	public void DeleteCurrentWorld() {
		foreach (Transform child in transform) {
			Destroy(child.gameObject);
		}
		foreach (Transform child in projectileHolder.transform) {
			Destroy(child.gameObject);
		}
	}
	
	//If player attains up flight, then go ahead and set the object and player and game difficulty for the next world level.
	public void AttainedFlight() {
		//SET GAP MIN MAX to a more difficulty that the player cant reach yet;
		gapHighestMax = (player.maxJumps - 1) * maxDifficultyOfGaps; 
		gapLowestMin = (player.maxJumps - 1) * minDifficultyOfGaps;
		
		gapHighestMin = Mathf.Clamp(gapHighestMin, gapLowestMin, gapHighestMax/2);
		gapLowestMax = Mathf.Clamp(gapLowestMax, gapHighestMax/2, gapHighestMax);
		
		gapMin = Random.Range(gapLowestMin, gapHighestMin);
		gapMax = Random.Range(gapLowestMax, gapHighestMax);
	}
	
	public void SpawnWallOfDeath() {
		// Placed at a fixed world position behind the level start.
		GameObject newObj = Instantiate(wallOfDeath, new Vector3(-20, -8.0f, 0), Quaternion.identity);
		newObj.transform.SetParent(transform);
	}
	
	// made for public function that can be called by others, (see WallOfDeath.cs)
	public int GetDifficultyLevel() {
		return difficultyLevel;
	}
	
	public void turnOffSound() {
		audioSource.Stop();
		musicController.StopSong();
	}
	
	public void ResetDifficulty() {
		difficultyLevel = 0;
	}
	
	public void IncreaseDifficulty() {
		difficultyLevel = difficultyLevel + 1;
	}
}
