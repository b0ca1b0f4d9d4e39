using System.Collections;
using UnityEngine;

/// <summary>
/// Builds one level section into a grid of tile indices, then instantiates prefabs from it. Grid
/// cell -1 is open space, -2 is an enemy slot, any other value indexes tileSet.
/// </summary>
public class CreateWorldSection : MonoBehaviour
{
    public GameObject endOfPlatform;

    //Level dependant variables
    protected int difficultyLevel;
    protected int planeChance;
    protected int gapChance;
    protected int floatingPlatformChance;
    protected int rampChance;
    protected int totalChance;
    protected int heightChangeChance;
    protected int roofHeightChangeChance;
    protected int oldTransitionHeight;
    protected int transitionHeight;
    protected int oldRoofHeight;
    protected int roofHeight;

    //Level control Variables
    protected int builtLength;
    protected int sectionUnit;
    protected int minPlane;
    protected int maxPlane;
    protected int minGap;
    protected int maxGap;
    protected int minRamp;
    protected int maxRamp;
    /// <summary>
    /// Grid row 0 corresponds to world height minHeight, so every grid lookup subtracts minHeight
    /// from a height.
    /// </summary>
    protected int minHeight = -6;
    protected int maxHeight;
    protected int minSpaceToRoof;
    /// <summary>
    /// Grid height is maxRoofHeight - minHeight + 1, which gives 20 rows with the defaults of 13
    /// and -6.
    /// </summary>
    protected int maxRoofHeight = 13;
    protected int maxHeightChange;
    protected bool isBuildingRoof = true;

    //Block making controls
    public GameObject[] tileSet;
    protected bool canMakeRamp;
    protected bool canHeightChange;
    protected bool canRoofHeightChange;

    //Power Ups
    public GameObject[] powerUps;
    protected bool[] powerUpsAvailable;
    protected int powerUpSpawnChance;

    //Enemy stuff
    protected int[,] sectionGeneration;
    protected int[] heightsOfSection;
    protected int[] heightsOfRoofSection;
    protected GameObject enemy;
    protected int maxEnemiesToSpawn;
    protected int enemyProjectileSpeed;
    protected int variationOnAimAngle;
    protected float rateOfFire;
    protected float moveSpeed;


    public void SetCreationProbabilities(int planeChance, int gapChance, int rampChance, int floatingPlatformChance, int heightChangeChance, int roofHeightChangeChance, int powerUpSpawnChance)
    {
        this.planeChance = planeChance;
        this.gapChance = gapChance;
        this.rampChance = rampChance;
        this.floatingPlatformChance = floatingPlatformChance;
        this.heightChangeChance = heightChangeChance;
        this.roofHeightChangeChance = roofHeightChangeChance;
        this.powerUpSpawnChance = powerUpSpawnChance;
    }

    public void SetCreationStats(int difficultyLevel, int planeMin, int planeMax, int gapMin, int gapMax, int rampMin, int rampMax, int minSpaceToRoof, int playerJumpHeight, bool buildRoof)
    {
        this.difficultyLevel = difficultyLevel;
        this.minPlane = planeMin;
        this.maxPlane = planeMax;
        this.minGap = gapMin;
        this.maxGap = gapMax;
        this.minRamp = rampMin;
        this.maxRamp = rampMax;
        this.minSpaceToRoof = minSpaceToRoof;
        // Ground steps are capped by the jump height and by the roof clearance less 3. For
        // example, jump 4 with clearance 6 gives 3.
        maxHeightChange = Mathf.Min(playerJumpHeight, minSpaceToRoof - 3);
        this.isBuildingRoof = buildRoof;
        // Ground may rise to at most 9 with the default roof cap, which leaves room for the roof
        // above.
        this.maxHeight = maxRoofHeight - 4;
    }

    public void SetTileSet(GameObject[] tiles)
    {
        this.tileSet = tiles;
    }

    public void SetPowerUpsAvailable(bool[] powerUpsAvailable)
    {
        this.powerUpsAvailable = powerUpsAvailable;
    }

