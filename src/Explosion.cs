/*
 * Applies a short area blast. For a brief window after spawning it finds enemies, the player and
 * wall shields within 2.5 units, knocks them back and staggers or damages them, while its sound
 * fades out. It destroys itself after one second. Blocking follows the same shield-and-facing rule
 * for both enemy types and the player, costing energy instead of health.
 */
using UnityEngine;
using System.Collections.Generic;
public class Explosion : MonoBehaviour {
	private Camera_Stuff CS;
	private Movement M_script;
	
	//layermask = enemies, player
	public int mask_Explosion_;
	public float tO_volume;
	public string caller;
	
	/// <summary>
	/// Holds the colliders already struck; Update passes over any collider in this list when it
	/// scans the blast.
	/// </summary>
	List<Collider> hurtList = new List<Collider>();
	
	
	bool CanDamage = true;
	
	
	void Start () {
		CS = GameObject.Find("MainCamera").GetComponent(typeof(Camera_Stuff)) as Camera_Stuff;
		tO_volume = 1.125f;
		M_script = GameObject.Find("PlayerParent").GetComponent(typeof(Movement)) as Movement;
		Invoke("AutoDestroy",1 );
		CanDamage = true;
	
	}

	
	void Update () {
		
		// Starting at 1.125 and falling 1.85 per second, the value is applied as volume only once
		// it reaches 1 (after about 0.07 s) and reaches 0 at about 0.61 s.
		tO_volume -= Time.deltaTime * 1.85f;
		
		if (tO_volume <= 1) {
			audio.volume = tO_volume * CS.Global_SFX_v;
		}
		
		// Damage applies only while the value is at least 0.9, a window of about (1.125 - 0.9) /
		// 1.85 ≈ 0.12 s.
		if (tO_volume >= .9f
		&& CanDamage){
			Collider[] collArray = Physics.OverlapSphere(transform.position, 2.5f, mask_Explosion_);
			if (collArray.Length > 0){
				foreach (Collider col in collArray){
					
					if (!(hurtList.Contains(col))){
						onEnter(col);
					}
				}
			}
		}

		
		
	}
	
