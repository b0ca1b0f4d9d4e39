/*
 * Plays the example's scenes through Play. Each test loads a scene, steps frames or seconds, and
 * feeds keys, buttons, axes and the mouse through Input. It then reads positions, texts and image
 * names of objects found by name, and ends with Play.NoErrors. Scores and kills are read both from
 * the HUD texts and from static controllers. Floor and Peak serve the jump checks, and PointAt
 * turns a world point into a cursor position for the castle's camera.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job the game offers, through the example's scenes as the game is played.
/// </summary>
public class JobTests
{
    const float Floor = -16.6f;     // the player's height standing on the start room's floor

    /// <summary>The highest the player gets before it is back on the floor.</summary>
    static float Peak()
    {
        // Starting at Floor keeps the result from going below zero; the 90 frames must cover the
        // whole jump and the landing.
        float peak = Floor;
        for (int i = 0; i < 90; i++)
        {
            Play.Frames(1);
            peak = Mathf.Max(peak, Play.Position("Player").y);
        }
        return peak - Floor;
    }

    [Fact]
    public void TitleBlinksAKeyLoadsTheCastleAndEnterHidesTheTitle()
    {
        Play.Scene(Scenes.Title);
        Assert.Equal("", Play.Text("PressAnyKey"));
        Play.Seconds(0.5f);
        Assert.Equal("Press any key", Play.Text("PressAnyKey"));
        Play.Key("x");
        Assert.Equal(Scenes.Castle, Application.loadedLevel);

        // With FlashText off, only TitleScreenLoadLevel can load the castle
        Play.Scene(Scenes.Title);
        Play.Find("PressAnyKey").GetComponent<FlashText>().enabled = false;
        Play.Key("return");
        Assert.Equal(Scenes.Castle, Application.loadedLevel);
        Assert.Null(Play.Find("TitleScreen"));
        Play.NoErrors();
    }

    [Fact]
    public void RunAndJump()
    {
        Play.Scene(Scenes.Castle);
        // Ten frames let the player settle on the floor before x is read.
        Play.Frames(10);
        Transform player = Play.Find("Player").transform;
        float x = player.position.x;
        Play.Walk(-1, 1);
        // After one frame to the left the player has moved, but by at most half of what six units
        // a second would cover in one Play.Step; it then faces left, at 180 degrees.
        Assert.InRange(x - player.position.x, 0.001f, 6 * Play.Step / 2);
        Assert.Equal(180f, player.eulerAngles.y, 1);
        Play.Walk(-1, 9);
        Play.Frames(10);
        // Nine more walking frames and ten idle ones leave the player one to two units from its
        // start, back on the floor.
        Assert.InRange(x - player.position.x, 1f, 2f);
        Assert.Equal(Floor, player.position.y, 2);

        // A tap is cut short; a held jump rises as far as the capped speed takes it
        Play.Press("Jump");
        Assert.InRange(Peak(), 0.3f, 1.2f);
        Input.SetButton("Jump", true);
        Assert.InRange(Peak(), 3.2f, 4f);
        Input.SetButton("Jump", false);
        // Releasing the button and waiting a frame lets the next press count as a new jump.
        Play.Frames(1);

        // Two jumps, then none until landing
        Input.SetButton("Jump", true);
        Play.Frames(1);
        // JumpText shows the jumps left: 1 after the first jump, 0 after the second.
        Assert.Equal("1", Play.Text("JumpText"));
        Play.Seconds(0.3f);
        Input.SetButton("Jump", false);
        Play.Frames(1);
        Play.Press("Jump");
        Assert.Equal("0", Play.Text("JumpText"));
        Play.Seconds(0.6f);
        float falling = player.position.y;
        Play.Press("Jump");
        // With no jumps left, a third press gives no lift and the player keeps falling.
        Assert.True(player.position.y < falling);
        Play.Seconds(2);
        Assert.Equal(Floor, player.position.y, 2);
        // Landing gives both jumps back.
        Assert.Equal("2", Play.Text("JumpText"));
        Play.Walk(1, 1);
        Assert.Equal(0f, player.eulerAngles.y, 1);
        Play.NoErrors();
    }

    [Fact]
    public void TouchingAnEnemyCostsItsDamageKnocksBackAndTintsRed()
    {
        Play.Scene(Scenes.Castle);
        Player player = Play.Player;
        // The snake is spawned close beside the player, so two frames are enough for its 10 damage
        // to land.
        Play.Spawn("SnakeEnemy", -83.3f, -17);
        Play.Frames(2);
        Assert.Equal(90, player.playerHealth);
        Assert.Equal("90", Play.Text("HealthText"));
        Assert.Equal("heart 90%", Play.Image("HealthHeart"));
        Assert.Equal(Color.red, player.GetComponent<SpriteRenderer>().color);
        // Besides the red tint, the hit moves the player to the NoEnemyCollisions layer.
        Assert.Equal(LayerMask.NameToLayer("NoEnemyCollisions"), player.gameObject.layer);
        Play.Seconds(0.1f);
        Assert.True(player.transform.position.x < -85);
        // By 0.8 seconds the tint and the immortality are over, but the layer only returns to
        // Player somewhere before 1.05 seconds.
        Play.Seconds(0.7f);
        Assert.Equal(Color.white, player.GetComponent<SpriteRenderer>().color);
        Assert.False(player.isImmortal);
        Assert.Equal(LayerMask.NameToLayer("NoEnemyCollisions"), player.gameObject.layer);
        Play.Seconds(0.25f);
        Assert.Equal(LayerMask.NameToLayer("Player"), player.gameObject.layer);
        Play.NoErrors();
    }

    [Fact]
    public void TheAimerFollowsTheCursorOrStickAndShotsHitWithACooldown()
    {
        Play.Scene(Scenes.Castle);
        Play.Seconds(0.5f);
        Vector3 player = Play.Position("Player");
        // The cursor 160 pixels right of the screen's centre: 5 units right of the camera, far up-right
        Input.mousePosition = new Vector3(440, 160, 0);
        Play.Frames(2);
        Vector3 aim = Play.Position("Aimer");
        // The aimer lies to the right of the player and no more than half a unit below it, towards
        // the cursor.
        Assert.True(aim.x > player.x + 1 && aim.y > player.y - 0.5f);
        // A stick input takes over from the cursor and puts the aimer 1.5 units from the player on
        // that side.
        Input.SetAxis("AimHorizontal", -1);
        Play.Frames(1);
        Assert.Equal(player.x - 1.5f, Play.Position("Aimer").x, 2);

        GameObject snake = Play.Spawn("SnakeEnemy", -78, -17);
        Input.SetAxis("AimHorizontal", 1);
        Play.Frames(1);
        Input.SetAxis("AimHorizontal", 0);
        Play.Press("Fire1");
        // The second press falls within the cooldown, so only one shot flies.
        Play.Press("Fire1");
        Assert.Single(Play.All<RegularProjectileFunction>());
        Play.Seconds(0.6f);
        // The shot's 30 damage takes the snake from 100 to 70, and by then the shot is gone.
        Assert.Equal(70, snake.GetComponent<BasicEnemyController>().enemyHealth);
        Assert.Empty(Play.All<RegularProjectileFunction>());

        // Left, into the wall
        Input.SetAxis("AimHorizontal", -1);
        Play.Press("Fire1");
        Play.Seconds(0.6f);
        Assert.Empty(Play.All<RegularProjectileFunction>());

        // Straight ahead, just under a flying enemy: the shot's upward ray finds it
        Object.Destroy(snake);
        GameObject ram = Play.Spawn("RammingEnemy", -78, -16.5f);
        ram.GetComponent<BasicEnemyController>().moveSpeed = 0;
        Input.SetAxis("AimHorizontal", 1);
        Play.Frames(1);
        Play.Press("Fire1");
        Play.Seconds(0.6f);
        Assert.Equal(70, ram.GetComponent<BasicEnemyController>().enemyHealth);
        Play.NoErrors();
    }

    [Fact]
    public void TheFireballPickupUnlocksAFireballWhoseExplosionDeals150()
    {
        Play.Scene(Scenes.Castle);
        Vector3 pickup = Play.Position("FireballTut");
        Play.MovePlayer(pickup.x, Floor);
        Play.Seconds(1);
        // The pickup is worth 250, and the item window keeps showing the basic attack until the
        // spells are cycled.
        Assert.Equal("0000250", Play.Text("ScoreNumber"));
        Assert.Equal("Basic attack", Play.Image("ItemWindow"));
        Input.SetAxis("AbilityCycle", -1);
        Play.Frames(1);
        // Setting the axis back to 0 stops the cycling after one step.
        Input.SetAxis("AbilityCycle", 0);
        Assert.Equal("Fireball", Play.Image("ItemWindow"));

        GameObject snake = Play.Spawn("SnakeEnemy", pickup.x + 5, -17);
        // With 250 health the snake survives the explosion's 150 damage and is left with 100.
        snake.GetComponent<BasicEnemyController>().enemyHealth = 250;
        Input.SetAxis("AimHorizontal", 1);
        Play.Press("Fire1");
        Play.Seconds(0.5f);
        Assert.Equal(100, snake.GetComponent<BasicEnemyController>().enemyHealth);
        Assert.Single(Play.All<Explosion>());
        Play.Seconds(0.5f);
        // The explosion is over within a second of the shot.
        Assert.Empty(Play.All<Explosion>());
        Play.NoErrors();
    }

    [Fact]
    public void AGuardGrowsAtTheAimerAndPushesEnemiesAlongItsAngle()
    {
        Play.Scene(Scenes.Castle);
        Input.SetAxis("AimHorizontal", 1);
        Play.Seconds(2.1f);
        GameObject enemy = Play.Spawn("WalkingEnemy", -81.3f, -17);
        Play.Press("Fire2");
        Play.Press("Fire2");
        // Two presses make only one guard, placed at the aimer's x.
        BasicPlayerGuard guard = Assert.Single(Play.All<BasicPlayerGuard>());
        Assert.Equal(Play.Position("Aimer").x, guard.transform.position.x, 2);
        float x = enemy.transform.position.x;
        Play.Seconds(2);
        // After two seconds the guard has grown to 13.5 across and turned the walker to the right,
        // pushing it more than 0.3 units.
        Assert.Equal(13.5f, guard.transform.localScale.x, 2);
        Assert.Equal(1, enemy.GetComponent<BasicEnemyController>().direction);
        Assert.True(enemy.transform.position.x > x + 0.3f);
        Play.Seconds(0.5f);
        Play.Press("Fire2");
        // Half a second later, one more press makes a second guard while the first still exists.
        Assert.Equal(2, Play.All<BasicPlayerGuard>().Count);
        Play.NoErrors();
    }

    [Fact]
    public void AKillCountsAndScoresAndTheSpawnerBringsTheEnemyBack()
    {
        Play.Scene(Scenes.Castle);
        Play.MovePlayer(-120, Floor);
        Play.Frames(2);
        SpawnEnemy spawner = Play.Find("SnakeSpawner").GetComponent<SpawnEnemy>();
        GameObject snake = spawner.enemy;
        snake.GetComponent<BasicEnemyController>().DecrementHealth(100);
        Play.Frames(1);
        // A destroyed object compares false, so this shows the snake is gone one frame after the
        // killing damage.
        Assert.False(snake);
        Assert.Equal(1, ScoreKillsController.GetKills());
        // One kill is worth 100 points.
        Assert.Equal("0000100", Play.Text("ScoreNumber"));
        Play.Seconds(59);
        // The spawner brings a new snake back between 59 and 60.1 seconds after the kill, at the
        // spawner's own x.
        Assert.False(spawner.enemy);
        Play.Seconds(1.1f);
        Assert.True(spawner.enemy);
        Assert.Equal(spawner.transform.position.x, spawner.enemy.transform.position.x, 2);
        Play.NoErrors();
    }

    [Fact]
    public void TheDoorLeadsToANewLevelThatGrowsAsThePlayerGoes()
    {
        Play.Scene(Scenes.Castle);
        Play.NextLevel();
        MapGeneration map = Play.Find("MapGenerator").GetComponent<MapGeneration>();
        // Going on from the castle gives difficulty 1, counts no level as survived and adds no
        // points.
        Assert.Equal(1, map.GetDifficultyLevel());
        Assert.Equal(0, ScoreLevelsController.getLevelsSurvived());
        Assert.Equal("0000000", Play.Text("ScoreNumber"));
        Assert.Equal(new Vector3(1, 1.4f, 0).ToString(), Play.Position("Player").ToString());
        AudioSource music = map.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        // The song is chosen by the tile set's visual style; its clip is named after that style
        // plus " song".
        Assert.Equal(Scenes.Styles[TileSetHolder.GetVisualStyle()] + " song", music.clip.name);
        Assert.Single(Play.All<WallOfDeath>());
        Assert.Equal(6.5f, Play.Find("RealCam").GetComponent<SmoothFollowCamera2D>().minX);

        // A start piece and one run of sections, then a trigger for the next run
        Assert.Equal(5, Play.All<CreateWorldSection>().Count);
        Assert.NotEmpty(Play.All<InformEnemyOfEndOfPlatform>());
        Assert.NotEmpty(Play.All<FallingDeath>());
        Assert.Null(Play.Find("Door"));
        Play.BuildWholeLevel();
        // Building the rest adds five sections, and both the door and the camera's right bound
        // follow from the eight section widths.
        Assert.Equal(10, Play.All<CreateWorldSection>().Count);
        Vector3 door = Play.Position("Door");
        Assert.Equal(8 * Scenes.SectionUnit + 5, door.x);
        Assert.Equal(8 * Scenes.SectionUnit - 9.5f, Play.Find("RealCam").GetComponent<SmoothFollowCamera2D>().maxX);

        // Two sections a run: each run that falls short of the level's length leaves a trigger
        map.sectionsBuiltPerRun = 2;
        Play.NextLevel();
        Assert.Equal(2, map.GetDifficultyLevel());
        // Going from difficulty 1 to 2 adds 1000 points.
        Assert.Equal("0001000", Play.Text("ScoreNumber"));
        // The three are the start piece and a first run of two sections.
        Assert.Equal(3, Play.All<CreateWorldSection>().Count);
        Play.BuildWholeLevel();
        Assert.NotNull(Play.Find("Door"));
        Play.NoErrors();
    }

    [Fact]
    public void TheWallOfDeathMovesByTheDifficultyAndKillsWhatItTouches()
    {
        Play.Scene(Scenes.Castle);
        Play.NextLevel();
        Transform wall = Play.All<WallOfDeath>()[0].transform;
        float x = wall.position.x;
        Play.Seconds(10);
        // At difficulty 1 the wall moves 6 × 0.35 × 0.1 = 0.21 units a second, which is 2.1 units
        // in ten seconds.
        Assert.Equal(x + 6 * 0.35f * 0.1f * 10, wall.position.x, 1);

        GameObject snake = Play.Spawn("SnakeEnemy", wall.position.x + 2, 3);
        Play.Frames(1);
        // The snake is spawned away from the wall and is only placed on it after its first frame.
        snake.transform.position = wall.position;
        Play.Frames(2);
        Assert.False(snake);
        // A death by the wall counts no kill and gives no points.
        Assert.Equal(0, ScoreKillsController.GetKills());
        Assert.Equal("0000000", Play.Text("ScoreNumber"));

        Play.MovePlayer(wall.position.x, 3);
        Play.Frames(2);
        // When the player touches the wall, it is sent back to its spawn location.
        Assert.Equal(Play.Player.spawnLocation, Play.Position("Player"));
        Play.NoErrors();
    }

    [Fact]
    public void WingsAddAJumpHealthAddsTwentyAndTheTutorialsComeBack()
    {
        Play.Scene(Scenes.Castle);
        Vector3 wings = Play.Position("YouCanFlyTut");
        Play.MovePlayer(wings.x, Floor);
        Play.Frames(2);
        // The wings raise the jumps to three and show the Wings sprite fully opaque; the pickup is
        // worth 250 and is hidden once taken.
        Assert.Equal(3, Play.Player.maxJumps);
        Assert.Equal("3", Play.Text("JumpText"));
        Assert.Equal(1f, Play.Find("Wings").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal("0000250", Play.Text("ScoreNumber"));
        SpriteRenderer pickup = Play.Find("YouCanFlyTut").GetComponent<SpriteRenderer>();
        Assert.False(pickup.enabled);
        Play.MovePlayer(wings.x + 6, Floor);
        // With the player six units away, so that it does not take the pickup again, the pickup
        // comes back between 22.5 and 23.1 seconds.
        Play.Seconds(22.5f);
        Assert.False(pickup.enabled);
        Play.Seconds(0.6f);
        Assert.True(pickup.enabled);

        // Health pickups, as a level places them: 20 each, up to the maximum
        Play.Player.DecrementHealth(30);
        Play.Spawn("Health3", wings.x + 6, Floor);
        Play.Frames(2);
        // 70 plus 20 makes 90, and the next pickup's 20 stops at the cap of 100.
        Assert.Equal(90, Play.Player.playerHealth);
        Assert.Equal("90", Play.Text("HealthText"));
        Play.Spawn("Health5", wings.x + 6, Floor);
        Play.Frames(2);
        Assert.Equal(100, Play.Player.playerHealth);
        // The 750 is the wings' 250 plus 250 for each health pickup, the capped one included.
        Assert.Equal("0000750", Play.Text("ScoreNumber"));
        Play.NoErrors();
    }

    [Fact]
    public void AFallResetsTheRunAndKeepsTheHighScore()
    {
        Play.Scene(Scenes.Castle);
        Play.MovePlayer(Play.Position("FireballTut").x, Floor);
        Play.Frames(2);
        Play.MovePlayer(Play.Position("YouCanFlyTut").x, Floor);
        Play.Frames(2);
        Play.MovePlayer(Play.Position("Door").x, Floor);
        Play.Seconds(10);
        // The two pickups at 250 each make the 500.
        Assert.Equal("0000500", Play.Text("ScoreNumber"));

        // Down a gap into the falling death under the level
        Play.MovePlayer(4, -8);
        Play.Frames(2);
        Player player = Play.Player;
        // The fall restores the spawn position, full health, two jumps, the basic attack and a
        // zero score, while the high score keeps the 500.
        Assert.Equal(player.spawnLocation, player.transform.position);
        Assert.Equal(100, player.playerHealth);
        Assert.Equal(2, player.maxJumps);
        Assert.Equal("0000000", Play.Text("ScoreNumber"));
        Assert.Equal("0000500", Play.Text("HighScoreNumber"));
        Assert.Equal("2", Play.Text("JumpText"));
        Assert.Equal("Basic attack", Play.Image("ItemWindow"));
        // The level count goes back to -1, the generated sections are cleared, and the difficulty
        // returns to 0.
        Assert.Equal(-1, ScoreLevelsController.getLevelsSurvived());
        Assert.Empty(Play.All<CreateWorldSection>());
        Assert.Equal(0, Play.Find("MapGenerator").GetComponent<MapGeneration>().GetDifficultyLevel());
        // The castle's door is only back in place after one more frame.
        Play.Frames(1);
        Assert.Equal(new Vector3(-56, -16, 0), Play.Position("Door"));
        Assert.Single(Play.All<TutorialTransition>());
        Play.Seconds(1);
        Assert.Equal(new Vector3(-71, -9, -10), Play.Position("RealCam"));

        // Loading again with keepPrefs shows that the 500 high score is still stored.
        Play.Scene(Scenes.Castle, keepPrefs: true);
        Assert.Equal("0000500", Play.Text("HighScoreNumber"));
        Play.NoErrors();
    }

    [Fact]
    public void PickupsKillsLevelsAndDistanceAddUpInSevenDigits()
    {
        Play.Scene(Scenes.Castle);
        Play.MovePlayer(Play.Position("FireballTut").x, Floor);
        Play.Frames(2);
        Play.Find("SnakeSpawner").GetComponent<SpawnEnemy>().enemy.GetComponent<BasicEnemyController>().DecrementHealth(100);
        Play.Frames(1);
        // 250 for the pickup plus 100 for the kill.
        Assert.Equal("0000350", Play.Text("ScoreNumber"));
        Play.MovePlayer(Play.Position("Door").x, Floor);
        Play.Seconds(10);
        Play.BuildWholeLevel();
        Play.NextLevel();
        // Reaching the second level adds 1000, for 1350, and ScoreNumberController holds the same
        // number.
        Assert.Equal("0001350", Play.Text("ScoreNumber"));
        Assert.Equal(1350, ScoreNumberController.getScoreNumber());
        Play.NoErrors();
    }

    /// <summary>Puts the mouse where the world point is on the screen, with the camera at (-71, -9).</summary>
    static void PointAt(float x, float y)
    {
        // The screen's centre (280, 160) is the camera's point, at 16 pixels a unit: PointAt(-80,
        // -12.6) gives (136, 102.4).
        Input.mousePosition = new Vector3(280 + (x + 71) * 16, 160 + (y + 9) * 16, 0);
    }

    [Fact]
    public void TheCrowTalksAndScoldsAndThePortalLeadsToThePracticeRoom()
    {
        Play.Scene(Scenes.Castle);
        // A shot at the crow just before: the speech replaces the angry line, and its timer too
        PointAt(-80, -12.6f);
        Play.Seconds(0.5f);
        Play.Press("Fire1");
        Play.Seconds(1.2f);
        Assert.Equal("angry crow", Play.Image("Portrait").Substring(0, 10));
        Play.Walk(1, 12);
        Play.Frames(5);
        string first = "Oh, hey look. Another wizard. This castle's weird. You won't stand a chance in here without my help.";
        string typed = Play.Text("Text");
        // Five frames into the talk, the line is only partly typed: a non-empty prefix shorter
        // than the whole line.
        Assert.True(typed.Length > 0 && typed.Length < first.Length && first.StartsWith(typed));
        string portrait = Play.Image("Portrait");
        Play.Frames(3);
        // The portrait changes within three frames while the text is being typed.
        Assert.NotEqual(portrait, Play.Image("Portrait"));
        float x = Play.Position("Player").x;
        Play.Walk(1, 10);
        // The player cannot walk while the crow is talking.
        Assert.Equal(x, Play.Position("Player").x);
        Play.Seconds(2);
        Play.Key("x");
        // After two seconds, an x press shows the first line whole.
        Assert.Equal(first, Play.Text("Text"));
        Play.Key("x");
        // The next x press starts a new line, typed from its beginning.
        Assert.True(Play.Text("Text").Length < 10);
        for (int i = 0; i < 4; i++) Play.Key("x");
        // Four more presses end the talk and remove the text, and walking works again.
        Assert.Null(Play.Find("Text"));
        Play.Walk(-1, 5);
        Assert.True(Play.Position("Player").x < x - 0.3f);

        // A shot at the crow: its angry line, which goes by itself, and a four second cooldown
        Play.MovePlayer(-83, Floor);
        PointAt(-80, -12.6f);
        Play.Seconds(0.5f);
        Play.Press("Fire1");
        Play.Seconds(0.3f);
        Assert.Equal("angry crow", Play.Image("Portrait").Substring(0, 10));
        // The shot sets the crow's IsAngry animator flag and its angry portrait, and the angry
        // line shows within a second.
        Assert.True(Play.Find("Crow").GetComponent<Animator>().GetBool("IsAngry"));
        Play.Seconds(0.7f);
        Assert.Equal("STOP THAT!!!", Play.Text("Text"));
        // A second shot 1.3 seconds after the first leaves no shot behind and does not change the
        // line.
        Play.Press("Fire1");
        Play.Seconds(0.3f);
        Assert.Empty(Play.All<RegularProjectileFunction>());
        Assert.Equal("STOP THAT!!!", Play.Text("Text"));
        Play.Seconds(2.8f);
        // The line is gone 4.1 seconds after the first shot.
        Assert.Null(Play.Find("Text"));

        // The portal: fade, glide, and the player in the practice room
        Play.MovePlayer(Play.Position("FireballTut").x + 3, Floor);
        Play.Frames(2);
        Play.MovePlayer(-85, Floor);
        Play.Walk(-1, 10);
        Play.Seconds(10);
        // Ten seconds are enough for the fade and the glide to finish and for the
        // TutorialTransition to go.
        Assert.Empty(Play.All<TutorialTransition>());
        Assert.Equal(Play.Position("TutortalDestination").x, Play.Position("Player").x, 1);
        Vector3 cam = Play.Position("RealCam");
        Assert.InRange(cam.x, -130f, -116f);
        // The camera stays within the practice room's range, with z at -11.
        Assert.Equal(-11f, cam.z);

        // Picking up the fireball, then out through the pit: score and spells are reset
        Play.MovePlayer(Play.Position("FireballTut").x, Floor);
        Play.Frames(2);
        Assert.Equal("0000250", Play.Text("ScoreNumber"));
        // The fireball taken in the practice room gives 250. The pit at (-109, -19) sends the
        // player back to TutorialReentry with a score of 0 and the fireball's slot, abilities[1],
        // off again.
        Play.MovePlayer(-109, -19);
        Play.Frames(1);
        Assert.Equal(Play.Position("TutorialReentry").x, Play.Position("Player").x, 1);
        Assert.Equal("0000000", Play.Text("ScoreNumber"));
        Assert.False(Play.Player.GetComponent<Abilities>().abilities[1]);
        Play.Seconds(2);
        // Within two seconds the camera is back at the castle's x of -71.
        Assert.Equal(-71f, Play.Position("RealCam").x, 1);
        Play.NoErrors();
    }

    [Fact]
    public void ASignShowsItsMessageWhileThePlayerIsInIt()
    {
        Play.Scene(Scenes.Castle);
        Assert.Null(Play.Find("SignText"));
        Play.MovePlayer(-76, Floor);
        Play.Frames(2);
        // The sign's text exists only while the player stands inside the sign: at -76 it shows,
        // and at -78 it is removed.
        Assert.Equal("Arrows move, space jumps.\nf fires, g guards, q and e change spells.", Play.Text("SignText"));
        Play.MovePlayer(-78, Floor);
        Play.Frames(2);
        Assert.Null(Play.Find("SignText"));
        Play.NoErrors();
    }

    [Fact]
    public void PauseAndEscapeFreezeAndResumeWithTheirMenus()
    {
        Play.Scene(Scenes.Title);
        Play.Key("x");
        Play.Frames(5);
        Transform player = Play.Find("Player").transform;
        CanvasRenderer menu = Play.Find("PausedText").GetComponent<CanvasRenderer>();
        // The paused text is there from the start, but at alpha 0.
        Assert.Equal(0f, menu.GetAlpha());
        Play.Press("Pause");
        // Pause stops time and shows the text, so walking then moves nothing.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, menu.GetAlpha());
        float x = player.position.x;
        Play.Walk(-1, 10);
        Assert.Equal(x, player.position.x);
        Play.Press("Pause");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, menu.GetAlpha());

        Assert.Null(Play.Find("EscapeMenu"));
        Play.Key("escape");
        // Escape creates the EscapeMenu object and stops time; a second Escape destroys it and
        // starts time again.
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Play.Find("EscapeMenu"));
        Play.Key("escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Play.Find("EscapeMenu"));

        // Back to the title from the game over screen and into the game again: one Escape handler
        Application.LoadLevel(Scenes.GameOverScene);
        Play.Frames(1);
        Play.Key("return");
        Play.Key("x");
        Play.Key("escape");
        // If Escape were handled twice, the single press would open and then close the menu, and
        // time would be back at 1.
        Assert.Equal(0f, Time.timeScale);
        Play.NoErrors();
    }

    [Fact]
    public void TheCameraFollowsInsideItsBoundsAndTheScreenSizeIsFollowed()
    {
        Play.Scene(Scenes.Castle);
        Play.NextLevel();
        Transform cam = Play.Find("RealCam").transform;
        Transform far = Play.Find("Layer-0").transform;
        // After the next level loads, the camera starts at its minX of 6.5.
        Assert.Equal(6.5f, cam.position.x, 2);
        float layerX = far.localPosition.x;
        Play.Hover(16, 1, 3.5f);
        // After Hover(16, 1, 3.5) the camera is only partway, between 7 and 10; after Hover(16,
        // 30, 3.5) it sits at x 16 and y 3.5.
        Assert.InRange(cam.position.x, 7f, 10f);
        Play.Hover(16, 30, 3.5f);
        Assert.Equal(16f, cam.position.x, 1);
        Assert.Equal(3.5f, cam.position.y, 2);
        // The far layer moves 0.8 of the camera's 9.5-unit travel, about 7.6.
        Assert.Equal(0.8f * (16 - 6.5f), far.localPosition.x - layerX, 1);
        // Far behind, the camera catches up faster
        Play.Hover(50, 1, 3.5f);
        // Starting from 16, the camera must cover more than half of the 34-unit gap in the same
        // short hover.
        Assert.True(cam.position.x > 16 + 34 / 2f);

        Screen.width = 1120;
        Screen.height = 640;
        Play.Frames(1);
        // The HUD scales to the screen as 1120/16 by 640/16, and the camera's orthographic size
        // becomes 20.
        Assert.Equal(new Vector3(70, 40, 0).ToString(), Play.Find("HUD").transform.localScale.ToString());
        Assert.Equal(20f, cam.GetComponent<Camera>().orthographicSize);
        // The cursor is read against where the camera was before this frame's follow
        Input.mousePosition = new Vector3(560 + 32, 320 - 64, 0);
        Vector3 camAt = cam.position;
        Play.Frames(1);
        Vector2 cursor = cam.GetComponent<CursorTracker>().GetCursorPos();
        // 32 pixels right of and 64 pixels below the screen's centre at (560, 320) read as one
        // unit right and two units down.
        Assert.Equal(camAt.x + 1, cursor.x, 2);
        Assert.Equal(camAt.y - 2, cursor.y, 2);
        Play.NoErrors();
    }

    [Fact]
    public void TheFountainHealsUpToTheMaximum()
    {
        Play.Scene(Scenes.Castle);
        Player player = Play.Player;
        player.DecrementHealth(40);
        Play.Frames(3);
        Assert.Equal(60, player.playerHealth);
        Play.MovePlayer(-71.5f, Floor);
        Play.Frames(1);
        // The fountain adds 5 a frame: 60 becomes 65 after one frame and reaches the cap of 100
        // within ten more.
        Assert.Equal(65, player.playerHealth);
        Play.Frames(10);
        Assert.Equal(100, player.playerHealth);
        Assert.Equal("100", Play.Text("HealthText"));
        Play.NoErrors();
    }

    [Fact]
    public void LivesGameOverAndWinInTheLevelScene()
    {
        Play.Scene(Scenes.Level);
        Player player = Play.Player;
        Vector3 respawn = Play.Position("RespawnPlayer");
        for (int lives = 2; lives > 0; lives--)
        {
            Play.MovePlayer(3, -8);
            Play.Frames(1);
            // Each fall at (3, -8) costs a life and puts the player at RespawnPlayer's x with full
            // health, and walking right works again afterwards.
            Assert.Equal(lives, player.playerLives);
            Assert.Equal(respawn.x, player.transform.position.x, 0);
            Assert.Equal(100, player.playerHealth);
            Play.Walk(1, 5);
            Assert.True(player.transform.position.x > respawn.x);
        }
        Play.MovePlayer(3, -8);
        // The third fall, with one life left, loads the game over scene, and Return then goes to
        // the title.
        Play.Frames(2);
        Assert.Equal(Scenes.GameOverScene, Application.loadedLevel);
        Play.Key("return");
        Assert.Equal(Scenes.Title, Application.loadedLevel);

        Play.Scene(Scenes.Level);
        // Reaching the point (13, -3.6) wins and loads YouWin.
        Play.MovePlayer(13, -3.6f);
        Play.Frames(2);
        Assert.Equal(Scenes.YouWin, Application.loadedLevel);
        Play.NoErrors();
    }

    [Fact]
    public void OutsidePlayModeTheGridSnapSnapsAndInPlayModeItGoes()
    {
        Play.Scene(Scenes.Castle, playing: false);
        Transform sign = Play.Find("Sign").transform;
        sign.position = new Vector3(-75.8f, -16.3f, 3);
        Play.Frames(1);
        // Outside play mode, x snaps to a whole unit, y to the nearest half (-16.3 becomes -16.5)
        // and z to 0.
        Assert.Equal(new Vector3(-76, -16.5f, 0).ToString(), sign.position.ToString());
        Application.isPlaying = true;
        Play.Frames(1);
        // Once playing, the EditModeGridSnap component is gone and the sign keeps any position it
        // is given.
        Assert.Null(sign.GetComponent<EditModeGridSnap>());
        sign.position = new Vector3(-75.8f, -16.3f, 3);
        Play.Frames(1);
        Assert.Equal(-75.8f, sign.position.x);
        Play.NoErrors();
    }
}