    public void SetEnemy(GameObject enemy, int maxEnemiesToSpawn, float rateOfFire, int enemyProjectileSpeedMin, int enemyProjectileSpeedMax, int variationOnAimAngle, float moveSpeed)
    {
        this.enemy = enemy;
        this.rateOfFire = rateOfFire;
        this.maxEnemiesToSpawn = maxEnemiesToSpawn;
        this.variationOnAimAngle = variationOnAimAngle;
        // Random.Range with ints excludes the max, so the speed is drawn from min up to max - 1.
        enemyProjectileSpeed = Random.Range(enemyProjectileSpeedMin, enemyProjectileSpeedMax);
        this.moveSpeed = moveSpeed;
    }

    /// <summary>
    /// Call the Set* methods first. totalChance must be above zero, and sectionUnit must be at
    /// least 16 or enemy placement has no valid column.
    /// </summary>
    public void CreateSection(int heightOfLastSection, int roofHeight, int sectionUnit)
    {
        //Build array for constructing the section
        sectionGeneration = new int[sectionUnit, (maxRoofHeight - minHeight + 1)];
        for(int x = 0; x < sectionUnit; x++)
        {
            for(int y = 0; y < (maxRoofHeight - minHeight + 1); y++)
            {
                sectionGeneration[x, y] = -1;
            }
        }
        heightsOfSection = new int[sectionUnit];
        heightsOfRoofSection = new int[sectionUnit];
        // Computed each call so that changed probabilities take effect for the next section.
        totalChance = planeChance + gapChance + floatingPlatformChance + rampChance;
        builtLength = 0;
        transitionHeight = heightOfLastSection;
        oldTransitionHeight = transitionHeight;
        this.roofHeight = roofHeight;
        this.sectionUnit = sectionUnit;

        //Build the section
		CreatePlane();
        while(builtLength < sectionUnit)
        {
            PickNextSection();
        }
        //Build the roof
        if (isBuildingRoof)
        {
            BuildRoof();
        }
        else
        {
            for(int x = 0; x < heightsOfRoofSection.Length; x++)
            {
                // A height above the grid means no roof in any column.
                heightsOfRoofSection[x] = (maxRoofHeight + 1);
            }
        }

        // Order matters: power-ups and enemies read the finished grid and heights, and enemies
        // must be marked (-2) before GenerateSection instantiates everything.
        ChanceOfPowerUpSpawn();
        PopulateWithEnemies();
        GenerateSection();
        // Tiles 0 and 2 are treated as left and right ground edges. A turn-around marker goes half
        // a tile outside each, at the bottom of the level.
        GeneratePlatformDetectionLogic();
    }

    public void GeneratePlatformDetectionLogic()
    {
        for(int x = 0; x < sectionUnit; x++)
        {
            // The lookup uses the recorded walking height, so for a gap column it reads the taller
            // side's height row.
            if (sectionGeneration[x, (heightsOfSection[x] - minHeight)] == 0)
            {
                var platformEnd = Instantiate(endOfPlatform, transform.position + new Vector3(x - 0.5f, minHeight - 0.5f), Quaternion.identity);
                platformEnd.transform.SetParent(transform);
            }
            else if (sectionGeneration[x, (heightsOfSection[x] - minHeight)] == 2)
            {
                var platformEnd = Instantiate(endOfPlatform, transform.position + new Vector3(x + 0.5f, minHeight - 0.5f), Quaternion.identity);
                platformEnd.transform.SetParent(transform);
            }
        }
    }

    public int GetEndingHeight()
    {
        return transitionHeight;
    }

    public int GetEndingRoofHeight()
    {
        return roofHeight;
    }

    public bool[] GetPowerUpsSpawned()
    {
        // Returns the same array it was given, with newly spawned power-ups now set to true, so
        // later sections skip them.
        return powerUpsAvailable;
    }

    //Goes through each unit and generates the world from it using prefabs.
    private void GenerateSection()
    {
        for (int x = 0; x < sectionUnit; x++)
        {
            for (int y = 0; y < (maxRoofHeight - minHeight + 1); y++)
            {
                if (sectionGeneration[x, y] > -1)
                {
                    var block = Instantiate(tileSet[sectionGeneration[x, y]], transform.position + new Vector3(x, y + minHeight), Quaternion.identity);
                    block.transform.SetParent(transform);
                }
                else if(sectionGeneration[x,y] == -2)
                {
                    // Enemy prefab must carry PGCableEnemy, or GetComponent returns null and the
                    // next line throws.
                    var newEnemy = Instantiate(enemy, transform.position + new Vector3(x, y + minHeight), Quaternion.identity);
                    newEnemy.transform.SetParent(transform);
                    newEnemy.GetComponent<PGCableEnemy>().InitializeEnemy(difficultyLevel, minHeight, maxRoofHeight);
                }
            }
        }
    }

