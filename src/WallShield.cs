/// <summary>
/// This Script handles the barrier behavior updating it calls timeouts and dissipates the object with a 
/// flare.
/// </summary>
using UnityEngine;
public class WallShield : MonoBehaviour {
	float tO_intoPosition;
	float tO_tO;
	public float wallHealth;
	float max_wallHealth = 200;
	public Vector3 vel;
	
	
	public float f = -1;
	float c_v = 1;
	
	void Start () {
		wallHealth = max_wallHealth;
		transform.localScale *= 0;
	}
	void FixedUpdate () {
		
		vel = Vector3.zero;
		tO_tO ++;
		tO_intoPosition += Time.deltaTime;
		// For the first 0.5 s the wall grows linearly and is pushed along x by f, e.g. at 0.25 s
		// scale 0.5 and speed 1.25; vel is reset each step, so afterwards it stands still.
		if(tO_intoPosition < 0.5f ){
			transform.localScale = Vector3.one * tO_intoPosition * 2; 
			vel += tO_intoPosition * Vector3.right * f * 5;
		} else{
			transform.localScale = Vector3.one;
		}
		if(tO_intoPosition > 5){
				// Past 5 s the tint factor c_v fades from 1 to 0 by 5.5 s, e.g. 0.5 at 5.25 s.
				c_v = Mathf.Lerp(1, 0, (tO_intoPosition - 5) * 2);
				renderer.material.color = Color.yellow * c_v;
			transform.GetChild(0).particleSystem.startColor = Color.yellow * c_v;
		}
		if(tO_intoPosition > 5.5f){
				collider.enabled = false;
		}
		// Health drains at 200/5.5 per second, reaching zero about when the collider switches off
		// at 5.5 s.
		wallHealth -= Time.deltaTime * max_wallHealth / 5.5f;
		if(wallHealth <= 0f){
			Destroy(gameObject);
		}
		rigidbody.velocity = vel;
	}
	
	void OnTriggerEnter(Collider col){
		
	}
}
