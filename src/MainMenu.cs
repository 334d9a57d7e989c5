/*
 * Runs the title-screen menu. On start it leaves any Photon room and connection, prepares save
 * data, adds a starter inventory when none is saved, and then shows either the menu or the
 * name-entry canvas. Every menu object is parented to one holder GameObject, so a single Destroy
 * clears the logo, the buttons and the tank preview together. Update reads menu input only while
 * okStart is true; clicks are routed by the clicked object's name and confirm by the highlighted
 * button's name, and both lead to the same submenus or hand the screen to another handler. Name
 * entry and the tutorial are checked outside that gate and return by rebuilding the main menu.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Index into buttonList of the highlighted button; wrapped by up/down in Update and reset to 0
    /// before every new button set is built.
    /// </summary>
    public int selectedButton = 0;
    /// <summary>
    /// Index into tankList of the previewed tank; copied to GameScore.p1SelectedTank whenever
    /// left/right changes it.
    /// </summary>
    private int selectedTank = 0;
    /// <summary>
    /// Parent of every object the menu spawns; recreated by each spawnMainMenu call and destroyed
    /// whenever another screen takes over.
    /// </summary>
    private GameObject menuHolder;
    /// <summary>
    /// Gate for all menu input in Update; cleared whenever the menu hands off or is torn down, and
    /// set again only by the delayed okStartNow.
    /// </summary>
    private bool okStart = false;
    private TankClass p1Tank;
    private GameObject p1Model;
    private GameObject p1Id;
    /// <summary>
    /// Order matches the label list, so an index is also the vertical slot; each entry's name is
    /// the key the confirm branches compare against.
    /// </summary>
    private List<GameObject> buttonList = new List<GameObject>();
    private List<TankClass> tankList = new List<TankClass>();
    /// <summary>
    /// True only while the top-level button set is shown; Cancel rebuilds the main set only when
    /// this is false.
    /// </summary>
    private bool inMain = true;
    private InputField inputField;
    /// <summary>
    /// While true, Update waits for the start key with a non-empty name in the input field.
    /// </summary>
    private bool nameInput = false;
    private GameObject guiTutorial;
    private bool inTutorial = false;

    void Start()
    {
        //Check if we are in a room
        if (PhotonNetwork.inRoom)
        {
            // Any room and connection kept from an earlier scene are dropped, so the menu starts
            // offline.
            PhotonNetwork.LeaveRoom();
        }

        //Check if we are connected
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }

        SaveLoad.FirstTimeStart();

        GameSettings.updateSettings();
        PlayerInput.updateKeys();

        //Check if we have some starting items
        if (SaveLoad.LoadInventory() == null || SaveLoad.LoadInventory().Count == 0)
        {
            //Add the starting items
            PlayerStats.addToInventory(new ShopClass() { id = "h0", type = "Hull", model = "A" });
            PlayerStats.addToInventory(new ShopClass() { id = "e0", type = "Eyes", model = "A" });
            PlayerStats.addToInventory(new ShopClass() { id = "g0", type = "Grill", model = "A" });
            PlayerStats.addToInventory(new ShopClass() { id = "a0", type = "Acc", model = "A" });
        }

        // Called after any starter items are added, so the inventory it reads on a first launch
        // already contains one item for each of the four part types.
        TankSetup.UpdateInventory();

        // The scene needs an active object named MusicPlayer that carries an AudioFadeIn
        // component; the component is enabled before the theme is requested.
        GameObject.Find("MusicPlayer").GetComponent<AudioFadeIn>().enabled = true;
        MusicHandler.playMusic("MainTheme", true);

        //Check if a name has already been chosen
        if (SaveLoad.LoadPlayerStats().name != string.Empty && SaveLoad.LoadPlayerStats().name != null)
        {
            // A saved name that is neither null nor empty skips name entry; otherwise the canvas
            // is shown first, and Update builds this menu once a name is submitted.
            spawnMainMenu("Main");
        }
        else
        {
            spawnNameInput();
        }
    }

    /// <summary>
    /// Builds a fresh menu: reloads the saved tanks, shows the selected one, adds the logo and the
    /// button set named by what ("Main", "Tank", "Shop" or "Game"), then turns input on after 0.1
    /// s. Only "Main" leaves inMain true, so Cancel from any other set returns to the main list.
    /// </summary>
    public void spawnMainMenu(string what)
    {
        if (what == "Main")
        {
            inMain = true;
        }
        else
        {
            inMain = false;
        }
        // Every object spawned below is parented here, which is what lets one Destroy(menuHolder)
        // in Update clear the whole menu.
        menuHolder = new GameObject();
        menuHolder.name = "MenuHolder";

        // Reloaded on every spawn, so the preview shows the list as it is saved at that moment.
        tankList = SaveLoad.LoadTankList();

        setupPlayerTanks();

        spawnLogo();

        //Setup buttons
        setupButtons(what);

        // Menu input stays off until okStartNow runs 0.1 s later, so nothing is read while the
        // menu is still being built.
        Invoke("okStartNow", 0.1f);

        spawnHelperButtons();
    }

    /// <summary>
    /// Replaces the bottom-row input prompts with four entries placed at growing x offsets from the
    /// left edge. The Change Name prompt uses JoystickButton6 and N, the same keys Update checks
    /// directly.
    /// </summary>
    public void spawnHelperButtons()
    {
        // Called first so each spawn starts from an empty prompt row.
        HelperButtonHandler.removeHelperButtons();

        HelperButtonHandler.addHelperButton("Navigate / Change Tank", GameSettings.controller, KeyCode.None, KeyCode.None, "Dpad", new Vector2(-ScreenSize.width + 5f, -ScreenSize.height + 3f));
        HelperButtonHandler.addHelperButton("Confrim", GameSettings.controller, KeyHandler.myInput.confirmJoy, KeyHandler.myInput.confirmKey, string.Empty, new Vector2(-ScreenSize.width + 45f, -ScreenSize.height + 3f));
        HelperButtonHandler.addHelperButton("Back", GameSettings.controller, KeyHandler.myInput.cancelJoy, KeyHandler.myInput.cancelKey, string.Empty, new Vector2(-ScreenSize.width + 65f, -ScreenSize.height + 3f));
        HelperButtonHandler.addHelperButton("Change Name", GameSettings.controller, KeyCode.JoystickButton6, KeyCode.N, string.Empty, new Vector2(-ScreenSize.width + 80f, -ScreenSize.height + 3f));
    }

    /// <summary>
    /// Reached only through Invoke by its string name, so renaming this method would quietly stop
    /// the menu from ever accepting input.
    /// </summary>
    private void okStartNow()
    {
        okStart = true;
    }

    /// <summary>
    /// Spawns the title, the avatar and the version label under the holder. Positions are offsets
    /// from the ±ScreenSize edges, which puts the avatar near the bottom-right and the version text
    /// near the top-left.
    /// </summary>
    private void spawnLogo()
    {
        //Logo
        GameObject logo = Instantiate(Resources.Load("Prefabs/Other/Gui_Logo")) as GameObject;
        logo.transform.parent = menuHolder.transform;
        logo.transform.localPosition = new Vector3(0f, 35f, 50f);
        logo.name = "Title";

        GameObject avatar = Instantiate(Resources.Load("GUI/Gui_Avatar")) as GameObject;
        avatar.transform.parent = menuHolder.transform;
        avatar.transform.localPosition = new Vector3(ScreenSize.width - 18f, -ScreenSize.height + 3.5f, 20f);
        avatar.name = "Avatar";

        //Version
        GameObject versionText = Instantiate(Resources.Load("GUI/Gui_TextObject")) as GameObject;
        versionText.transform.parent = menuHolder.transform;
        versionText.transform.localPosition = new Vector3(-ScreenSize.width + 4f, ScreenSize.height - 3.5f, 20f);
        versionText.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        versionText.name = "Version";
        //Set version text
        TextHandler.addText(versionText, "v1.00", 1);
    }

    /// <summary>
    /// Destroys the current buttons and builds the set named by purpose, stacked downward, then
    /// highlights selectedButton. Callers reset selectedButton to 0 before calling, so the first
    /// button starts highlighted.
    /// </summary>
    private void setupButtons(string purpose)
    {
        if (buttonList != null)
        {
            //Check and remove old buttons
            foreach (GameObject button in buttonList)
            {
                // The old buttons are also children of menuHolder; they are destroyed here because
                // the holder itself stays when only the button set changes.
                Destroy(button);
            }
            //Reset list
            buttonList = new List<GameObject>();
        }

        // An unrecognised purpose leaves this list empty, so no buttons are spawned.
        List<string> optionsNameList = new List<string>();

        //Check what buttons should be spawned
        if (purpose == "Main")
        {
            // These labels double as object names that both dispatch chains in Update compare
            // against, so renaming a label needs the matching string changed there too.
            optionsNameList = new List<string>()
            {
            "New Game",
            "Garage",
            "Shop",
            "Options",
            "How To Play",
            "Exit"
            };
        }
        else if (purpose == "Tank")
        {
            optionsNameList = new List<string>()
            {
            "Edit Tank 1",
            "Edit Tank 2",
            "Edit Tank 3",
            "Edit Tank 4",
            "Back",
            };
        }
        else if (purpose == "Shop")
        {
            optionsNameList = new List<string>()
            {
            "Hull",
            "Eyes",
            "Grill",
            "Accessory",
            "Back"
            };
        }
        else if (purpose == "Game")
        {
            optionsNameList = new List<string>()
            {
            "Local",
            "Online",
            "Back",
            };
        }

        // Each button sits 8 units below the previous one, starting at y = -15: New Game at -15,
        // Garage at -23, and Exit, the sixth, at -55.
        float buttonDistance = 8f;

        for (int i = 0; i < optionsNameList.Count; i++)
        {
            GameObject menuButton = Instantiate(Resources.Load("GUI/Gui_MenuButton")) as GameObject;
            menuButton.transform.parent = menuHolder.transform;
            menuButton.transform.localPosition = new Vector3(0f, -buttonDistance * i - 15f, 10f);
            menuButton.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            // The label becomes the object name, which CheckWhatWeClickedOn.byName and the confirm
            // branches read back.
            menuButton.name = optionsNameList[i];
            //Set button Text
            TextHandler.addText(menuButton.transform.FindChild("text").gameObject, optionsNameList[i], 1);


            //All buttons to a list
            buttonList.Add(menuButton);
        }

        // Applies the highlight and plays the selection blip for the new set.
        buttonSelection();
    }

    /// <summary>
    /// Loads the tank at GameScore.p1SelectedTank and rebuilds its preview; that index must lie
    /// inside tankList.
    /// </summary>
    private void setupPlayerTanks()
    {
        //Fetch player 1 tank
        selectedTank = GameScore.p1SelectedTank;
        p1Tank = tankList[GameScore.p1SelectedTank];
        createTankModel();
    }

    /// <summary>
    /// Removes the previous preview model and its id label, then builds new ones, so repeated
    /// left/right presses never stack models.
    /// </summary>
    private void createTankModel()
    {
        if (p1Model != null)
        {
            Destroy(p1Model);
        }

        if (p1Id != null)
        {
            Destroy(p1Id);
        }

        float modelScale = 3f;

        //Create tank
        p1Model = TankSetup.setupTank(p1Tank, false);
        p1Model.transform.parent = menuHolder.transform;
        p1Model.transform.localRotation = Quaternion.Euler(-10f, 0f, 0f);
        p1Model.transform.localScale = new Vector3(modelScale, modelScale, modelScale);
        p1Model.transform.localPosition = new Vector3(-ScreenSize.width + 24f, ScreenSize.height - 40f, 35f);
        p1Model.AddComponent(typeof(AnimNoise));
        p1Model.GetComponent<AnimNoise>().type = "Rotate Left Right";

        //Crete tank id
        p1Id = Instantiate(Resources.Load("GUI/Gui_TextObject")) as GameObject;
        p1Id.transform.parent = menuHolder.transform;
        p1Id.transform.localPosition = new Vector3(-ScreenSize.width + 20f, ScreenSize.height - 47f, 35f);
        p1Id.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        p1Id.name = "TankId";
        // The label is one-based, so selectedTank 0 shows "1/4" and 3 shows "4/4"; the denominator
        // is always 4, whatever tankList.Count is.
        TextHandler.addText(p1Id, (selectedTank + 1) + "/4", 1);
    }

    /// <summary>
    /// Only the first block is gated by okStart; the name-entry and tutorial checks below run on
    /// every frame.
    /// </summary>
    void Update()
    {
        if (okStart)
        {
            // Tab is held as a modifier: with 1 it toggles dev mode, with R it resets the save,
            // and G and L act only while dev mode is on.
            if (Input.GetKey(KeyCode.Tab))
            {
                if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    GameDevMode.gamedevModeActive = !GameDevMode.gamedevModeActive;
                }
                // Writes default settings and stats, an empty inventory, id 0 and four default
                // tanks, then tears down the menu and opens name entry directly. Starter items are
                // added back only the next time Start runs.
                if (Input.GetKeyDown(KeyCode.R))
                {
                    //Load clean game
                    SaveLoad.SaveSettings(new SettingsClass());
                    SaveLoad.SavePlayerStats(new PlayerStatsClass());
                    SaveLoad.SaveInventory(new List<ShopClass>());
                    SaveLoad.SaveId(0);
                    // Four default tanks, matching the four Edit Tank buttons and the "/4" label.
                    List<TankClass> newTanklista = new List<TankClass>();
                    newTanklista.Add(new TankClass());
                    newTanklista.Add(new TankClass());
                    newTanklista.Add(new TankClass());
                    newTanklista.Add(new TankClass());
                    SaveLoad.SaveTankList(newTanklista);

                    okStart = false;
                    Destroy(menuHolder);
                    spawnNameInput();
                }
                if (GameDevMode.gamedevModeActive)
                {
                    if (Input.GetKeyDown(KeyCode.G))
                    {
                        PlayerStats.addStats(1, "gold", 10000);
                    }
                    if (Input.GetKeyDown(KeyCode.L))
                    {
                        // Sets the saved level to 50 and pushes a kills value of 500 to the Steam
                        // stat.
                        PlayerStatsClass pTmp = SaveLoad.LoadPlayerStats();
                        pTmp.lvl = 50;
                        SaveLoad.SavePlayerStats(pTmp);
                        SteamScript.updateStat("kills", 500);
                    }
                }
            }


            // Mouse clicks are routed by the name of the clicked object; byName is called again
            // for each else-if branch it reaches.
            if (Input.GetMouseButtonDown(0))
            {
                if (CheckWhatWeClickedOn.byName() == "New Game")
                {
                    inMain = false;
                    selectedButton = 0;
                    // Switching to a submenu only swaps the buttons; the holder, logo and tank
                    // preview stay.
                    setupButtons("Game");
                }
                else if (CheckWhatWeClickedOn.byName() == "Garage")
                {
                    inMain = false;
                    selectedButton = 0;
                    setupButtons("Tank");
                }
                else if (CheckWhatWeClickedOn.byName() == "Shop")
                {
                    inMain = false;
                    selectedButton = 0;
                    setupButtons("Shop");
                }
                else if (CheckWhatWeClickedOn.byName() == "Options")
                {
                    // Options and How To Play turn okStart off, and their spawn methods destroy
                    // the holder themselves.
                    inMain = false;
                    //Start GUI
                    okStart = false;
                    selectedButton = 0;
                    spawnOptions();
                }
                else if (CheckWhatWeClickedOn.byName() == "How To Play")
                {
                    inMain = false;
                    okStart = false;
                    selectedButton = 0;
                    spawnTutorial();
                }
                else if (CheckWhatWeClickedOn.byName() == "Exit")
                {
                    Application.Quit();
                }
                else if (CheckWhatWeClickedOn.byName() == "Local")
                {
                    // Buttons that hand off to another handler turn okStart off and destroy the
                    // holder; after that the menu reads no input until spawnMainMenu runs again.
                    Camera.main.GetComponent<LobbyHandler>().SpawnLobby("Local");
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (CheckWhatWeClickedOn.byName() == "Online")
                {
                    // Online leaves this scene entirely, so okStart and the holder are left as
                    // they are.
                    SceneManager.LoadScene("MpLobby");
                }
                else if (CheckWhatWeClickedOn.byName() == "Edit Tank 1")
                {
                    // Tank indices 0 to 3 correspond to the four slots in the saved tank list.
                    Camera.main.GetComponent<TankBuilder>().ForcedStart(0);
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (CheckWhatWeClickedOn.byName() == "Edit Tank 2")
                {
                    Camera.main.GetComponent<TankBuilder>().ForcedStart(1);
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (CheckWhatWeClickedOn.byName() == "Edit Tank 3")
                {
                    Camera.main.GetComponent<TankBuilder>().ForcedStart(2);
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (CheckWhatWeClickedOn.byName() == "Edit Tank 4")
                {
                    Camera.main.GetComponent<TankBuilder>().ForcedStart(3);
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (CheckWhatWeClickedOn.byName() == "Back")
                {
                    // Back rebuilds the main set in place, just as Cancel does below.
                    inMain = true;
                    selectedButton = 0;
                    setupButtons("Main");
                }
                else if (CheckWhatWeClickedOn.byName() == "Hull")
                {
                    Camera.main.GetComponent<ShopHandler>().SpawnShop("Hull");
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (CheckWhatWeClickedOn.byName() == "Eyes")
                {
                    Camera.main.GetComponent<ShopHandler>().SpawnShop("Eyes");
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (CheckWhatWeClickedOn.byName() == "Grill")
                {
                    Camera.main.GetComponent<ShopHandler>().SpawnShop("Grill");
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (CheckWhatWeClickedOn.byName() == "Accessory")
                {
                    Camera.main.GetComponent<ShopHandler>().SpawnShop("Accessory");
                    okStart = false;
                    Destroy(menuHolder);
                }
            }

            // Up and down wrap around: with the six main buttons, up from 0 goes to 5 and down
            // from 5 goes back to 0.
            if (KeyHandler.upKeyDown)
            {
                selectedButton--;
                if (selectedButton < 0)
                {
                    selectedButton = buttonList.Count - 1;
                }

                buttonSelection();
            }

            if (KeyHandler.downKeyDown)
            {
                selectedButton++;
                if (selectedButton > buttonList.Count - 1)
                {
                    selectedButton = 0;
                }

                buttonSelection();
            }

            // Left and right cycle through the tanks with wrap-around (with four tanks, left from
            // 0 goes to 3). The selection is always stored in GameScore, but the preview is
            // rebuilt only when there is more than one tank, since otherwise it would not change.
            if (KeyHandler.leftKeyDown)
            {
                selectedTank--;
                if (selectedTank < 0)
                {
                    selectedTank = tankList.Count - 1;
                }
                GameScore.p1SelectedTank = selectedTank;

                if (tankList.Count > 1)
                {
                    setupPlayerTanks();
                }
            }
            if (KeyHandler.rightKeyDown)
            {
                selectedTank++;
                if (selectedTank > tankList.Count - 1)
                {
                    selectedTank = 0;
                }
                GameScore.p1SelectedTank = selectedTank;

                if (tankList.Count > 1)
                {
                    setupPlayerTanks();
                }
            }

            // Confirm repeats the mouse branches above but keys on the highlighted button's name;
            // the two chains have to be changed together.
            if (KeyHandler.confirmKey)
            {
                if (buttonList[selectedButton].name == "New Game")
                {
                    inMain = false;
                    selectedButton = 0;
                    setupButtons("Game");
                }
                else if (buttonList[selectedButton].name == "Garage")
                {
                    inMain = false;
                    selectedButton = 0;
                    setupButtons("Tank");
                }
                else if (buttonList[selectedButton].name == "Shop")
                {
                    inMain = false;
                    selectedButton = 0;
                    setupButtons("Shop");
                }
                else if (buttonList[selectedButton].name == "Options")
                {
                    inMain = false;
                    //Start GUI
                    okStart = false;
                    selectedButton = 0;
                    spawnOptions();
                }
                else if (buttonList[selectedButton].name == "How To Play")
                {
                    inMain = false;
                    okStart = false;
                    selectedButton = 0;
                    spawnTutorial();
                }
                else if (buttonList[selectedButton].name == "Exit")
                {
                    Application.Quit();
                }
                else if (buttonList[selectedButton].name == "Local")
                {
                    // The selected button's name here is "Local", the same argument the mouse
                    // branch passes.
                    Camera.main.GetComponent<LobbyHandler>().SpawnLobby(buttonList[selectedButton].name);
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (buttonList[selectedButton].name == "Online")
                {
                    SceneManager.LoadScene("MpLobby");
                }
                else if (buttonList[selectedButton].name == "Edit Tank 1")
                {
                    Camera.main.GetComponent<TankBuilder>().ForcedStart(0);
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (buttonList[selectedButton].name == "Edit Tank 2")
                {
                    Camera.main.GetComponent<TankBuilder>().ForcedStart(1);
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (buttonList[selectedButton].name == "Edit Tank 3")
                {
                    Camera.main.GetComponent<TankBuilder>().ForcedStart(2);
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (buttonList[selectedButton].name == "Edit Tank 4")
                {
                    Camera.main.GetComponent<TankBuilder>().ForcedStart(3);
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (buttonList[selectedButton].name == "Back")
                {
                    inMain = true;
                    selectedButton = 0;
                    setupButtons("Main");
                }
                else if (buttonList[selectedButton].name == "Hull")
                {
                    Camera.main.GetComponent<ShopHandler>().SpawnShop("Hull");
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (buttonList[selectedButton].name == "Eyes")
                {
                    Camera.main.GetComponent<ShopHandler>().SpawnShop("Eyes");
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (buttonList[selectedButton].name == "Grill")
                {
                    Camera.main.GetComponent<ShopHandler>().SpawnShop("Grill");
                    okStart = false;
                    Destroy(menuHolder);
                }
                else if (buttonList[selectedButton].name == "Accessory")
                {
                    Camera.main.GetComponent<ShopHandler>().SpawnShop("Accessory");
                    okStart = false;
                    Destroy(menuHolder);
                }
            }

            // Cancel does nothing on the main set; from any submenu it returns to the main
            // buttons.
            if (KeyHandler.cancelKey)
            {
                if (!inMain)
                {
                    inMain = true;
                    selectedButton = 0;
                    setupButtons("Main");
                }
            }

            //Key stuff
            if (Input.GetKeyDown("n") || Input.GetKeyDown(KeyCode.Joystick1Button6))
            {
                // Same steps as changeName: input off, menu destroyed, name canvas shown.
                okStart = false;
                Destroy(menuHolder);
                spawnNameInput();
            }

        }//end of if okstart

        // Empty text is ignored, so the start key does nothing until at least one character has
        // been typed.
        if (nameInput)
        {
            if (KeyHandler.startKey && inputField.text.Length > 0)
            {
                PlayerStatsClass pTmp = SaveLoad.LoadPlayerStats();
                pTmp.name = inputField.text;
                SaveLoad.SavePlayerStats(pTmp);
                nameInput = false;
                // Hides the first Canvas found, which is the same lookup spawnNameInput used to
                // show it.
                GameObject.FindObjectOfType<Canvas>().enabled = false;

                spawnMainMenu("Main");
            }
        }

        //Tutorial
        if (inTutorial)
        {
            // Escape or Cancel closes the tutorial and builds a fresh main menu, since
            // spawnTutorial destroyed the old holder.
            if (KeyHandler.escapeKey || KeyHandler.cancelKey)
            {
                Destroy(guiTutorial);
                inTutorial = false;

                spawnMainMenu("Main");
            }
        }
    }

    /// <summary>
    /// Plays the blip once, then shows the button at selectedButton in white and animated and every
    /// other button in grey and frozen. Each button needs an AnimNoise component and a "text" child
    /// with a TextMesh.
    /// </summary>
    private void buttonSelection()
    {
        //Sound
        SoundHandler.playSound(GameObject.Find("SoundPlayer"), "Blip", false, false, false);

        //Selected Button
        for (int i = 0; i < buttonList.Count; i++)
        {
            if (i == selectedButton)
            {
                buttonList[i].transform.FindChild("text").gameObject.GetComponent<TextMesh>().color = new Color32(255, 255, 255, 255);
                buttonList[i].GetComponent<AnimNoise>().freezeMe(false);
            }
            else
            {
                buttonList[i].transform.FindChild("text").gameObject.GetComponent<TextMesh>().color = new Color32(150, 150, 150, 255);
                buttonList[i].GetComponent<AnimNoise>().freezeMe(true, true);
            }
        }
    }

    /// <summary>
    /// Public entry that runs the same steps as the N key in Update.
    /// </summary>
    public void changeName()
    {
        okStart = false;
        Destroy(menuHolder);
        spawnNameInput();
    }

    /// <summary>
    /// Turns on the name-entry flag and canvas and focuses the field; menu input stays as the
    /// caller left it, and every caller shown turns okStart off.
    /// </summary>
    private void spawnNameInput()
    {
        nameInput = true;
        GameObject.FindObjectOfType<Canvas>().enabled = true;

        inputField = FindObjectOfType<InputField>();
        // Focusing the field lets typing go straight in without a click.
        inputField.ActivateInputField();
    }

    /// <summary>
    /// Removes the menu and passes control to the OptionsHandler on this object or one of its
    /// parents; the caller has already turned okStart off.
    /// </summary>
    private void spawnOptions()
    {
        Destroy(menuHolder);
        GetComponentInParent<OptionsHandler>().spawnOptions();
    }

    /// <summary>
    /// Replaces the menu with the tutorial prefab placed 2 units in front of the main camera;
    /// Update's inTutorial check closes it again.
    /// </summary>
    private void spawnTutorial()
    {
        inTutorial = true;
        Destroy(menuHolder);

        guiTutorial = Instantiate(Resources.Load("GUI/Gui_Tutorial")) as GameObject;
        guiTutorial.transform.parent = Camera.main.transform;
        guiTutorial.transform.localPosition = new Vector3(0f, 0f, 2f);
        guiTutorial.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
    }
}