    //Do a roll for each type of creation
    private void PickNextSection()
    {
        int roll = Random.Range(0, 100); 
        // At most one cliff or valley per pick, and it is skipped right after a ramp or another
        // cliff until a plane or gap re-enables it.
        if (roll < heightChangeChance && canHeightChange)
        {
            CreateCliffOrValley();
        }
        // If the roll lands in the ramp band while ramps are disabled, nothing is built this pass
        // and the while loop in CreateSection simply rolls again.
        roll = Random.Range(0, totalChance);
        if (roll < planeChance)
        {
            CreatePlane();
        }
        else if (roll < planeChance + gapChance)
        {
            CreateGap();
        }
        else if (roll < planeChance + gapChance + floatingPlatformChance)
        {
            CreateFloatingPlatform();
        }
        else if (canMakeRamp && roll < planeChance + gapChance + floatingPlatformChance + rampChance)
        {
            CreateRamp();
        }
    }

    private void DisableHeightChange()
    {
        canHeightChange = false;
    }

    private void EnableHeightChange()
    {
        canHeightChange = true;
    }

    //Builds a ramp which changes the height automatically.
    private void CreateRamp()
    {
        int unitLength = Random.Range(minRamp, maxRamp);
        //if the ramp goes past the end of the section, simply build a plane instead if you intially selected ramp as the option.
        if (builtLength + unitLength > sectionUnit - 1)
        {
            CreatePlane();
        }
        else
        {
            int sector = 0;
            int unitHeightGain = Random.Range(0, 100);
            //Decides between an upwards ramp or a downwards ramp.
            if(unitHeightGain < 53)
            {
                unitHeightGain = 1;
                sector = 15;
                // An upward ramp's first tile sits one above the current ground, so the height is
                // raised before the first tile is placed.
                transitionHeight = transitionHeight + 1;
            }
            else
            {
                unitHeightGain = -1;
                sector = 16;
            }
            //Builds the ramp segment by segment
            for (int x = 0; x < unitLength && (transitionHeight > minHeight && transitionHeight < maxHeight); x++)
            {
                BuildTile(sector);
                //Builds the underline of the ramp
                BuildTileColumn(sector + 2, 4, builtLength, (transitionHeight - 1), transitionHeight - minHeight);
                IncrementBuildLength(1);
                transitionHeight = transitionHeight + unitHeightGain;
            }
            //if the ramp went up take one off the height so the next section starts level with the top of the ramp
            if (unitHeightGain > 0)
            {
                transitionHeight = transitionHeight - 1;
            }
            // Blocking a ramp or cliff straight after a ramp avoids stacking slope transitions.
            DisableRampCreation();
            DisableHeightChange();
        }
    }

    //This builds a flat plane to walk on 
    private void CreatePlane()
    {
        // The upper bound is exclusive, and the loop also stops at the section end, so the last
        // plane may be cut short.
        int unitLength = Random.Range(minPlane, maxPlane);
        for (int x = 0; x < unitLength && builtLength < sectionUnit; x++)
        {
            //Builds a full block column all the way to the lowest height to allow for vertical movement.
            BuildTileColumn(1);
            IncrementBuildLength(1);
        }
        EnableRampCreation();
        EnableHeightChange();
    }

    //This builds a gap which the player must jump across to continue.
    private void CreateGap()
    {
        int unitLength = Random.Range(minGap, maxGap);
        //Checks to see if the gap will be too large to make.
        if (builtLength + unitLength + 2 > sectionUnit)
        {
            unitLength = sectionUnit - (2 + builtLength);
        }
        // With no room for a gap, nothing is built and the caller's loop picks again.
        if (unitLength > 0)
        {
            //Build the cliff end of the gap.
            BuildTileColumn(2);
            IncrementBuildLength(1);
            //Changes height for the next section
            ChangeHeight();
            //builds the unitLength of the remaining gap.
            IncrementBuildLength(unitLength, Mathf.Max(oldTransitionHeight, transitionHeight));
            //Start the next section
            BuildTileColumn(0);
            IncrementBuildLength(1);
            EnableRampCreation();
            EnableHeightChange();
        }
    }

