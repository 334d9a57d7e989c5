/*
 * Keeps static sizes for the game's view: a fixed height of 60 units and a width scaled by the
 * screen's aspect ratio, which updateScreenResolution recomputes when it changes the resolution.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenSize : MonoBehaviour {

    public static float tileSize = 8;
    public static float height = 60;

    /// <summary>
    /// Set once when the class initializes; a 1920 by 1080 screen gives 60 * 1920 / 1080, about
    /// 106.7.
    /// </summary>
    public static float width = height * Screen.width / Screen.height;

    public static Resolution resolution = Screen.currentResolution;

    public static List<Resolution> getAllResolutions()
    {
        List<Resolution> theList = new List<Resolution>();

        Resolution[] theRes = Screen.resolutions;

        foreach (Resolution res in theRes)
        {
            theList.Add(res);
        }

        return theList;
    }

    public static void updateScreenResolution(Resolution theRes, bool fullscreen)
    {
        Screen.SetResolution(theRes.width, theRes.height, fullscreen);

        // Uses the requested resolution, so a 1280 by 1024 choice gives a width of 75 straight
        // away.
        width = height * theRes.width / theRes.height;
    }

}
