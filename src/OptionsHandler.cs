/*
 * Runs an options menu that is built under the main camera, lets the player change volumes, input
 * mode, resolution, fullscreen and per-player input, and saves every change at once. spawnOptions
 * loads the settings, loads the resolution list and builds one button per option. Update reads
 * keyboard and mouse input only while optionsOut is set, edits theSettings, saves it, and rebuilds
 * all buttons so their text shows the new values. Resolution and fullscreen changes are held in
 * changedResolution and applied on the start key or when the menu closes.
 */
using UnityEngine;
using System.Collections.Generic;


public class OptionsHandler : MonoBehaviour {

    /// <summary>
    /// Gates all input handling in Update; it is set 0.1 seconds after opening and cleared on close
    /// or while the key mapper is shown.
    /// </summary>
    private bool optionsOut;
    /// <summary>
    /// Root of the menu, parented to the camera; every button is its child, so destroying or hiding
    /// it takes the buttons with it.
    /// </summary>
    private GameObject theGui;
    /// <summary>
    /// Buttons in spawn order; selectedButton indexes this list, and each entry's name is the
    /// option label that Update matches against.
    /// </summary>
    private List<GameObject> buttonList = new List<GameObject>();
    /// <summary>
    /// Filled by loadResolutions before any button is built; theSettings.selectedResolution is an
    /// index into it.
    /// </summary>
    List<Resolution> resList;
    private int selectedButton;
    /// <summary>
    /// Working copy of the saved settings, loaded on open and written back after every change.
    /// </summary>
    SettingsClass theSettings;
    /// <summary>
    /// Set by any resolution or fullscreen change and cleared only in removeGui, so the start key
    /// can apply it more than once.
    /// </summary>
    bool changedResolution = false;
    /// <summary>
    /// Labels for p1Input to p4Input; those values wrap within 0 to 4, matching these five entries.
    /// </summary>
    private List<string> inputString = new List<string>(){"Keyboard","Controller 1","Controller 2","Controller 3","Controller 4"};


    public void spawnOptions () {
        // Update ignores input until okStartNow runs 0.1 seconds later, so a key still held from
        // opening the menu is not acted on here.
        Invoke("okStartNow",0.1f);
        theSettings = SaveLoad.LoadSettings();
        // Must run before spawnButtons, because the resolution button's text reads resList at
        // theSettings.selectedResolution.
        loadResolutions();

        theGui = Instantiate(Resources.Load<GameObject>("GUI/Options/Gui_Options"));
        theGui.transform.parent = Camera.main.transform;
        theGui.transform.localPosition = new Vector3(0,0,2);
        theGui.transform.localRotation = Quaternion.Euler(0,0,0);
        spawnButtons();

    }

    private void okStartNow()
    {
        optionsOut = true;
    }

    private void removeButtons() {
        // Destroys every object tagged "Button" in the scene, not only this menu's; Destroy takes
        // effect at the end of the frame, and buttons spawned afterwards were not in the list that
        // was found.
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Button")) {
            Destroy(go);
        }

