/*
 * Runs one enemy: Update refreshes its HUD bars and stagger tint, picks a movement goal (AI_goal)
 * and an action goal (AI_goal_ni) from the player's relative position and nearby projectiles, and
 * turns them into move, jump and attack flags in HandleInput. When health reaches zero, Update
 * awards score, spawns loot and a debris prefab, and destroys the parent object. FixedUpdate ticks
 * the stagger timer, drains and regenerates the meters, then applies either normal movement
 * physics (momentum, jump impulse, growing gravity) or a knockback arc, and finally rotates toward
 * the chosen side. SetWaypoint picks standing points on floating-land colliders so a chase can
 * change levels. Ground and ceiling raycasts run in Update only after a FixedUpdate that was not
 * staggered has set mP.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class AI_Teki_Mado : MonoBehaviour {

	/// <summary>
	/// The player's Movement, found by name in Start; its position is the target of every decision
	/// and waypoint.
	/// </summary>
	Movement M_script;
	AI_Weapon AI_Wr_script;
	Camera_Stuff C_script;
	
	GameObject AI_healthAnchor;
	GameObject AI_energyAnchor;
	public float AI_min_S_Energy = 0;
	public float AI_max_S_Energy = 100;
	public float AI_S_Energy_ = 100;
	public float AI_S_EnergyReg = 5;
	/// <summary>
	/// Pending energy drain: each FixedUpdate while it is positive removes 1 from it and 1 from the
	/// energy meter, and holds regeneration off.
	/// </summary>
	public float energy_d_v_left = 0;
	GameObject skin;
	Animator tor;
	
	public AI_Shield AI_sL_script;
	/// <summary>
	/// +1 when turned right and -1 when turned left; AI_Turn sets it, and the shield raycast in
	/// AI_Decisions points along it.
	/// </summary>
	public float facing = 1;
	public float d_moveSpd = 300;
	 float jumpSpd = 200;
	float turnRatio = 30;
	/// <summary>
	/// Momentum factors ramp between 0 and 1 in AI_Fixed_Physics and scale 95% of the horizontal
	/// speed.
	/// </summary>
	public float dMomentumL = 1;
	public float dMomentumR = 1;
	public float jumpVel;
	public float g = 30;
	public float staggerDir;
	public float staggerVel;
	public float atkSpd_Vel;
	public float atkSpd;
	
	public bool moveLeft;
	public bool moveRight;
	public bool moveDown;
	public bool grounded;
	public bool pulsed;
	public bool status_Staggered;
	public bool hurt;
	public bool mP;
	public bool AiP;
	public bool airBorne;
	public bool _aiP;
	public bool _basicAttack;
	public bool _basicBlock;
	public bool _basicSummon;
	public bool def_Shield;
	public bool atkShoot;
	public bool atkSummon;
	public bool WayPoint_reached;
	public bool pl_proj_Near;
	public bool ImaSummoning;
	public bool AI_jumped_;
	public bool Jump_able;
	
	public bool AI_landed_;
	public bool strafe;
	/// <summary>
	/// While true, values_defaulting stops restoring moveSpd; Engage sets it and Chase clears it.
	/// </summary>
	public bool d_mSpd; //default movespd
	
	float max_moveSpd;
	public float moveSpd;	
	/// <summary>
	/// Jump state stepped by HandleInput: while a jump is requested it goes 0→1→2, and without a
	/// request it goes 1→2→3→0; any nonzero value starts a jump in AI_Fixed_Physics if _jumped is
	/// false.
	/// </summary>
	public int moveJump;
	/// <summary>
	/// Counted down once per FixedUpdate while staggered; the tint and the knockback height both
	/// use its distance from 6.
	/// </summary>
	public int tO_staggered;
	public int st_cd;
	public int tO_wLight;
	public int ev_Slash;
	public int pr_Combo_Basic;
	public int tO_DangerCD;
	
	Color mC; //mado Color
	public Color stagger_Col = Color.red;

	public bool AI_moveRight;
	public bool AI_moveLeft;
	public bool AI_moveJump;

	RaycastHit rh;
	RaycastHit rh_Decision;
	public LayerMask mask_floatingLands;
	public LayerMask mask_atkRange;
	public LayerMask mask_proj_defRange;
	public LayerMask terrainMasking;
	public LayerMask mask_projectile;

	public Vector3 vel;
	public Vector3 dest_Vec;
	
	Vector3 WayPoint;
	
	Projectile _last_p_script;
	Summoning_ _last_summon_script;
	
	GameObject closestLand;
	GameObject main_land;
	GameObject EnergyDrop;
	GameObject HealthDrop;
	GameObject obj_Mado_Broken_Apart;
	GameObject hud_Stats;
	GameObject SFX_Jump;
	
	public bool _jumped;

	///AI DECISION VARIABLES///
	public bool AI_pl_In_atkRange;
	public bool AI_inDanger;
	public bool Combo_breathe_;

	public int rngJump;
	public int rngDef;
	public int rngAtk;
	public int tsuika_rngAtk_;
	public int tO_shieldRegenCD;
	public int prPotential_Combo_Basic;
	public int tO_jump_tO;
	public int tO_strafe_Right;
	public int tO_strafe_Left;
	public int tO_standby;
	/// <summary>
	/// Only 0 starts a summon; this start value and the value reset after a summon are nonzero, so
	/// nothing fires until AI_Decisions rerolls it.
	/// </summary>
	public int rngSummon = 69;
	
	public string AI_goal;
	public string AI_goal_ni;
	public string _last_Goal_ni;

	public float atkRange;
	public float defRange;
	public float AI_health = 60;
	public float maxHealth = 60;
	public float AnimSpd = 1.5f;
	public float gPull;
	/// <summary>
	/// Pending damage, drained 1.25 per FixedUpdate by Meters_, e.g. 10 takes 8 ticks to remove 10
	/// health.
	/// </summary>
	public float health_d_v_left = 0; //meter minus valued left;
	public float f_tO_Summoning = 0;
	public float tO_jump;
	public NearbySphere_O _sphereScript;
	//LOOTDROPS
	
	ArrayList lootDrop_List = new ArrayList ();
	public bool _roofReset;

	/// <summary>
	/// "left" or "right" while AI_Turn is rotating, "none" once the rotation is done.
	/// </summary>
	string turn = "left";
	// Use this for initialization
	void Start () {
		main_land = GameObject.Find("MainLandCol");
		atkRange = 12.375f;
		defRange = 2.5f;
		AnimSpd = 1.5f;
		// Needs at least one AI_Weapon and one AI_Shield among the children, or indexing [0]
		// throws.
		AI_Wr_script = GetComponentsInChildren<AI_Weapon> ()[0];
		
		AI_sL_script = GetComponentsInChildren<AI_Shield> () [0]; 
		 HealthDrop = (Resources.Load("lootDrops_Parent")as GameObject).transform.FindChild("HealthDrop").gameObject;
		 EnergyDrop = (Resources.Load("lootDrops_Parent")as GameObject).transform.FindChild("EnergyDrop").gameObject;

		C_script = GameObject.Find("MainCamera").GetComponent<Camera_Stuff>();
		
		obj_Mado_Broken_Apart = Resources.Load("Mado_Pieces_Parent") as GameObject;

		// Death picks randomly from this list, so each drop has equal odds.
		lootDrop_List.Add(EnergyDrop);
		lootDrop_List.Add(HealthDrop);

		// The first grandchild holds the renderer; its starting colour is kept in mC for the
		// stagger tint.
		skin = transform.GetChild(0).GetChild(0).gameObject;
		M_script = GameObject.Find("PlayerParent").GetComponent<Movement>();
		grounded = false;
		tor = gameObject.GetComponent<Animator> ();
		
		AI_goal = "MoveLeft";
		rngJump = UnityEngine.Random.Range (0, 3);
		mC = skin.renderer.material.color;
		AI_healthAnchor = transform.FindChild ("HUD_Canvas").FindChild ("Health Back").GetChild (0).gameObject;
		AI_energyAnchor = transform.FindChild ("HUD_Canvas").FindChild ("Energy Back").GetChild (0).gameObject;
		SFX_Jump = transform.FindChild("SFX_").FindChild("SFX_Jump").gameObject;
		hud_Stats = transform.FindChild("HUD_Canvas").gameObject;
		 
		// SetWaypoint below branches on dest_Vec.y, so the vector must be set first.
		dest_Vec = -(transform.position) + M_script.transform.position;
		tor.speed = AnimSpd;
		
		// Replaces any inspector value; max_moveSpd stays at this default and normalises the
		// animator's maxSpdPercent.
		d_moveSpd = 200;
		moveSpd = d_moveSpd;
		max_moveSpd = d_moveSpd;
		
		SetWaypoint();
		WayPoint_reached = false;
	}
	/// <summary>
	/// None of the AE_ methods is called within this class. This one clears the combo stage and its
	/// potential, the shooting flag and light timer, and disables the weapon light and script.
	/// </summary>
	void AE_Default_(){prPotential_Combo_Basic = 0;pr_Combo_Basic = 0;atkShoot = false;atkSpd_Vel=0;tO_wLight = 0;AI_Wr_script.light.enabled = false;AI_Wr_script.enabled = false; atkSummon = false;}
	void AE_JumpLand() {SFX_Jump.transform.GetChild(1).audio.Play();}
	/// <summary>
	/// Keeps the returned summon so AE_Summon_End can release it; AE_Summon_End needs this to have
	/// run first.
	/// </summary>
	void AE_Summon_Start(){ImaSummoning = true;_last_summon_script = AI_Wr_script.Summon_(mask_floatingLands.value);}
	void AE_Summon_End(){_last_summon_script._release = true; atkSummon = false;}
	void AE_Summon_End_Honto() {ImaSummoning = false; atkSummon = false;}
	/// <summary>
	/// Keeps the projectile so AE_Shoot_End can release it.
	/// </summary>
	void AE_Shoot() {AI_Wr_script.light.enabled = true;_last_p_script = AI_Wr_script.Shoot_Projectile(mask_projectile.value);}
	/// <summary>
	/// Raising prPotential_Combo_Basic lets the next attack in HandleInput advance the combo stage
	/// to 2 or 3.
	/// </summary>
	void AE_Shoot_End() {_last_p_script._release = true; AI_Wr_script.light.enabled = false; prPotential_Combo_Basic+=1; atkShoot = false;}
	
	void Meters_() {
		// The cooldown counts down to -1 before regeneration starts, then energy rises by 5 × 0.06
		// = 0.3 per tick; a drain tick resets it to 100, or to 175 once energy hits zero.
		if (tO_shieldRegenCD < 0) {
			regen(AI_min_S_Energy, AI_max_S_Energy, ref AI_S_Energy_, AI_S_EnergyReg*0.06f, "increase");
		} else tO_shieldRegenCD--;
		if (energy_d_v_left > 0)
	   {energy_d_v_left--;
	   tO_shieldRegenCD = 100;
		   if (AI_S_Energy_ > 0) {
			   AI_S_Energy_--;
		   }
		   else {AI_S_Energy_ = 0; tO_shieldRegenCD = 175;}
		}
	   if (health_d_v_left > 0) {	health_d_v_left -= 1.25f;
		   if (AI_health > 0) {
			   AI_health-=1.25f;
		   } 
		   else AI_health = 0;
			}
	 }
	
	/// <summary>
	/// In "increase" mode the check comes before the add, so m may pass max by up to one rate and
	/// is clamped on the next call (99.9 + 0.3 → 100.2, then 100). Any other mode string leaves m
	/// unchanged.
	/// </summary>
	public void regen(float min, float max, ref float m, float rate, string mode = "increase") {
		if (mode == "increase") {
			if (m <= max) {
				m += rate; 
			}
			else m = max;
		}
		else if (mode == "decrease") {
			if (m > min) {
				m -= rate;
			}
			else m = min;
		}
	}
	
	/// <summary>
	/// The default target is the player; the branches below replace it with a floating land
	/// depending on whether the player is above, below or level (within 0.25).
	/// </summary>
	void SetWaypoint() {
		
		AI_jumped_ = false;

		closestLand = M_script.gameObject;
		WayPoint = closestLand.transform.position;
		if (dest_Vec.y > 0.25f) {
			GameObject localLand = null;
			// Finds the land the enemy stands on, if any within 30 units below.
			if (Physics.Raycast(transform.position + (Vector3.up * 0.25f), Vector3.down, out rh_Decision, 30f, mask_floatingLands.value)) localLand = rh_Decision.collider.gameObject;
			
			Collider[] floatingLandsColliders = Physics.OverlapSphere(transform.position, 100f, mask_floatingLands.value);
			float distance_ = 200f;
			foreach (Collider col in floatingLandsColliders)
			{
				if (col.transform.position.y > transform.position.y) {
					if ((col.transform.position.y - M_script.transform.position.y < 2f) && (localLand != null)) {
						// A platform counts only if it is not directly overhead: its centre must
						// be more than 1.07 of its own half-width away horizontally from the
						// current land, or from the enemy when standing on the main land.
						if ((Mathf.Abs(col.transform.position.x - localLand.transform.position.x) > col.collider.bounds.extents.x * 1.07f) && (localLand != main_land) || (Mathf.Abs(col.transform.position.x - transform.position.x) > col.collider.bounds.extents.x * 1.07f) && (localLand == main_land)) {
							// Keeps the nearest platform by 2D distance; once a platform is held,
							// a nearer one must also be closer to the player horizontally.
							if (Vector2.Distance(col.transform.position, transform.position) < distance_) {
								if (closestLand != M_script.gameObject) {
									if (Mathf.Abs(col.transform.position.x - M_script.transform.position.x) < Mathf.Abs(closestLand.transform.position.x - M_script.transform.position.x)) {
										distance_ = Vector2.Distance (col.transform.position, transform.position);
										closestLand = col.gameObject;
									}
								}
								else {
									distance_ = Vector2.Distance (col.transform.position, transform.position);
									closestLand = col.gameObject;
								}
							} if (Mathf.Abs(M_script.transform.position.x - col.transform.position.x) < Mathf.Abs(transform.position.x - col.transform.position.x))
							if (Mathf.Abs(col.transform.position.x - M_script.transform.position.x) < Mathf.Abs(closestLand.transform.position.x - M_script.transform.position.x)) {
								distance_ = Vector2.Distance(col.transform.position, transform.position);
								closestLand = col.gameObject;
							}
						}
					}
				}
			}
		}
		else if (dest_Vec.y < -0.25f) {
			// Falls back to the main land when no floating land is found below.
			GameObject localLand = main_land;
			if (Physics.Raycast(transform.position + (Vector3.up * 0.25f), Vector3.down, out rh_Decision, 30f, mask_floatingLands.value)) localLand = rh_Decision.collider.gameObject;
			
			Collider[] floatingLandsColliders = Physics.OverlapSphere(transform.position, 100f, mask_floatingLands.value);
			float distance_ = 200f;
			foreach (Collider col in floatingLandsColliders)
			{
				if (col.transform.position.y < transform.position.y && col.gameObject != localLand) {
					// Candidates below must lie beyond 1.1 of the current land's half-width, so
					// the enemy drops off an edge, or must be the main land.
					if ((Mathf.Abs(col.transform.position.x - localLand.transform.position.x) > localLand.collider.bounds.extents.x * 1.1f) || (col.gameObject == main_land)) {
						if (Vector2.Distance(col.transform.position, transform.position) < distance_) {
							if (closestLand != M_script.gameObject) {
								if (Mathf.Abs(col.transform.position.x - M_script.transform.position.x) < Mathf.Abs(closestLand.transform.position.x - M_script.transform.position.x)) {
									distance_ = Vector2.Distance (col.transform.position, transform.position);
									closestLand = col.gameObject;
								}
							}
							else {
								distance_ = Vector2.Distance (col.transform.position, transform.position);
								closestLand = col.gameObject;
							}
						} if (col.transform.position.y > closestLand.transform.position.y) {
							
							if (M_script.transform.position.y > col.transform.position.y) {
								distance_ = Vector2.Distance(col.transform.position, transform.position);
								closestLand = col.gameObject;
							}
						}
					}
				}
			}
		}
		else { 
			// When level, a land blocking the straight line to the player within 30 units becomes
			// the target.
			if (Physics.Raycast(transform.position, M_script.transform.position - transform.position, out rh_Decision, 30f, mask_floatingLands.value)) closestLand = rh_Decision.collider.gameObject; 
		}
		WayPoint = closestLand.transform.position;
		if (closestLand == main_land) {
			// Top surface of the main land, offset 0.4 of its half-width toward the player's side.
			WayPoint = closestLand.transform.position + (Vector3.up * closestLand.collider.bounds.extents.y) + (Vector3.right * closestLand.collider.bounds.extents.x * 0.4f) * Mathf.Sign(M_script.transform.position.x - closestLand.transform.position.x);
		}
		else if (closestLand == M_script.gameObject) {
			// When the player is the target, the waypoint is dropped onto the land beneath the
			// player.
			if (Physics.Raycast(WayPoint, Vector3.down, out rh_Decision, 30f, mask_floatingLands.value)) WayPoint = rh_Decision.point;
		}
		else {
			// Top surface at 0.8 of the half-width on the enemy's side, e.g. land at x=10 with
			// half-width 5 and the enemy at x=2 gives x = 10 − 4 = 6.
			WayPoint = closestLand.transform.position + (Vector3.up * closestLand.collider.bounds.extents.y) + (Vector3.right * closestLand.collider.bounds.extents.x * 0.8f ) * Mathf.Sign(transform.position.x - closestLand.transform.position.x);
		}
		
		 // A waypoint horizontally outside the main land's span is replaced by the main-land
		 // point.
		 if (Mathf.Abs(WayPoint.x - main_land.transform.position.x) > main_land.collider.bounds.extents.x) {
			WayPoint = main_land.transform.position + (Vector3.up * main_land.collider.bounds.extents.y) + (Vector3.right * main_land.collider.bounds.extents.x * 0.4f) * Mathf.Sign(M_script.transform.position.x - main_land.transform.position.x);
		}
		WayPoint.z = 0;
	}
	
	void AI_Decisions() {
		dest_Vec = -(transform.position) + M_script.transform.position;
		// The goal is cleared only on the ground, so an airborne enemy keeps moving toward its
		// previous goal.
		if (!airBorne) AI_goal = "none";
		if (Mathf.Abs (dest_Vec.y) > 0.25f) AI_goal = "Chase";
		else {
			if (Mathf.Abs (dest_Vec.x) > atkRange) {
				AI_goal = "Chase";
			}
		}
		rngDef = UnityEngine.Random.Range (0, 3);
		Collider[] nearColliders = (Physics.OverlapSphere(transform.position, defRange + 2, mask_proj_defRange.value));
		// Only colliders tagged Player_Projectile within defRange + 2 count.
		if (nearColliders.Length != 0) { pl_proj_Near = false; foreach (Collider col in nearColliders) if (col.tag == "Player_Projectile") pl_proj_Near = true; }
		else pl_proj_Near = false;
		// Both blocks decrement the danger counter, so with no threat it drops twice per frame: 25
		// clears danger after 13 frames and then rests at -1.
		if (pl_proj_Near) {AI_inDanger = true; tO_DangerCD = 25;}
		else { if (tO_DangerCD >= 0) tO_DangerCD--;if (tO_DangerCD == 0) AI_inDanger = false;}
		
		if (M_script.atkSlash) { if (Vector3.Magnitude(dest_Vec) < defRange){	AI_inDanger = true; tO_DangerCD = 40;}}
		else { if (tO_DangerCD >= 0) tO_DangerCD--; if (tO_DangerCD == 0) AI_inDanger = false;}
		
		// In range means horizontally within atkRange, level within 0.25, and on the ground.
		if (Mathf.Abs (dest_Vec.x) < atkRange && Mathf.Abs(dest_Vec.y) < 0.25f && !airBorne) { //WITHIN ATTACK-RANGE
			
			// Each in-range frame shrinks the roll range, so the odds rise from 1 in 300 to
			// certain (Range(0,1) is 0). At 0 the counter resets to 300 while the last roll
			// stands; from the initial zeros the first in-range frame attacks.
			if (tsuika_rngAtk_ > 0) {rngAtk = UnityEngine.Random.Range(0, tsuika_rngAtk_); tsuika_rngAtk_--; }
			else tsuika_rngAtk_ = 300;
			// A hit attacks, halves the counter so the next attack comes sooner, and turns toward
			// the player.
			if (rngAtk == 0)
			{tsuika_rngAtk_/=2;AI_goal_ni = "Attack"; if (dest_Vec.x > 0) turn ="right"; else turn = "left";}
			
			else
			{AI_goal = "Engage";
				if (AI_goal_ni == "Attack") {AI_goal_ni = "none";
				atkShoot = false;}}}
		else {
			if (AI_goal_ni == "Attack") {
				AI_goal_ni = "none";
				atkShoot = false;
			}
		}
			
		
		if (AI_goal == "Engage") {
			// With default 200, speed drops 20 per frame while above 70 and is otherwise set to
			// 85; d_mSpd stops values_defaulting from undoing this.
			if (moveSpd > d_moveSpd * 0.35f) {
				d_mSpd = true;
				moveSpd -= 20;
			}
			else moveSpd = d_moveSpd * 0.425f;
			// Beyond a quarter of atkRange (about 3.1), a running strafe timer keeps backing away,
			// then the standby timer holds still, and then the enemy closes in.
			if (dest_Vec.x > atkRange / 4) { 
				if (tO_strafe_Left == 0) {
					if (tO_standby == 0) {
						AI_goal = "MoveRight"; strafe = false; Combo_breathe_ = false;
					}
					else {tO_standby --; AI_goal = "none";}
				}
				else {tO_strafe_Left--; AI_goal = "MoveLeft";}
			}
			else if (dest_Vec.x < -atkRange / 4) { 
				if (tO_strafe_Right == 0) {
					if (tO_standby == 0) {
						AI_goal = "MoveLeft"; Combo_breathe_ = false; strafe=false;
					}
					else {tO_standby --; AI_goal = "none";}
				}
				else {tO_strafe_Right--; AI_goal = "MoveRight";}
			}
			
			else {if (dest_Vec.x > 0) {tO_strafe_Left = UnityEngine.Random.Range(6, 20); tO_standby = UnityEngine.Random.Range(8, 30); strafe = true; AI_goal = "MoveLeft";}
				else {tO_strafe_Right = UnityEngine.Random.Range(6, 20);tO_standby = UnityEngine.Random.Range(8, 30); strafe = true; AI_goal = "MoveRight";}
			
			}
		}
		// Cleared every frame; only the Chase branch can request a jump.
		AI_moveJump = false;
		if (AI_goal == "Chase") {
			d_mSpd = false;
			tO_standby = 0;
			strafe = false;
			
			// When a waypoint is reached, the next one is chosen; if both stand on the same
			// collider, the enemy heads straight for the player.
			if (WayPoint_reached) {
				
				SetWaypoint();
				if (Physics.Raycast (transform.position, dest_Vec, out rh)) {
					
					GameObject player_Land = null;
					GameObject mado_Land = null;
					// These rays have no layer mask, so any collider within 15 units below counts
					// as the land.
					if (Physics.Raycast(M_script.transform.position + Vector3.up * 0.25f, Vector3.down, out rh, 15f)) {player_Land = rh.collider.gameObject;}
					if (Physics.Raycast(transform.position + Vector3.up * 0.25f, Vector3.down, out rh, 15f)) {mado_Land = rh.collider.gameObject; }
					if (player_Land == mado_Land) {
						WayPoint = M_script.transform.position;
					}
					
				}
				
				// Snaps the waypoint height onto floating land within 1 unit below it.
				if (Physics.Raycast (WayPoint + Vector3.up * 0.5f, Vector3.down, out rh, 1f, mask_floatingLands)) WayPoint.y = rh.point.y;
				WayPoint_reached = false;
			}
			
			if (!WayPoint_reached) {
				Vector3 TowardsPoint = WayPoint-this.transform.position;
				// Movement toward the waypoint has a ±0.05 dead zone, and landing inside it marks
				// the waypoint reached for the next frame.
				if (TowardsPoint.x > 0.05f) 
					AI_goal = "MoveRight";
				else if (TowardsPoint.x < -0.05f)
					AI_goal = "MoveLeft";
				else WayPoint_reached = true;
				
				// A player shield within a quarter of atkRange ahead, at the enemy's top height,
				// triggers an attack.
				if (Physics.Raycast (transform.position + Vector3.up * collider.bounds.extents.y, Vector3.right * facing, out rh, atkRange * 0.25f, mask_projectile.value) && rh.collider.tag == "Player_Shield") AI_goal_ni = "Attack";
					// Jumps when the waypoint is within 2.5 horizontally and more than 1.5 above;
					// AI_jumped_ stops a repeat jump during takeoff.
					if (Mathf.Abs (TowardsPoint.x) < 2.5f && Mathf.Abs(TowardsPoint.y) > 1.5f && TowardsPoint.y > -1.45) {
						
						if (!AI_jumped_)
						AI_moveJump = true;
						else AI_moveJump = false;
					}
						// Once the 20-second cooldown has run out, each frame has a 1 in 45 chance
						// to summon, which stops movement.
						if (f_tO_Summoning <= 0)rngSummon = UnityEngine.Random.Range(0, 45);
					else  f_tO_Summoning -= Time.deltaTime;
					if (rngSummon == 0) {
						rngSummon = 69;
						AI_goal = "none";
						f_tO_Summoning = 20f;
						atkSummon = true;
					}
				}
			}
		 
			if (ImaSummoning) AI_goal = "none";
			
		
		if (AI_goal_ni == "Attack") _basicAttack = true; else _basicAttack = false;
		if (AI_goal_ni == "Defense" && AI_S_Energy_ > 0) _basicBlock = true; else _basicBlock = false;
		
		if (AI_goal == "MoveRight") {AI_moveLeft = false; AI_moveRight = true;}
		else if (AI_goal == "MoveLeft") {AI_moveLeft = true; AI_moveRight = false;}
		else {AI_moveLeft = false; AI_moveRight = false;}
		
		// A change of action goal recomputes the waypoint once and remembers the new goal.
		if (AI_goal_ni != "Chase" && _last_Goal_ni != AI_goal_ni) {
			SetWaypoint();
			_last_Goal_ni = AI_goal_ni;
		}	
	}
	
	void HandleInput() {
		// A shot starts only when none is running. First attack: stage 1, potential 1;
		// AE_Shoot_End raises the potential to 2, so the next attack is stage 2, then 3;
		// AE_Default_ resets both.
		if (!atkShoot && _basicAttack) {
			atkShoot = true;
			AI_Wr_script.light.enabled = true;
			if (pr_Combo_Basic == 0) {pr_Combo_Basic = 1; prPotential_Combo_Basic = 1;}
			if (prPotential_Combo_Basic == 2) pr_Combo_Basic = 2;
			if (prPotential_Combo_Basic == 3) pr_Combo_Basic = 3;
		}	
		if (!atkSummon && _basicSummon) {
			atkSummon = true;}
		
		if (!AI_moveJump) { if (moveJump == 1) moveJump = 2; else if (moveJump == 2) {moveJump = 3;} else if (moveJump == 3) moveJump = 0;}
		if (AI_moveJump &&  moveJump == 1) moveJump = 2;
		// The jump sound is queued 0.05 s ahead on each requested frame until _jumped is set.
		if (AI_moveJump) {if (moveJump == 0) moveJump = 1; if (!_jumped) SFX_Jump.transform.GetChild(0).audio.PlayDelayed(0.05f);}
		if (AI_moveRight) {
			// Strafing or shielding moves without turning, so the enemy backs away while still
			// facing the player.
			if (!def_Shield && !strafe) turn = "right";
			moveRight = true;
			}
		else moveRight = false;
		if (AI_moveLeft) {
			if (!def_Shield && !strafe) turn = "left";
			moveLeft = true;}
		else moveLeft = false;
	}
	
	void values_defaulting() {
		// The else pairs with the inner if: unless d_mSpd is set, speed regains 10 per frame up to
		// the default.
		if (!d_mSpd)
			if (moveSpd < d_moveSpd)
				moveSpd += 10;
			else moveSpd = d_moveSpd;
	}
	
	void Update () {
		AI_SmoothGFX();
		values_defaulting();
		// Decisions run before HandleInput so the flags reflect this frame's goals; while
		// staggered the old flags remain.
		if (!status_Staggered) AI_Decisions();
		HandleInput();
		if (mP) AI_PhysicRaycasts();
		
		if (AI_health <= 0) {
			if (M_script.playerAlive) {
				M_script.score_u_v_left += 15;
				GameObject scoretext  = Instantiate(M_script.obj_ScoreText_Canvas, transform.position + Vector3.up * 0.75f * collider.bounds.extents.y, M_script.obj_ScoreText_Canvas.transform.rotation) as GameObject;
				scoretext.transform.GetChild(0).GetComponent<Text>().text = "15";
			}
			C_script.CurrentTeki_Count -= 1;
			
			// The bound is redrawn on each check: the first two checks always pass, and the third
			// passes only if it draws 3, so 2 or 3 drops each with half odds.
			for (int ins = 0; ins < UnityEngine.Random.Range(2,4); ins++)
			 Instantiate (lootDrop_List[UnityEngine.Random.Range(0,lootDrop_List.Count)] as GameObject, transform.position + Vector3.up * collider.bounds.extents.y, Quaternion.Euler(Vector3.zero));
			
			GameObject explosion  = Instantiate(obj_Mado_Broken_Apart, transform.position, transform.rotation) as GameObject;
			Transform[] explosion_Children = explosion.transform.GetChild(0).GetComponentsInChildren<Transform>();
			// Pushes each physics piece outward from the enemy with force 10, radius 3 and upward
			// modifier 10.
			foreach (Transform bodyPiece in explosion_Children) if (bodyPiece.rigidbody != null) bodyPiece.rigidbody.AddExplosionForce(10, transform.position, 3, 10);
			explosion.transform.parent = GameObject.Find("Parent_Inst").transform;
			// Destroys the parent, so the enemy must sit under a parent object.
			Destroy(transform.parent.gameObject);
		}
	}
	
	void AI_SmoothGFX() {
		// Holds the HUD canvas at a fixed world rotation so the bars don't turn with the body.
		hud_Stats.transform.rotation = Quaternion.Euler(0,180,0);
		AI_healthAnchor.GetComponent<Image> ().fillAmount = AI_health / maxHealth;
		AI_energyAnchor.GetComponent<Image> ().fillAmount = AI_S_Energy_ / AI_max_S_Energy;
		// The red channel blends by |t−6|·2/12: at tO_staggered 6 it is fully red, and at 0 or 12
		// it is back to the saved colour.
		skin.renderer.material.color = new Color(Mathf.Lerp(1 ,mC.r, Mathf.Abs(tO_staggered - 6)* 2 / 12f), mC.g, mC.b);
		// The light grows with shooting ticks and reaches full strength 2 after 16 × 1.5 = 24
		// ticks.
		AI_Wr_script.light.intensity = Mathf.Lerp (0, 2, tO_wLight / (16 * AnimSpd));
		AI_Wr_script.light.range  = Mathf.Lerp (0, 2, tO_wLight / (16 * AnimSpd));
	}
	
	void FixedUpdate() {
		Status_Effects();
		Meters_();
		AI_Skills();
		if (!status_Staggered) {
			mP = true;
			AI_Fixed_Physics();
		}
		else {mP = false; if (tO_staggered <= 0) {
				status_Staggered = false;
				hurt = false;
				if (st_cd > 0) st_cd--;
				else st_cd = 0;
	
		} else AI_StatusPhysics();}
		if (turn != "none") AI_Turn();
	}
	
	void AI_StatusPhysics() {
		vel = Vector3.zero;
		// Knockback speeds up by 40 per tick; the integer expression lifts while tO_staggered is
		// above 6 and falls below it, e.g. 12 gives 500 × 0.02 = 10 upward.
		staggerVel += 40; 
		vel.x += staggerDir * staggerVel * 0.6f;
		vel.y += 500 * (tO_staggered - 6)* 2 / 12;
		vel *= 0.02f;
		rigidbody.velocity = vel;
	}
	
	void AI_PhysicRaycasts() {
		grounded = false;
		// Ground checks are skipped while the jump timer runs, so the ray cannot re-ground the
		// enemy at takeoff.
		if (tO_jump <= 0f) {
			if (Physics.Raycast (transform.position + Vector3.up * 0.25f, Vector3.down, out rh, 0.33f, mask_floatingLands.value)) {
				airBorne = false;
				grounded = true;
				_roofReset = false;
				jumpVel = 0;
				// Recomputes the waypoint once per landing.
				if (!AI_landed_) {AI_landed_ = true; SetWaypoint();}
				AI_jumped_  = false;
			}
			else {
				AI_landed_ = false;
				airBorne = true;
				grounded = false;
			}
		}
		
		// Set while the jump timer is between 0.01 and 0.065; it then stays true until landing or
		// SetWaypoint clears it.
		if (tO_jump > 0.01f) AI_jumped_ = true;
		if (tO_jump > 0.065f) AI_jumped_ = false;
		
		if (!_roofReset) {
		
		// A ceiling within the collider's height + 0.1 stops the rise and the gravity build-up;
		// _roofReset blocks this until the next landing.
		if (Physics.Raycast (transform.position, Vector3.up, out rh, this.rigidbody.collider.bounds.size.y + 0.1f, mask_floatingLands.value)) {
			gPull = 0;
			jumpVel = 0;
			_roofReset = true;
		}
		
		}
	}
	
	void AI_Fixed_Physics() {
		vel = Vector3.zero;
		if (moveRight) {
			if (dMomentumR < 1) dMomentumR+= (Time.deltaTime * 5.5f);
			else dMomentumR = 1;
			// 5% of speed is immediate and the rest scales with momentum, which rises 5.5/s and
			// falls 10/s; at moveSpd 200 this is 10 at momentum 0 and 200 at momentum 1.
			vel +=((Vector3.right * ((moveSpd * 0.05f) + ((moveSpd * 0.95f) * dMomentumR)))); 
		}
		else if (dMomentumR > 0) dMomentumR -= (Time.deltaTime * 10); else dMomentumR = 0;	
		
		if (moveLeft) {
			
			if (dMomentumL < 1) dMomentumL+= (Time.deltaTime * 5.5f); else dMomentumL = 1;
			vel +=((Vector3.left * ((moveSpd * 0.05f) + ((moveSpd * 0.95f) * dMomentumL))));		
		}
		else if (dMomentumL > 0) dMomentumL -= (Time.deltaTime * 10); else dMomentumL = 0;	
		if (moveJump > 0)
			if (!_jumped) {
			tO_jump = 0.125f;
			gPull = 0;	
			// Takeoff impulse 200 × 4.75 = 950.
			jumpVel = jumpSpd * 4.75f;
			_jumped = true;
		}
		if (tO_jump > 0 ) tO_jump -= Time.deltaTime;
		if (grounded) gPull = 0;
		else {if (gPull < 275) gPull += 6.5f;}
		if (jumpVel > 0){
			
			// The decay keeps jumpVel positive (950 × 0.975ⁿ), so _jumped clears only after the
			// ground or ceiling ray sets jumpVel to 0.
			jumpVel -= jumpVel / 40;
			} else {jumpVel = 0; if (!_roofReset) _jumped = false;} //my jump must decrease
		vel += Vector3.down * gPull * 3.5f;
		vel += Vector3.up * jumpVel;
		// The animator gets vel before the deltaTime scaling below.
		AI_Animation();
		
		vel *= Time.deltaTime;
		
		rigidbody.velocity = vel;
	}
	
	void AI_Skills() {
		// Counts ticks while shooting; AE_Default_ resets it.
		if (atkShoot) tO_wLight++;
		
	}
	
	void Status_Effects() {
		if (status_Staggered) {
			tO_staggered--;
			st_cd = 6;
		}		
	}
	
	void AI_Animation() {
		tor.SetFloat("Speed", Mathf.Abs(vel.x ) / moveSpd);
		// Squared ratio of 15/16 of the horizontal speed to the default speed, e.g. 200 gives
		// (187.5/200)² ≈ 0.88.
		tor.SetFloat("maxSpdPercent", Mathf.Pow(Mathf.Abs(vel.x - vel.x/16), 2) / Mathf.Pow(max_moveSpd,2));
		
		tor.SetFloat("V_Dir", vel.y / 2 / jumpSpd);
		if (tO_standby > 0) {tor.SetBool("Standby", true);}
		else {tor.SetBool("Standby", false);}
		// The footstep clip loops only while moving horizontally on the ground.
		if (Mathf.Abs(vel.x) > 0 && !airBorne){ if (!audio.isPlaying) audio.Play();} else audio.Stop();
		
		tor.SetBool("Atk_Shoot", atkShoot);
		tor.SetBool("AirBorne", airBorne);
		tor.SetBool("Def_Barrier", def_Shield);
		tor.SetInteger("Combo_Basic", pr_Combo_Basic);
		tor.SetBool("Atk_Summon", atkSummon);
	}
	
	void AI_Turn() {
		// Rotates 45° per tick (30 × 1.5) toward 0° for left or 180° for right, then snaps exactly
		// and sets turn to "none".
		if (turn == "left") {
			facing = -1;
			if (transform.rotation.eulerAngles.y > 1)
				transform.Rotate(new Vector3(0, -turnRatio * 1.5f, 0));
			else {
				transform.rotation = Quaternion.Euler(0, 0, 0);
			turn = "none";
			}
		}
		else if (turn == "right") {
			facing = 1;
			if (transform.rotation.eulerAngles.y < 180)
				transform.Rotate(new Vector3(0, turnRatio * 1.5f, 0));
			else {
				transform.rotation = Quaternion.Euler(0, 180, 0);
				turn = "none";
			}	
		}
	}
}
