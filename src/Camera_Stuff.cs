/*
 * Drives the main camera. During gameplay it eases toward the player plus a fixed offset;
 * otherwise it eases back to its start pose, replays its animation and resets the player for a new
 * run. It also crossfades theme and in-game music, opens the pause menu, and holds the global
 * volume levels and the static gameMode that other scripts read.
 */
using UnityEngine;

public class Camera_Stuff : MonoBehaviour {
	private GameObject playerObj, gpCam_Hazu_obj;
	private GameObject theme_Music_, inGame_Music_;
	private Movement M_script;
	private SplashScreen Splash_Script;
	

	private Quaternion start_Rot, follow_Offset_Rot;
	public Vector3 start_Pos, follow_Offset_Pos;
	public float inGame_v, theme_v, Global_SFX_v, Global_Music_v, Global_Ambient_v;
	public int GlobalTeki_Limit = 4;
	public Vector3 _camOff, Diff, _offAcc;
	public bool gameplayON;
	public int CurrentTeki_Count;
	public static string gameMode = "MainMenu";
	public static string gameMode_moto;
	
	void Start () {
		GlobalTeki_Limit = 4;
		CurrentTeki_Count = 0;
		gameplayON = false;
		playerObj = GameObject.Find("PlayerParent");
		M_script = playerObj.GetComponent<Movement>();
		gpCam_Hazu_obj = GameObject.Find("gpCam_Hazu");
		Diff = Vector3.zero;
		_offAcc = Vector3.zero;
		
		Splash_Script = GameObject.Find("pressStart_").GetComponent<SplashScreen>();
		
		theme_Music_ = transform.FindChild("ThemeMusic").gameObject;
		inGame_Music_ = transform.FindChild("InGameMusic").gameObject;
		
		start_Pos = transform.position;
		start_Rot = transform.rotation;
		// The follow offset is taken once, from the gpCam_Hazu marker's position relative to the
		// player at Start.
		follow_Offset_Pos = gpCam_Hazu_obj.transform.position - playerObj.transform.position;
		follow_Offset_Rot = gpCam_Hazu_obj.transform.rotation;
		

		
	}

	void cam_Follow_Player(){
		Diff = (playerObj.transform.position + follow_Offset_Pos) - transform.position;
		// The sum works out to Diff itself, so the camera moves 4 times the remaining gap per
		// second; 2 units away gives a step of 8 * deltaTime.
		_offAcc = _offAcc + (Diff - _offAcc);
		
		if (_offAcc.magnitude > .1f)
			transform.position += (_offAcc) * Time.deltaTime * 4;
		else
			if (M_script._InputLocked && M_script.playerAlive) M_script._InputLocked = false;
			
		
		transform.rotation = Quaternion.Lerp(transform.rotation, follow_Offset_Rot, Time.deltaTime);
		
	}
	
	void cam_ReturnToStart(){

		Diff = start_Pos - transform.position;
		_offAcc = _offAcc + (Diff - _offAcc);
		
		if (_offAcc.magnitude > .1f){
			transform.position += (_offAcc) * Time.deltaTime * 4;
		} else {

			if (!animation.isPlaying){animation.Play();
				M_script.GameOver = false;
				M_script.player_HP = M_script.maxHP;
				M_script.transform.position = M_script.start_Pos;
				//compute results
				M_script.score_u_v_left += (int)TimerScript.currentTime * 2;
				M_script.saved = false;
				M_script.playerAlive = true;
				M_script.hud_Stats.GetComponent<Canvas>().enabled = true;
				
			}
			
				
		}
			
		transform.rotation = Quaternion.Lerp(transform.rotation, start_Rot, Time.deltaTime);
	}
	
	void FixedUpdate () {
		
	
		if (gameplayON){
			if (animation.isPlaying){
				animation.Stop();
				// Starting gameplay cuts the animation and snaps to start_Pos before following
				// begins.
				transform.position = start_Pos;
			}	
			cam_Follow_Player();
			
		}else{ if (!animation.isPlaying)cam_ReturnToStart();}
		
		HandleMusic();
	}
	
	void Update () {
		if (gameplayON && Time.timeScale > 0 && Input.GetButtonDown("Pause")){
			if (M_script.playerAlive){	
				Splash_Script.t_PauseMenu();
			}else{
				M_script.GameOver = true;
			}
		}
	}
	
	void HandleMusic(){
		if (gameplayON){
			// Each volume moves 0.5 per second, so a full crossfade takes about 2 seconds; both
			// are then scaled by Global_Music_v.
			if (inGame_v < 1) inGame_v += Time.deltaTime * .5f;
			if (theme_v > 0) theme_v -= Time.deltaTime * .5f;
		}else{
			if (theme_v < 1) theme_v += Time.deltaTime * .5f;
			if (inGame_v > 0) inGame_v -= Time.deltaTime * .5f;
		}
		
			inGame_Music_.audio.volume = inGame_v * Global_Music_v;
			theme_Music_.audio.volume = theme_v * Global_Music_v;
		
	}
}