    //This builds a cliff or valley depending on upwards or downwards movement.
    private void CreateCliffOrValley()
    {
        //Change the height first and then check if that height change was a gain or a loss.
        ChangeHeight();
        int unitHeightDifference = transitionHeight - oldTransitionHeight;
        //Height gain
        if (unitHeightDifference > 0)
        {
            //This builds the transition from one height to the next and adds stable ground to build the next section onto.
            //In this case horizontal plane with a cliff
            BuildTileColumn(0, 3, builtLength, transitionHeight, unitHeightDifference);
            BuildTileColumn(9, 4, builtLength, (transitionHeight - unitHeightDifference), ((transitionHeight - unitHeightDifference) - minHeight + 1));
            IncrementBuildLength(1);
            EnableRampCreation();
        }
        //Height loss
        else if (unitHeightDifference < 0)
        {
            //This builds the transition from one height to the next and adds stable ground to build the next section onto.
            //In this case horizontal plane with a valley to another horizontal plane.
            BuildTileColumn(2, 5, builtLength, transitionHeight - unitHeightDifference , (-unitHeightDifference));
            BuildTileColumn(11, 4, builtLength, transitionHeight, transitionHeight - minHeight + 1);
            // For a drop, the column is recorded at the old, higher height, because the cliff top
            // is where the player stands.
            IncrementBuildLength(1, oldTransitionHeight);
            DisableRampCreation();
        }
        DisableHeightChange();
    }

    //This builds a floating platform to jump onto and then from to a gap and then to start the next area.
    private void CreateFloatingPlatform()
    {
        //Do a check to see if there will be enough space to create this segment
        if (sectionUnit - builtLength > 5 + (2 * minGap))
        {
            //Build an edge block and change and log the height
            BuildTileColumn(2);
            IncrementBuildLength(1);
            ChangeHeight();
            int unitLength = Random.Range(minGap, maxGap);
            //Check if the platform and gap will be too big to finish a level
            if (unitLength + minGap + 4 > sectionUnit - builtLength)
            {
                // The trimmed gap can reach zero or below, in which case no gap columns are added.
                unitLength = sectionUnit - builtLength - minGap - 4;
            }
            IncrementBuildLength(unitLength, Mathf.Max(oldTransitionHeight, transitionHeight));
            unitLength = Random.Range(3, maxPlane);
            //Check if the platform will be too big to manage to try and tie off the level nicely
            if (unitLength + minGap + 1 > sectionUnit - builtLength)
            {
                unitLength = 3;
            }
            BuildTile(0);
            // The underside tile is skipped at minHeight because there is no grid row below it.
            if (transitionHeight != minHeight)
            {
                BuildTile(6, builtLength, (transitionHeight - 1));
            }
            IncrementBuildLength(1);
            //Generate the floating platform to the specified length
            for (int x = 0; x < (unitLength - 2); x++)
            {
                BuildTile(1);
                if (transitionHeight != minHeight)
                {
                    BuildTile(7, builtLength, (transitionHeight - 1));

                }
                IncrementBuildLength(1);
            }
            BuildTile(2);
            if (transitionHeight != minHeight)
            {
                BuildTile(8, builtLength, (transitionHeight - 1));

            }
            IncrementBuildLength(1);
            //Change the height and log it
            ChangeHeight();
			unitLength = Random.Range(minGap, maxGap);
            //Check if the gap will be too large to finish the level properly
			if(unitLength + 1 > sectionUnit - builtLength)
			{
				// Always leaves one column for the closing edge column.
				unitLength = (sectionUnit - builtLength) - 1;
			}
			//Build the gap
            IncrementBuildLength(unitLength, Mathf.Max(oldTransitionHeight, transitionHeight));
            //Build the edge of the next section which is just a normal horizontal plane.
            BuildTileColumn(0);
            IncrementBuildLength(1);
            EnableRampCreation();
            EnableHeightChange();
        }
        else
        {
            //if It cant build such a segment, repick which type of segment to build.
            PickNextSection();
        }
    }

