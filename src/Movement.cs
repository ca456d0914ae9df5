/*
 * Drives a player character: each frame Update refreshes HUD fills and body tint and reads input
 * into flag fields, and each physics step FixedUpdate turns those flags into meter changes, skill
 * state and a rigidbody velocity. FixedUpdate chooses between two movement paths by AiP:
 * pl_Fixed_Physics for walking, jumping and gravity, or pl_AiP_Physics for slash lunges, plunges
 * and dashes. It then records the choice in mP and _aiP so the next Update runs either the ground
 * and ceiling raycasts or the action physics. The AE_ methods reset attack state, spawn
 * projectiles and wall shields through the Shield component, and play sounds. Energy, health and
 * score change gradually through the *_v_left budgets that Meters_ spends a slice at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Movement : MonoBehaviour {


    //scripts
    public Weapon Wr_script;
    public Shield sL_script;
    /// <summary>
    /// Shared hit record reused by every raycast in the class; its contents describe only the most
    /// recent cast.
    /// </summary>
    private RaycastHit rh;
    /// <summary>
    /// Projectile returned by the last AE_Shoot; AE_Default_ and AE_Shoot_End set its _release
    /// flag.
    /// </summary>
    private Projectile _last_p_script;
    private WallShield _last_wallshield_script;


    //flt_privates
    //flt_meters
    public float pl_min_S_Energy = 0f, pl_max_S_Energy = 100f, pl_S_Energy_ = 100f, pl_S_EnergyReg = 5f;
    /// <summary>
    /// HP falls only through the health_d_v_left budget in Meters_; Update ends control once it
    /// reaches zero.
    /// </summary>
    public float player_HP = 100f, maxHP = 100f;
    //cooldown_Times
    public float skillDash_CoolDown_ = 1.25f;
    /// <summary>
    /// Both cooldowns are in seconds: InputHandling counts tO_skillDash_CD and tO_wallShield_CD
    /// down by Time.deltaTime, and pl_SmoothGFX shows the remaining fraction as HUD fill.
    /// </summary>
    public float wallShield_CoolDown_ = 1.5f;
    //Commands
    public bool LightBolt_hold_ = true;
    /// <summary>
    /// While true, Update skips InputHandling; Start sets it and Update sets it again when HP
    /// reaches zero.
    /// </summary>
    public bool _InputLocked = true;
    //Velocities
    public float energy_d_v_left = 0f, energy_u_v_left = 0f;
    public float ev_Shoot;
    public Vector3 vel = Vector3.zero, camVel;
    public float health_d_v_left = 0;
    public float health_u_v_left;
    /// <summary>
    /// Pending score that Meters_ adds to score one point per physics step.
    /// </summary>
    public float score_u_v_left = 0f;
    //values
    public float moveSpd = 300f, jumpSpd=200f, camSpd = 50f, turnRatio = 15f, dashSpd = 600f;
    /// <summary>
    /// +1 for right, -1 for left, set by playerTurn; it signs the dash and lunge velocity, picks
    /// the wall-raycast direction and is passed to Ability_WallShield.
    /// </summary>
    public float facing = 1f;
    public int score;
    /// <summary>
    /// Raised by AE_Slash_End; the next slash press promotes pr_Combo_Basic to 2 or 3 when this has
    /// reached that value.
    /// </summary>
    public int prPotential_Combo_Basic;
    public int highscore;
    //player_states
    public bool playerAlive = true;
    //LayerMasking
    public LayerMask terrainMasking;
    public LayerMask mask_projectile, mask_floatingLands;
    //Vector3
    public Vector3 start_Pos;
    //mod_vars
    float dMomentumL=1f, dMomentumR = 1f;
    float g=30;
    /// <summary>
    /// Animator playback speed; it also shortens the slash timeout (30 / 1.5 = 20) and sets the
    /// weapon light ramp length (14 * 1.5 = 21 steps).
    /// </summary>
    float AnimSpd = 1.5f;
    /// <summary>
    /// Base run speed; InputHandling restores moveSpd to it on every pass.
    /// </summary>
    float d_moveSpd = 300f;
    //mod_check
    public bool saved = true;
    //switch
    string turn = "none";
    //colors
    Color mC;
    /// <summary>
    /// Tints that pl_SmoothGFX blends with the body's original color during stagger and grace.
    /// </summary>
    public Color stagger_Col = Color.red, grace_Col = Color.green;
    //GameObjs
    public GameObject hud_Stats;
    /// <summary>
    /// Parent object found by name; it holds the HUD canvas and is the origin of the wall raycasts.
    /// </summary>
    GameObject playerObj;
    GameObject obj_DashSkill_FX, obj_Passive_FX, dS_FX;
    [Header("Stuff")]
    public GameObject obj_MainCam;
    [Header("Stuff")]
    public GameObject obj_ScoreText_Canvas;
    public GameObject SFX_Jump;

    /// <summary>
    /// The five body parts are tinted together by pl_SmoothGFX.
    /// </summary>
    GameObject playerSkin, playerHair, pl_healthAnchor, pl_energyAnchor, playerSkirt, playerScythe, playerShield;
    GameObject   obj_LightBolt, hud_health_text, hud_energy_text, hud_health, hud_energy, hud_dash_cd, hud_wallshield_cd;
    //animation
    Animator tor;
    private void Awake() {
        Application.targetFrameRate = 120;
    }

    // Use this for initialization
    void Start() {
        saved = true;
        start_Pos = transform.position;
        GameOver = false;
        playerAlive = true;
        _InputLocked = true;
        // Takes the first Weapon and Shield found among the children, so at least one of each must
        // exist.
        Wr_script = GetComponentsInChildren<Weapon>()[0];
        sL_script = GetComponentsInChildren<Shield>()[0];
        obj_DashSkill_FX = transform.FindChild("GFX_").FindChild("DashSkill_FX").gameObject;
        obj_Passive_FX = transform.FindChild("GFX_").FindChild("Passive_FX").gameObject;
        playerObj = GameObject.Find("PlayerParent");
        // Replaces any inspector value with the prefab loaded from Resources.
        obj_ScoreText_Canvas = Resources.Load("ScoreText_Canvas") as GameObject;
        SFX_Jump = transform.FindChild("SFX_").FindChild("SFX_Jump").gameObject;

        hud_dash_cd = GameObject.Find("HUD_Dash CD");
        hud_wallshield_cd = GameObject.Find("HUD_WallShield CD");


        grounded = false;
        obj_MainCam = GameObject.Find("MainCamera");
        tor = gameObject.GetComponent<Animator>();
        // Depends on the order of the children under the first child: skin, hair, skirt, shield,
        // scythe.
        playerSkin = transform.GetChild(0).GetChild(0).gameObject; playerHair = transform.GetChild(0).GetChild(1).gameObject; playerSkirt = transform.GetChild(0).GetChild(2).gameObject;
        playerShield = transform.GetChild(0).GetChild(3).gameObject; playerScythe = transform.GetChild(0).GetChild(4).gameObject; 
        // Original skin color, used as the resting end of every tint blend.
        mC = playerSkin.renderer.material.color;

        hud_Stats = playerObj.transform.FindChild("HUD_Canvas").gameObject;
        pl_healthAnchor = hud_Stats.transform.FindChild("Health Back").GetChild(0).gameObject;
        pl_energyAnchor = hud_Stats.transform.FindChild("Energy Back").GetChild(0).gameObject;
        tor.speed = AnimSpd;
        pr_Combo_Basic = 0;
        d_moveSpd = 300f;
        moveSpd = d_moveSpd;
    }

    /// <summary>
    /// Ends any attack: clears slash and shoot flags, combo stages and timers, switches off the
    /// weapon and its light, releases the last projectile and ends the wall shield.
    /// </summary>
    void AE_Default_() {
        pr_Combo_Basic = 0;
        prPotential_Combo_Basic = 0;
        atkSlash = false;
        atkShoot = false;
        atkSpd_Vel = 0f;
        tO_atkSlash = 0;
        tO_wLight = 0;
        Wr_script.enabled = false;
        Wr_script.light.enabled = false;
        if(_last_p_script != null) {
            _last_p_script._release = true;
        }
        def_WallShield = false;
    }

    /// <summary>
    /// Zeroes the health of every AI_Teki_Ken and AI_Teki_Mado, hides the HUD canvas and clears
    /// movement and defense flags.
    /// </summary>
    void AE_Death_Start() {
        foreach (AI_Teki_Ken m in FindObjectsOfType<AI_Teki_Ken>()) {
            m.AI_health = 0f;
        }
        foreach (AI_Teki_Mado m in FindObjectsOfType<AI_Teki_Mado>()) {
            m.AI_health = 0f;
        }
        hud_Stats.GetComponent<Canvas>().enabled = false;
        moveDown = false;
        moveLeft = false;
        moveJump = 0;
        moveRight = false;
        AE_Default_();
        def_Shield = false;
    }

    void AE_Death_Finish() {
        GameOver = true;
    }

    /// <summary>
    /// Fires a projectile through the Shield using the projectile mask and queues a 12.5 energy
    /// drain.
    /// </summary>
    void AE_Shoot(int i) {
        _last_p_script = sL_script.Shoot_Projectile(mask_projectile.value);
        energy_d_v_left = 12.5f;
    }
    /// <summary>
    /// Plays the sound of the current combo stage: stage 1 on the weapon itself, stage 2 on its
    /// first child, stage 3 on its second; an argument of 1 also enables the weapon and its light.
    /// </summary>
    void AE_Slash(int i) {
        ev_Slash = i;
        if (pr_Combo_Basic == 1)
            Wr_script.audio.Play();
        else if(pr_Combo_Basic == 2) {
            Wr_script.transform.GetChild(0).audio.Play();
        }
        else if(pr_Combo_Basic == 3) {
            Wr_script.transform.GetChild(1).audio.Play();
        }
        if (i == 1) {
            Wr_script.enabled = true;
            Wr_script.light.enabled = true;
        }
    }

    /// <summary>
    /// An argument of 0 lets the next InputHandling pass end the slash; raising
    /// prPotential_Combo_Basic lets the next press continue the combo.
    /// </summary>
    void AE_Slash_End(int i) {
        tO_wLight = 0;
        tO_atkSlash = i;
        Wr_script.enabled = false;
        Wr_script.light.enabled = false;
        prPotential_Combo_Basic++;
    }

    void AE_Shoot_End() {
        atkShoot = false;
        _last_p_script._release = true;
        AE_Default_();
    }
    void AE_JumpStart() {

    }

    /// <summary>
    /// Landing uses the second child of SFX_Jump; the jump press in InputHandling uses the first.
    /// </summary>
    void AE_JumpLand() {
        SFX_Jump.transform.GetChild(1).audio.Play();
    }

    void AE_WallShield_Start() {
        _last_wallshield_script = sL_script.Ability_WallShield(facing, mask_floatingLands);
        print("WallInitiated");
    }

    void AE_WallShield_End() {
        def_WallShield = false;
    }

    /// <summary>
    /// Runs once per physics step. tO_shieldRegenCD counts steps, and regeneration only runs once
    /// it is below zero, so after it is set to 75 the pause lasts 76 steps. Each regen step adds 5
    /// * 0.08 = 0.4 energy, or 5 * 0.035 = 0.175 while defense is held (_S_Reg_block).
    /// </summary>
    void Meters_() {
        if (tO_shieldRegenCD < 0) {
            if (_S_Reg_block) {
                regen(pl_min_S_Energy, pl_max_S_Energy, ref pl_S_Energy_, pl_S_EnergyReg * .035f);
            }
            else {
                regen(pl_min_S_Energy, pl_max_S_Energy, ref pl_S_Energy_, pl_S_EnergyReg * 0.08f);
            }
        }
        else
            tO_shieldRegenCD--;
        // Every gain or drain step restarts the regen pause at 75 steps.
        if(energy_u_v_left > 0) {
            energy_u_v_left-=1.25f;
            tO_shieldRegenCD = 75;
            if (pl_S_Energy_ < pl_max_S_Energy)
                pl_S_Energy_+=1.25f;
            else
                pl_S_Energy_ = pl_max_S_Energy;
        }
        if(health_u_v_left > 0) {
            health_u_v_left-=1.25f;
            if (player_HP < maxHP)
                player_HP+=1.25f;
            else
                player_HP = maxHP;
        }

        // A drain step subtracts while energy is above zero, so energy can dip below zero for one
        // step; the next step clamps it to 0 and lengthens the pause to 150.
        if(energy_d_v_left > 0) {
            energy_d_v_left-=1.25f;
            tO_shieldRegenCD = 75;
            if (pl_S_Energy_ > 0)
                pl_S_Energy_ -= 1.25f;
            else {
                pl_S_Energy_ = 0f;
                tO_shieldRegenCD = 150;
            }
        }

        if(health_d_v_left > 0) {
            health_d_v_left-=1.25f;
            if (player_HP > 0)
                player_HP -= 1.25f;
            else
                player_HP = 0f;
        }
        // The high score is saved only once the score budget is used up and saved was false;
        // setting saved true keeps the save to one call.
        if(score_u_v_left > 0) {
            score_u_v_left--;
            score++;
        }
        else if(!saved) {
            GameJolt_API_Manager.SaveHighscore();
            saved = true;
        }
    }

    /// <summary>
    /// Moves m one rate toward max ("increase") or min ("decrease") per call; m can pass the bound
    /// by less than one rate, and the following call snaps it to the bound.
    /// </summary>
    public void regen(float min, float max, ref float m, float rate, string mode = "increase") {
        if(mode == "increase") {
            if (m < max)
                m = m + rate;
            else
                m = max;
        }
        else if(mode == "decrease") {
            if (m > min)
                m = m - rate;
            else
                m = min;
        }
    }

    /// <summary>
    /// Reads input into flags for the physics step. moveJump is 1 on press, 2 while held, 3 on
    /// release and 0 otherwise; pl_Fixed_Physics only checks that it is above zero.
    /// </summary>
    void InputHandling() {
        
        if (Input.GetButtonDown("Jump")) {
            moveJump = 1;
            if (!_jumped)
                SFX_Jump.transform.GetChild(0).audio.PlayDelayed(0.05f);
        }
        else if (Input.GetButtonUp("Jump")) {
            moveJump = 3;
        }
        else if (Input.GetButton("Jump")) {
            moveJump = 2;
        }
        else moveJump = 0;

        // tO_skillDash_CD is counted down here by Time.deltaTime, so the cooldown runs only while
        // input is processed.
        if(tO_skillDash_CD <= 0) {
            CanDash = true;
        }
        else {
            CanDash = false;
            tO_skillDash_CD -= Time.deltaTime;
        }
        // ^ can dash

        if (Input.GetButtonDown("Dodge")) {
            
            // Zeroing jump speed and gravity makes the dash horizontal; skillDash makes pl_Skills
            // set AiP, which moves physics to pl_AiP_Physics.
            if (CanDash) {
                tO_skillDash_CD = skillDash_CoolDown_;
                _jumped = false;
                jumpVel = 0f;
                gPull = 0f;
                skillDash = true;
                // Parents the previous trail mesh, found by its clone name, under the old effect
                // so that destroying the old effect removes it too.
                if(dS_FX != null) {
                    GameObject.Find("_XWeaponTrailMesh: DashTrail(Clone)").transform.parent = dS_FX.transform;
                    Destroy(dS_FX);
                }
                    // Clones the trail template, places it at the template's position and enables
                    // it.
                    dS_FX = Instantiate(obj_DashSkill_FX.transform.FindChild("DashTrail").gameObject) as GameObject;
                    dS_FX.transform.parent = obj_DashSkill_FX.transform;
                    dS_FX.transform.position = obj_DashSkill_FX.transform.FindChild("DashTrail").transform.position;
                    dS_FX.GetComponent<Xft.XWeaponTrail>().enabled = true;
                // ^ particle updates
                    
            }

        }
        else if (tO_skillDash <= 0) {
            skillDash = false;
            AiP = false;
            tO_skillDash = 17;
        }

        // A slash sets a 20-step timeout (30 / 1.5). Combo stage 0 becomes 1, and the stage rises
        // to 2 or 3 when prPotential_Combo_Basic has reached it. Later stages also cut the carried
        // lunge speed to 0.75 or 0.5 of its value.
        if (!atkSlash) {
            if (Input.GetButton("BasicAttack")) {
                atkSlash = true;
                //for animator^ ^ ^
                AiP = true;
                Wr_script.light.enabled = true;
                tO_atkSlash = (int)(30/AnimSpd);
                if (pr_Combo_Basic == 0) {
                    pr_Combo_Basic = 1;
                    prPotential_Combo_Basic = 1;
                }
                if (prPotential_Combo_Basic == 2) {
                    pr_Combo_Basic = 2;
                }
                if(prPotential_Combo_Basic == 3) {
                    pr_Combo_Basic = 3;
                }
                if (pr_Combo_Basic == 2)
                    atkSpd_Vel *= .75f;
                if (pr_Combo_Basic == 3)
                    atkSpd_Vel *= .5f;
            }
            else AiP = false;
        }
        else {
            if (ev_Slash == 1) {
                ev_Slash = 0;

            }
        }
        // tO_atkSlash reaches 0 through AE_Slash_End(0), AE_Default_, or pl_AiP_Physics when a
        // lunge or plunge finishes.
        if (tO_atkSlash == 0) {
            atkSlash = false;
            AiP = false;
        }
        // Defense flags and speed are reset on each pass and only set again while the button is
        // held.
        def_Shield = false;
        _S_Reg_block = false;
        moveSpd = d_moveSpd;
        // Holding defense slows shield regen even with no energy left, but the barrier and the
        // shot need energy above zero.
        if (!atkSlash && Input.GetButton("BasicDefense")) {
            _S_Reg_block = true;
            if(pl_S_Energy_ > 0) {
                def_Shield = true;
                if (Input.GetButton("BasicProjectile") && !atkShoot)
                    atkShoot = true;
            }
        }
        // ^ > defense_basic_related inputs

        if(tO_wallShield_CD > 0) {
            tO_wallShield_CD -= Time.deltaTime;
        }

        // A wall shield needs at least 40 energy, no active wall shield and an elapsed cooldown;
        // it queues a 40 drain, spent over 32 steps.
        if (!def_WallShield && pl_S_Energy_ >= 40f && tO_wallShield_CD <= 0) {
            if (Input.GetButtonDown("WallShield")) {
                energy_d_v_left += 40f;
                def_WallShield = true;
                tO_wallShield_CD = wallShield_CoolDown_;
            }
        }

        //direction control start


        if(Input.GetAxis("Horizontal") == 1) {
            // Only full axis deflection counts. With the barrier raised the player still moves but
            // keeps facing the same way.
            if (!def_Shield)
                turn = "right";
            moveRight = true;
        }
        else moveRight = false;
        if(Input.GetAxis("Horizontal") == -1) {
            if (!def_Shield)
                turn = "left";
            moveLeft = true;
        }
        else moveLeft = false;

        //direction control over
    }

    /// <summary>
    /// Runs visuals first, then input, then the physics mode that the previous FixedUpdate chose
    /// through mP and _aiP.
    /// </summary>
    void Update() {
        pl_SmoothGFX();
        if (!status_Staggered && !_InputLocked)
            InputHandling();

        if (mP)
            pl_PhysicRaycasts();
        //pl methods
        if (_aiP)
            pl_AiP_Physics();

        // Reaching zero HP stops input, and the animator learns of it through playerAlive in
        // pl_Animation.
        if(player_HP <= 0) {
            playerAlive = false;
            _InputLocked = true;
        }

    }

    /// <summary>
    /// Fills HUD bars and cooldown icons from their current fractions and holds the HUD at a fixed
    /// 180° turn on y.
    /// </summary>
    void pl_SmoothGFX() {
        hud_Stats.transform.rotation = Quaternion.Euler(0, 180, 0);
        pl_healthAnchor.GetComponent<Image>().fillAmount = player_HP/maxHP;
        pl_energyAnchor.GetComponent<Image>().fillAmount = pl_S_Energy_/pl_max_S_Energy;
        hud_dash_cd.GetComponent<Image>().fillAmount = tO_skillDash_CD/skillDash_CoolDown_;
        hud_wallshield_cd.GetComponent<Image>().fillAmount = tO_wallShield_CD / wallShield_CoolDown_;
        if(!status_Staggered)
        {
            // Grace flash: t = ||st_cd − 30| − 15| * 4 / 60. At st_cd 60, 30 and 0, t is 1
            // (original color); at 45 and 15, t is 0 (full grace_Col). The body therefore flashes
            // green twice over the 60-step grace.
            playerSkin.renderer.material.color = Color.Lerp(grace_Col, mC, Mathf.Abs(Mathf.Abs((st_cd - 60 / 2)) - 15) * 2 * 2 / 60);
            playerHair.renderer.material.color = Color.Lerp(grace_Col, mC, Mathf.Abs(Mathf.Abs((st_cd - 60 / 2)) - 15) * 2 * 2 / 60);
            playerSkirt.renderer.material.color = Color.Lerp(grace_Col, mC, Mathf.Abs(Mathf.Abs((st_cd - 60 / 2)) - 15) * 2 * 2 / 60);
            playerScythe.renderer.material.color = Color.Lerp(grace_Col, mC, Mathf.Abs(Mathf.Abs((st_cd - 60 / 2)) - 15) * 2 * 2 / 60);
            playerShield.renderer.material.color = Color.Lerp(grace_Col, mC, Mathf.Abs(Mathf.Abs((st_cd - 60 / 2)) - 15) * 2 * 2 / 60);
        }
        else {
            // Stagger flash: t = |tO_staggered − 7| * 2 / 14, so the tint is fully red at 7 and
            // back to the original color at 14 or 0.
            playerSkin.renderer.material.color = Color.Lerp(stagger_Col, mC, Mathf.Abs(tO_staggered - 7) * 2 / 14f);
            playerHair.renderer.material.color = Color.Lerp(stagger_Col, mC, Mathf.Abs(tO_staggered - 7) * 2 / 14f);
            playerSkirt.renderer.material.color = Color.Lerp(stagger_Col, mC, Mathf.Abs(tO_staggered - 7) * 2 / 14f);
            playerScythe.renderer.material.color = Color.Lerp(stagger_Col, mC, Mathf.Abs(tO_staggered - 7) * 2 / 14f);
            playerShield.renderer.material.color = Color.Lerp(stagger_Col, mC, Mathf.Abs(tO_staggered - 7) * 2 / 14f);
        }
        // Weapon light intensity rises linearly with tO_wLight and reaches 2 after 21 steps (14 *
        // 1.5); Lerp holds it there.
        Wr_script.light.intensity = Mathf.Lerp(0, 2, tO_wLight / (14 * AnimSpd));
    }

    /// <summary>
    /// Knockback while staggered. Horizontal speed grows by 35 each step. Vertical speed uses
    /// integer math: 500 * (tO_staggered − 6) * 2 / 12 gives 500 at 12, 0 at 6 and negative below
    /// 6, so the player rises and then falls. The result is scaled by 0.02.
    /// </summary>
    void pl_StatusPhysics() {
        vel = Vector3.zero;
        staggerVel += 35f;
        vel.x += staggerDir * staggerVel * 0.75f;
        vel.y += 500 * (tO_staggered - 6) * 2 / 12;
        vel *= 0.02f;
        gameObject.rigidbody.velocity = vel;

    }

    /// <summary>
    /// tO_jump and both cooldowns count seconds; the int timers, tO_wLight and st_cd count physics
    /// steps.
    /// </summary>
    public float gPull, jumpVel, staggerVel, staggerDir, tO_wLight, atkSpd_Vel, st_cd, tO_jump, tO_wallShield_CD;
    [Header("Time_Outs")]
    public int tO_skillDash;
    public float tO_skillDash_CD;
    [Header("Time_Outs")]
    public int tO_atkSlash, tO_staggered;
    [Header("Time_Outs")]
    public int pr_Combo_Basic = 0;
    [Header("Time_Outs")]
    public int tO_shieldRegenCD = 0;

    //control Flags
    public bool moveLeft, moveRight, moveDown, grounded, pulsed, skillDash, skillShoot, AiP, atkSlash, atkShoot, status_Staggered, mP = true, airBorne = false, _aiP;
    public bool hurt, def_Shield, gracePeriod, _Backfire, _S_Reg_block;
    /// <summary>
    /// moveJump codes are set in InputHandling.
    /// </summary>
    public int moveJump, jumpStacks, ev_Slash, ev_Slash_end;
    public bool CanDash;
    public bool GameOver = false;
    public bool def_WallShield;
    /// <summary>
    /// Set when the head hits a ceiling. It blocks further ceiling checks and keeps _jumped true
    /// until a ground hit clears it.
    /// </summary>
    public bool _roofReset;
    public bool _jumped = false;

    /// <summary>
    /// Turning waits while a dash runs. When AiP is off, normal movement runs here; when AiP is on,
    /// action physics runs in the next Update.
    /// </summary>
    void FixedUpdate() {
        if (turn != "none" && !skillDash)
            playerTurn();

        Status_Effects();
        Meters_();
        pl_Skills();
        if(!AiP)
        {
            mP = true;
            pl_Fixed_Physics();
            _aiP = false;
        }
        else {
            _aiP = true;
            mP = false;
        }

        // While not staggered, st_cd counts down the grace period. While staggered, the knockback
        // runs after the movement path, so its velocity replaces that step's velocity.
        if(!status_Staggered)
        {
            if(st_cd > 0)
            {
                st_cd--;
                gracePeriod = true;
            }
            else if(st_cd == 0)
            {
                gracePeriod = false;
            }
        }
        else if (tO_staggered <= 0) {
            status_Staggered = false;
            hurt = false;
        }
        else {
            pl_StatusPhysics();
        }
    }

    /// <summary>
    /// During a dash, keeps AiP on, counts the dash down and swaps the dash and passive lights.
    /// Afterwards, detaches the trail so it stays where the dash left it.
    /// </summary>
    void pl_Skills()
    {
        if (skillDash) {
            AiP = true;
            tO_skillDash--;
            obj_DashSkill_FX.light.enabled = true;
            obj_Passive_FX.light.enabled = false;
            
        }
        else {
            if(dS_FX != null)
                dS_FX.transform.parent =null;
            obj_DashSkill_FX.light.enabled = false;
            obj_Passive_FX.light.enabled = true;
        }

        // tO_wLight grows each slash step and feeds the light ramp in pl_SmoothGFX.
        if (atkSlash) {
            if (tO_atkSlash > 0)
                tO_wLight++;
            else tO_atkSlash = 0;
        }

    }

    void Status_Effects() {

        if(status_Staggered) {
            
            tO_staggered--;
            // Starts the 60-step grace period when a stagger ends without _Backfire.
            if (tO_staggered == 0 && !_Backfire) {
                st_cd = 60;
            }
        }
    }
    /// <summary>
    /// On the ground, a slash lunges forward at atkSpd_Vel squared, adding 0.57 per step; starting
    /// from 0, it stops on the 18th step, when 10.26² passes 100. In the air, the slash plunges
    /// down at atkSpd_Vel squared, adding 1.5 per step, then holds at −750 and sets gPull so later
    /// gravity (gPull * 3.5) keeps that speed. A terrain hit within 0.08 below ends the plunge.
    /// </summary>
    void pl_AiP_Physics()
    {
        vel = Vector3.zero;
        if(atkSlash) {
            if(!airBorne) {
                atkSpd_Vel += 0.57f;
                if (Mathf.Pow(atkSpd_Vel, 2f) < 100f)
                    vel.x += facing * Mathf.Pow(atkSpd_Vel, 2f);
                else
                    tO_atkSlash = 0;
                
            }
            else
            {

                if(atkSpd_Vel < 30f)
                {
                    atkSpd_Vel += 1.5f;
                }
                if (Mathf.Pow(atkSpd_Vel, 2f) < 600) {
                    vel.y += -Mathf.Pow(atkSpd_Vel, 2f);
                }
                else {
                    vel.y += -750f;
                    gPull = 750 / 3.5f;
                }
                if (Physics.Raycast(transform.position, Vector3.down, out rh, .08f) && rh.collider.tag == "Terrain") {
                    tO_atkSlash = 0;
                }
                

            }
                
        }
        else if(skillDash)
        {
            vel.x += facing * dashSpd;
            
        }
        // Four rays at 15%, 35%, 60% and 98% of collider height, each half the collider width plus
        // 0.08 long; any terrain hit stops horizontal motion so lunges and dashes halt at walls.
        if(facing == 1f)
        {
            if (Physics.Raycast(playerObj.transform.position + Vector3.up * rigidbody.collider.bounds.size.y * .15f, Vector3.right, out rh, rigidbody.collider.bounds.extents.x + .08f,terrainMasking.value)) {
                vel.x = 0f;
            }
            if (Physics.Raycast(playerObj.transform.position + Vector3.up * rigidbody.collider.bounds.size.y * .98f, Vector3.right, out rh, rigidbody.collider.bounds.extents.x + .08f, terrainMasking.value)) {
                vel.x = 0f;
            }
            if (Physics.Raycast(playerObj.transform.position + Vector3.up * rigidbody.collider.bounds.size.y * .6f, Vector3.right, out rh, rigidbody.collider.bounds.extents.x + .08f, terrainMasking.value)) {
                vel.x = 0f;
            }
            if (Physics.Raycast(playerObj.transform.position + Vector3.up * rigidbody.collider.bounds.size.y * .35f, Vector3.right, out rh, rigidbody.collider.bounds.extents.x + .08f, terrainMasking.value)) {
                vel.x = 0f;
            }
        }
        else //left, facing -1f
        {
            if (Physics.Raycast(playerObj.transform.position + Vector3.up * rigidbody.collider.bounds.size.y * .15f, Vector3.left, out rh, rigidbody.collider.bounds.extents.x + .08f, terrainMasking.value)) {
                vel.x = 0f;
            }
            if (Physics.Raycast(playerObj.transform.position + Vector3.up * rigidbody.collider.bounds.size.y * .98f, Vector3.left, out rh, rigidbody.collider.bounds.extents.x + .08f, terrainMasking.value)) {
                vel.x = 0f;
            }
            if (Physics.Raycast(playerObj.transform.position + Vector3.up * rigidbody.collider.bounds.size.y * .6f, Vector3.left, out rh, rigidbody.collider.bounds.extents.x + .08f, terrainMasking.value)) {
                vel.x = 0f;
            }
            if (Physics.Raycast(playerObj.transform.position + Vector3.up * rigidbody.collider.bounds.size.y * .35f, Vector3.left, out rh, rigidbody.collider.bounds.extents.x + .08f, terrainMasking.value)) {
                vel.x = 0f;
            }
        }
        // The animator reads the unscaled velocity, before the 0.02 factor.
        pl_Animation();
        vel *= .02f;
        rigidbody.velocity = vel;
    }

    void pl_Animation()
    {

        // Speed is 1 at full run speed; V_Dir is half the vertical velocity over jumpSpd.
        tor.SetFloat("Speed", Mathf.Abs(vel.x)/moveSpd);
        tor.SetFloat("V_Dir", (((vel.y/2)/jumpSpd)));

        // Footstep audio plays only when moving horizontally on the ground with no action in
        // progress.
        if ((Mathf.Abs(vel.x) > 0f) && !airBorne && !AiP)
        {
            if(!audio.isPlaying)
           audio.Play();
        }
        else {
            audio.Stop();
        }
            

        tor.SetBool("Dash", skillDash);
        tor.SetBool("Atk_Shoot", atkShoot);
        tor.SetBool("Atk_Slash", atkSlash);
        tor.SetBool("AirBorne", airBorne);
        tor.SetBool("Def_Barrier", def_Shield);
        tor.SetBool("Def_WallShield", def_WallShield);
        tor.SetInteger("Combo_Basic", pr_Combo_Basic);
        tor.SetBool("AiP", AiP);
        tor.SetBool("playerAlive", playerAlive);
    }

    /// <summary>
    /// The ground check is skipped for 0.1 s after a jump so takeoff does not re-ground; during
    /// that window grounded stays false and airBorne keeps its last value. The ray starts 0.25 up
    /// and is 0.33 long, so it finds ground within 0.08 below the feet.
    /// </summary>
    void pl_PhysicRaycasts() {
        grounded = false;
        if (tO_jump <= 0) {
            if (Physics.Raycast(transform.position + Vector3.up * .25f, Vector3.down, out rh, .25f + .08f, mask_floatingLands.value)) {
                airBorne = false;
                grounded = true;
                _roofReset = false;
                jumpVel = 0f;
            }
            else {
                airBorne = true;
                grounded = false;
            }
        }

        if (!_roofReset)
        {
            // Runs only once per airtime; a hit cancels upward speed and gravity.
            if (Physics.Raycast(transform.position, Vector3.up, out rh, rigidbody.collider.bounds.size.y + .1f, mask_floatingLands.value))
            {
                gPull = 0f;
                print("Huh");
                jumpVel = 0f;
                _roofReset = true;
            }
        }
    }

    /// <summary>
    /// Run speed is moveSpd * (0.05 + 0.95 * momentum): 15 at momentum 0 and 300 at 1. Momentum
    /// rises 5.5 per second, about 0.18 s to full, and falls 10 per second. Velocity is added only
    /// while the direction is held, so momentum shapes the next start-up rather than a slide.
    /// </summary>
    void pl_Fixed_Physics() {
        vel = Vector3.zero;

        
        
        // H-section
        if (moveRight) //move right
        {
            if (dMomentumR < 1f) // increase momentum
            {
                dMomentumR += Time.deltaTime * 5.5f;
            }
            else
                dMomentumR = 1f;
            vel += Vector3.right * (moveSpd * 0.05f + moveSpd * 0.95f * dMomentumR);
        }
        else // decrease momentum
        {
            if (dMomentumR > 0f)
            {
                dMomentumR -= Time.deltaTime * 10f;
            }
            else
                dMomentumR = 0f;
        }
        if (moveLeft) //move left
        {
            if (dMomentumL < 1f)
            {
                dMomentumL += Time.deltaTime * 5.5f;
            }
            else
                dMomentumL = 1f;
            vel += Vector3.left * (moveSpd * 0.05f + moveSpd * 0.95f * dMomentumL);
        }
        else // decrease momentum
        {
            if (dMomentumL > 0f)
            {
                dMomentumL -= Time.deltaTime * 10f;
            }
            else
                dMomentumL = 0f;
        }
        // H-section
        // V-section

        if (moveJump > 0) {
            // A jump starts only when _jumped is false; its speed is 200 * 4.75 = 950.
            if(!_jumped) {
                tO_jump = .1f;
                gPull = 0f;
                jumpVel = jumpSpd * 4.75f;
                _jumped = true;
            }
        }
        if (tO_jump > 0f) {
            tO_jump -= Time.deltaTime;
        }

        // Gravity grows 6.5 per step until it passes 275 (it stops at 279.5) and is multiplied by
        // 3.5 below, so falls top out near 978.
        if (grounded) {
            gPull = 0f;
        }
        else if (gPull < 275f) {
            gPull += 6.5f;
        }

        // Jump speed decays by 1/40 per step and never reaches zero by itself. _jumped therefore
        // resets only after a landing, ceiling hit or dash zeroes jumpVel, and not while
        // _roofReset is set.
        if (jumpVel > 0f)
        {
            jumpVel -= jumpVel/40;
        }
        else {
            jumpVel = 0f;
            if(!_roofReset)
            _jumped = false;

        }
        vel += Vector3.down * gPull * 3.5f;
        vel += Vector3.up * jumpVel;
        // V-section
        pl_Animation();

        // In FixedUpdate, Time.deltaTime is the fixed step, so speeds here are per second.
        vel *= Time.deltaTime;
        rigidbody.velocity = vel;
    }

    /// <summary>
    /// Rotates turnRatio degrees per step toward y 180 for right or y 0 for left, then snaps to the
    /// exact angle and clears turn. At 15°, a full turn takes 12 steps. facing flips at the first
    /// step.
    /// </summary>
    void playerTurn()
    {
        if(turn == "right")
        {
            facing = 1;
            if(gameObject.transform.rotation.eulerAngles.y < 180)
            {
                gameObject.transform.Rotate(new Vector3(0f, turnRatio, 0f));
            }
            else
            {
                gameObject.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                turn = "none";
            }
        }
        else if (turn == "left")
        {
            facing = -1;
            if(gameObject.transform.rotation.eulerAngles.y > 1)
            {
                gameObject.transform.Rotate(new Vector3(0f, -turnRatio, 0f));
            }
            else
            {
                gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                turn = "none";
            }
        }
        
    }

}
