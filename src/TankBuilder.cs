using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// The garage: builds one of the four saved tanks under the main camera. Each left/right step
/// changes a part or the colour to the next the player owns, rebuilds the model and saves the tank
/// at once, as the options screen saves at each step.
/// </summary>
public class TankBuilder : MonoBehaviour {

    private bool builderOut;
    private GameObject theGui;
    private GameObject menuHolder;
    private GameObject tankModel;
    private List<GameObject> buttonList = new List<GameObject>();
    private int selectedButton;
    private int selectedTank;
    TankClass theTank;


    /// <summary>
    /// Called by MainMenu's "Edit Tank 1".."Edit Tank 4" with the slot 0..3.
    /// </summary>
    public void ForcedStart (int tank) {
        // Input is enabled a tenth of a second later, so the key press that opened the garage is
        // not read again by Update in the same frame.
        Invoke("okStartNow",0.1f);
        selectedTank = tank;
        selectedButton = 0;
        theTank = SaveLoad.LoadTank(selectedTank);

        menuHolder = new GameObject();
        menuHolder.name = "GarageHolder";

        theGui = Instantiate(Resources.Load<GameObject>("GUI/Options/Gui_Options"));
        theGui.transform.parent = Camera.main.transform;
        theGui.transform.localPosition = new Vector3(0,0,2);
        theGui.transform.localRotation = Quaternion.Euler(0,0,0);

        createTankModel();
        spawnButtons();
        spawnHelperButtons();
    }

    private void okStartNow()
    {
        builderOut = true;
    }

    private void spawnHelperButtons(){
        HelperButtonHandler.removeHelperButtons();

        HelperButtonHandler.addHelperButton("Navigate / Change Part", GameSettings.controller, KeyCode.None, KeyCode.None, "Dpad", new Vector2(-ScreenSize.width+5, -ScreenSize.height+3));
        HelperButtonHandler.addHelperButton("Back", GameSettings.controller, KeyHandler.myInput.cancelJoy, KeyHandler.myInput.cancelKey, string.Empty, new Vector2(-ScreenSize.width+45, -ScreenSize.height+3));
    }

    private void spawnButtons () {
        foreach (GameObject go in buttonList) {
            Destroy(go);
        }
        buttonList = new List<GameObject>();

        // The number sets the vertical slot, 10 - 1.75 * pos, as on the options screen; slot 5 is
        // left empty to put a gap before Random. The order is the order up and down step through.
        spawnButton("Hull",0);
        spawnButton("Eyes",1);
        spawnButton("Grill",2);
        spawnButton("Accessory",3);
        spawnButton("Colour",4);
        spawnButton("Random",6);

        buttonSelection();
    }

    private void spawnButton(string type, int pos) {
        GameObject newButton = Instantiate(Resources.Load<GameObject>("GUI/Options/Gui_OptionsButton"));
        newButton.transform.parent = theGui.transform;
        newButton.transform.localPosition = new Vector3(0,10-1.75f*pos,-0.1f);
        newButton.transform.localRotation = Quaternion.Euler(0,0,0);

        newButton.name = type;
        newButton.tag = "Button";
        TextHandler.addText(newButton.transform.FindChild("title").gameObject,type,1);

        string tempString = string.Empty;
        if (type == "Hull") {tempString = theTank.hull;}
        if (type == "Eyes") {tempString = theTank.eyes;}
        if (type == "Grill") {tempString = theTank.grill;}
        if (type == "Accessory") {tempString = theTank.acc;}
        if (type == "Colour") {tempString = string.Empty+theTank.colHull;}

        if (type == "Random") {
            // Random has no value to step, so it has no arrows.
            newButton.transform.FindChild("L").gameObject.SetActive(false);
            newButton.transform.FindChild("R").gameObject.SetActive(false);
        }

        TextHandler.addText(newButton.transform.FindChild("text").gameObject,tempString,1);
        buttonList.Add(newButton);
    }