    //Logs the old height, changes the height by a random amount up to maxHeightChange and keeps it within max/min bounds.
    private void ChangeHeight()
    {
        oldTransitionHeight = transitionHeight;
        // Random.Range with ints excludes the max, so the change runs from -maxHeightChange to
        // maxHeightChange - 1.
        int unitTransition = Random.Range(-maxHeightChange, maxHeightChange);
        if (transitionHeight > maxHeight)
        {
            transitionHeight = transitionHeight - maxHeightChange;
        }
        else if (transitionHeight < minHeight)
        {
            transitionHeight = transitionHeight + maxHeightChange;
        }
        // Clamping keeps every ground height inside the grid rows from minHeight to maxHeight.
        transitionHeight = Mathf.Clamp(transitionHeight + unitTransition, minHeight, maxHeight);
    }

    //Build a tile column with a top tile and a different tile underneath.
    private void BuildTileColumn(int tileNumber, int underTile, int lengthOfSectionToBuildAt, int heightOfSectionToBuildAt, int heightOfColumn)
    {
        BuildTile(tileNumber, lengthOfSectionToBuildAt, heightOfSectionToBuildAt);
		// The column grows downward from the given height, and heightOfColumn counts the top tile.
		for (int x = 1; x < heightOfColumn; x++)
		{
			BuildTile(underTile, lengthOfSectionToBuildAt, (heightOfSectionToBuildAt - x));
		}
    }

    //Build a tile column made of a single tile type.
    private void BuildTileColumn(int tileNumber, int lengthOfSectionToBuildAt, int heightOfSectionToBuildAt, int heightOfColumn)
    {
        BuildTile(tileNumber, lengthOfSectionToBuildAt, heightOfSectionToBuildAt);
        for (int x = 1; x < heightOfColumn; x++)
        {
            BuildTile(tileNumber, lengthOfSectionToBuildAt, (heightOfSectionToBuildAt - x));
        }
    }

    //Build a tile column at the current position down to the lowest height.
    private void BuildTileColumn(int tileNumber)
    {
        // Under tiles are the top tile index + 3, so 0, 1 and 2 pair with 3, 4 and 5. The column
        // reaches row 0.
        BuildTileColumn(tileNumber, tileNumber + 3, builtLength, transitionHeight, (transitionHeight - minHeight + 1));
    }

    //Build a single tile at the current position.
    private void BuildTile(int tileNumber)
    {
        BuildTile(tileNumber, builtLength, transitionHeight);
    }

    //Logs a single tile on the generation unit suggestion
    //-1 means the space is open, i.e there should be nothing there.
    private void BuildTile(int tileNumber, int lengthOfSectionToBuildAt, int heightOfSectionToBuildAt)
    {
        // No bounds check: the height must lie from minHeight to maxRoofHeight, and the position
        // must be below sectionUnit.
        sectionGeneration[lengthOfSectionToBuildAt, heightOfSectionToBuildAt - minHeight] = tileNumber;
    }

    //Increments the build length
    private void IncrementBuildLength(int tilesBuilt)
    {
        IncrementBuildLength(tilesBuilt, transitionHeight);
    }

    //Increments the build length for when you want to record a different transitionHeight than is stored currently
    private void IncrementBuildLength(int tilesBuilt, int heightToRecord)
    {
        // Throws if builtLength passes the end of heightsOfSection, so callers keep lengths within
        // sectionUnit.
        for (int x = 0; x < tilesBuilt; x++)
        {
            heightsOfSection[builtLength] = heightToRecord;
            builtLength++;
        }
    }

