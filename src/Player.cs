using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Controller2D))]
[RequireComponent(typeof(Abilities))]
public class Player : MonoBehaviour, BasicCharacter
{
    /******************************   Player vars ******************************/

    /* Player health and lives */
    public Vector3 spawnLocation;
    public int playerHealth;            // Current health value
    public int playerMaxHealth;         // Max health value
    public int playerLives;             // Current number of lives

    /* Jumping games */
    public int maxJumps;                // The maximum times the player can jump
    protected int numberOfJumps;        // How many times has the player jumped?
    public float maxJumpHeight = 6.0f;
    public  float minJumpHeight = 0.5f;
    public float timeToJumpApex = 0.6f;
    protected float gravity;            // The constant acceleration force that acts on the player
    protected float maxJumpVelocity;    // The velocity applied to the player when hitting jump
    protected float minJumpVelocity;    // The velocity applied to the player when minimum jump button is pressed

    /* Movement speeds */
    public float moveSpeed = 6.0f;      // How fast does the player move?
    public float maxYSpeed = 15.0f;             // Maximum velocity in the y axis
    protected float accelerationTimeAirborne = 0.2f;
    protected float accelerationTimeGrounded = 0.1f;
    protected float velocityXSmoothing;   // Used to create an amount of smoothing when x velocity is applied
    protected Vector3 velocity;     // How fast does the player move (in x and y)
    protected Vector2 input;        // Horizontal and vertical input values
    private Controller2D controller;   // Used for collision information

    /* Damage game logic */
    protected int playerHurtMaskValue;
    public float collisionsDisabledTime = 1f;   // How long the player should be immune from taking damage
    public float inputDisabledTime = 0.15f;      // How long input should be disabled after player takes a hit (to preserve the bounce variable)
    public bool isImmortal;                    // Whether or not the player will take damage 

    // Facing Right is what is being used to determine if sprite flipping should be done.
    // It will be true when the sprite is facing right, and false when it is facing left
    // It needs to be internal so that the Abilities class can reference this.
    internal bool facingRight;

    /* Booleans to track things that we want to enable/disable */
    private bool inputAllowed;              
    private bool abilitiesAllowed;
    private bool isBeingKnockedBack;

    /* UI Based events */
    public UnityEvent modifyHealthHUD;     // Sends a signal to the UI that will then update the UI
    public IntEvent modifyJumpHUD;         // Sends a signal to the UI that will then update the UI

    /* Components that are controlled from the inspector in Unity. They don't need descriptions, since that info is stored 
     * in the Unity Inspector
     */
    private Abilities skills;
    private Animator anim;
    private SpriteRenderer spriteRen;
    private bool isSmall;
    private BoxCollider2D hitBox;
    private AudioSource jumpSound;
    private AudioSource source;
    public AudioClip gotHit;

    void Start()
    {
        playerLives = 3;
        // Health and lives are set here on every Start, so they override any values set in the
        // inspector.
        playerHealth = 100;
        playerMaxHealth = 100;
        hitBox = GetComponent<BoxCollider2D>();
        controller = GetComponent<Controller2D>();
        skills = GetComponent<Abilities>();
        anim = GetComponent<Animator>();
        spriteRen = GetComponent<SpriteRenderer>();
        // jumpSound and source come from the same GetComponent call, so both point to the first
        // AudioSource.
        jumpSound = GetComponent<AudioSource>();
        source = GetComponent<AudioSource>();
        numberOfJumps = 0;
        maxJumps = 2;
        facingRight = true;
        
        // Calculate values that make for a good jump feel
        gravity = -(2.0f * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2.0f);
        // v = |g| t, about 20 with the defaults, so the jump peaks at maxJumpHeight after
        // timeToJumpApex.
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        // v = sqrt(2 |g| h), about 5.8 with the defaults; releasing jump early caps the rise at
        // this speed.
        minJumpVelocity = Mathf.Sqrt(2.0f * Mathf.Abs(gravity) * minJumpHeight);

        inputAllowed = true;
        abilitiesAllowed = true;
        isBeingKnockedBack = false;
        input = new Vector2(0f, 0f);
        // Saves the hurt mask so it can be restored after the post-hit collision window.
        playerHurtMaskValue = controller.canHurtCollisionMask.value;
        isSmall = false;
        spawnLocation = transform.position;
        // Fills the jump HUD with the full count at start.
        modifyJumpHUD.Invoke(maxJumps);
    }

