using System;
using UnityEngine;


public class Abilities : MonoBehaviour {
    // To add a new ability, push it onto the bottom of the ability array, add a cooldown variable,
    // Add it to HandleAbilityActivation() with a switch-case, then write a helper function in
    // the Ability Methods region that handles instantiating the prefab.

    public IntEvent modifyAbilityHUD;
    public bool canDoubleJump;
    public float timeOfLastFireball;
    public float timeOfLastBasicAttack;
    public float timeOfLastBasicGuard;
    public float basicAttackCooldown; // Basic attack ability cooldown.
    public float fireballCooldown; // Fireball ability cooldown.
    public float basicGuardCooldown; // Basic guard ability cooldown.
    public GameObject RegularProjectile; // Header of Projectile prefab.
    public GameObject Fireball; // Header of Fireball prefab.
    protected GameObject aim; // Header of player2 cursor.
    public GameObject basicPlayerGuard; // Header of Player Guard prefab.
    public bool[] abilities; // Array containing boolean values on which abilities are activated.
    protected int currentAbility; // Int that shows the current ability being enabled.
    protected int activatableAbilities; // Amount of abilities activatable when T is pressed.
    protected float abilitySwapCooldown; // Cooldown on swapping list.
    protected float timeOfLastAbilitySwap; // Time of last swapping of abilities.
    protected Aim aimScript;

    // Start is called before the first frame update
    void Start() {
        timeOfLastBasicAttack = 0f;
        timeOfLastFireball = 0f;
        canDoubleJump = true;
        aim = transform.Find("Aimer").gameObject;
        abilities = new bool[10];
        // Only the basic attack starts unlocked and selected; activatableAbilities limits cycling
        // to slots 0 and 1 of the ten-slot array.
        abilities[0] = true; currentAbility = 0; activatableAbilities = 2;
        timeOfLastAbilitySwap = 0f; abilitySwapCooldown = 0.2f;
        aimScript = aim.GetComponent<Aim>();
    }

    #region Ability Methods
    public void DoBasicAttack()
    {
        if (IsBasicAttackNotOnCooldown())
        {
            ActivateBasicAttack();
        }
    }

    public void DoFireball()
    {
        if (IsFireBallNotOnCooldown())
        {
            ActivateFireball();
        }
    }

    public void TeleportPlayer()
    {
        // The Vector2 drops z, so assigning it to the position sets the player's z to 0; the point
        // is not limited to any area here.
        Vector2 mouseWorldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = mouseWorldPosition;
    }

    /// <summary>
    /// Cycling alone reaches only slots below activatableAbilities, so with it at 2 only cases 0
    /// and 1 are selected that way.
    /// </summary>
    public void HandleAbilityActivation()
    {
        // Curr ability enumeration:
        // 0: Basic Attack
        // 1: Fireball
        // 2: Teleport
        switch (currentAbility)
        {
            case 0:
                DoBasicAttack();
                break;
            case 1:
                DoFireball();
                break;
            case 2:
                TeleportPlayer();
                break;
            default:
                break;
        }
    }

    public void CycleAbilitiesForward()
    {
        // Swaps are rate-limited: after a swap at t=3.0 with the 0.2 s cooldown, the next one is
        // accepted once Time.time passes 3.2.
        if (abilitySwapCooldown + timeOfLastAbilitySwap < Time.time)
        {
            // Always moves at least one slot, wrapping from activatableAbilities - 1 back to 0 (or
            // the reverse below), and skips slots whose abilities entry is false.
            do
            {
                currentAbility++;
                if (currentAbility > activatableAbilities - 1) { currentAbility = 0; }
            } while (!abilities[currentAbility]);
            modifyAbilityHUD.Invoke(currentAbility);
            timeOfLastAbilitySwap = Time.time;
        }
    }

    public void CycleAbilitiesBackward()
    {
        if (abilitySwapCooldown + timeOfLastAbilitySwap < Time.time)
        {
            do
            {
                currentAbility--;
                if (currentAbility < 0) { currentAbility = activatableAbilities - 1; }
            } while (!abilities[currentAbility]);
            modifyAbilityHUD.Invoke(currentAbility);
            timeOfLastAbilitySwap = Time.time;
        }
    }


    public void HandleBlockingAbilities()
    {
        ActivateBasicBlock();
    }

    #endregion

    #region Cooldown Methods
    #region Timekeeping
    void StartBasicAttackCooldown()
    {
        timeOfLastBasicAttack = Time.time;
    }

    void StartFireballCooldown()
    {
        timeOfLastFireball = Time.time;
    }

    void StartBasicBlockCooldown()
    {
        timeOfLastBasicGuard = Time.time;
    }
    #endregion

    #region Boolean Checks
    /// <summary>
    /// Strict comparison: with a 1 s cooldown and a cast at t=5, the next cast is allowed once
    /// Time.time exceeds 6. A stored time of 0 allows the first cast once Time.time passes the
    /// cooldown.
    /// </summary>
    bool IsFireBallNotOnCooldown()
    {
        return timeOfLastFireball + fireballCooldown < Time.time;
    }

    bool IsBasicAttackNotOnCooldown()
    {
        return timeOfLastBasicAttack + basicAttackCooldown < Time.time;
    }
    #endregion
    #endregion

    #region Activators
    void ActivateBasicAttack()
    {
        // Spawns at the Aimer child, rotated to the angle from Aim; the cooldown starts only after
        // the spawn.
        Instantiate(RegularProjectile, aim.transform.position, aimScript.GetAimAngle());
        StartBasicAttackCooldown();
    }

    void ActivateFireball()
    {
        Instantiate(Fireball, aim.transform.position, aimScript.GetAimAngle());
        StartFireballCooldown();
    }

    /// <summary>
    /// The guard keeps its own timestamp, separate from the attack cooldowns.
    /// </summary>
    void ActivateBasicBlock()
    {
        if (timeOfLastBasicGuard + basicGuardCooldown < Time.time)
        {
            Instantiate(basicPlayerGuard, aim.transform.position, aimScript.GetAimAngle());
            StartBasicBlockCooldown();
        }
    }
    #endregion

    #region Ability Unlocks
    /// <summary>
    /// Slot 1 is below activatableAbilities, so the fireball can be selected by cycling as soon as
    /// it is unlocked.
    /// </summary>
    public void AttainFireball()
    {
        abilities[1] = true;
    }

    /// <summary>
    /// Restores the Start state for attacks and slots and tells the HUD that slot 0 is selected.
    /// </summary>
    public void ResetAbilities() {
        timeOfLastBasicAttack = 0f;
        timeOfLastFireball = 0f;
        abilities = new bool[10];
        abilities[0] = true;
        currentAbility = 0; activatableAbilities = 2;
        modifyAbilityHUD.Invoke(currentAbility);
    }
    #endregion
}
