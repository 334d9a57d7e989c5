using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Builds the shop screen for one part type under the main camera: a row a catalogue item, the
/// player's gold and level, and a one-word answer to each purchase. Escape or cancel goes back to
/// the main menu.
/// </summary>
public class ShopHandler : MonoBehaviour {

    private bool shopOut;
    private GameObject theGui;
    private GameObject statsText;
    private GameObject messageText;
    private List<GameObject> buttonList = new List<GameObject>();
    private int selectedButton;
    private string shopType = string.Empty;


    /// <summary>
    /// Reads Resources/ShopItems.txt, one item a line: id,name,type,model,lvl,cost.
    /// </summary>
    public static List<ShopClass> loadShopItems() {
        List<ShopClass> items = new List<ShopClass>();
        foreach (string line in Resources.Load<TextAsset>("ShopItems").text.Split('\n')) {
            string[] parts = line.Trim().Split(',');
            if (parts.Length < 6) {
                continue;
            }
            items.Add(new ShopClass() { id = parts[0], name = parts[1], type = parts[2], model = parts[3], lvl = int.Parse(parts[4]), cost = int.Parse(parts[5]) });
        }
        return items;
    }

    public void SpawnShop(string type) {
        // Input is enabled a tenth of a second later, so the confirm that opened the shop does not
        // buy the first item.
        Invoke("okStartNow",0.1f);
        // The menu button says "Accessory"; the inventory and the catalogue say "Acc".
        shopType = type;
        if (type == "Accessory") {
            shopType = "Acc";
        }
        selectedButton = 0;

        theGui = Instantiate(Resources.Load<GameObject>("GUI/Options/Gui_Options"));
        theGui.transform.parent = Camera.main.transform;
        theGui.transform.localPosition = new Vector3(0,0,2);
        theGui.transform.localRotation = Quaternion.Euler(0,0,0);

        statsText = spawnText("Stats",12);
        messageText = spawnText("Message",-10);

        spawnButtons();
        spawnHelperButtons();
    }

    private void okStartNow()
    {
        shopOut = true;
    }

    private void spawnHelperButtons() {
        HelperButtonHandler.removeHelperButtons();

        HelperButtonHandler.addHelperButton("Navigate", GameSettings.controller, KeyCode.None, KeyCode.None, "Dpad", new Vector2(-ScreenSize.width + 5f, -ScreenSize.height + 3f));
        HelperButtonHandler.addHelperButton("Buy", GameSettings.controller, KeyHandler.myInput.confirmJoy, KeyHandler.myInput.confirmKey, string.Empty, new Vector2(-ScreenSize.width + 30f, -ScreenSize.height + 3f));
        HelperButtonHandler.addHelperButton("Back", GameSettings.controller, KeyHandler.myInput.cancelJoy, KeyHandler.myInput.cancelKey, string.Empty, new Vector2(-ScreenSize.width + 45f, -ScreenSize.height + 3f));
    }

    private GameObject spawnText(string name, float y) {
        GameObject textObject = Instantiate(Resources.Load<GameObject>("GUI/Gui_TextObject"));
        textObject.transform.parent = theGui.transform;
        textObject.transform.localPosition = new Vector3(-6.5f,y,-0.1f);
        textObject.transform.localRotation = Quaternion.Euler(0,0,0);
        textObject.name = name;
        TextHandler.addText(textObject,string.Empty,1);
        return textObject;
    }

    private void removeButtons() {
        foreach (GameObject go in buttonList) {
            Destroy(go);
        }
        buttonList = new List<GameObject>();
    }

    /// <summary>
    /// Rebuilds the rows and the gold and level line from the save, so a purchase shows at once.
    /// The selection is kept.
    /// </summary>
    private void spawnButtons() {
        removeButtons();

        PlayerStatsClass stats = SaveLoad.LoadPlayerStats();
        TextHandler.addText(statsText,"Gold "+stats.gold+"  Level "+stats.lvl,1);

        int pos = 0;
        foreach (ShopClass item in loadShopItems()) {
            if (item.type == shopType) {
                spawnButton(item,pos);
                pos++;
            }
        }

        buttonSelection();
    }

    private void spawnButton(ShopClass item, int pos) {
        GameObject newButton = Instantiate(Resources.Load<GameObject>("GUI/Options/Gui_OptionsButton"));
        newButton.transform.parent = theGui.transform;
        newButton.transform.localPosition = new Vector3(0,10-1.75f*pos,-0.1f);
        newButton.transform.localRotation = Quaternion.Euler(0,0,0);
        newButton.name = item.id;

        ShopButton shopButton = newButton.AddComponent<ShopButton>();
        shopButton.info = item;
        shopButton.acquired = PlayerStats.checkInventory(item.id);

        string tempString = item.cost+" Gold  Lvl "+item.lvl;
        if (shopButton.acquired) {
            tempString += "  Owned";
        }

        TextHandler.addText(newButton.transform.FindChild("title").gameObject,item.name,1);
        TextHandler.addText(newButton.transform.FindChild("text").gameObject,tempString,1);
        // Rows only show an item; there is no value to step, so no left or right arrows.
        newButton.transform.FindChild("L").gameObject.SetActive(false);
        newButton.transform.FindChild("R").gameObject.SetActive(false);
        buttonList.Add(newButton);
    }

    private void removeGui() {
        shopOut = false;
        selectedButton = 0;
        buttonList = new List<GameObject>();
        Destroy(theGui);
    }

    /// <summary>
    /// Buys the selected item when it is not owned and the saved gold and level are enough;
    /// otherwise says why in a word.
    /// </summary>
    private void buySelected() {
        ShopButton shopButton = buttonList[selectedButton].GetComponent<ShopButton>();
        ShopClass item = shopButton.info;
        PlayerStatsClass stats = SaveLoad.LoadPlayerStats();

        if (shopButton.acquired) {
            TextHandler.addText(messageText,"Owned",1);
        } else if (stats.gold < item.cost) {
            TextHandler.addText(messageText,"Poor",1);
        } else if (stats.lvl < item.lvl) {
            TextHandler.addText(messageText,"Locked",1);
        } else {
            PlayerStats.addStats(1,"gold",stats.gold-item.cost);
            PlayerStats.addToInventory(item);
            // The garage builds its part lists from these, so it offers the new part.
            TankSetup.UpdateInventory();
            TextHandler.addText(messageText,"Bought",1);
            spawnButtons();
        }
    }

    void Update() {
        if (shopOut) {

            if (KeyHandler.upKeyDown) {
                selectedButton -= 1;
                if (selectedButton < 0) {
                    selectedButton = buttonList.Count-1;
                }
                TextHandler.addText(messageText,string.Empty,1);
                buttonSelection();
            }
            if (KeyHandler.downKeyDown) {
                selectedButton += 1;
                if (selectedButton > buttonList.Count-1) {
                    selectedButton = 0;
                }
                TextHandler.addText(messageText,string.Empty,1);
                buttonSelection();
            }

            if (KeyHandler.cancelKey||KeyHandler.escapeKey) {
                removeGui();
                GetComponent<MainMenu>().selectedButton = 0;
                GetComponent<MainMenu>().spawnMainMenu("Main");
            } else if (KeyHandler.confirmKey) {
                buySelected();
            }
        }
    }

    /// <summary>
    /// Plays a blip, shows the selected title white and the others grey.
    /// </summary>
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
