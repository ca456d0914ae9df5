/*
 * Lights the shield while the player's `def_Shield` flag is set, and spawns the bolts and wall
 * shields aimed by the player's `facing`. Update moves `tO_sLight` between 0 and 0.35 and uses it
 * to drive two lights together. `Shoot_Projectile` returns a bolt held by this shield, and the
 * caller must set `_release` on it to launch it.
 */
using UnityEngine;

public class Shield : MonoBehaviour {

	AI_Enemy AI_script;
	Movement M_script;
	Collider[] colArray;// All colliders that hit the sphere collider.
	GameObject playerObj;
	GameObject obj_Hit_FX;
	GameObject obj_Spark_FX;
	GameObject obj_LightBolt;
	float tO_sLight;
	float tO_sLight_max;
	bool hurt;
	GameObject obj_WallShield;
	Camera_Stuff CS;

	void OnEnable () {
		// Resets the glow each time the shield is enabled, so it always fades in from dark.
		tO_sLight = 0;
	}
	// Use this for initialization
	void Start () {
		CS = GameObject.Find("MainCamera").GetComponent<Camera_Stuff>();
		tO_sLight_max = 0.35f;
		obj_LightBolt = ((GameObject) Resources.Load("Special_FX")).transform.FindChild("FlameLight_Bolt_FX_Three").gameObject;
		playerObj = GameObject.Find("PlayerParent");
		obj_WallShield = Resources.Load("WallShield") as GameObject;
		M_script = playerObj.GetComponent<Movement>();
	}
	
	// Update is called once per frame
	void Update () {

		if(M_script.def_Shield){
			if(tO_sLight < tO_sLight_max){
				// The glow rises at 1.5 per second, reaching 0.35 in about 0.23 s. It falls at 2
				// per second, taking about 0.175 s.
				tO_sLight += 1.5f * Time.deltaTime;
			}else{
				tO_sLight = tO_sLight_max;
			}
		}else{
			if(tO_sLight > 0){
				tO_sLight -= 2f * Time.deltaTime;
			}else{
				tO_sLight = 0;
			}
		}
		
		// The ratio runs from 0 to 1. At 0.175 it is 0.5, which gives an intensity of 0.875 on
		// this light and 0.825 on the child light.
		light.intensity = Mathf.Lerp(0, 1.75f, tO_sLight/tO_sLight_max);
		light.range = Mathf.Lerp(0, 1.25f, tO_sLight/tO_sLight_max);
		transform.GetChild(0).light.intensity = Mathf.Lerp(0, 1.65f, tO_sLight/tO_sLight_max);
		transform.GetChild(0).light.range = Mathf.Lerp(0, 1.15f, tO_sLight/tO_sLight_max);
	}
	
	public Projectile Shoot_Projectile(int p_mask){
		// A `facing` of 1 gives a 0° turn and a `facing` of -1 gives -180°, matching the rotation
		// the bolt itself uses.
		GameObject p = Instantiate(obj_LightBolt, transform.position, Quaternion.Euler(new Vector3(0f, 180f * (M_script.facing - 1f)/2f, 0f))) as GameObject;
		Projectile Proj = p.GetComponent<Projectile>();
		
		p.audio.volume *= CS.Global_SFX_v;
		
		p.tag = "Player_Projectile";
		// Parenting and kinematic mode make the bolt ride with the shield until `Projectile` sees
		// `_release`.
		p.transform.parent = transform;
		p.rigidbody.isKinematic = true;
		
		Proj._direction = M_script.facing;
		Proj._flySpd = 200f;
		// The mask decides both which overlaps destroy the bolt and what the explosion affects.
		Proj.projectile_Mask = p_mask;
		
		return Proj;
	}

	public WallShield Ability_WallShield(float f, int ws_mask){
		// Uses the shield's x, the player's y plus 1.24 and a fixed z, and faces the same way as
		// the bolts.
		GameObject p = Instantiate(obj_WallShield, new Vector3(transform.position.x, M_script.transform.position.y + 1.24f, -0.123f), Quaternion.Euler(new Vector3(0f, 180f * (M_script.facing - 1f)/2f, 0f))) as GameObject;
		WallShield WS = p.GetComponent<WallShield>();

		WS.f = f;

		return WS;
	}

	void OnTriggerEnter(Collider col){
	}
}
