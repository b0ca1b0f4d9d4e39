/*
 * Builds every object the game's scenes need, in code. Register runs once: it fills the layer
 * names and the collision matrix, adds the tile, background and HUD sprite resources, and hands
 * Engine one builder per scene index. The Level and Castle builders call BuildPrefabs first, which
 * fills the static prefab fields that BuildPlayer, BuildWorldMachinery and the room builders read,
 * so those must run after it. Small helpers compose each object from a name, a position, a box, a
 * one-character sprite and scripts.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part of the project: what the scene and prefab files would hold. It registers the
/// layers, the resources, the prefabs and the five scenes, built from the classes of src/. Art is
/// a blank placeholder sprite whose name is the character the terminal draws for it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Scene indices; each is also the position of its name in Names, which Program searches for
    /// the scene named on the command line.
    /// </summary>
    public const int Title = 0, Castle = 1, GameOverScene = 2, YouWin = 3, Level = 4;
    public static readonly string[] Names = { "Title", "Castle", "GameOver", "YouWin", "Level" };

    /// <summary>
    /// Layer numbers match the positions of their names in Register's layers array. Masks are built
    /// as 1 &lt;&lt; layer, so Ground is 256 and PlayerLayer 512.
    /// </summary>
    public const int Ground = 8, PlayerLayer = 9, EnemyLayer = 10, NoEnemyCollisions = 11, GuardLayer = 12,
                     Shot = 13, EnemyShot = 14, CrowLayer = 15;

    /// <summary>
    /// World units per map section: the map's section and background unit, each background's width,
    /// and FallingDeath's width less 2.
    /// </summary>
    public const int SectionUnit = 24;
    /// <summary>
    /// This order gives the tile and background resource prefixes, and the matching song per style
    /// in BuildWorldMachinery.
    /// </summary>
    public static readonly string[] Styles = { "Library", "Cave", "Castle", "Garden" };

    // Prefabs: assets, out of every scene; made with the scenes that use them, so none is woken
    static GameObject regularProjectile, fireballShot, explosion, guard, enemyShot;
    static GameObject walking, ramming, shooting, slime, snake, jumping;
    static GameObject door, tutortal, worldSection, endOfPlatform, wallOfDeath, worldTrigger, fallingDeath;
    /// <summary>
    /// Indexed by ability slot, like the ten item sprites and the player's abilities array.
    /// </summary>
    static GameObject[] powerUps;

    /// <summary>Project settings, resources, prefabs and scenes.</summary>
    public static void Register()
    {
        string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
                            "Ground", "Player", "Enemy", "NoEnemyCollisions", "Guard", "PlayerProjectile", "EnemyProjectile", "Crow" };
        // Sixteen names land at layers 0 to 15, so Engine.LayerNames must hold at least that many;
        // 3, 6 and 7 stay empty.
        layers.CopyTo(Engine.LayerNames, 0);
        // Tiles, guards and enemy shots meet nothing by trigger; player shots and the crow meet only each other
        for (int other = 0; other < 32; other++)
        {
            // Where two of these lines touch the same pair, as Shot with Crow or Ground with Shot,
            // they set the same value, so the order of calls doesn't matter. Pairs none of them
            // touches, such as Player with Enemy, are left as they were.
            Physics2D.IgnoreLayerCollision(Ground, other);
            Physics2D.IgnoreLayerCollision(GuardLayer, other);
            Physics2D.IgnoreLayerCollision(EnemyShot, other);
            Physics2D.IgnoreLayerCollision(Shot, other, other != CrowLayer);
            Physics2D.IgnoreLayerCollision(CrowLayer, other, other != Shot);
        }

        for (int s = 0; s < Styles.Length; s++)
        {
            // Nineteen tiles per style, named like Cave0 to Cave18. Index 15 draws a slash, 16 a
            // backslash, the rest a hash.
            for (int j = 0; j < 19; j++)
            {
                GameObject tile = Obj(Styles[s] + j, 0, 0);
                tile.layer = Ground;
                Box(tile, 1, 1, false);
                Look(tile, j == 15 ? "/" : j == 16 ? "\\" : "#", 1, 1);
                Resources.Add("Prefabs/PGC Test/Tiles/" + Styles[s] + j, tile);
            }
            for (int j = 0; j < 4; j++)
            {
                GameObject background = Obj(Styles[s] + "Background" + j, 0, 0);
                // Backgrounds are blank, so Draw never shows them. Their resource path leaves out
                // "Background", as in Cave2.
                Look(background, " ", SectionUnit, 20);
                Resources.Add("Prefabs/PGC Test/Backgrounds/" + Styles[s] + j, background);
            }
        }
        Sprite[] hearts = new Sprite[11];
        // Index i reads 100 - 10i percent: 0 is "heart 100%", 3 "heart 70%", 10 "heart 0%".
        for (int i = 0; i < hearts.Length; i++) hearts[i] = new Sprite("heart " + (100 - i * 10) + "%", Vector2.zero);
        Resources.Add("Sprites/HUD/HealthHeart", hearts);
        // The index is the ability slot; the HUD shows the sprite's name as text.
        string[] items = { "Basic attack", "Fireball", "Teleport", "Slot 3", "Slot 4", "Slot 5", "Slot 6", "Slot 7", "Slot 8", "Slot 9" };
        Sprite[] itemSprites = new Sprite[items.Length];
        for (int i = 0; i < items.Length; i++) itemSprites[i] = new Sprite(items[i], Vector2.zero);
        Resources.Add("Sprites/HUD/Powerups", itemSprites);

        // Each index, name and builder stay in step with the constants and Names above.
        Engine.RegisterScene(Title, Names[Title], BuildTitle);
        Engine.RegisterScene(Castle, Names[Castle], BuildCastle);
        Engine.RegisterScene(GameOverScene, Names[GameOverScene], BuildGameOver);
        Engine.RegisterScene(YouWin, Names[YouWin], BuildYouWin);
        Engine.RegisterScene(Level, Names[Level], BuildLevel);
    }

    #region Helpers
    static GameObject Obj(string name, float x, float y, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        // The child takes its parent's layer now, so a later layer change on the parent isn't
        // copied. The position is set after parenting, so x and y stay world coordinates whatever
        // the parent's place; z is 0.
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
            go.layer = parent.layer;
        }
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        // Size in world units; a trigger box reports overlaps, a solid one blocks.
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>An object with script T and a trigger box.</summary>
    static GameObject Trigger<T>(string name, float x, float y, float width, float height) where T : MonoBehaviour, new()
    {
        GameObject go = Obj(name, x, y);
        go.AddComponent<T>();
        Box(go, width, height, true);
        return go;
    }

    static SpriteRenderer Look(GameObject go, string character, float width, float height)
    {
        SpriteRenderer ren = go.AddComponent<SpriteRenderer>();
        // The sprite's name is the one character Draw prints. Width and height size the bounds
        // that decide which cells it covers.
        ren.sprite = new Sprite(character, new Vector2(width, height));
        return ren;
    }

    static AudioSource Sound(GameObject go)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Clip("sound");
        return source;
    }

    /// <summary>
    /// Each call makes a new clip, even for a name used before.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip(name, 0.3f); }

    static GameObject Prefab(GameObject go)
    {
        // Registered as Prefabs/ plus the object's name, so the name must be final before this
        // call.
        Resources.Add("Prefabs/" + go.name, go);
        return go;
    }

    static GameObject Tile(float x, float y)
    {
        // Same as a style tile from Register, but made straight in the scene and not added as a
        // resource.
        GameObject tile = Obj("Tile", x, y);
        tile.layer = Ground;
        Box(tile, 1, 1, false);
        Look(tile, "#", 1, 1);
        return tile;
    }

    static void Row(float fromX, float toX, float y)
    {
        // Both ends are inclusive, one tile per whole unit: Row(-17, 1, -5) lays 19 tiles. A start
        // past the end lays none.
        for (float x = fromX; x <= toX; x++) Tile(x, y);
    }

    static void Column(float x, float fromY, float toY)
    {
        for (float y = fromY; y <= toY; y++) Tile(x, y);
    }

    static Text Label(string name, string text, GameObject parent)
    {
        // The label sits at world (0, 0) and takes the parent's layer.
        Text label = Obj(name, 0, 0, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A door or portal: it fades the screen with a black cover as big as any view.</summary>
    static GameObject Passage<T>(string name, float x, float y, string character, float width, float height) where T : MonoBehaviour, new()
    {
        GameObject passage = Trigger<T>(name, x, y, width, height);
        Look(passage, character, width, height).sortingLayerName = "Foreground";
        // The cover is 400 by 400, centred on the passage and parented to it. Its sprite is blank,
        // so Draw reads it only by name and material alpha, to blank the view.
        Look(Obj("BlackCover", x, y, passage), " ", 400, 400).color = Color.black;
        return passage;
    }
    #endregion

    #region Prefabs
    static void BuildPrefabs()
    {
        // Basic shot: 30 damage, drawn as an asterisk.
        regularProjectile = Prefab(Shooting<RegularProjectileFunction>("RegularProjectile", "*", 30));
        explosion = Obj("Explosion", 0, 0);
        // Explosions hurt only the Enemy layer, mask 1024.
        explosion.AddComponent<Explosion>().enemyCollisionMask = 1 << EnemyLayer;
        Box(explosion, 0.5f, 0.5f, true);
        explosion.AddComponent<Rigidbody2D>();
        Look(explosion, "o", 0.5f, 0.5f);
        Prefab(explosion);
        // The fireball shot itself deals 0. Its Fireball field gets the explosion before the
        // prefab is registered.
        fireballShot = Shooting<FireballProjectilFunction>("FireballShot", "O", 0);
        fireballShot.GetComponent<FireballProjectilFunction>().Fireball = explosion;
        Prefab(fireballShot);

        guard = Obj("BasicPlayerGuard", 0, 0);
        guard.tag = "Guard";
        guard.layer = GuardLayer;
        guard.AddComponent<BasicPlayerGuard>();
        // At 0.12 units the guard is narrower than a cell; Draw's fallback still shows it as one
        // G.
        Box(guard, 0.12f, 0.12f, true);
        Look(guard, "G", 0.12f, 0.12f);
        Prefab(guard);

        enemyShot = Obj("EnemyProjectile", 0, 0);
        enemyShot.layer = EnemyShot;
        EnemyProjectileFunction shot = enemyShot.AddComponent<EnemyProjectileFunction>();
        // Enemy shots stop on Ground and hit only the player layer, the reverse of the player's
        // shots.
        shot.ObstacleCollideLayer = 1 << Ground;
        shot.EnemyCollideLayer = 1 << PlayerLayer;
        shot.projectileHitDistance = 0.4f;
        shot.projectileDamage = 10;
        shot.range = 25;
        Look(enemyShot, ".", 0.3f, 0.3f);
        Prefab(enemyShot);

        walking = Prefab(Enemy<BasicWalkingEnemy>("WalkingEnemy", "W"));
        ramming = Prefab(Enemy<BasicRammingEnemy>("RammingEnemy", "R"));
        // The projectile enemy gets its shot before registration, unlike the enemies around it,
        // which Prefab registers at once.
        shooting = Enemy<BasicProjectileEnemy>("ProjectileEnemy", "P");
        shooting.GetComponent<BasicProjectileEnemy>().projectile = enemyShot;
        Prefab(shooting);
        slime = Prefab(Enemy<SlimeEnemyController>("SlimeEnemy", "S"));
        snake = Prefab(Enemy<SnakeEnemyController>("SnakeEnemy", "N"));
        jumping = Prefab(Enemy<JumpingEnemyController>("JumpingEnemy", "J"));

        door = Prefab(Passage<RoomTransition>("Door", 0, 0, "D", 1.5f, 3));
        tutortal = Prefab(Passage<TutorialTransition>("Tutortal", 0, 0, "O", 1, 2));

        endOfPlatform = Trigger<InformEnemyOfEndOfPlatform>("EndOfPlatform", 0, 0, 0.2f, 40);
        // Offset 20 with height 40 puts the box from the object's y up to 40 above it.
        endOfPlatform.GetComponent<BoxCollider2D>().offset = new Vector2(0, 20);
        Prefab(endOfPlatform);

        wallOfDeath = Trigger<WallOfDeath>("WallOfDeath", 0, 0, 2, 60);
        wallOfDeath.AddComponent<Rigidbody2D>();
        Look(wallOfDeath, "|", 2, 60);
        Prefab(wallOfDeath);

        worldTrigger = Trigger<WorldBuildingTrigger>("TriggerWorldBuilding", 0, 0, 1, 40);
        // Offset 10 with height 40 spans from 10 below the object to 30 above.
        worldTrigger.GetComponent<BoxCollider2D>().offset = new Vector2(0, 10);
        Prefab(worldTrigger);

        // 26 wide: one unit past each side of a 24-unit section.
        fallingDeath = Prefab(Trigger<FallingDeath>("FallingDeath", 0, 0, SectionUnit + 2, 2));

        // One power-up per ability slot; slot 0, the basic attack, is never placed
        powerUps = new GameObject[10];
        for (int i = 0; i < powerUps.Length; i++)
        {
            // Worked: i 1 gives FireballPickup1 (F), i 2 Wings2 (V), i 3 Health3 (H). Even slots
            // are wings, odd slots past 1 are health.
            if (i == 1)
            {
                powerUps[i] = PowerUp("FireballPickup1", 0, 0, "F");
                powerUps[i].AddComponent<Fireball>().getPowerUpScore = 250;
            }
            else if (i % 2 == 0)
            {
                powerUps[i] = PowerUp("Wings" + i, 0, 0, "V");
                powerUps[i].AddComponent<YouCanFly>().getPowerUpScore = 250;
            }
            else
            {
                powerUps[i] = PowerUp("Health" + i, 0, 0, "H");
                powerUps[i].AddComponent<Health>().getPowerUpScore = 250;
            }
            Prefab(powerUps[i]);
        }

        worldSection = Obj("WorldSection", 0, 0);
        CreateWorldSection section = worldSection.AddComponent<CreateWorldSection>();
        section.endOfPlatform = endOfPlatform;
        section.powerUps = powerUps;
        section.tileSet = new GameObject[0];
        Prefab(worldSection);
    }

    static GameObject Shooting<T>(string name, string character, int damage) where T : RegularProjectileFunction, new()
    {
        GameObject go = Obj(name, 0, 0);
        go.layer = Shot;
        T shot = go.AddComponent<T>();
        shot.ObstacleCollideLayer = 1 << Ground;
        shot.EnemyCollideLayer = 1 << EnemyLayer;
        // Short of the floor when shot straight ahead by a player standing on it
        shot.projectileHitDistance = 0.3f;
        shot.projectileSpeed = 18;
        shot.projectileDamage = damage;
        shot.range = 14;
        shot.hit = Clip("hit");
        go.AddComponent<AudioSource>();
        Box(go, 0.4f, 0.4f, true);
        go.AddComponent<Rigidbody2D>();
        Look(go, character, 0.4f, 0.4f);
        return go;
    }

    static GameObject Enemy<T>(string name, string character) where T : BasicEnemyController, new()
    {
        GameObject go = Obj(name, 0, 0);
        go.tag = "Enemy";
        go.layer = EnemyLayer;
        T enemy = go.AddComponent<T>();
        // Every enemy starts at 100 of 100 health, 10 damage, speed 2 and 100 points. Its
        // controller walks on Ground and can be hurt by the Guard layer.
        enemy.enemyHealth = 100;
        enemy.enemyMaxHealth = 100;
        enemy.damage = 10;
        enemy.moveSpeed = 2;
        enemy.ENEMY_SLAIN_POINTS = 100;
        Controller2D controller = go.AddComponent<Controller2D>();
        controller.collisionMask = 1 << Ground;
        controller.canHurtCollisionMask = 1 << GuardLayer;
        // A 0.9 box inside a one-unit sprite.
        Box(go, 0.9f, 0.9f, false);
        go.AddComponent<Rigidbody2D>();
        Look(go, character, 1, 1);
        return go;
    }

    static GameObject PowerUp(string name, float x, float y, string character)
    {
        GameObject go = Obj(name, x, y);
        Sound(go);
        Box(go, 1, 1, true);
        Look(go, character, 1, 1);
        return go;
    }
    #endregion

    #region Scenes
    static void BuildTitle()
    {
        GameObject canvas = Obj("Canvas", 0, 0);
        GameObject titleScreen = Obj("TitleScreen", 0, 0, canvas);
        titleScreen.AddComponent<TitleScreenLoadLevel>();
        Label("Title", "THE CASTLE", titleScreen);
        Label("PressAnyKey", "Press any key", titleScreen).gameObject.AddComponent<FlashText>().flashTiming = 0.5f;

        GameObject pause = Obj("PauseHandler", 0, 0);
        pause.AddComponent<PauseAndUnpause>().pauseMenu = Label("EscapeMenu", "PAUSED (Esc resumes)", pause).gameObject;
        // The pause label starts hidden.
        pause.GetComponent<PauseAndUnpause>().pauseMenu.SetActive(false);
        Obj("Persistent", 0, 0).AddComponent<PreventDeletion>();
    }

    static void BuildGameOver()
    {
        Label("GameOverText", "GAME OVER  (Enter: title)", Obj("Canvas", 0, 0));
        Obj("GameOver", 0, 0).AddComponent<GameOver>();
    }

    static void BuildYouWin()
    {
        Label("YouWinText", "YOU WIN", Obj("Canvas", 0, 0));
    }

    static Camera MainCamera(string name, float x, float y)
    {
        GameObject cam = Obj(name, x, y);
        // Obj put it at z 0; the camera is moved back to -10.
        cam.transform.position = new Vector3(x, y, -10);
        cam.tag = "MainCamera";
        // Size 10 gives Draw 20 rows.
        cam.AddComponent<Camera>().orthographicSize = 10;
        cam.AddComponent<CursorTracker>();
        return cam.GetComponent<Camera>();
    }

    /// <summary>The wizard: the same prefab in the Castle and in the Level scene.</summary>
    static Player BuildPlayer(float x, float y)
    {
        GameObject go = Obj("Player", x, y);
        go.tag = "Player";
        go.layer = PlayerLayer;
        Player player = go.AddComponent<Player>();
        player.playerHealth = 100;
        player.playerMaxHealth = 100;
        player.playerLives = 3;
        player.maxJumps = 2;
        player.gotHit = Clip("gotHit");
        player.modifyHealthHUD = new UnityEvent();
        player.modifyJumpHUD = new IntEvent();
        Controller2D controller = go.AddComponent<Controller2D>();
        controller.collisionMask = 1 << Ground;
        controller.canHurtCollisionMask = 1 << EnemyLayer;
        Abilities abilities = go.AddComponent<Abilities>();
        abilities.modifyAbilityHUD = new IntEvent();
        abilities.basicAttackCooldown = 0.3f;
        abilities.fireballCooldown = 1f;
        abilities.basicGuardCooldown = 2f;
        // These statics are null unless BuildPrefabs ran first, as BuildLevel and BuildCastle
        // ensure.
        abilities.RegularProjectile = regularProjectile;
        abilities.Fireball = fireballShot;
        abilities.basicPlayerGuard = guard;
        // One flag per ability slot, the same ten as the item sprites and powerUps.
        abilities.abilities = new bool[10];
        // A 0.8 by 1.8 box: at y -3.6 its bottom is -4.5, the top of a tile row at -5, so the
        // player starts standing.
        Box(go, 0.8f, 1.8f, false);
        go.AddComponent<Rigidbody2D>();
        Look(go, "@", 1, 2);
        go.AddComponent<Animator>();
        Sound(go);
        GameObject aimer = Obj("Aimer", x + 1.5f, y - 0.5f, go);
        aimer.AddComponent<Aim>().floatRadius = 1.5f;
        Look(aimer, "+", 0.5f, 0.5f);
        GameObject wings = Obj("Wings", x, y + 1.2f, go);
        // Fully transparent, so Draw skips the wings until their alpha rises.
        Look(wings, "^", 1, 0.5f).color = new Color(1, 1, 1, 0);
        return player;
    }

    static void BuildLevel()
    {
        BuildPrefabs();
        MainCamera("Main Camera", 0, 0);
        // The floor at -5 runs -17 to 1 and 5 to 17, leaving a gap at x 2, 3 and 4. The Pit at x
        // 3, five wide, spans 0.5 to 5.5 below it.
        Row(-17, 1, -5);
        Row(5, 17, -5);
        // Walls stand at ±17. With a 16:9 screen, the camera at (0, 0) shows 35 columns, x -17 to
        // 17, and rows y 9 to -10.
        Column(-17, -4, 8);
        Column(17, -4, 8);
        Trigger<FallingDeath>("Pit", 3, -9, 5, 2);
        // Made before the player, so it sees a fall in the same frame as the player does
        Obj("RespawnPlayer", -13, -3.6f).AddComponent<RespawnPlayer>();
        BuildPlayer(-13, -3.6f);
        // The portal's bottom is at -4.5, on the floor like the player's.
        GameObject portal = Obj("Portal", 14, -3.5f);
        portal.AddComponent<Portal>();
        Look(portal, "O", 1, 2);
        Obj("GameState", 0, 0).AddComponent<GameState>();
    }

    static void BuildCastle()
    {
        BuildPrefabs();
        // The HUD first, so its texts are ready when the player first reports to it
        GameObject hud = Obj("HUD", 0, 0);
        HUDController hudController = hud.AddComponent<HUDController>();
        hud.AddComponent<PixelPerfectScale>();
        GameObject heart = Obj("HealthHeart", 0, 0, hud);
        heart.AddComponent<Image>();
        HealthHeartController heartController = heart.AddComponent<HealthHeartController>();
        HeartTextController healthText = Label("HealthText", "100", hud).gameObject.AddComponent<HeartTextController>();
        Label("ScoreNumber", "0000000", hud).gameObject.AddComponent<ScoreNumberController>();
        Label("HighScoreNumber", "0000000", hud).gameObject.AddComponent<HighScoreController>();
        GameObject jumpText = Label("JumpText", "2", hud).gameObject;
        JumpUINumber jumpNumber = jumpText.AddComponent<JumpUINumber>();
        jumpText.AddComponent<jumpsNumberController>();
        GameObject itemWindow = Obj("ItemWindow", 0, 0, hud);
        itemWindow.AddComponent<Image>();
        ItemWindowController item = itemWindow.AddComponent<ItemWindowController>();
        GameObject textBox = Obj("TextBox", 0, 0, hud);
        Label("Text", "", textBox);
        Obj("Portrait", 0, 0, textBox).AddComponent<Image>();
        Sound(textBox);
        TextBoxController textBoxController = textBox.AddComponent<TextBoxController>();
        textBoxController.crowPortrait = new[] { new Sprite("crow", Vector2.zero), new Sprite("crow talking", Vector2.zero) };
        textBoxController.crowAngryPortrait = new[] { new Sprite("angry crow", Vector2.zero), new Sprite("angry crow shouting", Vector2.zero) };
        GameObject signPanel = Obj("SignPanel", 0, 0, hud);
        SignModifier signModifier = signPanel.AddComponent<SignModifier>();
        Label("SignText", "", signPanel);
        GameObject pauseMenu = Obj("PauseMenu", 0, 0, hud);
        pauseMenu.AddComponent<PauseMenu>();
        // The CanvasRenderer lets Draw hide the paused text by its alpha.
        Label("PausedText", "PAUSED (p resumes)", pauseMenu).gameObject.AddComponent<CanvasRenderer>();

        // Start spot on the start room floor: the box bottom at -17.5 is the top of the row at
        // -18.
        Player player = BuildPlayer(-84, -16.6f);
        player.gameObject.AddComponent<RunningPoints>();
        hudController.playerObject = player.gameObject;
        textBoxController.player = player;
        // Health changes reach both the heart and the number; jumps and the ability slot reach
        // their own HUD parts.
        player.modifyHealthHUD.AddListener(heartController.UpdateHeart);
        player.modifyHealthHUD.AddListener(healthText.UpdateHealth);
        player.modifyJumpHUD.AddListener(jumpNumber.SetJumpCount);
        player.GetComponent<Abilities>().modifyAbilityHUD.AddListener(item.UpdateItemWindow);

        // Starts over the start room; SmoothFollowCamera2D then follows the player.
        Camera cam = MainCamera("RealCam", -71, -9);
        cam.gameObject.AddComponent<SmoothFollowCamera2D>().target = player.transform;
        cam.gameObject.AddComponent<ParallaxCamera>();
        cam.gameObject.AddComponent<SetOrthographicSize>();
        GameObject parallax = Obj("ParallaxBackground", -71, -9);
        parallax.AddComponent<ParallaxBackground>();
        Look(Obj("FarLayer", -71, -9, parallax), " ", 60, 30);
        Look(Obj("NearLayer", -71, -9, parallax), " ", 60, 30);
        // GetChild follows creation order: far layer 0.8, near layer 0.4.
        parallax.transform.GetChild(0).gameObject.AddComponent<ParallaxLayer>().parallaxFactor = 0.8f;
        parallax.transform.GetChild(1).gameObject.AddComponent<ParallaxLayer>().parallaxFactor = 0.4f;

        BuildWorldMachinery();
        BuildStartRoom(player, signModifier, textBoxController);
        BuildTutorialRoom();
    }

    static void BuildWorldMachinery()
    {
        Obj("TileSetHolder", 0, 0).AddComponent<TileSetHolder>();
        // Enemy kinds the map can place: walking, ramming, projectile, in that order.
        Obj("TrapAndEnemyHolder", 0, 0).AddComponent<TrapAndEnemyHolder>().enemyHolder = new[] { walking, ramming, shooting };
        Obj("ProjectileParent", 0, 0);

        GameObject generator = Obj("MapGenerator", 0, 0);
        MapGeneration map = generator.AddComponent<MapGeneration>();
        // Prefab links filled by BuildPrefabs, which BuildCastle runs before this.
        map.emptyWorldSection = worldSection;
        map.worldTransition = door;
        map.wallOfDeath = wallOfDeath;
        map.triggerWorldBuilding = worldTrigger;
        map.FallingDeath = fallingDeath;
        // Sections and backgrounds both step 24 units.
        map.sectionUnit = SectionUnit;
        map.backgroundUnit = SectionUnit;
        map.sectionsBuiltPerRun = 4;
        map.minWorldLength = 5;
        map.maxWorldLength = 9;
        map.spaceToRoofMin = 5;
        map.spaceToRoofMax = 8;
        map.planeLowestMin = 3;
        map.planeHighestMin = 5;
        map.planeLowestMax = 6;
        map.planeHighestMax = 10;
        map.rampLowestMin = 2;
        map.rampHighestMin = 3;
        map.rampLowestMax = 3;
        map.rampHighestMax = 5;
        map.absolutMaxDifficultyOfGaps = 5;
        map.minDifficultyOfGaps = 2;
        map.maxDifficultyOfGaps = 4;
        map.minPlanceChance = 40;
        map.maxPlanceChance = 60;
        map.minGapChance = 15;
        map.maxGapChance = 25;
        map.minRampChance = 10;
        map.maxRampChance = 20;
        map.minFloatingPlatformChance = 5;
        map.maxFloatingPlatformChance = 15;
        map.minHeightChangeChance = 15;
        map.maxHeightChangeChance = 30;
        map.minRoofHeightChangeChance = 10;
        map.maxRoofHeightChangeChance = 30;
        map.projectileSpeedLowestMin = 4;
        map.projectileSpeedHighestMin = 6;
        map.projectileSpeedLowestMax = 7;
        map.projectileSpeedHighestMax = 10;
        map.aimAngleVarianceMin = 5;
        map.aimAngleVarianceMax = 20;
        map.enemyMoveSpeed = 2;
        map.rateOfFireMin = 2;
        map.rateOfFireMax = 3;
        map.powerUpSpawnChance = 30;
        // One flag per ability slot, the same ten as the player's.
        map.powerUpsAttained = new bool[10];
        MusicController music = generator.AddComponent<MusicController>();
        music.songs = new AudioClip[Styles.Length];
        // Songs line up with Styles: Library, Cave, Castle, Garden.
        for (int i = 0; i < Styles.Length; i++) music.songs[i] = Clip(Styles[i] + " song");
        generator.AddComponent<AudioSource>();

        RespawnManager respawn = Obj("RespawnManager", 0, 0).AddComponent<RespawnManager>();
        respawn.door = door;
        respawn.tutorialDoorPrefab = tutortal;
        GameObject scoreKeeper = Obj("ScoreKeeper", 0, 0);
        scoreKeeper.AddComponent<ScoreKillsController>();
        scoreKeeper.AddComponent<ScoreLevelsController>();
    }

    /// <summary>One screen, with the camera pinned at (-71, -9): floor at -18, roof at 0.</summary>
    static void BuildStartRoom(Player player, SignModifier signModifier, TextBoxController textBox)
    {
        // Floor and roof run x -88 to -54, 35 tiles. With the camera at (-71, -9) and 35 columns,
        // Draw's grid is x -88 to -54 and y 0 to -19, so the room fills one screen.
        Row(-88, -54, -18);
        Row(-88, -54, 0);
        Column(-88, -17, -1);
        Column(-54, -17, -1);

        // Portal against the left wall; its bottom at -17.5 rests on the floor.
        Passage<TutorialTransition>("Tutortal", -87, -16.5f, "O", 1, 2);

        GameObject crow = Obj("Crow", -80, -13);
        crow.layer = CrowLayer;
        TutorialCrowScript crowScript = crow.AddComponent<TutorialCrowScript>();
        // The crow watches the player's shots, the only layer its own collides with in Register.
        crowScript.layerMask = 1 << Shot;
        crowScript.tutEvent = new TextBoxEvent();
        crowScript.angryEvent = new TextBoxEvent();
        // Both events feed the same text box handler.
        crowScript.tutEvent.AddListener(textBox.HandleTextBoxEvent);
        crowScript.angryEvent.AddListener(textBox.HandleTextBoxEvent);
        Box(crow, 1, 1, true);
        Look(crow, "C", 1, 1);
        crow.AddComponent<Animator>();
        // Made at its world spot, then parented to the crow.
        Trigger<TextTriggerController>("TextTrigger", -80, -16, 3, 3).transform.SetParent(crow.transform);

        GameObject sign = Obj("Sign", -76, -16.5f);
        SignController signController = sign.AddComponent<SignController>();
        signController.message = "Arrows move, space jumps.#f fires, g guards, q and e change spells.";
        signController.signActivationEvent = new SignEvent();
        signController.signDeactivationEvent = new UnityEvent();
        signController.signActivationEvent.AddListener(signModifier.Activate);
        signController.signDeactivationEvent.AddListener(signModifier.Deactivate);
        Box(sign, 1, 2, true);
        Look(sign, "i", 1, 2);
        sign.AddComponent<EditModeGridSnap>();

        Look(Obj("HealingFountain", -73, -17), "f", 1, 1).gameObject.AddComponent<HealingFountain>();

        // The enemies' pen, walled low enough to jump over
        Column(-70, -17, -15);
        // Walls three tiles high, -17 to -15, at x -70 and -58.
        Column(-58, -17, -15);
        Spawner("SlimeSpawner", -67, -17, slime);
        Spawner("SnakeSpawner", -64, -17, snake);
        Spawner("JumpingSpawner", -61, -17, jumping);
        // Built with the enemy helper but never registered as a prefab. It stays in the scene,
        // placed where its patrol start fields say.
        GameObject trap = Enemy<BasicTrap>("BasicTrap", "T");
        BasicTrap trapScript = trap.GetComponent<BasicTrap>();
        trapScript.xStartingPosition = -67;
        trapScript.yStartingPosition = -11;
        trapScript.xPatrolArea = 4;
        trap.transform.position = new Vector3(-67, -11, 0);

        // Exit door: three high, centred at -16, so its bottom at -17.5 is on the floor.
        Passage<RoomTransition>("Door", -56, -16, "D", 1.5f, 3);
    }

    static void Spawner(string name, float x, float y, GameObject enemy)
    {
        Obj(name, x, y).AddComponent<SpawnEnemy>().enemyPrefab = enemy;
    }

    /// <summary>The crow's practice room, 50 wide, with the exit pit near its right end.</summary>
    static void BuildTutorialRoom()
    {
        // The floor leaves a gap at x -110, -109 and -108. The exit pit at -109, three wide,
        // covers -110.5 to -107.5 just under the floor.
        Row(-148, -111, -18);
        Row(-107, -98, -18);
        Row(-148, -98, 0);
        Column(-148, -17, -1);
        Column(-98, -17, -1);
        // These objects carry only a position.
        Obj("TutortalDestination", -145, -16.6f);
        Obj("TutorialRoomMins", -130, -9);
        Obj("TutorialRoomMaxes", -116, -9);
        AudioSource music = Obj("TutorialMusicHolder", -130, -9).AddComponent<AudioSource>();
        music.clip = Clip("tutorial song");

        PowerUp("FireballTut", -138, -16.5f, "F").AddComponent<FireballTut>().getPowerUpScore = 250;
        PowerUp("YouCanFlyTut", -130, -16.5f, "V").AddComponent<YouCanFlyTut>().getPowerUpScore = 250;

        ExitPitScript exit = Trigger<ExitPitScript>("ExitPit", -109, -19.5f, 3, 1).GetComponent<ExitPitScript>();
        // Re-entry at (-84, -16.6), the player's start spot in the start room.
        exit.reentryTransform = Obj("TutorialReentry", -84, -16.6f).transform;
        // The exit pit gets the same source that holds the tutorial song.
        exit.audioSource = music;
    }
    #endregion
}
