/*
 * Runs an enemy's weapon. A sword-type enemy (tag Teki_Ken) scans for nearby colliders every frame
 * and resolves blocks, hits on the player or damage to wall shields. A caster-type enemy (tag
 * Teki_Mado) instead calls Summon_ and Shoot_Projectile, which need Start to have found its
 * AI_Teki_Mado. Start caches the camera's SFX volume, the player's Movement and shield, the effect
 * prefabs and the owning enemy script, and the hit logic writes stagger, energy and health fields
 * on those scripts directly.
 */
using UnityEngine;

public class AI_Weapon : MonoBehaviour {
	private AI_Enemy AI_script;
	private AI_Teki_Ken Teki_K_script;
	private AI_Teki_Mado Teki_M_script;
	private Camera_Stuff CS;
	private Movement M_script;
	private Collider[] colArray;
	public LayerMask mask_ai_weapon;
	private GameObject playerObj;
	private Shield sL_script;
	
	private GameObject obj_Hit_FX,
	obj_Spark_FX,
	obj_Shield_Hit_FX,
	obj_Player_Hit_FX,
	obj_Basic_FireBall_FX,
	obj_Summon_FX;
	
	private bool hurt;
	
	void Start () {
		CS = GameObject.Find("MainCamera").GetComponent<Camera_Stuff>();
		playerObj = GameObject.Find("PlayerParent");
		//load fx thru Resources
		obj_Shield_Hit_FX = (Resources.Load("Special_FX") as GameObject).transform.FindChild("Shield_Hit_FX_shou").gameObject;
		obj_Player_Hit_FX = (Resources.Load("Special_FX") as GameObject).transform.FindChild("Player_Hit_FX_shou").gameObject;
		obj_Summon_FX = (Resources.Load("Special_FX") as GameObject).transform.FindChild("Summon_FX").gameObject;
		
		obj_Basic_FireBall_FX = (Resources.Load("Special_FX") as GameObject).transform.FindChild("FlameLight_Bolt_FX_Teki_").gameObject;
		
		M_script = playerObj.GetComponent<Movement>();
		sL_script = M_script.sL_script;
		if (tag == "Teki_Ken"){
			// The first entry is the nearest AI_Teki_Ken up the hierarchy; only the script
			// matching this tag is set, so the other stays null.
			Teki_K_script = GetComponentsInParent<AI_Teki_Ken>()[0];
		}else if (tag == "Teki_Mado"){
			Teki_M_script = GetComponentsInParent<AI_Teki_Mado>()[0];
		}
		
	}
	
	void OnEnable(){
		
	
	}
	
	void Update () {

		if (tag == "Teki_Ken"){
			// The scan has no cooldown, so repeat hits are held back only by the hurt and stagger
			// checks in onEnter.
			colArray = Physics.OverlapSphere(transform.position,.75f,mask_ai_weapon.value);

			if (colArray.Length > 0){
				foreach (Collider col in colArray){
					onEnter(col);
				}
			}
						
		}
		
	}
	
	public Summoning_ Summon_(int s_mask){
		GameObject s_src;
		Summoning_ s_script;
		
		s_src = Instantiate(obj_Summon_FX, 
		transform.position,
		Quaternion.Euler(new Vector3(0,180 * ((Teki_M_script.facing - 1)/ 2), 0))) as GameObject;

		s_script = s_src.GetComponent<Summoning_>();
		s_src.tag = "Teki_Projectile";
		s_src.transform.parent = transform;
		s_src.rigidbody.isKinematic = true;
		s_script._direction = Teki_M_script.facing;
		
		
		s_script.projectile_Mask = s_mask;
		
		return s_script;
	}
	
