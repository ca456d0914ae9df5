/*
 * Runs the front end: after any key, the press-start prompt blinks three times and then fades into
 * the main menu. The t_ handlers switch which single menu panel is active, pause and resume
 * through Time.timeScale, and show game over. Settings sliders and the fullscreen toggle are
 * applied here too. Start caches the canvases and panels by scene name and must run before Update
 * or any handler. Update sets game over once from the Movement flag, and t_MainStart clears it
 * again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour{
	
	bool _fadeIntoMainMenu;
	bool transitionIntoStartMenu;
	
	Movement M_script;
	GameObject menu_MainStart;
	GameObject menu_HowToPlay;
	GameObject menu_Settings;
	GameObject menu_ChooseMode;
	GameObject menu_Pause;
	GameObject hud_PlayArcade;
	GameObject SFX_menuButtons;
	GameObject _Menus_Canvas;
	GameObject _HUD_ScreenSpace_Canvas;
	GameObject _Splash_Canvas;
	GameObject menu_GameOver;
	
	
	Camera_Stuff CS;
	
	public Image pressStart;
	int blinked;
	public float tC;
	bool added;
	bool hide;
	/// <summary>
	/// Every panel the t_ methods switch between; each switch activates exactly one entry and
	/// deactivates the rest.
	/// </summary>
	List <GameObject> menuList = new List<GameObject>();
	/// <summary>
	/// t_BackButton compares this by name, so Back does something only when it holds menu_Pause,
	/// menu_MainStart or menu_GameOver.
	/// </summary>
	public string lastMenu = "menu_MainStart";
	/// <summary>
	/// Makes game-over handling in Update run once per game; t_MainStart clears it.
	/// </summary>
	bool Over;
	
	bool splashSound_Played;
	List<AudioSource> soundObj_List = new List<AudioSource>();
	AudioSource AS_Ambient_;		AudioSource AS_Music_;
	void Start(){
		splashSound_Played = false;
		SFX_menuButtons = GameObject.Find ("MainCamera").transform.FindChild("MenuSFX").gameObject;
		
		lastMenu = "menu_MainStart";
		M_script = GameObject.Find("PlayerParent").GetComponent<Movement>();
		CS = GameObject.Find ("MainCamera").GetComponent<Camera_Stuff>();
		
		menu_MainStart = GameObject.Find ("Menus_Canvas").transform.FindChild("menu_MainStart").gameObject;
		menu_Settings = GameObject.Find ("Menus_Canvas").transform.FindChild("menu_Settings").gameObject;
		menu_HowToPlay = GameObject.Find ("Menus_Canvas").transform.FindChild("menu_HowToPlay").gameObject;
		menu_Pause = GameObject.Find ("Menus_Canvas").transform.FindChild("menu_Pause").gameObject;
		menu_ChooseMode = GameObject.Find ("Menus_Canvas").transform.FindChild("menu_ChooseMode").gameObject;
		menu_GameOver = GameObject.Find ("Menus_Canvas").transform.FindChild("menu_GameOver").gameObject;
		menuList.Add (menu_MainStart);
		menuList.Add (menu_HowToPlay);
		menuList.Add (menu_Settings);
		menuList.Add (menu_ChooseMode);
		menuList.Add (menu_Pause);
		menuList.Add (menu_GameOver);
		
		Over = false;
		
		
		_Menus_Canvas = GameObject.Find("Menus_Canvas");
		_Splash_Canvas = GameObject.Find("Splash_Canvas");
		_HUD_ScreenSpace_Canvas = GameObject.Find("HUD_ScreenSpace_Canvas");
		
		
		
		// Sources tagged Music_Sound are added to neither list; the last Ambient_Sound source
		// found becomes AS_Ambient_, which the Ambient slider sets.
		AudioSource[] listy = FindObjectsOfType<AudioSource>();
		foreach(AudioSource soundObj  in listy){
			if(soundObj.tag != "Ambient_Sound"){
				if(soundObj.tag != "Music_Sound"){
				soundObj_List.Add (soundObj);}
			} else{
				AS_Ambient_ = soundObj;
			}
		}

		// t_SplashScreen turns the prompt white first, so tC starts at 1.
		t_SplashScreen();
		_fadeIntoMainMenu = false;
		tC = pressStart.color.r;
		blinked = 0;
	}
	public void Fullscreen(Object o){
		Toggle objRef = ((o as GameObject).GetComponent<Toggle>());
		if(objRef.isOn){
			Screen.fullScreen = true;
		} else{
			Screen.fullScreen = false;
		}
	}
	/// <summary>
	/// Slider value becomes volume as value / maxValue, e.g. 7 of 10 gives 0.7; SFX sets every
	/// non-ambient, non-music source that exists now and stores the ratio in CS for effects spawned
	/// later.
	/// </summary>
	public void value_Applying(Object o){
		Slider objRef = ((o as GameObject).GetComponent<Slider>());
		if(objRef.name == "SFX Slider"){
			AudioSource[] listy = FindObjectsOfType<AudioSource>();
			foreach(AudioSource soundObj  in listy){
				if(soundObj.tag != "Ambient_Sound" && soundObj.tag != "Music_Sound"){
					soundObj.volume = (objRef.value / objRef.maxValue);
				}
			}
			
			
			
			CS.Global_SFX_v = (objRef.value/objRef.maxValue);
			
			
		} else if(objRef.name == "Ambient Slider"){
			AS_Ambient_.volume = (objRef.value/objRef.maxValue);
			
		} else if(objRef.name == "Music Slider"){
			CS.Global_Music_v = (objRef.value/objRef.maxValue);
		}
	}
	void OnEnable(){
		transitionIntoStartMenu = false;
	}
	void Update(){
		// On the first game-over frame, show that menu and destroy every lootDrops object in the
		// scene.
		if(M_script.GameOver){
			if(!Over){
				Over = true;
				t_GameOver();
				lootDrops[] listy = FindObjectsOfType<lootDrops>();
				foreach(lootDrops L in listy){
					GameObject.Destroy(L.gameObject);
				}
				
			}
		}
		if(!transitionIntoStartMenu){
			// Any key starts the blink sequence; the button sound plays only on the first press.
			if(Input.anyKeyDown){
				
				_fadeIntoMainMenu = true;
				if(!splashSound_Played){
				buttonSound();
				splashSound_Played = true;
				}
			}
			if(blinked < 3){
				hide = false;
				if(_fadeIntoMainMenu == true){
					// Dimming subtracts tC·deltaTime·1.5, about 0.03 at tC 1 and 0.02 s; at or
					// below 0.5 one frame adds 0.5 + 0.75·deltaTime, jumping back near 1, and
					// added counts that dip as one blink.
					if(tC > 0.5f){
						tC -= Mathf.Lerp(0,tC, Time.deltaTime * 1.5f);
						added = false;
					} else{
						tC += Mathf.Lerp(0.5f,1f, Time.deltaTime * 1.5f);
						if(added == false){
							added = true;
							blinked += 1;
						}
					}

				}
			} else {
				// After three blinks tC decays at rate 2.75; below 0.1 the main menu opens and the
				// prompt hides, and transitionIntoStartMenu stops this block from running again.
				if(tC < 0.1f){ 
					transitionIntoStartMenu = true;
					t_MainStart();
					hide = true;
				}
				if(tC > 0.01f){
					tC -= Mathf.Lerp(0,tC, Time.deltaTime * 2.75f);
				}
			}
			if(hide == false){
				pressStart.color = new Color(tC,tC,tC,tC);
			} else{
				pressStart.color = Color.clear;
			}
		}
	}
	
	public void t_SplashScreen(){
		foreach(GameObject menu in menuList){
			menu.SetActive(false);
		}
		pressStart.color = Color.white;
	
		_HUD_ScreenSpace_Canvas.GetComponent<Canvas>().enabled = false;
		_Splash_Canvas.GetComponent<Canvas>().enabled = true;
		_Menus_Canvas.GetComponent<Canvas>().enabled = false;
	}
	/// <summary>
	/// Resets score, run timer and time scale for a fresh game, and destroys the Parent_Inst holder
	/// that t_ChooseMode creates.
	/// </summary>
	public void t_MainStart(){
		//PlayerParent Reset
		Over = false;
		M_script.score = 0;
		TimerScript.currentTime = 0f;
		Time.timeScale = 1f;
		CS.gameplayON = false;
		
		
		_HUD_ScreenSpace_Canvas.GetComponent<Canvas>().enabled = false;
		_Splash_Canvas.GetComponent<Canvas>().enabled = true;
		_Menus_Canvas.GetComponent<Canvas>().enabled = true;
		foreach(GameObject menu in menuList){
			if(menu != menu_MainStart){
				menu.SetActive(false);
			} else{
				menu.SetActive(true);
			}
		}
		Destroy(GameObject.Find("Parent_Inst"));
	}
	public void t_ChooseMode(){
		foreach(GameObject menu in menuList){
			if(menu != menu_ChooseMode){
				menu.SetActive(false);
			} else{
				menu.SetActive(true);
			}
		}
		GameObject instElement = new GameObject(); 
		instElement.name = "Parent_Inst";
	}
	/// <summary>
	/// o must be a GameObject; its name becomes lastMenu for t_BackButton.
	/// </summary>
	public void t_HowToPlay(Object o){
		foreach(GameObject menu in menuList){
			if(menu != menu_HowToPlay){
				menu.SetActive(false);
			} else{
				menu.SetActive(true);
			}
		}
		lastMenu = (o as GameObject).name;
	}
	public void t_SettingsMenu(Object o){
		foreach(GameObject menu in menuList){
			if(menu != menu_Settings){
				menu.SetActive(false);
			} else{
				menu.SetActive(true);
			}
		}
		lastMenu = (o as GameObject).name;
	}
	public void t_PauseMenu(){
		_Menus_Canvas.GetComponent<Canvas>().enabled = true;
		
		// Zero time scale freezes deltaTime-driven logic, including the run timer, until t_Resume
		// restores 1.
		Time.timeScale = 0f;
		foreach(GameObject menu in menuList){
			if(menu != menu_Pause){
				menu.SetActive(false);
			} else{
				menu.SetActive(true);
			}
		}
	}
	public void t_Resume(){
		_Menus_Canvas.GetComponent<Canvas>().enabled = false;
		_HUD_ScreenSpace_Canvas.GetComponent<Canvas>().enabled = true;
		Time.timeScale = 1f;
	}
	/// <summary>
	/// Any other name leaves the current menu showing.
	/// </summary>
	public void t_BackButton(){
		if(lastMenu == "menu_Pause"){
			t_PauseMenu();
		} else if(lastMenu == "menu_MainStart"){
			t_MainStart();
		} else if(lastMenu == "menu_GameOver"){
			t_GameOver();
		}
	}
	public void buttonSound(){SFX_menuButtons.audio.Play();}
	public void t_GameOver(){
		_HUD_ScreenSpace_Canvas.GetComponent<Canvas>().enabled = false;
		_Menus_Canvas.GetComponent<Canvas>().enabled = true;
		foreach(GameObject menu in menuList){
			if(menu != menu_GameOver){
				menu.SetActive(false);
			} else{
				menu.SetActive(true);
			}
		}
		CS.gameplayON = false;
	}

	public void t_ArcadeMode__HUD(){
		CS.gameplayON = true;
		foreach(GameObject menu in menuList){
			menu.SetActive(false);
		}
		_Splash_Canvas.GetComponent<Canvas>().enabled = false;
		_HUD_ScreenSpace_Canvas.GetComponent<Canvas>().enabled = true;
		_Menus_Canvas.GetComponent<Canvas>().enabled = false;
	}
}