    void Update()
    {
        // A time scale of zero counts as paused, so no input, knockback or health check happens
        // then.
        if (Time.timeScale > 0)
        {
            if (IsPlayerInputAllowed())
            {
                if (isAbilitiesAllowed())
                {
                    HandleAbilityInput();
                }
                GetPlayerInput();
                HandleNormalMovement();

            } // If player is being knocked back, then it will follow a parabolic path independent of player input. 
            else if (isBeingKnockedBack)
            {
                HandleKnockBack();
            }
            else 
            {
                ResetAnimationFlags();
            }
            // Control is disabled at zero health, and RespawnPlayer refills health to hand it
            // back.
            if (playerHealth <= 0)
            {
                DisablePlayerControl();
            }
        }
        

        
    }

    /*
     * Determines what will occur if an ability button is pressed
     */
    private void HandleAbilityInput()
    {
        // Only one ability action is handled per frame; firing takes priority over blocking and
        // cycling.
        if (Input.GetButtonDown("Fire1"))
        {
            skills.HandleAbilityActivation();
        }
        else if (Input.GetAxis("Fire2") > 0f || Input.GetButtonDown("Fire2"))
        {
            skills.HandleBlockingAbilities();
        }
        else if (Input.GetAxis("AbilityCycle") < 0)
        {
            skills.CycleAbilitiesForward();
        }
        else if (Input.GetAxis("AbilityCycle") > 0)
        {
            skills.CycleAbilitiesBackward();
        }
    }

    /* 
     * not used 
     */
    private void HandleGrowShrink()
    {
        if (isSmall && input.y > 0.5 && controller.isRoomToGrow())
        {
            GrowPlayer(2.0f);
            EnablePlayerAbilities();
        }
        else if (!isSmall && input.y < -0.5)
        {
            GrowPlayer(.5f);
            DisablePlayerAbilities();
        }
    }

    /// <summary>
    /// Halving the height scales the jump velocity down as well; 2 undoes 0.5, so both together
    /// restore the original values.
    /// </summary>
    private void GrowPlayer(float growthFactor)
    {
        Vector2 hitboxSize = hitBox.size;
        hitboxSize.y = hitboxSize.y * growthFactor;
        hitBox.size = hitboxSize;
        // The offset is divided while the size is multiplied.
        hitBox.offset = new Vector2(0.0f, hitBox.offset.y / growthFactor);
        maxJumpVelocity *= growthFactor;
        isSmall = !isSmall;
        // Ray spacing depends on the hitbox size, so it must be recalculated after a resize.
        controller.CalculateRaySpacing();
    }

    /* 
     * Bounce back from a taken hit 
     */
    private void HandleKnockBack()
    {
        // No input is read during knockback; the horizontal velocity set when the hit began
        // carries on while gravity pulls down.
        SetAnimationFlags();
        GravityModifyVelocity();
        controller.Move(velocity * Time.deltaTime);
    }

    /* 
     * Handle normal input from keyboard 
     */
    private void HandleNormalMovement()
    {
        // Landing restores the full jump count, which allows a double jump again.
        if (IsGrounded() && numberOfJumps > 0)
        {
            ResetJumpCount();
        }
        // Hitting a ceiling or a floor stops vertical speed so it does not build up against the
        // surface.
        if (IsVerticalCollision())
        {
            ResetVelocityY();
        }
        if (IsJumpInputRecieved())
        {
            AttemptJump();
        }
        // Releasing jump while still rising fast cuts the rise to minJumpVelocity, which gives a
        // variable jump height.
        if (IsJumpInputReleased() && velocity.y > minJumpVelocity)
        {
            // Cut short the jumping
            velocity.y = minJumpVelocity;
        }

        InputModifyVelocity();
        GravityModifyVelocity();
        ClampVelocityY();
        CheckSpriteDirection();
        SetAnimationFlags();

        // After all variables are taken into account, tell the controller object to handle the information
        controller.Move(velocity * Time.deltaTime);

        // Damage is checked after Move, because the collision flags come from this frame's move.
        if (IsDamaged())
        {
            DecrementHealth();
            StartBounceBack();
        }
    }

    /* 
     * Whether or not player control should be allowed
     */
    public bool IsPlayerInputAllowed()
    {
        return inputAllowed;
    }

