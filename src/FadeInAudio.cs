/*
 * Mutes all audio on Awake, then copies `fade` into the global listener volume each frame.
 */
using UnityEngine;

public class FadeInAudio : MonoBehaviour {

	public float fade;

	void Awake(){
		AudioListener.volume = 0;
	}

	void Update () {
		AudioListener.volume = fade;
	}
}