	public Projectile Shoot_Projectile(int p_mask){
		
		GameObject p_src;
		Projectile p_script;
		
		p_src = Instantiate(obj_Basic_FireBall_FX, 
		transform.position,
		Quaternion.Euler(new Vector3(0,180 * ((Teki_M_script.facing - 1)/ 2), 0))) as GameObject;

		p_script = p_src.GetComponent<Projectile>();
		p_src.audio.volume *= CS.Global_SFX_v;
		p_src.tag = "Teki_Projectile";
		p_src.transform.parent = transform;
		p_src.rigidbody.isKinematic = true;
		p_script._direction = Teki_M_script.facing;
		// Unlike Summon_, the fireball also gets a fly speed of 200 and has its sound scaled by
		// the global SFX volume.
		p_script._flySpd = 200;
		p_script.projectile_Mask = p_mask;
		
		return p_script;
	}
	
	void OnDisable(){
	
	
	}
	
	void onEnter(Collider col){
		if (enabled){
		
			if (col.collider.tag == "Player"){
				// A block needs the player shielding and facing opposite to the enemy; the enemy
				// is then staggered in yellow and 20 goes to the player's energy_d_v_left instead
				// of damage.
				if (M_script.def_Shield && M_script.facing == - Teki_K_script.facing ){
					if (!Teki_K_script.status_Staggered){
						Teki_K_script.staggerVel = 0;
						Teki_K_script.tO_staggered = 10;
						Teki_K_script.status_Staggered = true;
						M_script.energy_d_v_left += 20;
						// Negating the sign of player x minus enemy x pushes the enemy away: a
						// player at x=5 and an enemy at x=3 gives -1.
						Teki_K_script.staggerDir = -Mathf.Sign(col.transform.position.x - Teki_K_script.transform.position.x);
						Teki_K_script.stagger_Col = Color.yellow;
						
						Teki_K_script.hurt = true;
						
						GameObject Shield_Hit_src = Instantiate(obj_Shield_Hit_FX,
						sL_script.transform.position,
						Quaternion.Euler(Vector3.forward * 90 * Mathf.Sign(col.transform.position.x - Teki_K_script.transform.position.x)))as GameObject;
						Shield_Hit_src.audio.volume *= CS.Global_SFX_v;
					}
				}else{
					
					// Otherwise the player is hit only when not already hurt and not in a grace
					// period; the stagger points away from the enemy and 12.5 goes to
					// health_d_v_left.
					if (!M_script.hurt && !M_script.gracePeriod){
						M_script._Backfire = false;
						M_script.staggerVel = 0;
						M_script.tO_staggered = 12;
						M_script.status_Staggered = true;
						M_script.staggerDir = Mathf.Sign(col.transform.position.x - Teki_K_script.transform.position.x);
						M_script.stagger_Col = Color.red;
						
						M_script.hurt = true;
				
						
						GameObject Player_Hit_src = Instantiate(obj_Player_Hit_FX, 
						.5f * (col.transform.position + transform.position), Quaternion.Euler(Vector3.zero))as GameObject;
						
						Player_Hit_src.audio.volume *= CS.Global_SFX_v;
				
						M_script.health_d_v_left += 12.5f;
						
					}
					
				}
			}else if (col.collider.tag == "Player_Shield"){
				WallShield ws = col.GetComponent(typeof(WallShield)) as WallShield;
				// Each hit while the enemy is not staggered removes 15 wallHealth and staggers it,
				// so frames while it stays staggered remove nothing.
				if (!Teki_K_script.status_Staggered){
					ws.wallHealth -= 15;
					Teki_K_script.staggerVel = 0;
					Teki_K_script.tO_staggered = 10;
					Teki_K_script.status_Staggered = true;
					Teki_K_script.staggerDir = -Mathf.Sign(col.transform.position.x - Teki_K_script.transform.position.x);
					Teki_K_script.stagger_Col = Color.yellow;
					
					GameObject Shield_Hit_src = Instantiate(obj_Shield_Hit_FX,
					col.transform.position,
					Quaternion.Euler(Vector3.forward * 90 * Mathf.Sign(col.transform.position.x - Teki_K_script.transform.position.x)))as GameObject;
					Shield_Hit_src.audio.volume *= CS.Global_SFX_v;
				}
			}
		}
	}

}