	void AutoDestroy(){
		Destroy(gameObject);
		
	}
	
	
	void onEnter(Collider col){
		 if (
		col.collider.tag == "Teki_Ken"
		){
			
			// Every matched target gets the same impulse: force 10, radius 3 and an upward
			// modifier of 1.5.
			col.rigidbody.AddExplosionForce(10,transform.position,3,1.5f, ForceMode.Impulse);
			
			//only get the base collider
			AI_Teki_Ken h_Script = col.collider.GetComponent(typeof(AI_Teki_Ken)) as AI_Teki_Ken;
			
			if (!h_Script.hurt){
				
				if (h_Script.def_Shield){
					// A block needs the target on one side of the blast and facing back toward it:
					// a target at x=4 and a blast at x=2 give sign 1, which blocks when facing is
					// -1.
					if (Mathf.Sign(h_Script.transform.position.x - transform.position.x) == - h_Script.facing){
						h_Script.stagger_Col = Color.yellow;
						h_Script.staggerVel = 0;
						h_Script.tO_staggered = 10;
						h_Script.status_Staggered = true;
						// This equals the sign of target x minus blast x, so the stagger pushes
						// the target away from the blast.
						h_Script.staggerDir = -Mathf.Sign(transform.position.x - col.transform.position.x);
						
						// A blocked blast adds 15 to energy_d_v_left with a yellow stagger;
						// unblocked or unshielded hits add 15 to health_d_v_left with a red one.
						h_Script.energy_d_v_left += 15;
						
						h_Script.hurt = true;
						hurtList.Add(h_Script.collider);
					}else{
						h_Script.hurt = true;
						h_Script.stagger_Col = Color.red;
						h_Script.staggerVel = 0;
						h_Script.tO_staggered = 10;
						h_Script.status_Staggered = true;
						h_Script.staggerDir = -Mathf.Sign(transform.position.x - col.transform.position.x);
						
						h_Script.health_d_v_left += 15;
						hurtList.Add(h_Script.collider);
						
					}
				}else{
					h_Script.hurt = true;
					h_Script.stagger_Col = Color.red;
					h_Script.staggerVel = 0;
					h_Script.tO_staggered = 10;
					h_Script.status_Staggered = true;
					h_Script.staggerDir = -Mathf.Sign(transform.position.x - col.transform.position.x);
	
					h_Script.health_d_v_left += 15;
					hurtList.Add(h_Script.collider);
				}
				
		
			}

		}else if (
		col.collider.tag == "Teki_Mado"
		){

			// Same handling as the Teki_Ken branch, applied to the caster-type enemy script.
			col.rigidbody.AddExplosionForce(10,transform.position,3,1.5f, ForceMode.Impulse);
			
			//only get the base collider
			AI_Teki_Mado h_Script = col.collider.GetComponent(typeof(AI_Teki_Mado)) as AI_Teki_Mado;
			
			if (!h_Script.hurt){
				
				if (h_Script.def_Shield){
					if (Mathf.Sign(h_Script.transform.position.x - transform.position.x) == - h_Script.facing){
						h_Script.stagger_Col = Color.yellow;
						h_Script.staggerVel = 0;
						h_Script.tO_staggered = 10;
						h_Script.status_Staggered = true;
						h_Script.staggerDir = -Mathf.Sign(transform.position.x - col.transform.position.x);
						
						h_Script.energy_d_v_left += 15;
						
						h_Script.hurt = true;
						hurtList.Add(h_Script.collider);
					}else{
						h_Script.hurt = true;
						h_Script.stagger_Col = Color.red;
						h_Script.staggerVel = 0;
						h_Script.tO_staggered = 10;
						h_Script.status_Staggered = true;
						h_Script.staggerDir = -Mathf.Sign(transform.position.x - col.transform.position.x);
						
						h_Script.health_d_v_left += 15;
						hurtList.Add(h_Script.collider);
						
					}
				}else{
					h_Script.hurt = true;
					h_Script.stagger_Col = Color.red;
					h_Script.staggerVel = 0;
					h_Script.tO_staggered = 10;
					h_Script.status_Staggered = true;
					h_Script.staggerDir = -Mathf.Sign(transform.position.x - col.transform.position.x);
	
					h_Script.health_d_v_left += 15;
					hurtList.Add(h_Script.collider);
				}
				
		
			}
			
			
		}else if (col.collider.tag == "Player"){
			
			// The player gets the same rules through Movement, including the shield facing check.
			col.rigidbody.AddExplosionForce(10,transform.position,3,1.5f, ForceMode.Impulse);
			
			if (!M_script.hurt){
				
				if (M_script.def_Shield){
					if (Mathf.Sign(M_script.transform.position.x - transform.position.x) == - M_script.facing){
						M_script.stagger_Col = Color.yellow;
						M_script.staggerVel = 0;
						M_script.tO_staggered = 10;
						M_script.status_Staggered = true;
						M_script.staggerDir = -Mathf.Sign(transform.position.x - col.transform.position.x);
						
						M_script.energy_d_v_left += 15;
						
						M_script.hurt = true;
						hurtList.Add(M_script.collider);
					}else{
						M_script.hurt = true;
						M_script.stagger_Col = Color.red;
						M_script.staggerVel = 0;
						M_script.tO_staggered = 10;
						M_script.status_Staggered = true;
						M_script.staggerDir = -Mathf.Sign(transform.position.x - col.transform.position.x);
						
						M_script.health_d_v_left += 15;
						hurtList.Add(M_script.collider);
						
					}
				}else{
					M_script.hurt = true;
					M_script.stagger_Col = Color.red;
					M_script.staggerVel = 0;
					M_script.tO_staggered = 10;
					M_script.status_Staggered = true;
					M_script.staggerDir = -Mathf.Sign(transform.position.x - col.transform.position.x);
	
					M_script.health_d_v_left += 15;
					hurtList.Add(M_script.collider);
				}
				
		
			}
			
		}else if (col.collider.tag == "Player_Shield"){
			WallShield ws = col.GetComponent(typeof(WallShield)) as WallShield;
			// Wall shields are not added to hurtList, so they lose 2 on every frame of the damage
			// window.
			ws.wallHealth -= 2;
			
		}
	}
}
