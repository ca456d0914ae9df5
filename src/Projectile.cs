/*
 * Drives a bolt that speeds up to four times `_flySpd` and, once released, flies along x as a
 * physics body. Each frame it checks for an overlap on its layer mask; a hit spawns a masked
 * explosion and destroys the bolt.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {
	
	GameObject obj_Explosion_LightBolt_FX;
	GameObject obj_Level_Map_Child;
	Camera_Stuff CS;
	
	public float _direction;
	public float _flySpd;
	public float _flyVel;
	public float _f;
	public int projectile_Mask;
	public bool _release;
	public Vector3 p_vel;
	
	void Start () {
		CS = GameObject.Find("MainCamera").GetComponent<Camera_Stuff>();
		obj_Level_Map_Child = GameObject.Find("MainLandCol");
		
		obj_Explosion_LightBolt_FX = ((GameObject) Resources.Load("Special_FX")).transform.FindChild("Explosion_LightBolt_FX").gameObject;
		
		_flyVel = 100f;
		// The facing is captured once, so the bolt keeps its starting orientation.
		_f = _direction;
		_release = false;
	}
	
	void Update () {

		p_vel = Vector3.zero;

		// Speeds up by 25 per frame from 100. With `_flySpd` = 200 the cap is 800, reached after
		// 28 frames.
		if(_flyVel < _flySpd * 4f){
		    _flyVel += Mathf.Pow (5f, 2f);
		}else{
		    _flyVel = _flySpd * 4f;
		}

		p_vel += Vector3.right * _direction * _flyVel;	
		// At the 800 cap the velocity becomes 16 units per second along x.
		p_vel *= 0.02f;
		
		if(_release){
			// Until released, the bolt stays kinematic under its parent. After release, velocity
			// is reapplied every frame.
			rigidbody.isKinematic = false;
			transform.parent = null;
			rigidbody.velocity = p_vel;
		}
		
		// A `_f` of 1 gives 0° and a `_f` of -1 gives -180° about y.
		transform.rotation = Quaternion.Euler(new Vector3(0f, 180f * (_f - 1f)/2f, 0f));
		
		_detect_();
	}

	void _detect_(){
		// Check Overlap
		Collider[] _hitColliders = Physics.OverlapSphere(transform.position, 0.5f, projectile_Mask);

		if(_hitColliders.Length > 0){
			GameObject explode = Instantiate(obj_Explosion_LightBolt_FX, transform.position, Quaternion.Euler(Vector3.zero)) as GameObject;
			Explosion explodeScript = explode.GetComponent<Explosion>();

			explodeScript.mask_Explosion_ = projectile_Mask;

			explode.audio.volume *= CS.Global_SFX_v;
			// The hit test runs every frame with a 0.5 radius, and the explosion inherits the same
			// mask.
			Destroy(gameObject);
		}
		
		// Delete Projectile, too far away
		if(Mathf.Abs(obj_Level_Map_Child.transform.position.x - transform.position.x) > 35f){
			Destroy(gameObject);
		}
	}
}