    /// <summary>
    /// The previous model is destroyed first, so only one tank is on screen.
    /// </summary>
    private void createTankModel() {
        if (tankModel != null) {
            Destroy(tankModel);
        }

        float modelScale = 3f;

        // setupTank picks the wheels from the hull letter, so they follow a hull change.
        tankModel = TankSetup.setupTank(theTank, false);
        tankModel.transform.parent = menuHolder.transform;
        tankModel.transform.localRotation = Quaternion.Euler(-10f,0f,0f);
        tankModel.transform.localScale = new Vector3(modelScale,modelScale,modelScale);
        tankModel.transform.localPosition = new Vector3(-ScreenSize.width+24f,ScreenSize.height-40f,35f);
        tankModel.AddComponent(typeof(AnimNoise));
        tankModel.GetComponent<AnimNoise>().type = "Rotate Left Right";
    }

    /// <summary>
    /// Steps the row's value by dir (-1 or 1) through the owned parts or the colours, wrapping;
    /// Random puts a random tank of owned parts on the slot. The tank is rebuilt and saved.
    /// </summary>
    private void changeValue(string row, int dir) {
        if (row == "Hull") {theTank.hull = stepPart(TankSetup.hullList,theTank.hull,dir);}
        if (row == "Eyes") {theTank.eyes = stepPart(TankSetup.eyeList,theTank.eyes,dir);}
        if (row == "Grill") {theTank.grill = stepPart(TankSetup.grillList,theTank.grill,dir);}
        if (row == "Accessory") {theTank.acc = stepPart(TankSetup.accList,theTank.acc,dir);}
        if (row == "Colour") {
            theTank.colHull += dir;
            if (theTank.colHull < 0) {theTank.colHull = ColorHandler.colAmmount-1;}
            if (theTank.colHull > ColorHandler.colAmmount-1) {theTank.colHull = 0;}
        }
        if (row == "Random") {
            // The slot keeps its id; everything else comes from the owned parts.
            int id = theTank.id;
            theTank = TankSetup.getRandomTank();
            theTank.id = id;
        }

        SaveLoad.SaveTank(theTank,selectedTank);
        createTankModel();
        spawnButtons();
    }

    /// <summary>
    /// The next or previous entry of the list, from the current part's index (0 when the current
    /// part is not owned). An empty list leaves the part as it is.
    /// </summary>
    private string stepPart(List<string> list, string current, int dir) {
        if (list == null || list.Count == 0) {
            return current;
        }
        int i = list.IndexOf(current);
        if (i < 0) {i = 0;}
        i += dir;
        if (i < 0) {i = list.Count-1;}
        if (i > list.Count-1) {i = 0;}
        return list[i];
    }

    private void removeGui() {
        builderOut = false;
        Destroy(theGui);
        Destroy(menuHolder);
    }

    void Update() {
        if (builderOut) {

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

            if (KeyHandler.leftKeyDown) {
                changeValue(buttonList[selectedButton].name,-1);
            }
            if (KeyHandler.rightKeyDown) {
                changeValue(buttonList[selectedButton].name,1);
            }
            if (KeyHandler.confirmKey&&buttonList[selectedButton].name=="Random") {
                changeValue("Random",0);
            }

            // "L" and "R" are the arrow child objects; byParent gives the row they belong to.
            if (Input.GetMouseButtonDown(0)) {
                string byName = CheckWhatWeClickedOn.byName();
                if (byName == "L" || byName == "R") {changeValue(CheckWhatWeClickedOn.byParent(),byName=="L" ? -1 : 1);}
            }

            // The main menu comes back showing the tank just edited.
            if (KeyHandler.cancelKey||KeyHandler.escapeKey) {
                removeGui();
                GameScore.p1SelectedTank = selectedTank;
                GetComponent<MainMenu>().selectedButton = 0;
                GetComponent<MainMenu>().spawnMainMenu("Main");
            }
        }
    }

    private void buttonSelection() {
        SoundHandler.playSound(GameObject.Find("SoundPlayer"),"Blip",false,false,false);
        for (int i = 0;i<buttonList.Count;i++) {
            if (i==selectedButton) {
                buttonList[i].transform.FindChild("title").GetComponent<TextMesh>().color = new Color32(255,255,255,255);
            } else {
                buttonList[i].transform.FindChild("title").GetComponent<TextMesh>().color = new Color32(150,150,150,255);
            }
        }
    }

}
