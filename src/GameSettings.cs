/*
 * Keeps the game's sound, controller and display settings in static fields, filled from the saved
 * SettingsClass by updateSettings. defaultSettings builds a record from the current joystick and
 * screen state, saves it, then calls updateSettings so the statics match what was saved.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour {
	//Sound
	public static bool sound = true;
	public static bool music = true;
	public static float soundVolume = 1;
	public static float musicVolume = 1;
	//Controller
	public static bool controller;
	//Game
	public static bool fullscreen = true;
	public static int selectedResolution;
	
	public static void updateSettings(){
		SettingsClass settingsData = new SettingsClass();
		// With no saved settings the SettingsClass defaults apply, so sound volume becomes 0.8
		// rather than this class's initial 1.
		if (SaveLoad.LoadSettings() != null) settingsData = SaveLoad.LoadSettings();
		
		
		// Sound and music flags follow the volumes: a volume of 0 turns them off, any other value
		// on.
		if (settingsData.soundVolume == 0) sound = false; else sound = true;
		if (settingsData.musicVolume == 0) music = false; else music = true;
		controller = settingsData.controller;	
		soundVolume = settingsData.soundVolume;
		musicVolume = settingsData.musicVolume;
		selectedResolution = settingsData.selectedResolution;
		fullscreen = settingsData.fullscreen;
	}
	
	public static void defaultSettings(){
		SettingsClass settingsData = new SettingsClass();
		
		if (Input.GetJoystickNames().Length == 0) settingsData.controller = false; else settingsData.controller = true;
		if (Screen.fullScreen) settingsData.fullscreen = true; else settingsData.fullscreen = false;
		Resolution myRes = new Resolution{width = Screen.width, height = Screen.height};
		int counter = 0;
		foreach (Resolution res in Screen.resolutions){
			if (res.width == myRes.width && res.height == myRes.height){
				// Index into Screen.resolutions of the current size; a size listed more than once
				// keeps the last index, and no match leaves 0.
				settingsData.selectedResolution = counter;
			}
			counter++;
		}
		
	//Save
		SaveLoad.SaveSettings(settingsData);
		updateSettings();
	}
}
[System.Serializable]
public class SettingsClass {
	//Sound
	public float soundVolume = 0.8f;
	public float musicVolume = 1;
	//Controller
	public bool controller;
	//Game
	public bool fullscreen = true;
	public int selectedResolution;	
	//Keyboard
	public int p1Input;
	public int p2Input;
	public int p3Input;
	public int p4Input;
}
