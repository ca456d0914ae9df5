/*
 * Drives a patrolling enemy that walks between two fixed x bounds, hops gaps at random, gets
 * knocked around while staggered, and hurts the player on contact. Each Update refreshes the
 * health bar and tint, lets AI_Decisions set the AI_move flags from a ground probe ahead, turns
 * those flags into moveLeft, moveRight and moveJump in HandleInput, then runs AI_MovementPhysics
 * when FixedUpdate has left mP set. FixedUpdate counts down the stagger and the jump cooldown
 * st_cd, and runs AI_StatusPhysics instead while staggered. Both physics paths write
 * rigidbody.velocity directly, scaled by 0.02.
 */
using UnityEngine;

public class AI_Enemy : MonoBehaviour {
	private Movement				M_script;
	private GameObject				playerObj;
	private GameObject				_ghosty, AI_healthAnchor;
	private Animator				tor;

	private float 				moveSpd = 125, jumpSpd = 200;
	public float				jumpVel = 0,
								staggerDir = 0, staggerVel = 0;
	private float				turnRatio = 15;
	/// <summary>
	/// Momentum factors from 0 to 1 that scale horizontal speed between 5% and 100% of moveSpd.
	/// </summary>
	private float				dMomentumL = 1, dMomentumR = 1;
	private float 				g = 30, 
								gPull;
	/// <summary>
	/// tO is a jump timer counted down once per movement step while jumping; a jumpStacks of 1
	/// means a jump is available, and landing refills it.
	/// </summary>
	public int					moveJump = 0,
								jumpStacks = 0,
								tO = 15;
	
								// Status effect conditions
	public int					tO_staggered = 0,
								rngJump = 0;
	private float				LeftWall_x,
								RightWall_x;
	/// <summary>
	/// Jump cooldown in fixed steps; it is held at 6 during a stagger and counted down afterwards,
	/// and AI_Decisions only starts a jump when it is zero or less.
	/// </summary>
	public int					st_cd = 0;

	public bool					moveLeft, moveRight, moveDown,
								grounded,
								pulsed,
								status_Staggered, hurt, mP;

	private Color				mColor;
	private string				turn = "none";

								// Movement booleans
	public bool					AI_moveRight, AI_moveLeft, AI_moveJump;
	public string				AI_goal = "";

	private RaycastHit 			rh, rh_Decision;
	public float				AI_health = 60, maxHealth = 60;

	public Vector3				vel;

	private GameObject			GUI_Stats;

	void Start () {
		moveSpd = 0;

		_ghosty = transform.Find("Yuurei_kun").FindChild("Ghosty").gameObject;


		/* Randomize colors of enemies */
		Color[] cArr = { Color.green, Color.grey, Color.red, Color.blue, Color.cyan, Color.yellow, Color.magenta};
		foreach (Color c in cArr) {
			// Random.Range(0, 2) on ints returns 0 or 1, so each of the seven colors is added or
			// subtracted at a quarter weight, e.g. green gives either +0.25 or -0.25 on its
			// channels.
			_ghosty.renderer.material.color += c*((Random.Range(0, 2)-0.5f)*2)*0.25f;	
		}


		playerObj = GameObject.Find ("PlayerParent");
		M_script = playerObj.GetComponent<Movement>();

		// Patrol bounds in world x; AI_Decisions reverses the goal when the enemy passes either
		// one.
		RightWall_x = 44.31399f;
		LeftWall_x = -2.533239f;

		grounded = false;

		tor = gameObject.GetComponent<Animator>();


		if (Random.Range(0, 2) == 1){
			AI_goal = "MoveRight";
		} else {
			AI_goal = "MoveLeft";
		}

		// The first roll gives a one-in-three chance of 0; later re-rolls in AI_Decisions give one
		// in two.
		rngJump = Random.Range(0, 3);
		// mColor keeps the randomized base color that AI_SmoothGFX tints from.
		mColor = _ghosty.renderer.material.color;

		AI_healthAnchor = transform.FindChild("GUI_Stats").FindChild("AI_GUI_Health_Anchor").gameObject;

		GUI_Stats = transform.FindChild("GUI_Stats").gameObject;
		// The stats panel is pinned to a world yaw of 180 so it faces the same way whatever the
		// body's yaw; AI_Turn repeats this on every turning step.
		GUI_Stats.transform.rotation = Quaternion.Euler (0, 180, 0);
	}