        // Either way the list ends up empty, so new buttons are added from index 0 again.
        if (buttonList.Count != 0) {
            buttonList = new List<GameObject>();
        }
    }

    private void spawnButtons () {
        
        removeButtons();
        spawnButton("Input GUI",0);
        spawnButton("Sound Volume",1);
        spawnButton("Music Volume",2);
        spawnButton("Screen Resolution",3);
        spawnButton("Fullscreen",4);
        spawnButton("Player 1 Input",5);
        spawnButton("Player 2 Input",6);
        spawnButton("Player 3 Input",7);
        spawnButton("Player 4 Input",8);
        // Position 10 rather than 9 leaves one empty row above this button: its y is 10 - 1.75 *
        // 10 = -7.5, while Player 4 Input sits at 10 - 1.75 * 8 = -4.
        spawnButton("Change Keyboard Mapping",10);

        // Re-highlights the button at selectedButton, so the selection survives each rebuild; it
        // also plays the blip sound on every rebuild.
        buttonSelection();
    }

    private void spawnButton(string type, int pos) {
        GameObject newButton = Instantiate(Resources.Load<GameObject>("GUI/Options/Gui_OptionsButton"));
        newButton.transform.parent = theGui.transform;
        // Rows go down 1.75 units per position from y = 10, and z = -0.1 places the button just in
        // front of the panel.
        newButton.transform.localPosition = new Vector3(0,10-1.75f*pos,-0.1f);
        newButton.transform.localRotation = Quaternion.Euler(0,0,0);  

        // set text
        newButton.name = type;
        // The tag lets removeButtons find the button, and the name is what Update and the mouse
        // checks compare against.
        newButton.tag = "Button";
        TextHandler.addText(newButton.transform.FindChild("title").gameObject,type,1);

        // Stays empty for any label not matched below, such as Change Keyboard Mapping.
        string tempString = string.Empty;

        if (type == "Sound Volume") {
            // Volumes are stored from 0 to 1 and shown as whole percentages, so 0.7 is shown as
            // "70".
            tempString = string.Empty+Mathf.RoundToInt(theSettings.soundVolume*100);
        }
        if (type == "Music Volume") {
            tempString = string.Empty+Mathf.RoundToInt(theSettings.musicVolume*100);
        }
        
        if (type == "Input GUI") {
            if (theSettings.controller) {
                tempString = "Controller";
            } else {
                tempString = "Keyboard";
            }
        }

        if (type == "Screen Resolution") {
            tempString = resList[theSettings.selectedResolution].width+"x"+resList[theSettings.selectedResolution].height;
        }

        if (type == "Fullscreen") {
            if (theSettings.fullscreen) {
                tempString = "On";
            } else {
                tempString = "Off";
            }
        }

        if (type == "Player 1 Input") {
            tempString = inputString[theSettings.p1Input];
        }
        if (type == "Player 2 Input") {
            tempString = inputString[theSettings.p2Input];
        }
        if (type == "Player 3 Input") {
            tempString = inputString[theSettings.p3Input];
        }
        if (type == "Player 4 Input") {
            tempString = inputString[theSettings.p4Input];
        }

        
        if (type == "Change Keyboard Mapping") {
            // This button has no left or right value, so its arrow children are hidden and the
            // mouse cannot click them.
            newButton.transform.FindChild("L").gameObject.SetActive(false);
            newButton.transform.FindChild("R").gameObject.SetActive(false);
        }

        TextHandler.addText(newButton.transform.FindChild("text").gameObject,tempString,1);
        buttonList.Add(newButton);
    }


    private void removeGui() {
        // A resolution or fullscreen change that was not applied with the start key is applied on
        // close.
        if (changedResolution) {
            changeResolution();
        }
        optionsOut = false;
        // Reset so the next opening starts with the top button highlighted.
        selectedButton = 0;
        changedResolution = false;
        Destroy(theGui);
    }






    void Update() {
        if (optionsOut) {

            // Up and down wrap around: with 10 buttons, up from index 0 goes to 9 and down from 9
            // goes to 0.
            if (KeyHandler.upKeyDown) {
                selectedButton -= 1;
                if (selectedButton < 0) {
                    selectedButton = buttonList.Count-1;
                }
                buttonSelection();
            } 
            if (KeyHandler.downKeyDown) {
                selectedButton += 1;
                if (selectedButton > buttonList.Count-1) {
                    selectedButton = 0;
                }
                buttonSelection();
            }

            if (KeyHandler.cancelKey||KeyHandler.escapeKey)
            {
                removeGui();
                // removeGui has already cleared optionsOut, but the checks below still run in this
                // frame.
                GetComponentInParent<MainMenu>().spawnMainMenu("Main");
            }

            if (KeyHandler.startKey&&changedResolution) {
                changeResolution();
            }


            // Keyboard confirm only acts on the mapping button; the other options change with left
            // and right.
            if (KeyHandler.confirmKey&&buttonList[selectedButton].name=="Change Keyboard Mapping") {
                spawnKeyMapper("Key");
            }

            if (Input.GetMouseButtonDown(0)&&CheckWhatWeClickedOn.byName()=="Change Keyboard Mapping") {
                spawnKeyMapper("Key");
            }

            // Each branch below acts only when the highlighted button has that name; after any
            // left or right press the settings are saved and the buttons rebuilt, even if the
            // highlighted option did not change.
            if (KeyHandler.leftKeyDown||KeyHandler.rightKeyDown) {
                if (buttonList[selectedButton].name=="Sound Volume") {
                    if (KeyHandler.leftKeyDown) {
                        // Steps of 0.1 are clamped to 0 to 1, then rounded to a tenth below, so
                        // 0.3 - 0.1 = 0.2000001 is stored as 0.2.
                        theSettings.soundVolume-=0.1f;
                        if (theSettings.soundVolume<0) {theSettings.soundVolume=0;}
                    }
                    if (KeyHandler.rightKeyDown) {
                        theSettings.soundVolume+=0.1f;
                        if (theSettings.soundVolume>1) {theSettings.soundVolume=1;}
                    }
                }
                
                if (buttonList[selectedButton].name=="Music Volume") {
                    if (KeyHandler.leftKeyDown) {
                        theSettings.musicVolume-=0.1f;
                        if (theSettings.musicVolume<0) {theSettings.musicVolume=0;}
                    }
                    if (KeyHandler.rightKeyDown) {
                        theSettings.musicVolume+=0.1f;
                        if (theSettings.musicVolume>1) {theSettings.musicVolume=1;}
                    }
                }
                
                // Both left and right just flip the mode.
                if (buttonList[selectedButton].name=="Input GUI") {theSettings.controller=!theSettings.controller;}

                if (buttonList[selectedButton].name=="Screen Resolution") {
                    if (KeyHandler.leftKeyDown) {
                        // The index wraps: with 4 resolutions, left from 0 gives 3 and right from
                        // 3 gives 0; the new size is only applied later.
                        theSettings.selectedResolution-=1;
                        if (theSettings.selectedResolution<0) {theSettings.selectedResolution=resList.Count-1;}
                        changedResolution = true;
                    }
                    if (KeyHandler.rightKeyDown) {
                        theSettings.selectedResolution+=1;
                        if (theSettings.selectedResolution>resList.Count-1) {theSettings.selectedResolution=0;}
                        changedResolution = true;
                    }
                }

                if (buttonList[selectedButton].name=="Fullscreen") {
                    // Marked as a resolution change so the new fullscreen state is applied
                    // together with the selected size.
                    theSettings.fullscreen=!theSettings.fullscreen;
                    changedResolution = true;
                }

                if (buttonList[selectedButton].name=="Player 1 Input") {
                    // Right counts up and left counts down through 0 to 4, wrapping at each end,
                    // so p1Input always indexes inputString.
                    if (KeyHandler.rightKeyDown) {theSettings.p1Input+=1;if (theSettings.p1Input>4){theSettings.p1Input=0;}}
                    if (KeyHandler.leftKeyDown) {theSettings.p1Input-=1;if (theSettings.p1Input<0){theSettings.p1Input=4;}}
                }
                if (buttonList[selectedButton].name=="Player 2 Input") {
                     if (KeyHandler.rightKeyDown) {theSettings.p2Input+=1;if (theSettings.p2Input>4){theSettings.p2Input=0;}}
                    if (KeyHandler.leftKeyDown) {theSettings.p2Input-=1;if (theSettings.p2Input<0){theSettings.p2Input=4;}}
                }
                if (buttonList[selectedButton].name=="Player 3 Input") {
                      if (KeyHandler.rightKeyDown) {theSettings.p3Input+=1;if (theSettings.p3Input>4){theSettings.p3Input=0;}}
                    if (KeyHandler.leftKeyDown) {theSettings.p3Input-=1;if (theSettings.p3Input<0){theSettings.p3Input=4;}}
                }
                if (buttonList[selectedButton].name=="Player 4 Input") {
                      if (KeyHandler.rightKeyDown) {theSettings.p4Input+=1;if (theSettings.p4Input>4){theSettings.p4Input=0;}}
                    if (KeyHandler.leftKeyDown) {theSettings.p4Input-=1;if (theSettings.p4Input<0){theSettings.p4Input=4;}}
                }

                // Removes the float drift left by the 0.1 steps so the stored values stay on exact
                // tenths.
                theSettings.musicVolume = Mathf.Round(theSettings.musicVolume*10)/10;
                theSettings.soundVolume = Mathf.Round(theSettings.soundVolume*10)/10;

                SaveLoad.SaveSettings(theSettings);
                // Saving comes first so that GameSettings and the music volume are refreshed from
                // the values just written.
                GameSettings.updateSettings();
                MusicHandler.updateMusicVolume();

                GetComponentInParent<MainMenu>().spawnHelperButtons();
                // Rebuilds every button so their value text shows the new settings; selectedButton
                // keeps its index.
                spawnButtons();
            }



            if (Input.GetMouseButtonDown(0)) {
                string byName = CheckWhatWeClickedOn.byName();

                    // Only the arrow children react to a click; the button they belong to is found
                    // by the clicked object's parent name, which spawnButton set to the option
                    // label.
                    if (byName == "L" || byName == "R") {

                        
                            // Same edits as the keyboard branch, with L acting as left and R as
                            // right.
                            if (CheckWhatWeClickedOn.byParent()=="Sound Volume") {
                                if (byName=="L") {
                                    theSettings.soundVolume-=0.1f;
                                    if (theSettings.soundVolume<0) {theSettings.soundVolume=0;}
                                }
                                if (byName=="R") {
                                    theSettings.soundVolume+=0.1f;
                                    if (theSettings.soundVolume>1) {theSettings.soundVolume=1;}
                                }
                            }
                            
                            if (CheckWhatWeClickedOn.byParent()=="Music Volume") {
                                if (byName=="L") {
                                    theSettings.musicVolume-=0.1f;
                                    if (theSettings.musicVolume<0) {theSettings.musicVolume=0;}
                                }
                                if (byName=="R") {
                                    theSettings.musicVolume+=0.1f;
                                    if (theSettings.musicVolume>1) {theSettings.musicVolume=1;}
                                }
                            }
                            
                            if (CheckWhatWeClickedOn.byParent()=="Input GUI") {theSettings.controller=!theSettings.controller;}

                            if (CheckWhatWeClickedOn.byParent()=="Screen Resolution") {
                                if (byName=="L") {
                                    theSettings.selectedResolution-=1;
                                    if (theSettings.selectedResolution<0) {theSettings.selectedResolution=resList.Count-1;}
                                    changedResolution = true;
                                }
                                if (byName=="R") {
                                    theSettings.selectedResolution+=1;
                                    if (theSettings.selectedResolution>resList.Count-1) {theSettings.selectedResolution=0;}
                                    changedResolution = true;
                                }
                            }

                            if (CheckWhatWeClickedOn.byParent()=="Fullscreen") {
                                theSettings.fullscreen=!theSettings.fullscreen;
                                changedResolution = true;
                            }

                            if (CheckWhatWeClickedOn.byParent()=="Player 1 Input") {
                                if (byName=="R") { theSettings.p1Input+=1;if (theSettings.p1Input>4){theSettings.p1Input=0;}}
                                if (byName=="L") {theSettings.p1Input-=1;if (theSettings.p1Input<0){theSettings.p1Input=4;}}
                            }
                            if (CheckWhatWeClickedOn.byParent()=="Player 2 Input") {
                                if (byName=="R") { theSettings.p2Input+=1;if (theSettings.p2Input>4){theSettings.p2Input=0;}}
                                if (byName=="L") {theSettings.p2Input-=1;if (theSettings.p2Input<0){theSettings.p2Input=4;}}
                            }
                            if (CheckWhatWeClickedOn.byParent()=="Player 3 Input") {
                                if (byName=="R") { theSettings.p3Input+=1;if (theSettings.p3Input>4){theSettings.p3Input=0;}}
                                if (byName=="L") {theSettings.p3Input-=1;if (theSettings.p3Input<0){theSettings.p3Input=4;}}
                            }
                            if (CheckWhatWeClickedOn.byParent()=="Player 4 Input") {
                                if (byName=="R") { theSettings.p4Input+=1;if (theSettings.p4Input>4){theSettings.p4Input=0;}}
                                if (byName=="L") {theSettings.p4Input-=1;if (theSettings.p4Input<0){theSettings.p4Input=4;}}
                            }



                            // As in the keyboard branch, the volumes are rounded to tenths before
                            // saving, and every arrow click saves and rebuilds.
                            theSettings.musicVolume = Mathf.Round(theSettings.musicVolume*10)/10;
                            theSettings.soundVolume = Mathf.Round(theSettings.soundVolume*10)/10;

                            SaveLoad.SaveSettings(theSettings);
                            GameSettings.updateSettings();
                            MusicHandler.updateMusicVolume();

                            GetComponentInParent<MainMenu>().spawnHelperButtons();
                            spawnButtons();
                        
                    }
                

            }



        }
    }

    private void buttonSelection() {
        // Plays the blip, then colours the title of the selected button white and every other
        // title grey (150, 150, 150).
        SoundHandler.playSound(GameObject.Find("SoundPlayer"),"Blip",false,false,false);
        for (int i = 0;i<buttonList.Count;i++) {
            if (i==selectedButton) {
                buttonList[i].transform.FindChild("title").GetComponent<TextMesh>().color = new Color32(255,255,255,255);
            } else {
                buttonList[i].transform.FindChild("title").GetComponent<TextMesh>().color = new Color32(150,150,150,255);
            }
        }
    }

    private void loadResolutions() {
        resList = ScreenSize.getAllResolutions();
        // The window's own size: while windowed, currentResolution is the desktop's.
        Resolution tempRes = new Resolution{width = Screen.width, height = Screen.height};
        int i = 0;
        bool found = false;
        // Compares each listed size with the window size; if several match, the last match sets
        // the index.
        foreach (Resolution res in resList) {
            if (res.width==tempRes.width&&res.height==tempRes.height) {

                theSettings.selectedResolution = i;
                found = true;
            }
            i+=1;
        }
        // If the window size is not in the list, the first resolution is selected.
        if (!found) {
            theSettings.selectedResolution = 0;
        }

        // The selection is saved as soon as the menu opens, before the player changes anything.
        SaveLoad.SaveSettings(theSettings);
        GameSettings.updateSettings();
    }

    private void changeResolution() {
        // The size comes from resList at the saved index, while the fullscreen flag is read from
        // GameSettings rather than from theSettings.
        ScreenSize.updateScreenResolution(resList[theSettings.selectedResolution],GameSettings.fullscreen);
    }

    private void resetSettings() {
        // Replaces every setting with the defaults of a new SettingsClass, then saves and rebuilds
        // the buttons the same way a normal change does.
        theSettings = new SettingsClass();
        SaveLoad.SaveSettings(theSettings);
        GameSettings.updateSettings();
        GetComponentInParent<MainMenu>().spawnHelperButtons();
        spawnButtons();
    }

    private void spawnKeyMapper(string type) {
        // Only "Key" opens the camera's KeyMapperHandler; any other type just hides the menu.
        if (type == "Key") 
        {Camera.main.GetComponent<KeyMapperHandler>().spawnGui();}
        // Hiding the menu and clearing optionsOut stops Update from reacting while the mapper is
        // open; exitKeyMapper restores both.
        theGui.SetActive(false);
        optionsOut = false;
    }
    public void exitKeyMapper() {
        theGui.SetActive(true);
        optionsOut = true;
        GetComponentInParent<MainMenu>().spawnHelperButtons();
        // The buttons are rebuilt so they show the settings as they are now.
        spawnButtons();
    }





    private void checkWhatWeClickedOn(string dir) {
        // Casts a ray from the mouse through the main camera; only the first collider hit is
        // checked, by its object name.
        Ray ray = Camera.main.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        
        RaycastHit hit;
        if (Physics.Raycast(ray,out hit)) {
            if (hit.transform!=null) {
                // Set when the click opens a mapper, so no setting is changed or saved for that
                // click.
                bool stop = false;
                if (hit.transform.name=="Change Keyboard Mapping") {
                    spawnKeyMapper("Key");
                     stop = true;
                } else if (hit.transform.name=="Change Controller Mapping") {
                    spawnKeyMapper("Controller");
                    stop = true;
                }




                if (!stop) {
                    if (hit.transform.name=="Sound Volume") {
                    // dir selects the step direction; volumes stay clamped to 0 to 1 and the
                    // resolution index wraps just as in Update.
                    if (dir=="right") {
                        theSettings.soundVolume-=0.1f;
                        if (theSettings.soundVolume<0) {theSettings.soundVolume=0;}
                    }
                    if (dir=="left") {
                        theSettings.soundVolume+=0.1f;
                        if (theSettings.soundVolume>1) {theSettings.soundVolume=1;}
                    }
                } else if (hit.transform.name=="Music Volume") {
                    if (dir=="right") {
                        theSettings.musicVolume-=0.1f;
                        if (theSettings.musicVolume<0) {theSettings.musicVolume=0;}
                    }
                    if (dir=="left") {
                        theSettings.musicVolume+=0.1f;
                        if (theSettings.musicVolume>1) {theSettings.musicVolume=1;}
                    }
                } else if (hit.transform.name=="Input GUI") {
                    theSettings.controller=!theSettings.controller;
                } else if (hit.transform.name=="Screen Resolution") {
                    if (dir=="right") {
                        theSettings.selectedResolution--;
                        if (theSettings.selectedResolution<0) {theSettings.selectedResolution=resList.Count-1;}
                        changedResolution = true;
                    }
                    if (dir=="left") {
                        theSettings.selectedResolution++;
                        if (theSettings.selectedResolution>resList.Count-1) {theSettings.selectedResolution=0;}
                        changedResolution = true;
                    }
                } else if (hit.transform.name=="Fullscreen") {
                    theSettings.fullscreen=!theSettings.fullscreen;
                    changedResolution = true;
                }


                
                // Whenever no mapper was opened, the settings are saved and the buttons rebuilt,
                // whether or not the hit object matched an option.
                SaveLoad.SaveSettings(theSettings);
                GameSettings.updateSettings();
                MusicHandler.updateMusicVolume();

                GetComponentInParent<MainMenu>().spawnHelperButtons();
                spawnButtons();
                }



            }
        }

    }



}
