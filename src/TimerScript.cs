/*
 * Shows a minutes:seconds run clock; only the object named Timer Text advances the shared static
 * time, and only while gameplay is on and the player lives.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerScript : MonoBehaviour {
	public static float currentTime;
	Text t;
	Movement M_script;
	Camera_Stuff CS;
	// Use this for initialization
	void Start () {
		CS = GameObject.Find("MainCamera").GetComponent<Camera_Stuff>();
		t = GetComponent<Text>();
		M_script = GameObject.Find("PlayerParent").GetComponent<Movement>();
	}

	// Update is called once per frame
	void Update () {
		if(name == "Timer Text"){
			if(CS.gameplayON == true && M_script.playerAlive == true){
				currentTime += Time.deltaTime;
			}
		}
		// For example, 125.7 s shows as 02:05.
		t.text = string.Format("{1}:{0}",((int)currentTime%60).ToString("D2"), ((int)currentTime/60).ToString("D2"));
	}
}
