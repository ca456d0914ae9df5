/*
 * Drives one enemy fighter on a flat play plane: each frame it aims at the player's Movement
 * object (found as "PlayerParent"), picks a goal string, turns it into move, jump and attack
 * flags, and on zero health pays out score, loot and a shattered model before destroying its
 * parent. FixedUpdate then ticks stagger, meters and weapon glow, and either builds velocity from
 * those flags with momentum, gravity and jump decay, or applies stagger knockback. SetWaypoint
 * picks a platform or a main-land point as an intermediate target when the player stands at
 * another height. Update and FixedUpdate share state only through fields such as moveJump,
 * atkSlash, WayPoint, tO_jump and mP. The AE_ methods are not called within this class; they reset
 * or advance the attack combo and switch the weapon on and off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AI_Teki_Ken : MonoBehaviour
{
    /// <summary>
    /// Set to -1 while turning left and 1 while turning right by AI_Turn.
    /// </summary>
    public float facing = 1;
    public float jumpVel;
    /// <summary>
    /// Sign of the horizontal knockback that AI_StatusPhysics applies while staggered; staggerVel
    /// grows by 40 each staggered tick.
    /// </summary>
    public float staggerDir = 0;
    public float staggerVel = 0;
    public float atkSpd_Vel = 0;
    /// <summary>
    /// Speed that values_defaulting restores moveSpd toward; Start sets it to 200, replacing this
    /// initial 300.
    /// </summary>
    public float d_moveSpd = 300;
    public float atkSpd;
    /// <summary>
    /// Set equal to d_moveSpd in Start and used only as the divisor for the "maxSpdPercent"
    /// animator value.
    /// </summary>
    private float max_moveSpd;
    public float moveSpd = 0;
    /// <summary>
    /// Base for the jump impulse (200 * 4.75 = 950) and for the "V_Dir" animator value.
    /// </summary>
    float jumpSpd = 200;
    /// <summary>
    /// AI_Turn rotates turnRatio * 1.5 = 45 degrees per physics tick, so a half turn takes four
    /// ticks.
    /// </summary>
    float turnRatio = 30;
    public bool moveLeft;
    public bool moveRight;
    public bool moveDown;
    public bool grounded;
    public bool pulsed;
    public bool status_Staggered;
    public bool hurt;
    public bool mP;

    /// <summary>
    /// Horizontal momentum factors in 0..1, raised while a direction is held and lowered otherwise,
    /// scaling speed in AI_Fixed_Physics.
    /// </summary>
    float dMomentumL = 1.0f;
    float dMomentumR = 1.0f; 
    float g = 30;
    /// <summary>
    /// Downward pull that grows each airborne tick and is cleared on ground or roof contact.
    /// </summary>
    float gPull;
    /// <summary>
    /// Jump input state: 0 idle, 1 just pressed, 2 held, 3 just released; HandleInput steps it and
    /// any value above 0 starts a jump.
    /// </summary>
    public int moveJump;
    public int jumpStacks;
    /// <summary>
    /// Stagger countdown in physics ticks; it also drives the red skin tint and the vertical
    /// knockback curve.
    /// </summary>
    public int tO_staggered;
    public int st_cd;
    /// <summary>
    /// Pending facing change, "left", "right" or "none"; AI_Turn clears it to "none" once the
    /// rotation is reached.
    /// </summary>
    string turn = "none";
    /// <summary>
    /// Physics ticks since the current slash started; brightens the weapon light in AI_SmoothGFX.
    /// </summary>
    public int tO_wLight = 0;
    public bool atkSlash = false;
    public bool airBorne;
    public int ev_Slash;

    /// <summary>
    /// Combo stage fed to the animator (0 idle, 1 to 3 slashes); prPotential_Combo_Basic holds the
    /// stage the next slash may use.
    /// </summary>
    public int pr_Combo_Basic;
    /// <summary>
    /// Ticks left before AI_inDanger clears after a projectile or player slash was last seen near.
    /// </summary>
    public int tO_DangerCD = 0;
    public bool _basicAttack;
    public bool _basicBlock;
    public bool def_Shield = false;

    public Color stagger_Col = Color.red;
    Color mC;
    public int rngJump;

    public int rngDef;
    public int rngAtk;
    /// <summary>
    /// Countdown that limits how often AE_Slash_End rolls rngAtk; a roll of 0 sets Combo_breathe_
    /// through AI_Decisions.
    /// </summary>
    public int tsuika_rngAtk_ = 0;

    /// <summary>
    /// True once the enemy has stopped at WayPoint; the Chase branch then computes a new waypoint.
    /// </summary>
    public bool WayPoint_reached = false;

    public bool pl_proj_Near = false;

    /// <summary>
    /// Ticks before energy regenerates; Meters_ regenerates only after it has gone below zero.
    /// </summary>
    public int tO_shieldRegenCD = 0;
    public int prPotential_Combo_Basic;

    /// <summary>
    /// True only inside a short window after a jump starts, used to avoid issuing a second jump on
    /// the same approach.
    /// </summary>
    public bool AI_jumped_ = false;

    public float AI_health = 60;
    public float maxHealth = 60;
    public bool Jump_able = false;

    public bool AI_landed_= false;
    public float AnimSpd = 1.5f;

    private GameObject AI_healthAnchor;
    private GameObject AI_energyAnchor;
    public float AI_max_S_Energy = 100;
    public float AI_S_Energy_ = 100;
    public float AI_S_EnergyReg = 5;
    public float AI_min_S_Energy;

    /// <summary>
    /// Pending amounts still to be drained from energy and health, taken off gradually by Meters_.
    /// </summary>
    public float energy_d_v_left;
    public float health_d_v_left;

    public int tO_jump_tO;

    /// <summary>
    /// Seconds left in the jump launch window; while above zero the ground check is skipped so the
    /// enemy can leave the floor.
    /// </summary>
    public float tO_jump=0;
    public bool strafe;

    /// <summary>
    /// Ticks left to keep backing away from the player while engaged, before moving toward them
    /// again.
    /// </summary>
    public int tO_strafe_Right ;
    public int tO_strafe_Left ;

    public int tO_standby;
    /// <summary>
    /// While true, values_defaulting leaves moveSpd alone so the slowed engage speed holds.
    /// </summary>
    public bool d_mSpd = false;

    /// <summary>
    /// _jumped blocks a second jump impulse until jumpVel returns to zero; _roofReset records that
    /// a ceiling hit has already cancelled the jump.
    /// </summary>
    public bool _jumped;
    public bool _roofReset;

    GameObject skin;
    Animator tor;

    public bool AI_moveRight;
    public bool AI_moveLeft;
    public bool AI_moveJump;

    public bool AI_pl_In_atkRange;
    public bool AI_inDanger;
    /// <summary>
    /// While true the enemy stops starting new attacks in range, until it moves toward the player
    /// again.
    /// </summary>
    public bool Combo_breathe_ = false;

    /// <summary>
    /// Movement goal ("Chase", "Engage", "MoveLeft", "MoveRight" or "none"); AI_goal_ni is the
    /// separate action goal ("Attack" or "none").
    /// </summary>
    public string AI_goal;
    public string AI_goal_ni;
    public string last_AI_goal;

    /// <summary>
    /// Attack and defence radii set in Start: atkRange is 1.6 * 0.85 = 1.36 and defRange is 2.5.
    /// </summary>
    public float atkRange;
    public float defRange;
    RaycastHit rh;
    RaycastHit rh_Decision;

    Movement M_script;
    Camera_Stuff C_script;

    public Vector3 vel;
    /// <summary>
    /// Vector from this enemy to the player, refreshed at the start of AI_Decisions.
    /// </summary>
    public Vector3 dest_Vec;

    Vector3 WayPoint;

    GameObject closestLand;
    GameObject main_land;

    GameObject EnergyDrop;
    GameObject HealthDrop;
    GameObject obj_Ken_Broken_Apart;
    GameObject hud_Stats;

    GameObject SFX_Jump;

    AI_Weapon AI_Wr_script;

    /// <summary>
    /// Pool a drop is picked from uniformly; HealthDrop appears twice, so each drop is health with
    /// chance 2/3 and energy with chance 1/3.
    /// </summary>
    List<GameObject> lootDrop_List = new List<GameObject>();


    public LayerMask mask_floatingLands;
    public AI_Shield AI_sL_script;
    public LayerMask mask_atkRange;
    public LayerMask mask_shield;

    public LayerMask mask_proj_defRange;

    public LayerMask terrainMasking;

    void Start()
    {
        // Caches scene objects, child components and prefabs, and sets the speeds and first
        // waypoint; every lookup throws if its named object or child is absent.
        main_land = GameObject.Find("MainLandCol");
         
        atkRange = 1.6f;
        atkRange *= 0.85f; 
        defRange = 2.5f;    


        AnimSpd = 1.5f;

        // Takes the first AI_Weapon and AI_Shield found under this object; an empty result throws
        // here.
        AI_Wr_script = GetComponentsInChildren<AI_Weapon>()[0];

        AI_sL_script = GetComponentsInChildren<AI_Shield>()[0];

        obj_Ken_Broken_Apart = Resources.Load("Ken_Pieces_Parent") as GameObject;
        GameObject lootPrefabs = Resources.Load("lootDrops_Parent") as GameObject;
        HealthDrop = lootPrefabs.transform.FindChild("HealthDrop").gameObject;
        EnergyDrop = lootPrefabs.transform.FindChild("EnergyDrop").gameObject;

        C_script = GameObject.Find("MainCamera").GetComponent<Camera_Stuff>();

        lootDrop_List.Add(EnergyDrop);
        lootDrop_List.Add(HealthDrop);
        lootDrop_List.Add(HealthDrop);

        skin = transform.GetChild(0).GetChild(0).gameObject;

        M_script = GameObject.Find("PlayerParent").GetComponent<Movement>();

        grounded = false;
        tor = gameObject.GetComponent<Animator>();

        AI_goal = "MoveLeft";

        rngJump = Random.Range(0, 3);
        // Original skin colour, the endpoint the stagger tint lerps back to.
        mC = skin.renderer.material.color;

        AI_healthAnchor = transform.FindChild("HUD_Canvas").FindChild("Health Back").GetChild(0).gameObject;
        AI_energyAnchor = transform.FindChild("HUD_Canvas").FindChild("Energy Back").GetChild(0).gameObject;

        SFX_Jump = transform.FindChild("SFX_").FindChild("SFX_Jump").gameObject;
        hud_Stats = transform.FindChild("HUD_Canvas").gameObject;

        // SetWaypoint reads dest_Vec.y, so it must be set before the call below.
        dest_Vec= -transform.position + M_script.transform.position;

        tor.speed = AnimSpd;
        SetWaypoint();

        WayPoint_reached = false;

        // Speed, default speed and animation maximum all start equal at 200.
        d_moveSpd = 200;
        moveSpd = d_moveSpd;
        max_moveSpd = d_moveSpd;
    }

    void AE_Default_()
    {
        // Returns the combo to idle and turns the weapon off, clearing both the current and next
        // combo stage.
        prPotential_Combo_Basic = 0;
        pr_Combo_Basic = 0;
        atkSlash = false;
        atkSpd_Vel = 0;

        tO_wLight = 0;
        
        AI_Wr_script.light.enabled = false;
        AI_Wr_script.enabled = false;
    }

    void AE_JumpLand()
    {

        SFX_Jump.transform.GetChild(1).audio.Play();

    }

    void AE_Slash(int i)
    {
        

        // Plays the swing sound for the current stage; stage 0 plays none, then the weapon script
        // and light are enabled for the hit.
        if (pr_Combo_Basic == 1)
        {
            AI_Wr_script.audio.Play();
        }
        else if (pr_Combo_Basic == 2)
        {
            AI_Wr_script.transform.GetChild(0).audio.Play();
        }
        else if (pr_Combo_Basic == 3)
        {
            AI_Wr_script.transform.GetChild(1).audio.Play();
        }

        ev_Slash = i;

        AI_Wr_script.light.enabled = true;
        AI_Wr_script.enabled = true;
    }

    void AE_Slash_End(int i)
    {
        // Re-arms the combo-breathe roll. Example: with tsuika_rngAtk_ = 3, rngAtk is 0, 1 or 2; a
        // 0 resets the counter to 6 and the decrement leaves 5, any other value leaves 2. Once the
        // counter is 0 or less it is reset to 6 without rolling.
        if (tsuika_rngAtk_ > 0)
        {
            rngAtk = Random.Range(0, tsuika_rngAtk_);
            if (rngAtk == 0)
            {
                tsuika_rngAtk_ = 6;
            }
            tsuika_rngAtk_--;
        }
        else
        {
            tsuika_rngAtk_ = 6;
        }

        atkSlash = false;
        tO_wLight = 0;
        AI_Wr_script.light.enabled = false;
        AI_Wr_script.enabled = false;
        // Advances the stage the next slash in HandleInput will use, giving 1 then 2 then 3.
        prPotential_Combo_Basic++;
    }

    void Meters_()
    {
        // Energy regenerates by 5 * 0.06 = 0.3 per tick, starting one tick after the cooldown
        // passes zero.
        if (tO_shieldRegenCD < 0)
        {
            regen(AI_min_S_Energy, AI_max_S_Energy, ref AI_S_Energy_, AI_S_EnergyReg * 0.06f, "increase");

        }
        else
        {
            tO_shieldRegenCD--;
        }

        // Each tick with pending drain removes one energy point and restarts the regen cooldown at
        // 100 ticks, or 175 once energy is empty.
        if (energy_d_v_left > 0)
        {
            energy_d_v_left--;
            tO_shieldRegenCD = 100;
            if (AI_S_Energy_ > 0)
            {
                AI_S_Energy_--;
            }
            else
            {
                AI_S_Energy_ = 0;
                tO_shieldRegenCD = 175;
            }

        }

        // Pending health loss is applied at 1.25 per tick, clamped at 0.
        if (health_d_v_left > 0)
        {
            health_d_v_left -= 1.25f;
            if (AI_health > 0)
            {
                AI_health -= 1.25f;
            }
            else
            {
                AI_health = 0;
            }
        }
    }

    /// <summary>
    /// Moves m by rate toward max ("increase") or min ("decrease"). The bound is checked before
    /// adding, so m may pass it by up to one rate before the next call clamps it: 99.9 + 0.3 gives
    /// 100.2, then 100. Any other mode string leaves m unchanged.
    /// </summary>
    public void regen(float min, float max, ref float m, float rate, string mode = "increase")
    {

        if (mode == "increase")
        {
            if (m <= max)
            {
                m = m + rate;
            }
            else
            {
                m = max;
            }
        }
        else if (mode == "decrease")
        {
            if (m > min)
            {
                m = m - rate;
            }
            else
            {
                m = min;
            }

        }
    }

    void SetWaypoint()
    {
        AI_jumped_ = false;

        // Defaults the target to the player; the branches below replace it with a platform when
        // the player is at another height.
        closestLand = M_script.gameObject;
        WayPoint = closestLand.transform.position;


        // For a higher player, candidates are floating lands within radius 100 that sit above this
        // enemy but less than 2 units above the player. They must lie horizontally clear of the
        // current land by more than 1.07 of the candidate's half-width, measured from the enemy
        // itself when on main land. If the ray finds no land below, no candidate passes and the
        // player stays the target.
        if (dest_Vec.y > 0.25f)   // Player is above Ken 
        {
            GameObject tLand = null;
            if (Physics.Raycast(transform.position + Vector3.up * 0.25f, Vector3.down, out rh_Decision, 30, mask_floatingLands.value))
            {
                tLand = rh_Decision.collider.gameObject;
            }

            Collider[] hitColliders = Physics.OverlapSphere(transform.position, 100, mask_floatingLands.value);
            float dist = 200;
            foreach (Collider c in hitColliders)
            {


                
                if (c.transform.position.y > transform.position.y)
                {
                    if (c.transform.position.y - M_script.transform.position.y<2)
                    {
                        if (tLand != null)
                        {
                            if ((Mathf.Abs(c.transform.position.x - tLand.transform.position.x) > c.collider.bounds.extents.x * 1.07f &&
                                tLand != main_land) ||
                                (Mathf.Abs(c.transform.position.x - transform.position.x) > c.collider.bounds.extents.x * 1.07f &&
                                tLand == main_land))
                            {
                                // The first passing candidate is taken; later ones must be nearer
                                // this enemy and closer in x to the player than the current
                                // choice.
                                if (Vector2.Distance(c.transform.position, transform.position) < dist)
                                {

                                    if (closestLand != M_script.gameObject)
                                    {

                                        if (Mathf.Abs(c.transform.position.x - M_script.transform.position.x) < Mathf.Abs(closestLand.transform.position.x - M_script.transform.position.x))
                                        {


                                            dist = Vector2.Distance(c.transform.position, transform.position);

                                            closestLand = c.gameObject;
                                        }

                                    }
                                    else
                                    {
                                        dist = Vector2.Distance(c.transform.position, transform.position);
                                        closestLand = c.gameObject;

                                    }
                                }

                                // A candidate nearer the player horizontally than this enemy is
                                // also taken whenever it is closer in x to the player than the
                                // current choice, regardless of dist.
                                if (Mathf.Abs(M_script.transform.position.x - c.transform.position.x) < Mathf.Abs(transform.position.x - c.transform.position.x))
                                {
                                    if (Mathf.Abs(c.transform.position.x - M_script.transform.position.x) < Mathf.Abs(closestLand.transform.position.x - M_script.transform.position.x))
                                    {


                                        dist = Vector2.Distance(c.transform.position, transform.position);

                                        closestLand = c.gameObject;
                                    }

                                }
                            }
                        }

                        
                    }
         
                }
     
            }

        }
        else if (dest_Vec.y < -0.25f)// Ken is above  player
        {
            // For a lower player, candidates are lands below this enemy other than its current
            // one, either main land or horizontally beyond 1.1 of the current land's half-width.
            GameObject tLand = main_land;
            if (Physics.Raycast(transform.position + Vector3.up * 0.25f, Vector3.down, out rh_Decision, 30, mask_floatingLands.value))
            {
                tLand = rh_Decision.collider.gameObject;
            }

            Collider[] hitColliders = Physics.OverlapSphere(transform.position, 100, mask_floatingLands.value);
            float dist = 200;
            foreach (Collider c in hitColliders)
            {
                if (c.transform.position.y < transform.position.y && c.gameObject != tLand)
                {
                    if (Mathf.Abs(c.transform.position.x - tLand.transform.position.x) > tLand.collider.bounds.extents.x * 1.1f ||
                        c.gameObject == main_land)
                    {
                        if (Vector2.Distance(c.transform.position, transform.position) < dist)
                        {
                            if (closestLand != M_script.gameObject)
                            {

                                if (Mathf.Abs(c.transform.position.x - M_script.transform.position.x) < Mathf.Abs(closestLand.transform.position.x - M_script.transform.position.x))
                                {


                                    dist = Vector2.Distance(c.transform.position, transform.position);

                                    closestLand = c.gameObject;
                                }

                            }
                            else
                            {
                                dist = Vector2.Distance(c.transform.position, transform.position);
                                closestLand = c.gameObject;

                            }
                        }

                        // Prefers a higher candidate as long as the player is still above it, so
                        // the descent goes one level at a time.
                        if (c.transform.position.y > closestLand.transform.position.y)
                        {
                            if (M_script.transform.position.y > c.transform.position.y)
                            {
                                dist = Vector2.Distance(c.transform.position, transform.position);
                                closestLand = c.gameObject;
                            }
                        }
                    }
                }
     
            }
        }
        else
        {
            // On roughly the same level, a floating land hit by a ray toward the player within 30
            // units becomes the target.
            if (Physics.Raycast(transform.position, M_script.transform.position-transform.position , out rh_Decision, 30, mask_floatingLands.value))
            {

                closestLand = rh_Decision.collider.gameObject;
            }

        }




        WayPoint = closestLand.transform.position;
        if (closestLand == main_land)
        {
            // Main land targets a point on its top surface, 0.4 of its half-width toward the
            // player's side.
            WayPoint = closestLand.transform.position + Vector3.up * closestLand.collider.bounds.extents.y + Vector3.right * closestLand.collider.bounds.extents.x * 0.4f *
            Mathf.Sign(M_script.transform.position.x - closestLand.transform.position.x);
        }
        else if (closestLand == M_script.gameObject)
        {

            if (Physics.Raycast(WayPoint, Vector3.down, out rh_Decision, 30, mask_floatingLands.value))
            {
                if (closestLand == main_land)
                {
                    WayPoint = closestLand.transform.position + Vector3.up * closestLand.collider.bounds.extents.y + Vector3.right * closestLand.collider.bounds.extents.x * 0.4f *
                    Mathf.Sign(M_script.transform.position.x - closestLand.transform.position.x);
                }

            }

        }
        else
        {
            // Other platforms target their top surface, 0.8 of the half-width toward this enemy.
            // Example: land at x = 10 with half-width 2 and enemy at x = 4 gives x = 10 - 1.6 =
            // 8.4.
            WayPoint = closestLand.transform.position + Vector3.up * closestLand.collider.bounds.extents.y + Vector3.right * closestLand.collider.bounds.extents.x * 0.8f *
            Mathf.Sign(transform.position.x - closestLand.transform.position.x);
        }

        // Any waypoint past main land's horizontal extent is replaced by the main-land point, and
        // z is zeroed to keep movement on the play plane.
        if (Mathf.Abs(WayPoint.x - main_land.transform.position.x) > main_land.collider.bounds.extents.x)
        {
            WayPoint = main_land.transform.position + Vector3.up * main_land.collider.bounds.extents.y + Vector3.right * 
                main_land.collider.bounds.extents.x * 0.4f * Mathf.Sign(M_script.transform.position.x - main_land.transform.position.x);
        }
        WayPoint.z = 0;
    }

    void AI_Decisions()
    {

        // Goal order: height and distance pick Chase or Engage, engage steering and attack are
        // worked out, then Chase steering, then the goals are turned into move and attack flags.
        dest_Vec = -transform.position + M_script.transform.position;
        if (Mathf.Abs(dest_Vec.y) > 0.25f)
        {

            AI_goal = "Chase";
        }
        else
        {
            if (Mathf.Abs(dest_Vec.x) > atkRange * 3.5f)
            {
                AI_goal = "Chase";

                tO_strafe_Left = 0;
                tO_strafe_Right = 0;
            }
            else
            {
                AI_goal = "Engage";
            }
        }

        // This distance test replaces the result of the tests above: Engage within atkRange * 2 =
        // 2.72 units, Chase otherwise.
        if (dest_Vec.magnitude <= atkRange * 2)
        {
            AI_goal = "Engage";
            
        }
        else
        {
            AI_goal = "Chase";
        }
      

        rngDef = Random.Range(0, 3);
        // Scans defRange + 2 = 4.5 units on the projectile layers for anything tagged
        // "Player_Projectile".
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, defRange + 2.0f, mask_proj_defRange.value);

        if (hitColliders.Length != 0)
        {
            pl_proj_Near = false;
            foreach(Collider c in hitColliders)
            {
                if (c.tag == "Player_Projectile")
                {
                    pl_proj_Near = true;
                    
                }
            }
        }
        else
        {
            pl_proj_Near = false;
        }

        // A nearby projectile holds danger for 25 ticks and a player slash within defRange for 40;
        // when neither is present, both blocks below lower the countdown and clear danger when it
        // hits 0.
        if (pl_proj_Near)
        {

            AI_inDanger = true;
            tO_DangerCD = 25;

        }
        else
        {
            if (tO_DangerCD >= 0)
            {

                tO_DangerCD--;
            }
            if (tO_DangerCD == 0)
            {
                AI_inDanger = false;
            }

        }


        if (M_script.atkSlash)
        {
            if (Vector3.Magnitude(dest_Vec) < defRange )
            {
                AI_inDanger = true;
                tO_DangerCD = 40;
            }
        }
        else
        {
            if (tO_DangerCD >= 0)
            {

                tO_DangerCD--;
            }
            if (tO_DangerCD == 0)
            {
                AI_inDanger = false;
            }
        }


            

        AI_moveJump = false;

        if (AI_goal == "Engage")
        {
            // Engaging slows movement by 15 per frame down to 65, and d_mSpd stops
            // values_defaulting from restoring it.
            if (moveSpd > 65)
            {
                d_mSpd = true;
                moveSpd-=15; 
            }
            else
            {
                moveSpd = 65;
            }
            
            
            // Outside atkRange the enemy closes in unless a backing-off timer is still counting
            // down. Inside it, it backs away from the player for a random 12 to 39 frames, with
            // strafe set so the facing set below stays on the player.
            if (dest_Vec.x > atkRange)
            {
                if (tO_strafe_Left == 0)
                {
                    AI_goal = ("MoveRight");
                    Combo_breathe_ = false;
                }
                else
                {
                    tO_strafe_Left--;
                }
            }
            else if (dest_Vec.x < -atkRange)
            {
                if (tO_strafe_Right == 0)
                {
                    AI_goal = ("MoveLeft");
                    Combo_breathe_ = false;
                }
                else
                {
                    tO_strafe_Right--;
                }
            }
            else if (dest_Vec.x > 0)
            {
                tO_strafe_Left = Random.Range(12, 40);
                strafe = true;
                AI_goal = ("MoveLeft");
                
            }
            else
            {
                tO_strafe_Right = Random.Range(12, 40);
                strafe = true;
                AI_goal = ("MoveRight");
            }


            if (dest_Vec.x > 0)
            {
                turn = "right";
            }
            else
            {
                turn = "left";
            }
        }

        // Within atkRange an attack is requested unless the enemy is pausing; a roll of 0 starts
        // that pause. While pausing, AI_goal_ni keeps its previous value.
        if (Vector3.Magnitude(dest_Vec) < atkRange)
        {
            if (!Combo_breathe_)
            {
                if (rngAtk == 0)
                {
                    Combo_breathe_ = true;
                }

                AI_goal_ni = "Attack";
            }
            
        }
        else
        {
            AI_goal_ni = "none";
        }

        // A slash in progress clears the movement goal, so the enemy stands still and the Chase
        // steering is skipped.
        if (atkSlash)
        {
            AI_goal = "none";
        }

        if(AI_goal == "Chase")
        {
            d_mSpd = false;
            tO_standby = 0;
            strafe = false;
            if (WayPoint_reached)
            {
                // The Sprint code below targets the player directly when a ray toward them hits
                // something and the objects found up to 15 units below the player and below this
                // enemy are the same.
                SetWaypoint();
                //Sprint CODE
                if (Physics.Raycast (transform.position, dest_Vec, out rh))
                {
                   
                    
                    GameObject ken_Land = null;
                    GameObject player_Land = null;

                    if(Physics.Raycast(M_script.transform.position + Vector3.up * 0.25f, Vector3.down, out rh, 15.0f))
                    {
                        player_Land = rh.collider.gameObject;
                    }

                    if(Physics.Raycast(transform.position + Vector3.up * 0.25f, Vector3.down, out rh, 15.0f))
                    {
                        ken_Land = rh.collider.gameObject;
                    }

                    if (player_Land == ken_Land)
                    {
                        WayPoint = M_script.transform.position;

                    }


                }
                //Sprint CODE^

                
                //Target SnapBack code vvv
                if (Physics.Raycast(WayPoint + Vector3.up * 0.5f, Vector3.down, out rh, 1.0f, mask_floatingLands.value))
                {
                    // Snaps the waypoint height onto a land surface found within 1 unit below a
                    // point 0.5 units above it.
                    WayPoint.y = rh.point.y;
                }
                //Target Snapback code ^^^^^^


                WayPoint_reached = false;
            }
      
            if (!WayPoint_reached)
            {
                Vector3 v_WayPointDiff = WayPoint - transform.position;

                // A 0.05 dead zone avoids jitter; the waypoint counts as reached only once the
                // enemy is horizontally within it and fully stopped.
                if (v_WayPointDiff.x > 0.05f)
                {
                    AI_goal = ("MoveRight");
                }
                else if (v_WayPointDiff.x < -0.05f)
                {
                    AI_goal = ("MoveLeft");
                }
                else if (vel.y == 0 && vel.x == 0)
                {

                    WayPoint_reached = true;
                }

                // Jumps when the waypoint is within 2.5 units horizontally and more than 1.5 units
                // above; the -1.45 bound rules out waypoints below.
                if (Mathf.Abs(v_WayPointDiff.x) < 2.5f && Mathf.Abs(v_WayPointDiff.y) > 1.5f && v_WayPointDiff.y  > -1.45)
                {
                    if (!AI_jumped_)
                    {
                        AI_moveJump = true;
             
                    }
                    else
                    {
                        AI_moveJump = false;
                      
                    }

                }

            }

            
        }

        // Anything on the shield layers within atkRange also triggers an attack.
        Collider[] pl_AtkRange = Physics.OverlapSphere
            (transform.position, atkRange, mask_shield.value);
        if (pl_AtkRange.Length > 0)
        {
            AI_goal_ni = "Attack";
        }

        if (AI_goal_ni == "Attack")
        {
            _basicAttack = true;
        }
        else
        {
            _basicAttack = false;
        }

        if (AI_goal_ni == "Defense")
        {
            _basicBlock = true;
        }
        else
        {
            _basicBlock = false;
        }
        

        if (AI_goal == "MoveRight")
        {
            AI_moveLeft = false;
            AI_moveRight = true;
        }
        else if (AI_goal == "MoveLeft")
        {
            AI_moveLeft = true;
            AI_moveRight = false;
        }
        else
        {
            AI_moveLeft = false;
            AI_moveRight = false;
        }

        last_AI_goal = AI_goal;
    }
    void HandleInput()
    {
        if (!atkSlash)
        {
            // A new slash starts only when none is running; the stage is 1 from idle, otherwise
            // the stage prepared by AE_Slash_End.
            if (_basicAttack)
            {
                atkSlash = true;
                AI_Wr_script.light.enabled = true;

                if (pr_Combo_Basic == 0)
                {
                    pr_Combo_Basic = 1;
                    prPotential_Combo_Basic = 1;
                }

                if (prPotential_Combo_Basic == 2)
                {
                    pr_Combo_Basic = 2;


                }
                if (prPotential_Combo_Basic == 3)
                {
                    pr_Combo_Basic = 3;
                }
            }

        }

        // With jump released, moveJump steps 1 to 2 to 3 to 0, one per frame, so the release state
        // 3 lasts exactly one frame.
        if (!AI_moveJump)
        {
            if (moveJump == 1)
            {
                moveJump = 2;
            }
            else if (moveJump == 2)
            {
                moveJump = 3;
            }
            else if (moveJump == 3)
            {
                moveJump = 0;
            }

        }
        // With jump held, 0 becomes 1 this frame and 2 the next, because the 1-to-2 check runs
        // before the 0-to-1 check.
        if (AI_moveJump)
        {
            if (moveJump == 1)
                moveJump = 2;

            if (moveJump == 0)
            {
                moveJump = 1;

            }

            if (!_jumped)
            {
                SFX_Jump.transform.GetChild(0).audio.PlayDelayed(0.05f);
            }
        }

        if (AI_moveRight)
        {
            // Facing follows movement only when not strafing, so a backing-off enemy keeps looking
            // at the player.
            if (!def_Shield)
            {
                if (!strafe)
                {
                    turn = "right";
                }
            }
            moveRight = true;
        }
        else
        {
            moveRight = false;
        }

        if (AI_moveLeft)
        {
            if (!strafe)
            {
                turn = "left";
            }
            
            moveLeft = true;
        }
        else
        {
            moveLeft = false;
        }
    }

    void values_defaulting()
    {
        // Restores speed by 10 per frame outside Engage. Example: from 65 it reaches 195 after 13
        // frames, 205 on the 14th, and is clamped to 200 the next.
        if (!d_mSpd)
        {
            if (moveSpd < d_moveSpd)
            {
                moveSpd += 10;
            }
            else
            {
                moveSpd = d_moveSpd;
            }
        }


    }

    // Update is called once per frame
    void Update()
    {
        AI_SmoothGFX();
        values_defaulting();


        // Decisions are frozen while staggered, but input flags are still processed from their
        // last values.
        if (!status_Staggered)
        {
            AI_Decisions();
        }

        HandleInput();

        if (moveJump == 3)
        {
            jumpStacks--;
        }

        // mP is set in FixedUpdate, so the ground and roof rays run only when the last physics
        // tick was not staggered.
        if (mP)
        AI_PhysicRaycasts();


        // On death: +10 score and a floating label if the player lives, one fewer enemy counted by
        // the camera, one or two drops, exploding pieces under "Parent_Inst", then the parent
        // object is destroyed.
        if (AI_health <= 0)
        {
            if (M_script.playerAlive)
            {
                M_script.score_u_v_left += 10.0f;
                GameObject textObj = Instantiate(M_script.obj_ScoreText_Canvas, transform.position + Vector3.up * 0.75f * collider.bounds.extents.y, M_script.obj_ScoreText_Canvas.transform.rotation)as GameObject;

                textObj.transform.GetChild(0).GetComponent<Text>().text = "10";
            }

            C_script.CurrentTeki_Count--;

            int maxDrops = Random.Range(1, 3);
            for (int i = 0; i < maxDrops; i++)
            {
                Instantiate(lootDrop_List[
                    Random.Range(0, lootDrop_List.Count)
                    ] as GameObject,
                    transform.position + Vector3.up * collider.bounds.extents.y, Quaternion.Euler(Vector3.zero));
            }
            GameObject pieces = Instantiate(obj_Ken_Broken_Apart, transform.position, transform.rotation)as GameObject;
            Transform[] pieceChildren =  pieces.transform.GetChild(0).GetComponentsInChildren<Transform>();
            foreach (Transform piece in pieceChildren)
            {
                if (piece.rigidbody != null)
                {
                    piece.rigidbody.AddExplosionForce(10, transform.position, 3, 10);
                }
            }

            pieces.transform.parent = GameObject.Find("Parent_Inst").transform;

            Destroy(transform.parent.gameObject);
        }
    }
    void AI_SmoothGFX()
    {
        // Keeps the HUD canvas at a fixed world rotation so the bars do not flip when the body
        // turns.
        hud_Stats.transform.rotation = Quaternion.Euler(0, 180, 0);
        AI_healthAnchor.GetComponent<Image>().fillAmount = AI_health / maxHealth;
        AI_energyAnchor.GetComponent<Image>().fillAmount = AI_S_Energy_ / AI_max_S_Energy;
        // Red channel t is |tO_staggered - 6| / 6: at 6 the skin is fully red, at 0 or 12 it shows
        // its original colour.
        skin.renderer.material.color = new Color(Mathf.Lerp(1, mC.r, Mathf.Abs(tO_staggered - 6) * 2 / 12f), mC.g, mC.b);
        // Light rises from 0 to 2 over 14 * AnimSpd = 21 ticks of a slash, and Lerp holds it at 2
        // after that.
        AI_Wr_script.light.intensity = Mathf.Lerp(0f, 2f, tO_wLight / (14.0f * AnimSpd));

    }

    void FixedUpdate()
    {
        // Tick order: stagger countdown, meters and weapon glow first, then either normal movement
        // or stagger knockback, then turning.
        Status_Effects();
        Meters_();

        AI_Skills();

        
        if (!status_Staggered)
        {
            mP = true;
            AI_Fixed_Physics();
        }
        else
        {
            mP = false;
            // When the stagger countdown runs out, stagger and hurt clear and st_cd counts down
            // one per tick.
            if (tO_staggered <= 0)
            {
                status_Staggered = false;
                hurt = false;
                if (st_cd > 0)
                {
                    st_cd--;

                }
                else
                {
                    st_cd = 0;
                }
            }
            else
            {
                AI_StatusPhysics();
            }
        }


        if (turn != "none")
        {
            AI_Turn();
        }
    }

    void AI_StatusPhysics()
    {
        // Knockback replaces all movement. Integer division applies: tO_staggered = 12 gives 6000
        // / 12 = 500, times 0.02 = 10 upward; 0 gives -10; 7 gives 83, about 1.66.
        vel = Vector3.zero;

        staggerVel += 40;
        vel.x += staggerDir * staggerVel * 0.6f;
        vel.y += 500 * (tO_staggered - 6) * 2 / 12;

        vel *= 0.02f;
        rigidbody.velocity = vel;
    }

    void AI_PhysicRaycasts()
    {
        grounded = false;


        // The ground check waits until the jump launch window ends, otherwise the first frames of
        // a jump would register as landed.
        if (tO_jump <= 0)
        {
            // The ray starts 0.25 above the pivot and reaches 0.33, so ground within 0.08 below
            // the feet counts.
            if (Physics.Raycast(transform.position + Vector3.up * 0.25f, Vector3.down, out rh, 0.33f, mask_floatingLands.value))
            {

                airBorne = false;
                grounded = true;
                _roofReset = false;
                jumpVel = 0;

                // SetWaypoint runs once per landing, not every grounded frame.
                if (!AI_landed_)
                {
                    AI_landed_ = true;
                    SetWaypoint();
                }
                AI_jumped_ = false;
            }
            else
            {
                AI_landed_ = false;
                airBorne = true;
                grounded = false;
            }
        }

        // Starting from 0.125, AI_jumped_ is true only while tO_jump is between 0.01 and 0.065.
        if (tO_jump > 0.01f)
        {
            AI_jumped_ = true;
        }

        if (tO_jump > 0.065f)
        {
            AI_jumped_ = false;
        }


        if (!_roofReset)
        {
            // A ceiling within body height + 0.1 cancels the upward jump and pull once until the
            // next landing.
            if (Physics.Raycast(transform.position, Vector3.up, out rh,
                GetComponent<Rigidbody>().collider.bounds.size.y + 0.1f, mask_floatingLands.value))
            {

                gPull = 0;
                jumpVel = 0;
                _roofReset = true;
            }
        }
    }

    void AI_Fixed_Physics()
    {
        // Each direction ramps momentum up at 5.5 per second, reaching full in about 0.18 s, and
        // down at 10 per second. Speed is moveSpd * (0.05 + 0.95 * momentum), e.g. 10 at zero
        // momentum and 200 at full with moveSpd 200.
        vel = Vector3.zero;

        if (moveRight)
        {
            if (dMomentumR < 1)
            {
                dMomentumR += (Time.deltaTime) * 5.5f;
            }
            else
            {
                dMomentumR = 1;
            }

            vel += Vector3.right * (moveSpd * 0.05f + moveSpd * 0.95f * (dMomentumR));
        }
        else
        {
            if (dMomentumR > 0)
            {
                dMomentumR -= (Time.deltaTime) * 10;
            }
            else
            {
                dMomentumR = 0;
            }
        }

        if (moveLeft)
        {
            if (dMomentumL < 1)
            {
                dMomentumL += (Time.deltaTime) * 5.5f;
            }
            else
            {
                dMomentumL = 1;
            }

            vel += Vector3.left * (moveSpd * 0.05f + moveSpd * 0.95f * (dMomentumL));
        }
        else
        {
            if (dMomentumL > 0)
            {
                dMomentumL -= (Time.deltaTime) * 10;
            }
            else
            {
                dMomentumL = 0;
            }
        }

        
        if (moveJump > 0)
        {

            // The impulse fires once per jump: 950 upward, a 0.125 s launch window and no gravity
            // yet.
            if (!_jumped)
            {
                tO_jump = 0.125f;
                gPull = 0;

                jumpVel = jumpSpd * 4.75f;
                
                _jumped = true;
            }
        }

        if (tO_jump > 0)
        {
            tO_jump -= Time.deltaTime;
        }

        if (grounded)
        {
            gPull = 0;
        }
        else
        {
            // Gravity pull grows by 6.5 per airborne tick while below 275, so it stops at 279.5
            // after 43 ticks.
            if (gPull < 275)
            {
                gPull += 6.5f;
            }
            
        }
        // jumpVel shrinks by one fortieth per tick (950 becomes about 926); the ground and roof
        // checks set it to zero, which lets a new jump happen.
        if (jumpVel > 0)
        {
            jumpVel -= (jumpVel / 40); 
        }
        else
        {
            jumpVel = 0;
            if(!_roofReset)
            _jumped = false;
        }

        vel += Vector3.down * gPull * 3.5f; 

        vel += Vector3.up * jumpVel;

        // Animator values are set from the unscaled velocity, before the deltaTime scaling below.
        AI_Animation();

        // Scales to physics-step size; at a 0.02 s fixed step a speed of 200 becomes 4.
        vel *= Time.deltaTime;
        rigidbody.velocity = vel;
    }
    void AI_Skills()
    {
        if (atkSlash)
        {
            tO_wLight++;
        }
    }

    void Status_Effects()
    {
        if (status_Staggered)
        {
            // Counts stagger down each tick and holds st_cd at 6 until it ends.
            tO_staggered--;
            st_cd = 6;
        }
    }

    void AI_Animation()
    {
        // "Speed" is the share of the current moveSpd; the second "maxSpdPercent" call sets the
        // value the animator keeps.
        tor.SetFloat("Speed", Mathf.Abs(vel.x) / moveSpd);
        tor.SetFloat("maxSpdPercent", Mathf.Abs(Mathf.Pow(Mathf.Abs(vel.x - vel.x / 16), 2) / Mathf.Pow(max_moveSpd, 2)));
        tor.SetFloat("maxSpdPercent", Mathf.Abs(vel.x / max_moveSpd));
        tor.SetFloat("V_Dir", vel.y / 2 / jumpSpd);

        if (tO_standby > 0)
        {
            tor.SetBool("Standby", true);
        }
        else
        {
            tor.SetBool("Standby", false);
        }

        // Footstep audio plays only while moving horizontally on the ground.
        if (Mathf.Abs(vel.x) > 0 && !airBorne)
        {
            if (!audio.isPlaying)
            {
                audio.Play();
            }

        }
        else
        {
            audio.Stop();
        }


        tor.SetBool("Atk_Slash", atkSlash);
        tor.SetBool("AirBorne", airBorne);
        tor.SetBool("Def_Barrier", def_Shield);

        tor.SetInteger("Combo_Basic", pr_Combo_Basic);
    }

    void AI_Turn()
    {
        // Left turns go toward yaw 0, right turns toward yaw 180, 45 degrees per tick; once within
        // the threshold the rotation is snapped exactly and turn clears.
        if (turn == "left")
        {
            facing = -1;

            if (transform.rotation.eulerAngles.y > 1)
            {
                transform.Rotate(new Vector3(0, -turnRatio * 1.5f, 0));
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
                turn = "none";
            }
        }

        else if (turn == "right")
        {
            facing = 1;

            if (transform.rotation.eulerAngles.y < 180)
            {
                transform.Rotate(new Vector3(0, turnRatio * 1.5f, 0));
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
                turn = "none";
            }
        }
    }


}
