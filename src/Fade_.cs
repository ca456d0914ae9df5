/*
 * Eases the light's range and intensity toward zero, range faster.
 */
using UnityEngine;

public class Fade_ : MonoBehaviour {
	
	void Start () {
	
	}
	
	
	void Update () {
		light.range = Mathf.Lerp(light.range, 0, Time.deltaTime * 5.5f);
		light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime * 2f);
		
	}
}
