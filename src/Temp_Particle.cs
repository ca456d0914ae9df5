/*
 * Destroys its object once its particle system has stopped, but skips that check on the first
 * frame.
 */
using UnityEngine;

public class Temp_Particle : MonoBehaviour {
	bool started;
	// Use this for initialization
	void Start () {
		started = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(started == true){
			if(particleSystem.isStopped){
				Destroy(gameObject);
			}
		}
		if(started == false){
			started = true;
		}
	}
}
