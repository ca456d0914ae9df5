/*
 * Plays a start sound on mouse press and queues the loop to follow it; on release it stops the
 * start sound and fades the loop out.
 */
using UnityEngine;
using System.Collections;

public class SprinklerAudio : MonoBehaviour {

	public float fadeSpeed;
	public AudioSource audioStart;
	public AudioSource audioLoop;

	void Update () {
	
		if(Input.GetMouseButtonDown(0)){
			audioStart.Play();
			// Stopping a running fade first stops it from lowering the volume that is reset on the
			// next line.
			StopCoroutine("FadeOut");
			audioLoop.volume = 1;
			// Delays the loop by the start clip's length so the two sounds play back to back.
			audioLoop.PlayDelayed(audioStart.clip.length);
		}
		
		if(Input.GetMouseButtonUp(0)){
			audioStart.Stop();
			StartCoroutine("FadeOut");
		}
		
	}
	
	IEnumerator FadeOut(){
		// The loop stops once the volume reaches 0 or below.
		while(audioLoop.volume > 0){
			audioLoop.volume -= fadeSpeed * Time.deltaTime;
			yield return null;
		}
	}
}