	/* Determines behavior: Goal setting based on position
	*/
	void AI_Decisions () {
		if (AI_goal == "MoveRight") {
			// Probes straight down from a point one and a half collider widths ahead, for two and
			// a half widths; a hit on terrain, an enemy or the player means there is footing
			// ahead, so the enemy walks on, drops any pending jump and re-rolls rngJump.
			if (Physics.Raycast(transform.position + Vector3.right*collider.bounds.size.x*1.5f, Vector3.down, out rh_Decision, collider.bounds.size.x*2.5f)) {
					if (rh_Decision.collider.tag == "Terrain" || rh_Decision.collider.tag == "Enemy" || rh_Decision.collider.tag == "Player") {
						AI_moveRight = true;
						AI_moveJump = false;
						rngJump = Random.Range(0,2);
					}
			} else {
				// No footing ahead: it jumps only when the last roll was 0 and the post-stagger
				// cooldown has run out.
				if (rngJump == 0 && st_cd <= 0){
					AI_moveJump = true;
				}
			}

			// Passing the bound flips the goal; the opposite move flag is only switched on by a
			// later probe hit.
			if (transform.position.x + 0.5f > RightWall_x) {
				AI_moveRight = false;
				AI_goal = "MoveLeft";
			}

		} else if (AI_goal == "MoveLeft") {
			if (Physics.Raycast(transform.position + Vector3.left*collider.bounds.size.x*1.5f, Vector3.down, out rh_Decision, collider.bounds.size.x*2.5f)) {
					if (rh_Decision.collider.tag == "Terrain" || rh_Decision.collider.tag == "Enemy" || rh_Decision.collider.tag == "Player") {
						AI_moveLeft = true;
						AI_moveJump = false;
						rngJump = Random.Range(0,2);
					}
			} else {
				if (rngJump == 0 && st_cd <= 0){
					AI_moveJump = true;
				}
			}

			if (transform.position.x + 0.5f < LeftWall_x) {
				AI_moveLeft = false;
				AI_goal = "MoveRight";
			}
		}
	}


	/* Handles input, enacting the decisions of AI_Decisions
	*/
	void HandleInput () {
		// moveJump ends up 1 while AI_moveJump is set and 0 otherwise.
		if (AI_moveJump) {moveJump = 1;} else 
		if (AI_moveJump) {moveJump = 3;} else 
		if (AI_moveJump) {moveJump = 2;} else {moveJump = 0;} 

		if (AI_moveRight) {turn = "right"; moveRight = true;} else {moveRight = false;}
		// If both flags are set, turn ends as "left" because this line runs last.
		if (AI_moveLeft)  {turn = "left";  moveLeft = true;} else {moveLeft = false;}

	}


	void Update () {
		AI_SmoothGFX ();

		// Decisions freeze during a stagger, so the move flags keep their last values.
		if (! status_Staggered) {AI_Decisions();}
		HandleInput ();

		if (moveJump == 3) {jumpStacks--;}
		// Credits the player's score and destroys the enemy once health is zero or below.
		if (AI_health <= 0) {
			M_script.score++;
			Destroy(gameObject);
		}

		// mP is set in FixedUpdate, so movement physics resumes only after the first fixed step
		// after a stagger.
		if (mP) {AI_MovementPhysics ();}
	}

	void AI_SmoothGFX () {
		// The bar's y scale is the remaining fraction, e.g. 30 of 60 gives 0.5.
		AI_healthAnchor.transform.localScale = new Vector3(1, AI_health/maxHealth, 1);
		// Red is lerped from 1 toward the base red by |tO_staggered-6|/6: at 12 or 0 it is the
		// base color, at 6 it is full red, so a stagger flashes red midway.
		_ghosty.renderer.material.color = new Color(Mathf.Lerp(1, mColor.r, (Mathf.Abs(tO_staggered-6)*2)/12f), mColor.g, mColor.b);
	}

	void FixedUpdate () {
		Status_Effects ();
		if (! status_Staggered) {mP = true;
			if (st_cd > 0) {
				st_cd--;	
			} else {st_cd = 0;}
		} else {
			mP = false;

			// The stagger ends when its counter runs out, and hurt is cleared with it.
			if (tO_staggered <= 0) {
				status_Staggered = false;
				hurt = false;
			}

			AI_StatusPhysics();
		} if (turn != "none") {AI_Turn ();}

	}


