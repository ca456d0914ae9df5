/*
 * Two public button handlers with empty bodies, so calling them does nothing.
 */
using UnityEngine;

public class UI_Buttons_Script : MonoBehaviour {

	public void settings_BackButton(){}
	public void splash_AnyKey(){}
}
