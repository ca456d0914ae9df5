/*
 * Sets the sound volume to twice the particle start alpha, so an alpha of 0.3 gives 0.6.
 */
using UnityEngine;

public class FireAudio : MonoBehaviour {

	void Update () {
		audio.volume = particleSystem.startColor.a * 2;
	}
}