	/* If AI is affected by a status:
		Controlled by status parameters. Overrides movement control.
	*/
	void AI_StatusPhysics () {
		vel = Vector3.zero;
		// Knockback grows by 40 each fixed step in staggerDir; the vertical term uses integer
		// arithmetic, e.g. tO_staggered 12, 6 and 0 give 500, 0 and -500, which is 10, 0 and -10
		// after the 0.02 scale, a rise then a fall.
		staggerVel += 40;
		vel.x += staggerDir * staggerVel*0.5f;
		vel.y += 500*((tO_staggered-6)*2)/12;
		vel *= 0.02f;
		rigidbody.velocity = vel;
	}


	/* If AI is not affected by status:
		AI moves according to distinct physics. Physics applied as velocity.
	*/
	void AI_MovementPhysics () {
		vel = Vector3.zero;

		/* HORIZONTAL PHYSICS	**********/
		if (moveRight) {
			// Momentum climbs 5.5 per second, reaching 1 in about 0.18 s, and decays at 10 per
			// second once the flag is off.
			if (dMomentumR < 1) {dMomentumR += Time.deltaTime*5.5f;} else {dMomentumR = 1;} // acceleration
				// Two side probes, at 15% and 98% of the collider height and just past its
				// half-width, catch low and high walls; terrain on either zeroes momentum and
				// reverses the patrol.
				if (Physics.Raycast(transform.position + Vector3.up*(rigidbody.collider.bounds.size.y)*0.15f, Vector3.right, out rh, rigidbody.collider.bounds.extents.x+0.08f)) {
					if (rh.collider.tag == "Terrain") {dMomentumR = 0; AI_goal = "MoveLeft"; AI_moveRight = false; AI_moveLeft = true;}
				} if (Physics.Raycast(transform.position + Vector3.up*(rigidbody.collider.bounds.size.y)*0.98f, Vector3.right, out rh, rigidbody.collider.bounds.extents.x+0.08f)) {
					if (rh.collider.tag == "Terrain") {dMomentumR = 0; AI_goal = "MoveLeft"; AI_moveRight = false; AI_moveLeft = true;}
				}
			vel += Vector3.right*(moveSpd*0.05f + (moveSpd*0.950f)*dMomentumR);					// same

		} else if (dMomentumR > 0) {dMomentumR -= Time.deltaTime*10f;} else {dMomentumR = 0;}


		if (moveLeft) {
			if (dMomentumL < 1) {dMomentumL += Time.deltaTime*5.5f;} else {dMomentumL = 1;}	// acceleration
				if (Physics.Raycast(transform.position + Vector3.up*(rigidbody.collider.bounds.size.y)*0.15f, Vector3.left, out rh, rigidbody.collider.bounds.extents.x+0.08f)) {
					if (rh.collider.tag == "Terrain") {dMomentumL = 0; AI_goal = "MoveRight"; AI_moveLeft = false; AI_moveRight = true;}
				} if (Physics.Raycast(transform.position + Vector3.up*(rigidbody.collider.bounds.size.y)*0.98f, Vector3.left, out rh, rigidbody.collider.bounds.extents.x+0.08f)) {
					if (rh.collider.tag == "Terrain") {dMomentumL = 0; AI_goal = "MoveRight"; AI_moveLeft = false; AI_moveRight = true;}
				}
			vel += Vector3.left*(moveSpd*0.05f + (moveSpd*0.950f)*dMomentumL);					// same
		} else if (dMomentumL > 0) {dMomentumL -= Time.deltaTime*10f;} else {dMomentumL = 0;}


		/* VERTICAL PHYSICS	**********/

		if (Physics.Raycast(transform.position, Vector3.down, out rh, collider.bounds.extents.x)) {
			// Standing on terrain resets the jump: no rise, no gravity pull, pulse rearmed and one
			// stack restored.
			if (rh.collider.tag == "Terrain") {grounded = true; jumpVel = 0; gPull = 0; pulsed = false; jumpStacks = 1;}
		} else if (Physics.Raycast(transform.position, Vector3.up, out rh, 0.1f)) {
			if (rh.collider.tag == "Terrain") {grounded = true; jumpVel = 0; pulsed = false; jumpStacks = 1;}
		} else if (moveJump == 0) {grounded = false;}
		
		// A terrain ceiling within the collider height plus 0.1 drops grounding, so the enemy
		// falls instead of being held up.
		if (Physics.Raycast(transform.position, Vector3.up, out rh, rigidbody.collider.bounds.size.y+0.1f)) {
			if (rh.collider.tag == "Terrain") {grounded = false; gPull = 0;}
		} else if (Physics.Raycast(transform.position, Vector3.up, out rh, rigidbody.collider.bounds.size.y-0.1f)) {
			if (rh.collider.tag == "Terrain") {gPull = 0; grounded = false;}
		}

		if (moveJump > 0) {
			tO--;
			// A jump starts at jumpSpd (200) and adds 50 per step up to 400; while tO is positive
			// and a stack remains, grounded is forced true so gravity stays off during the rise.
			if (! pulsed) {jumpVel = jumpSpd*1; pulsed = true;}
			if (jumpVel < jumpSpd*2) {jumpVel += 50;} else {jumpVel = jumpSpd*2;}
			if (tO > 0 && jumpStacks > 0) {grounded = true;}
		} else {
			if (jumpStacks > 0) {tO = 14;}
		}

		if (grounded) { 
			gPull = 0;
		} else {gPull += 5; vel += Vector3.down * (g*4 + gPull*4); 
				if (jumpVel >= 0) {jumpVel -= 10;} else {jumpVel = 0;}}
		// When the jump timer runs out, grounding is dropped, ending the gravity-free rise.
		if (tO <= 0) {grounded = false;} else {
		}


		// load velocities
		vel += Vector3.up * jumpVel;

		// The 0.02 scale turns, for example, a jumpVel of 400 into 8 units per second.
		vel *= .02f;
		gameObject.rigidbody.velocity = vel;
	}


	
	/* Status Effect Logic */
	void Status_Effects () {
		// Each fixed step of a stagger uses one tick and pins the jump cooldown at 6.
		if (status_Staggered) {tO_staggered--; st_cd = 6;}
	}
	