    //Builds the roof from a roof offset from the height and tightens it according to the surrounding tiles' heights
    private void BuildRoof()
    {
        // The local copy restores the ground height afterward, because GetEndingHeight reads
        // transitionHeight.
        int oldTransitionHeight = transitionHeight;
        builtLength = 0;
        while (builtLength < sectionUnit)
        {
            transitionHeight = heightsOfSection[builtLength];
            //port old roof height to compare low or high roof edges
            oldRoofHeight = roofHeight;
            if (canRoofHeightChange)
            {
                // The roof drifts by -3 to +2 only after a flat roof column, and it is capped at
                // maxRoofHeight.
                roofHeight = Mathf.Min(roofHeight + Random.Range(-3, 3), maxRoofHeight);
            }
            //Check the previous and upcoming 5 tiles to make sure the jump space between the ground and roof wont be too tight.
            for (int x = 0; x > -5 && (builtLength + x) > 0; x--)
            {
                if (roofHeight <= (heightsOfSection[builtLength + x] + minSpaceToRoof))
                {
                    roofHeight = Mathf.Min(heightsOfSection[builtLength + x] + minSpaceToRoof, maxRoofHeight);
                }
            }
            // The forward scan covers this column and the next 4, stopping before the last column.
            for (int x = 0; x < 5 && (builtLength + x) < (sectionUnit - 1); x++)
            {
                if (roofHeight <= (heightsOfSection[builtLength + x] + minSpaceToRoof))
                {
                    roofHeight = Mathf.Min(heightsOfSection[builtLength + x] + minSpaceToRoof, maxRoofHeight);
                }
            }

            if (oldRoofHeight < roofHeight)
            {
                BuildEdgeRoofTile(8, (roofHeight - oldRoofHeight), (transitionHeight - oldRoofHeight));
            }
            else if (oldRoofHeight > roofHeight)
            {
                BuildEdgeRoofTile(6, (oldRoofHeight - roofHeight), (transitionHeight - roofHeight));
            }
            else
            {
                BuildNormalRoofTile();
            }
            // A rising roof records the lower, old height for this column so the clearance seen
            // here stays the smaller one.
            if((roofHeight - oldRoofHeight) > 0)
            {
                heightsOfRoofSection[builtLength] = oldRoofHeight;
            }
            else
            {
                heightsOfRoofSection[builtLength] = roofHeight;
            }
            builtLength++;
        }
        transitionHeight = oldTransitionHeight;
    }

    //Build a plane tile for the roof
    private void BuildNormalRoofTile()
    {
        int yOffset = (transitionHeight) - roofHeight;
        BuildTile(7, builtLength, (transitionHeight - yOffset));
        // Fills from the roof tile up to maxRoofHeight, so the roof is solid to the top row.
        for (int z = 1; z < (maxRoofHeight - roofHeight + 1); z++)
        {
            BuildTile(4, builtLength, (transitionHeight - yOffset) + z);
        }
        EnableRoofHeightChange();
    }

    //Build an edged tile for the roof
    private void BuildEdgeRoofTile(int tileNumber, int heightChange, int yOffset)
    {
        BuildTile(tileNumber, builtLength, (transitionHeight - yOffset));
        for (int x = 1; x < heightChange; x++)
        {
            BuildTile(tileNumber - 3, builtLength, transitionHeight - yOffset + x);
        }
        BuildTile(tileNumber + 6, builtLength, transitionHeight - yOffset + heightChange);
        // A rising roof starts its filler at the old, lower height, so the extra span is added to
        // reach the top row.
        int remainingLength = (maxRoofHeight - roofHeight) + 1;
        if (tileNumber == 8)
        {
            remainingLength += roofHeight - oldRoofHeight; 
        }
        for (int x = heightChange + 1; x < remainingLength; x++)
        {
            BuildTile(4, builtLength, transitionHeight - yOffset + x);
        }
        // Roof height is held for one column after any roof edge.
        DisableRoofHeightChange();
    }

    private void EnableRoofHeightChange()
    {
        canRoofHeightChange = true;
    }

    private void DisableRoofHeightChange()
    {
        canRoofHeightChange = false;
    }

    private void EnableRampCreation()
    {
        canMakeRamp = true;
    }

    private void DisableRampCreation()
    {
        canMakeRamp = false;
    }

