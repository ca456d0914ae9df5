/// <summary>
/// This script handles all player weapon related access. Instantiates projeciles based on various 
/// properties of the weapon custom-embedded within.
/// </summary>
using UnityEngine;

/// <summary>
/// Each frame, every collider within 0.9 of the weapon on mask_weapon is handled by onEnter; the
/// first contact sets the target's hurt flag, and further hits are skipped while that flag stays
/// true.
/// </summary>
public class Weapon : MonoBehaviour {
	
	AI_Enemy AI_script;
	Camera_Stuff CS;
	Movement M_script;
	Collider[] colArray;
	GameObject playerObj;
	GameObject obj_Hit_FX;
	GameObject obj_Shield_Hit_FX;
	
	public LayerMask mask_weapon;
	
	void Start () {
		CS = GameObject.Find ("MainCamera").GetComponent<Camera_Stuff>();
		playerObj = GameObject.Find ("PlayerParent");
		obj_Hit_FX = (Resources.Load("Special_FX") as GameObject).transform.FindChild("Hit_FX_shou").gameObject;
		obj_Shield_Hit_FX = (Resources.Load("Special_FX") as GameObject).transform.FindChild("Shield_Hit_FX_shou").gameObject;
		M_script = playerObj.GetComponent<Movement>();
	}
	
	bool hurt;
	void Update(){
			
		colArray = Physics.OverlapSphere(transform.position, 0.9f, mask_weapon.value);
		if(colArray.Length > 0){
			foreach (Collider col in colArray) {
				onEnter(col);
			}
		} 
	}
	void OnEnable () {
		
	}
	void OnDisable(){
		
	}
	/// <summary>
	/// An Enemy loses 10 health at once; Teki_Ken and Teki_Mado instead add 10 to health_d_v_left,
	/// unless their shield is up and they face the player, in which case the player is staggered
	/// back.
	/// </summary>
	void onEnter(Collider col){
		if(enabled){
			
		if(col.collider.tag == "Enemy"){
			AI_script = col.collider.GetComponent<AI_Enemy>();
			
			if(AI_script.hurt == false){
				AI_script.staggerVel = 0;
				AI_script.tO_staggered = 12;
				AI_script.status_Staggered = true;
				// Stagger direction is the enemy's side of the player, e.g. enemy at x 3 and
				// player at x 1 gives +1, pushing it away.
				AI_script.staggerDir = Mathf.Sign(col.transform.position.x - playerObj.transform.position.x);
				AI_script.hurt = true;
				// The hit effect spawns midway between target and weapon.
				Instantiate(obj_Hit_FX, 0.5f * (col.transform.position + transform.position), Quaternion.Euler(Vector3.zero));
				AI_script.AI_health -= 10;
			} 
		} else if(col.collider.tag == "Teki_Ken"){
			AI_Teki_Ken script_tO = col.collider.GetComponent<AI_Teki_Ken>();
			
			// Facing each other means opposite facing values, e.g. player 1 and enemy -1; if the
			// player is already staggered the bounce does nothing, and because of the else-if no
			// damage is dealt either.
			if(script_tO.def_Shield == true && M_script.facing == -script_tO.facing){
				if(M_script.status_Staggered == false){
					M_script._Backfire = true;
					M_script.stagger_Col = Color.yellow;
					M_script.staggerVel = 0f;
					M_script.tO_staggered = 10;
					M_script.status_Staggered = true;
					
					// Blocking adds 10 to the shield-bearer's energy_d_v_left.
					script_tO.energy_d_v_left += 10;
					// The negated sign pushes the player away from the enemy.
					M_script.staggerDir = -Mathf.Sign(col.transform.position.x - playerObj.transform.position.x);
					
					GameObject shield_FX = (GameObject)Instantiate(obj_Shield_Hit_FX, script_tO.AI_sL_script.transform.position, Quaternion.Euler(Vector3.zero));
					// Effect volume is scaled by the SFX ratio that SplashScreen.value_Applying
					// stores.
					shield_FX.audio.volume *= CS.Global_SFX_v;
				}
				
			} 
			else if(script_tO.hurt == false){
				script_tO.staggerVel = 0;
				script_tO.tO_staggered = 12;
				script_tO.status_Staggered = true;
				script_tO.stagger_Col = Color.red;
				script_tO.staggerDir = Mathf.Sign(col.transform.position.x - playerObj.transform.position.x);
				script_tO.hurt = true;
				
				GameObject FX_hitS = (GameObject)Instantiate(obj_Hit_FX, 0.5f * (col.transform.position + transform.position), Quaternion.Euler(Vector3.zero));
				FX_hitS.audio.volume *= CS.Global_SFX_v;
				script_tO.health_d_v_left += 10;
			} 
		} else if(col.collider.tag == "Teki_Mado"){
			AI_Teki_Mado script_tO = col.collider.GetComponent<AI_Teki_Mado>();
			
			// Same shield and damage rules as Teki_Ken.
			if(script_tO.def_Shield == true && M_script.facing == -script_tO.facing){
				if(M_script.status_Staggered == false){
					M_script._Backfire = true;
					M_script.stagger_Col = Color.yellow;
					M_script.staggerVel = 0;
					M_script.tO_staggered = 10;
					M_script.status_Staggered = true;
					script_tO.energy_d_v_left += 10;
					M_script.staggerDir = -Mathf.Sign(col.transform.position.x - playerObj.transform.position.x);
					
					
					GameObject shield_FX = (GameObject)Instantiate(obj_Shield_Hit_FX, script_tO.AI_sL_script.transform.position,
						Quaternion.Euler(Vector3.zero));
					shield_FX.audio.volume *= CS.Global_SFX_v;
				}
				
			} 
			else if(script_tO.hurt == false){
				script_tO.staggerVel = 0;
				script_tO.tO_staggered = 12;
				script_tO.status_Staggered = true;
				script_tO.stagger_Col = Color.red;
				script_tO.staggerDir = Mathf.Sign(col.transform.position.x - playerObj.transform.position.x);
				script_tO.hurt = true;

				GameObject FX_hitS = (GameObject)Instantiate(obj_Hit_FX, 0.5f * (col.transform.position + transform.position), Quaternion.Euler(Vector3.zero));
				FX_hitS.audio.volume *= CS.Global_SFX_v;
				script_tO.health_d_v_left += 10;	
			} 
		} 
		}
	}
}