	void pl_Animation () {
		tor.SetFloat("Speed", Mathf.Abs(vel.x)/moveSpd);
	}

	void AI_Turn () {
		if (turn == "left") {
			// Turns 22.5 degrees per fixed step (turnRatio 15 times 1.5), so from 180 it takes
			// eight steps to reach 0, where yaw is snapped and turning stops; the right turn
			// mirrors this up to 180.
			if (transform.rotation.eulerAngles.y>1) {
				transform.Rotate(new Vector3(0, -turnRatio*1.5f, 0));
				GUI_Stats.transform.rotation = Quaternion.Euler (0, 180, 0);
				} else {transform.rotation = Quaternion.Euler (0, 0, 0); turn = "none";}
		} else if (turn == "right") {
			if (transform.rotation.eulerAngles.y<180) {
				transform.Rotate(new Vector3(0, turnRatio*1.5f, 0));
				GUI_Stats.transform.rotation = Quaternion.Euler (0, 180, 0);
				} else {transform.rotation = Quaternion.Euler (0, 180, 0); turn = "none";}
		}
	}




	/* Collision/Trigger detection
	*/
	void OnCollisionStay (Collision col) {
		// Touching terrain cancels gravity pull and rise.
		if (col.collider.tag == "Terrain") {gPull = 0; jumpVel = 0;}
	}
	void OnCollisionEnter (Collision col) {
		if (col.collider.tag == "Terrain") {	
			jumpVel = 0;
		}
		if (col.collider.tag == "Player") {
			// A player outside its grace period is staggered for 12 ticks, starting from zero
			// knockback speed, and loses 10 HP.
			if (!M_script.gracePeriod) {

				M_script.status_Staggered = true;
				M_script.staggerVel = 0;
				M_script.tO_staggered = 12;

				M_script.status_Staggered = true;

				M_script.player_HP -= 10;

				// The sign of the player's x offset pushes the player away from the enemy.
				M_script.staggerDir = Mathf.Sign(col.transform.position.x - transform.position.x);

			}
		}
	}

	void OnTriggerEnter (Collider col) {
	}
}