    //Figures out whether a power-up should and can spawn in this part of the level and if it does, adds it 
    //to a random position possible along the section.
    private void ChanceOfPowerUpSpawn()
    {
        int roll = Random.Range(0, 100);

        if (roll < powerUpSpawnChance)
        {
            ArrayList powerUpsAvailableForMap = new ArrayList();
            for (int x = 0; x < powerUpsAvailable.Length; x++)
            {
                if (!powerUpsAvailable[x])
                {
                    powerUpsAvailableForMap.Add(x);
                }
            }
            if(powerUpsAvailableForMap.Count > 0)
            {
                // Spawns only in the middle half. For example, with 40 units, columns 10 to 29.
                int locationToSpawn = Random.Range((sectionUnit / 4), (sectionUnit / 4) * 3);
                if (sectionGeneration[locationToSpawn, heightsOfSection[locationToSpawn] - minHeight] != -1)
                {
                    int powerUpChosen = (int)powerUpsAvailableForMap[Random.Range(0, powerUpsAvailableForMap.Count)];
                    // Requires open space two rows above the ground, where the power-up is placed.
                    if (!powerUpsAvailable[powerUpChosen] && sectionGeneration[locationToSpawn, heightsOfSection[locationToSpawn] - minHeight + 2] == -1)
                    {
                        var powerUpToGenerate = Instantiate(powerUps[powerUpChosen], transform.position + new Vector3(locationToSpawn, heightsOfSection[locationToSpawn] + 2, 0), Quaternion.identity);
                        powerUpToGenerate.transform.SetParent(transform);
                        powerUpsAvailable[powerUpChosen] = true;
                    }
                }
            }
        }
    }

    
    private void PopulateWithEnemies()
    {
        for(int x = 0; x < maxEnemiesToSpawn; x++)
        {
            // Columns from 10 to sectionUnit - 6 are used; the lower bound keeps enemies away from
            // the section start.
            int sectionIndex = Random.Range(10, sectionUnit - 5);
            int spaceToCheck = heightsOfSection[sectionIndex] - minHeight;
            // Climbs up past solid tiles to the first open cell above the ground.
            while(spaceToCheck < (maxRoofHeight - minHeight) && sectionGeneration[sectionIndex, spaceToCheck] != -1)
            {
                spaceToCheck += 1;
            }
            // A random lift below minSpaceToRoof can push the slot into a tile, and the check
            // below then rejects the spawn.
            spaceToCheck += Random.Range(0, minSpaceToRoof);
            if(spaceToCheck < (maxRoofHeight - minHeight) &&
               sectionGeneration[sectionIndex, spaceToCheck] == -1 &&
               enemy.GetComponent<PGCableEnemy>().canBeSpawnedOnTile(sectionGeneration[sectionIndex, heightsOfSection[sectionIndex] - minHeight]))
            {
                sectionGeneration[sectionIndex, spaceToCheck] = -2;
            }
        }
    }

    public void CreateWorldStart(bool isBuildingRoof)
    {
        // Moves the start piece 12 units left so it sits before the first generated section.
        transform.position = new Vector3(transform.position.x - 12, transform.position.y, transform.position.z);
        this.sectionUnit = 12;
        //Build array for constructing the section
        sectionGeneration = new int[sectionUnit, (maxRoofHeight - minHeight + 1)];
        for(int x = 0; x < sectionUnit; x++)
        {
            for(int y = 0; y < (maxRoofHeight - minHeight + 1); y++)
            {
                sectionGeneration[x, y] = -1;
            }
        }
        this.transitionHeight = 0;
        this.oldTransitionHeight = 0;
        this.roofHeight = 10;
        this.oldRoofHeight = 10;
        this.minSpaceToRoof = 5;
        heightsOfSection = new int[sectionUnit];
        heightsOfRoofSection = new int[sectionUnit];
        builtLength = 0;
        // Equal min and max for the plane length still gives 12, because the loop stops at the
        // section end.
        this.minPlane = sectionUnit;
        this.maxPlane = sectionUnit;
        this.isBuildingRoof = isBuildingRoof;
        CreatePlane();
        if (isBuildingRoof)
        {
            BuildRoof();
        }
        else
        {
            for(int x = 0; x < heightsOfRoofSection.Length; x++)
            {
                heightsOfRoofSection[x] = (maxRoofHeight + 1);
            }
        }
        // The first three columns become solid wall from the top row down, and column 3 finishes
        // the wall face.
        for(int x = 0; x < 3; x++)
        {
            CreateWallMiddleSection(x);
        }
        CreateWallRightEdge(3);
        GenerateSection();
    }

