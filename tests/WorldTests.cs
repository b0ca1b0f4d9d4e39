/*
 * Builds level pieces directly through OpenSection and OpenMap, which expose CreateWorldSection's
 * grid and ground heights and MapGeneration's gap and length values, and checks them against
 * layout rules. For forty seeds the first test chains a start piece, six sections and an end
 * piece, each fed the previous piece's ending ground and roof heights. It treats negative cells as
 * open and -2 as a spot where an enemy may stand. The second test runs InitializeWorldCreation at
 * three difficulties, then again after flight is attained.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Level building: the world-building trigger, MapGeneration's per-level values and
/// CreateWorldSection's grid.
/// </summary>
public class WorldTests
{
    /// <summary>
    /// Grid row y holds height y + MinHeight, so the 20 rows span heights -6 to 13, while ground
    /// heights must stay within -6 to 9.
    /// </summary>
    const int MinHeight = -6, MaxHeight = 9, Rows = 20;

    /// <summary>
    /// Builds a section from the WorldSection prefab's end piece and power-ups, the nineteen Cave
    /// tiles and fixed probabilities and stats. Only the first power-up is available, and roof is
    /// passed on to the creation stats.
    /// </summary>
    static OpenSection NewSection(bool roof)
    {
        OpenSection section = new GameObject("Section").AddComponent<OpenSection>();
        CreateWorldSection prefab = ((GameObject)Resources.Load("Prefabs/WorldSection")).GetComponent<CreateWorldSection>();
        section.endOfPlatform = prefab.endOfPlatform;
        section.powerUps = prefab.powerUps;
        GameObject[] tiles = new GameObject[19];
        for (int j = 0; j < tiles.Length; j++) tiles[j] = (GameObject)Resources.Load("Prefabs/PGC Test/Tiles/Cave" + j);
        section.SetTileSet(tiles);
        section.SetCreationProbabilities(50, 20, 15, 10, 25, 20, 60);
        section.SetCreationStats(4, 3, 8, 2, 4, 2, 4, 5, 5, roof);
        section.SetPowerUpsAvailable(new bool[10] { true, false, false, false, false, false, false, false, false, false });
        section.SetEnemy((GameObject)Resources.Load("Prefabs/WalkingEnemy"), 5, 2, 4, 8, 10, 2);
        return section;
    }

    /// <summary>
    /// Converts a column's ground height to its grid row: a height of -6 gives row 0, and a height
    /// of 2 gives row 8.
    /// </summary>
    static int Floor(OpenSection section, int x)
    {
        return section.Heights[x] - MinHeight;
    }

    [Fact]
    public void SectionsKeepTheirGroundInTheGridWithRoomUnderTheRoofAndPlaceEnemiesAndPowerUpsOnIt()
    {
        Play.Scene(Scenes.Castle);
        int enemies = 0, powerUps = 0;
        for (int seed = 0; seed < 40; seed++)
        {
            UnityEngine.Random.InitState(seed);
            // Even seeds build with a roof and odd seeds without, so both layouts are checked.
            bool roof = seed % 2 == 0;
            OpenSection start = NewSection(roof);
            start.CreateWorldStart(roof);
            // The start piece's first columns are wall from the top row down
            for (int x = 0; x < 3; x++) for (int y = 0; y < Rows; y++) Assert.NotEqual(-1, start.Grid[x, y]);
            int height = start.GetEndingHeight(), roofHeight = start.GetEndingRoofHeight();
            for (int i = 0; i < 6; i++)
            {
                OpenSection section = NewSection(roof);
                section.CreateSection(height, roofHeight, Scenes.SectionUnit);
                height = section.GetEndingHeight();
                roofHeight = section.GetEndingRoofHeight();
                Assert.InRange(height, MinHeight, MaxHeight);
                for (int x = 0; x < Scenes.SectionUnit; x++)
                {
                    Assert.InRange(section.Heights[x], MinHeight, MaxHeight);
                    // Two open rows at least above the ground, so the player fits under any roof
                    int above = Floor(section, x) + 1;
                    for (int y = above; y < above + 2 && roof; y++) Assert.True(section.Grid[x, y] < 0, "roof too low at " + x);
                    for (int y = 0; y < Rows; y++)
                    {
                        if (section.Grid[x, y] != -2) continue;
                        // Enemy spots must lie from column 10 to SectionUnit - 6, above the
                        // ground, on a floor cell of code 1, 15 or 16.
                        Assert.InRange(x, 10, Scenes.SectionUnit - 6);
                        Assert.True(y > Floor(section, x));
                        Assert.Contains(section.Grid[x, Floor(section, x)], new[] { 1, 15, 16 });
                    }
                }
                foreach (Transform child in section.transform)
                {
                    Vector3 at = child.localPosition;
                    if (child.GetComponent<BasicWalkingEnemy>() != null)
                    {
                        enemies++;
                        // Local positions map to grid cells directly in x and by subtracting
                        // MinHeight in y, and each enemy must stand on a -2 cell.
                        Assert.Equal(-2, section.Grid[(int)at.x, (int)at.y - MinHeight]);
                    }
                    if (child.GetComponent<Health>() != null || child.GetComponent<YouCanFly>() != null || child.GetComponent<Fireball>() != null)
                    {
                        powerUps++;
                        // Power-ups must stand in the middle half of the section's columns, two
                        // units above the ground, in an open cell.
                        Assert.InRange((int)at.x, Scenes.SectionUnit / 4, Scenes.SectionUnit / 4 * 3 - 1);
                        Assert.Equal(section.Heights[(int)at.x] + 2, at.y);
                        Assert.True(section.Grid[(int)at.x, (int)at.y - MinHeight] < 0);
                    }
                }
            }
            OpenSection end = NewSection(roof);
            end.CreateWorldEnd(roof, height, roofHeight, 5);
            // The end piece's columns 7 to 9 are wall from top to bottom, like the start piece's
            // first three columns.
            for (int x = 7; x < 10; x++) for (int y = 0; y < Rows; y++) Assert.NotEqual(-1, end.Grid[x, y]);
        }
        // At least one enemy and one power-up must appear across the seeds, so the placement
        // checks above actually ran.
        Assert.True(enemies > 0 && powerUps > 0);
        Play.NoErrors();
    }

    [Fact]
    public void EachLevelTakesItsValuesFromTheDifficultyAndTheJumps()
    {
        Play.Scene(Scenes.Castle);
        GameObject generator = Play.Find("MapGenerator");
        OpenMap map = generator.AddComponent<OpenMap>();
        // Copies every public field of the scene's MapGeneration into the OpenMap, so it generates
        // with the same prefabs and settings.
        foreach (System.Reflection.FieldInfo f in typeof(MapGeneration).GetFields()) f.SetValue(map, f.GetValue(generator.GetComponent<MapGeneration>()));
        Play.Frames(1);
        SmoothFollowCamera2D cam = Play.Find("RealCam").GetComponent<SmoothFollowCamera2D>();
        foreach (int difficulty in new[] { 1, 7, 12 })
        {
            map.difficultyLevel = difficulty;
            map.InitializeWorldCreation();
            // The enemy count is half the difficulty, rounded down and capped at 5: 1 gives 0, 7
            // gives 3 and 12 gives 5.
            Assert.Equal(System.Math.Min(5, difficulty / 2), map.maxEnemiesToSpawn);
            Assert.InRange(map.SectionsToBuild, map.minWorldLength, map.maxWorldLength - 1);
            Assert.Equal(map.SectionsToBuild * Scenes.SectionUnit + 5, cam.maxX);
            Assert.Equal(Scenes.SectionUnit, map.backgroundUnit);
            // Two jumps: gaps of 2 to 3
            Assert.Equal(2, map.GapMin);
            Assert.InRange(map.GapMax, 2, 3);
        }
        // Wings: a jump more, and gaps the player could not clear before
        Play.Player.IncreaseMaxJumpCount();
        map.AttainedFlight();
        Assert.Equal(4, map.GapMin);
        Assert.InRange(map.GapMax, 4, 7);
        Play.NoErrors();
    }
}

/// <summary>A map generator whose per-level values the tests can read.</summary>
public class OpenMap : MapGeneration
{
    public int GapMin { get { return gapMin; } }
    public int GapMax { get { return gapMax; } }
    public int SectionsToBuild { get { return sectionsToBuild; } }
}

/// <summary>A section whose grid the tests can read.</summary>
public class OpenSection : CreateWorldSection
{
    public int[,] Grid { get { return sectionGeneration; } }
    public int[] Heights { get { return heightsOfSection; } }
}
