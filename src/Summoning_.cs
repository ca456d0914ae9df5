/// <summary>
/// This script handles the Summoning towerW FX only. 
/// </summary>
using UnityEngine;

public class Summoning_ : MonoBehaviour {
	public bool _release;
	public float _direction;
	public float _f;
	public float to_max;
	public float to;
	public int projectile_Mask;
	public string mode;
	GameObject l_;
	GameObject i_;
	GameObject o_;
	GameObject obj_Portal_FX;
	// Use this for initialization
	void Start () {
		// _f keeps the direction from Start, so later changes to _direction do not move the portal
		// spawn.
		_f = _direction;
		obj_Portal_FX = (Resources.Load ("Special_FX") as GameObject).transform.FindChild("Summon_Portal_FX").gameObject;
		l_ = transform.FindChild("Lightsource").gameObject;
		o_ = transform.FindChild("OuterCore").gameObject;
		i_ = transform.FindChild("InnerCore").gameObject;
		to = 0f;
		to_max = 5f;
		mode = "age";
	}
	
	// Update is called once per frame
	void Update () {
		// age charges to to_max (5 s); sage drains at 0.75 per second after release.
		if(mode == "age"){
			if(to < to_max){
				to += Time.deltaTime;
			} else{
				to = to_max;
				
			}
		} else if(mode == "sage"){
			if(to > 0){
				to -= Time.deltaTime * 0.75f;
			} else{
				to = 0;
			}
		}
		// _release is a one-frame trigger: the emitters stop, the light starts draining, the
		// object is removed after 3 s, and a portal effect appears 2 units along _f and 0.85
		// forward.
		if(_release == true){
			o_.particleEmitter.emit = false;
			i_.particleEmitter.emit = false;
			mode = "sage";
			
			_release = false;
			Invoke("autodestruct", 3f);
			Instantiate(obj_Portal_FX, transform.position + Vector3.right * _f * 2f + Vector3.forward * 0.85f, 
			Quaternion.Euler(Vector3.zero));
			
		}
		// Light follows to / to_max, e.g. to 2.5 gives intensity 4 and range 0.55.
		l_.light.intensity = Mathf.Lerp(0,8f, to/to_max);
		l_.light.range = Mathf.Lerp(0, 1.1f, to/to_max);
	
		_detect_();
	}
	void autodestruct(){Destroy(gameObject);}
	void _detect_(){
		// Any collider on projectile_Mask within 0.5 removes the effect 0.1 s later.
		Collider[] _cols_ = Physics.OverlapSphere(transform.position, 0.5f,projectile_Mask);
		if(_cols_.Length > 0){
			Destroy(gameObject, 0.1f);
		}
	}
}
