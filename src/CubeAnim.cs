/*
 * Test controls for a looping animated cube: the arrow keys crossfade or stop the animation, push
 * it right by force or set a leftward velocity.
 */
using UnityEngine;

public class CubeAnim : MonoBehaviour {
	private float spd = 30f;
	// Use this for initialization
	void Start () {
		animation.wrapMode = WrapMode.Loop;
	}
	
	void FixedUpdate () {
		if (Input.GetKey(KeyCode.DownArrow)){
			animation.CrossFade("Testing_",2f);	
		}
		if (Input.GetKey(KeyCode.RightArrow)){
			rigidbody.AddForce(Vector3.right * spd * Time.deltaTime);
		}
		if (Input.GetKey(KeyCode.LeftArrow)){
			rigidbody.velocity = Vector3.left * spd * Time.deltaTime;
		}
		if (Input.GetKey(KeyCode.UpArrow)){
			animation.Stop();
		}
	}
}