    /* 
     * Allow player to controm the character. If a bounce back was taking place, disales that
     */
    public void AllowPlayerControl()
    {
        inputAllowed = true;
        isBeingKnockedBack = false;
        ResetAnimationFlags();
    }

    /* 
     * Release player control  
     */ 
    public void DisablePlayerControl()
    {
        inputAllowed = false;
        ResetAnimationFlags();
    }

    /*
     * Allow player control 
     */
    public void EnablePlayerControl()
    {
        inputAllowed = true;
    }

    /*
     * Zero out player's movements 
     */
    public void ResetPlayerMovement()
    {
        input = Vector2.zero;
        velocity = Vector3.zero;
    }

    /* 
     * This is the moment when player is damaged. For example, touching an enemy or other damage source
     */
    private bool IsDamaged()
    {
        return (controller.collisions.enemy && !isImmortal);
    }

    /* 
     * Get raw horizontal and vertical data from player input
     */
    private void GetPlayerInput()
    {
        input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
    }

    /* 
     * Normal player movement 
     */
    private void InputModifyVelocity()
    {
        float targetVelocityX = input.x * moveSpeed;
        // Eases toward the target speed, faster on the ground (0.1 s) than in the air (0.2 s).
        velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);
    }

    /*
     * Make the player fall and rise convincingly 
     */
    private void GravityModifyVelocity()
    {
        velocity.y += gravity * Time.deltaTime;
    }

    /* 
     * Make the player not go above the Y travel limit 
     */
    private void ClampVelocityY()
    {
        // Caps speed in both directions at maxYSpeed, 15 by default.
        velocity.y = Mathf.Clamp(velocity.y, -maxYSpeed, maxYSpeed);
    }

    /* 
     * Flip the character if the player has turned around 
     */
    private void CheckSpriteDirection()
    {
        if (facingRight && input.x < 0)
        {
            Flip();
        }
        else if (!facingRight && input.x > 0)
        {
            Flip();
        }
    }

    /* 
     * Tell the animator what state it should be in 
     */
    private void SetAnimationFlags()
    {
        anim.SetBool("Small", isSmall);

        if (input.x != 0)
        {
            anim.SetBool("Running", true);
        }
        else
        {
            anim.SetBool("Running", false);
        }

        // Falling is only cleared on the ground, so a jump started in mid-fall may keep both flags
        // set.
        if (!IsGrounded())
        {
            if (velocity.y > 0)
            {
                anim.SetBool("Jumping", true);
            }
            else
            {
                anim.SetBool("Falling", true);
                anim.SetBool("Jumping", false);
            }
        }
        else
        {
            anim.SetBool("Jumping", false);
            anim.SetBool("Falling", false);
        }
    }

    /* 
     * Turn off all animations 
     */
    private void ResetAnimationFlags()
    {
        anim.SetBool("Running", false);
        anim.SetBool("Jumping", false);
        anim.SetBool("Falling", false);
    }

    /* Whether or not the player is on the ground at any position on the feet */
    private bool IsGrounded()
    {
        return controller.collisions.below;
    }

    /* If the player is touching the ground, reset their jumps. That means they can jump again! */
    private void ResetJumpCount()
    {
        numberOfJumps = 0;
        // The HUD shows jumps left, which is maxJumps after a reset.
        modifyJumpHUD.Invoke(maxJumps);

    }

    /* 
     * Whether or not there is collisions on all vertical axis 
     */
    private bool IsVerticalCollision()
    {
        return (controller.collisions.above || controller.collisions.below);
    }

    /* 
     * Reset the Y velocity 
     */
    private void ResetVelocityY()
    {
        velocity.y = 0;
    }

    /* 
     * Whether or not Jump has been pressed 
     */
    private bool IsJumpInputRecieved()
    {
        return Input.GetButtonDown("Jump");
    }

    /* 
     * Whether or not the Jump button has been released 
     */ 
    private bool IsJumpInputReleased()
    {
        return Input.GetButtonUp("Jump");
    }

    /* 
     * Try jumping, if possible. If so, increase the rolling jump count 
     */ 
    private void AttemptJump()
    {
        // With maxJumps 2, a third press in the air is ignored until the player lands.
        if (numberOfJumps < maxJumps) {
            velocity.y = maxJumpVelocity;
            jumpSound.Play();
            numberOfJumps++;
            modifyJumpHUD.Invoke(maxJumps - numberOfJumps);
        }
    }

    /* 
     * Start bouncing back from the hit 
     */ 
    private void StartBounceBack()
    {
        // detectedObject must be the enemy touched this frame.
        Vector2 enemyPos = controller.collisions.detectedObject.transform.position;
        Vector2 bounceBackDirection = new Vector2(transform.position.x - enemyPos.x, transform.position.y - enemyPos.y);
        // Only the horizontal sign is used, so the push is always 20 units per second straight
        // away from the enemy.
        velocity = new Vector3(Mathf.Sign(bounceBackDirection.x) * 20f, 0, 0);
        DisablePlayerControl();
        // Moves the player to the NoEnemyCollisions layer so the same enemy cannot hit again at
        // once.
        DisableEnemyCollisions();
        
        // Player follows the knockback path until control returns
        isBeingKnockedBack = true;

        // Disable input for a fraction of a second so that player can't take control
        Invoke("AllowPlayerControl", inputDisabledTime);

        // Invoke the counter that makes the player able to take another hit
        Invoke("EnableEnemyCollisions", collisionsDisabledTime);
    }

    /* Turn the sprite the opposite direction */
    public void Flip()
    {
        facingRight = !facingRight;
        // Turns the whole transform, so child objects turn with the sprite.
        transform.Rotate(new Vector3(0, 180, 0));
    }

    /* Take damage, flicker red, and set the next event 
     * This method is only called from local areas in this class
     */
    private void DecrementHealth()
    {
        DecrementHealth(controller.collisions.enemyDamage);
    }

    /* Take damage, flicker red, and set the next event
     * If damage is taken from an outside source, then damage should be provided 
     */
    public void DecrementHealth(int damage)
    {
        // Does nothing while immune, so a second hit within 0.75 s deals no damage.
        if (IsDamagable())
        {
            source.PlayOneShot(gotHit);
            // Health can go below zero here; Update and RespawnPlayer treat any value of zero or
            // less as dead.
            playerHealth -= damage;
            spriteRen.color = Color.red;
            EnableDamageImmunity();
            // The red tint and the immunity last 0.75 s.
            Invoke("DisableDamageImmunity", 0.75f);

            // Tell the UI that the Health values have changed
            modifyHealthHUD.Invoke();
        }
    }

    /* 
     * Gain health back 
     */
    public void IncrementHealth(int amount)
    {
        // Clamped at the maximum, so overhealing is wasted.
        playerHealth += amount;
        if (playerHealth > playerMaxHealth) {
            playerHealth = playerMaxHealth;
        }

        // Tell the UI that the Health values have changed
        modifyHealthHUD.Invoke();
    }

    /* 
     * End damage immunity 
     */
    public void DisableDamageImmunity()
    {
        isImmortal = false;
        spriteRen.color = Color.white;
    }

    /* 
     * Start damage immunity 
     */
    public void EnableDamageImmunity()
    {
        isImmortal = true;
    }

    /*
     * Whether or not the player can take damage 
     */
    private bool IsDamagable()
    {
        return (!isImmortal);
    }

    /*
     * Allow the player to hit enemies 
     */
    private void EnableEnemyCollisions()
    {
        // Restores the mask saved in Start; this runs collisionsDisabledTime after a hit.
        controller.canHurtCollisionMask = playerHurtMaskValue;
        gameObject.layer = LayerMask.NameToLayer("Player");
    }

    /* 
     * Disable ability to hit enemies 
     */
    private void DisableEnemyCollisions()
    {
        controller.canHurtCollisionMask = 0;
        gameObject.layer = LayerMask.NameToLayer("NoEnemyCollisions");
    }

    /*
     * not used in this project 
     */
    private void DisablePlayerAbilities()
    {
        abilitiesAllowed = false;
    }

    /*
     * not used in this project 
     */
    private void EnablePlayerAbilities()
    {
        abilitiesAllowed = true;
    }

    /*
     * Whether or not the player's current weapon is allowed to be used 
     */
    private bool isAbilitiesAllowed()
    {
        return abilitiesAllowed;
    }

    /* 
     * Have the player be able to jump an additional time in the game 
     */ 
    public void IncreaseMaxJumpCount()
    {
        maxJumps++;
        // The HUD gets the jumps left, so a new jump becomes usable at once, even in the air.
        modifyJumpHUD.Invoke(maxJumps - numberOfJumps);
    }
}
