/*
 * Fades a shield's light and hum in and out, following the def_Shield flag of the parent
 * AI_Teki_Ken or AI_Teki_Mado, chosen by this object's own tag. Start finds that script, and
 * Update ramps tO_sLight and drives both this light and its first child's light from it.
 */
using UnityEngine;

public class AI_Shield : MonoBehaviour {
	private AI_Enemy		AI_script;
	private AI_Teki_Ken		Teki_K_script;
	private AI_Teki_Mado	Teki_M_script;

	private Collider[]		colArray;
	private GameObject		playerObj, obj_Hit_FX, obj_Spark_FX;

	private float			tO_sLight, tO_sLight_max;
	private	bool			hurt;



	void OnEnable () {
		// The shield starts dark every time it is enabled.
		tO_sLight = 0;
	}

	void Start () {
		tO_sLight_max = 0.35f;

		// If the tag matches neither, no script is found and Update does nothing.
		if (tag == "Teki_Ken") {
			Teki_K_script = GetComponentsInParent<AI_Teki_Ken>()[0];
		} else if (tag == "Teki_Mado") {
			Teki_M_script = GetComponentsInParent<AI_Teki_Mado>()[0];
		}
	}
	
	void Update () {
		if (tag == "Teki_Ken") {
			if (Teki_K_script.def_Shield) {
				if (! audio.isPlaying) {audio.Play();}
				// Rises at 1.5 per second to the 0.35 cap, about 0.23 s to full, and falls at 2
				// per second, about 0.18 s to dark.
				if (tO_sLight < tO_sLight_max) {
					tO_sLight += 1.5f*Time.deltaTime;
				} else {
					tO_sLight = tO_sLight_max;
				}

				
			} else {
				audio.Stop ();
				if (tO_sLight > 0) {
					tO_sLight -= 2*Time.deltaTime;
				} else {
					tO_sLight = 0;
				}
			}

			// At the cap, intensity is 1.65 and range 1.15; at zero, both are 0.
			light.intensity = Mathf.Lerp(0, 1.65f, tO_sLight/tO_sLight_max);
			light.range = Mathf.Lerp(0, 1.15f, tO_sLight/tO_sLight_max);

			transform.GetChild(0).light.intensity = Mathf.Lerp(0, 1.65f, tO_sLight/tO_sLight_max);
			transform.GetChild(0).light.range = Mathf.Lerp(0, 1.15f, tO_sLight/tO_sLight_max);
		} else if (tag == "Teki_Mado") {
			if (Teki_M_script.def_Shield) {
				if (! audio.isPlaying) {audio.Play();}
				if (tO_sLight < tO_sLight_max) {
					tO_sLight += 1.5f*Time.deltaTime;
				} else {
					tO_sLight = tO_sLight_max;
				}

				
			} else {
				audio.Stop ();
				if (tO_sLight > 0) {
					tO_sLight -= 2*Time.deltaTime;
				} else {
					tO_sLight = 0;
				}
			}

			light.intensity = Mathf.Lerp(0, 1.65f, tO_sLight/tO_sLight_max);
			light.range = Mathf.Lerp(0, 1.15f, tO_sLight/tO_sLight_max);

			transform.GetChild(0).light.intensity = Mathf.Lerp(0, 1.65f, tO_sLight/tO_sLight_max);
			transform.GetChild(0).light.range = Mathf.Lerp(0, 1.15f, tO_sLight/tO_sLight_max);
		}
	}


	void OnTriggerEnter (Collider col) {
	}
}