    public void CreateWorldEnd(bool isBuildingRoof, int heightOfLastSection, int heightOfLastRoof, int minSpaceToRoof)
    {
        this.sectionUnit = 10;
        //Build array for constructing the section
        sectionGeneration = new int[sectionUnit, (maxRoofHeight - minHeight + 1)];
        for(int x = 0; x < sectionUnit; x++)
        {
            for(int y = 0; y < (maxRoofHeight - minHeight + 1); y++)
            {
                sectionGeneration[x, y] = -1;
            }
        }
        this.transitionHeight = heightOfLastSection;
        this.oldTransitionHeight = heightOfLastSection;
        this.roofHeight = heightOfLastRoof;
        this.oldRoofHeight = heightOfLastRoof;
        this.minSpaceToRoof = minSpaceToRoof;
        heightsOfSection = new int[sectionUnit];
        heightsOfRoofSection = new int[sectionUnit];
        builtLength = 0;
        this.minPlane = 10;
        this.maxPlane = 10;
        this.isBuildingRoof = isBuildingRoof;
        CreatePlane();
        if (isBuildingRoof)
        {
            BuildRoof();
        }
        else
        {
            for(int x = 0; x < heightsOfRoofSection.Length; x++)
            {
                heightsOfRoofSection[x] = (maxRoofHeight + 1);
            }
        }
        // The last three columns become solid wall, and column sectionUnit - 4 is the wall face.
        for(int x = sectionUnit - 1; x > (sectionUnit - 4); x--)
        {
            CreateWallMiddleSection(x);
        }
        CreateWallLeftEdge(sectionUnit - 4);
        GenerateSection();
    }

    private void CreateWallRightEdge(int wallLocation)
    {
        // The wall face reads the next column, so it cannot be the last column.
        if (wallLocation < sectionUnit - 1)
        {
            if (isBuildingRoof)
            {
                BuildTileColumn(4, wallLocation, maxRoofHeight, maxRoofHeight - heightsOfRoofSection[wallLocation + 1]);
				BuildTileColumn(14, 5, wallLocation, heightsOfRoofSection[wallLocation + 1], heightsOfRoofSection[wallLocation + 1] - heightsOfSection[wallLocation + 1]);
                // If the neighbouring roof starts with an edge tile, it is flattened so it meets
                // the wall flush.
                if(sectionGeneration[wallLocation + 1, heightsOfRoofSection[wallLocation + 1] - minHeight] == 6)
                {
                    BuildTileColumn(4, (wallLocation + 1), maxRoofHeight, maxRoofHeight - heightsOfRoofSection[wallLocation + 1]);
                    BuildTile(7, (wallLocation + 1), heightsOfRoofSection[wallLocation + 1]);
                }
            }
            else
            {
                BuildTileColumn(5, wallLocation, maxRoofHeight, maxRoofHeight - heightsOfSection[wallLocation + 1]);
            }
            BuildTileColumn(11, 4, wallLocation, heightsOfSection[wallLocation + 1], heightsOfSection[wallLocation + 1]);
            if(sectionGeneration[wallLocation + 1, heightsOfSection[wallLocation + 1] - minHeight] == 0)
            {
                BuildTile(1, wallLocation + 1, heightsOfRoofSection[wallLocation + 1]);
            }
        }
    }

    private void CreateWallLeftEdge(int wallLocation)
    {
        if(wallLocation > 0)
        {
            if (isBuildingRoof)
            {
                BuildTileColumn(4, wallLocation, maxRoofHeight, maxRoofHeight - heightsOfRoofSection[wallLocation - 1]);
				BuildTileColumn(12, 3, wallLocation, heightsOfRoofSection[wallLocation - 1], heightsOfRoofSection[wallLocation - 1] - heightsOfSection[wallLocation - 1]);
                if(sectionGeneration[wallLocation - 1, heightsOfRoofSection[wallLocation - 1] - minHeight] == 8)
                {
                    BuildTileColumn(4, wallLocation - 1, maxRoofHeight, maxRoofHeight - heightsOfRoofSection[wallLocation - 1]);
                    BuildTile(7, wallLocation - 1, heightsOfRoofSection[wallLocation - 1]);
                }
            }
            else
            {
                BuildTileColumn(3, wallLocation, maxRoofHeight, maxRoofHeight - heightsOfSection[wallLocation + 1]);
            }
            BuildTileColumn(9, 4, wallLocation, heightsOfSection[wallLocation - 1], heightsOfSection[wallLocation - 1]);
            if(sectionGeneration[wallLocation - 1, heightsOfSection[wallLocation - 1] - minHeight] == 2)
            {
                BuildTile(1, wallLocation - 1, heightsOfRoofSection[wallLocation - 1] - minHeight);
            }
        }
    }

    private void CreateWallMiddleSection(int wallLocation)
    {
        BuildTileColumn(4, wallLocation,  maxRoofHeight, maxRoofHeight - minHeight);
    }
}
