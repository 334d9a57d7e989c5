/*
 * Builds the on-screen HUD under the main camera's guiCam child: a card for each player with a
 * spinning tank avatar, name, kills and score counters, plus shared level, enemy, lives and timer
 * panels. In a network game, a card shows experience and coins only for the local player, and the
 * other cards hide those parts.
 */
using UnityEngine;

public class GuiHandler : Photon.MonoBehaviour {
  private float avatarSize = 1.5f;

  /// <summary>
  /// playerNum picks a screen corner by the signs of the ScreenSize offsets: 1 top-left, 2
  /// top-right, 3 bottom-left, 4 bottom-right. Any other value leaves the card where it was
  /// instantiated.
  /// </summary>
  public void setupPlayerGui(int playerNum, TankClass theTank, bool isMine, string playerName) {
    GameObject cardGui           = Instantiate(Resources.Load("GUI/Gui_Card")) as GameObject;
    cardGui.transform.parent     = Camera.main.transform.FindChild("guiCam");
    cardGui.transform.localRotation = Quaternion.Euler(0,0,0);
    cardGui.transform.localScale = new Vector3(0.65f,0.65f,0.65f);
    cardGui.name                 = "GUI_Player"+playerNum;


    if(playerNum == 1) {
      cardGui.transform.localPosition = new Vector3(-ScreenSize.width+2, ScreenSize.height - 8,20);
    }
    if(playerNum == 2) {
      cardGui.transform.localPosition = new Vector3(ScreenSize.width-20, ScreenSize.height - 8,20);
    }
    if(playerNum == 3) {
      cardGui.transform.localPosition = new Vector3(-ScreenSize.width+2, -ScreenSize.height + 42,20);
    }
    if(playerNum == 4) {
      cardGui.transform.localPosition = new Vector3(ScreenSize.width - 20, -ScreenSize.height + 42,20);
    }

    GameObject avatarHolder                   = new GameObject();
    avatarHolder.transform.parent             = cardGui.transform;
    // The holder is tilted -10 degrees, and the avatar itself stays unrotated so AnimNoise can
    // turn it left and right inside the holder.
    avatarHolder.transform.localRotation      = Quaternion.Euler(-10,0,0);
    avatarHolder.transform.localPosition      = new Vector3(14,-55,0);
    avatarHolder.name                         = "AvatarHolder";

    GameObject playerAvatar                   = TankSetup.setupTank( theTank,true);
    playerAvatar.transform.parent             = avatarHolder.transform;
    playerAvatar.transform.localRotation      = Quaternion.Euler(0,0,0);
    playerAvatar.transform.localPosition      = new Vector3(0,0,0);
    playerAvatar.transform.localScale         = new Vector3(avatarSize,avatarSize,avatarSize);
    playerAvatar.name                         = "playerAvatar";
    playerAvatar.layer = 5;
    playerAvatar.AddComponent<AnimNoise>();
    playerAvatar.GetComponent<AnimNoise>().type = "Rotate Left Right";

    TextHandler.addText(cardGui.transform.FindChild("name").gameObject, playerName, 1);
    // The name is tinted with the tank's hull colour.
    cardGui.transform.FindChild("name").GetComponent<TextMesh>().color = ColorHandler.getColor(theTank.colHull);
    TextHandler.addText(cardGui.transform.FindChild("kills").gameObject,"Kills: 0",1);

    // Offline, every card gets its experience and coin displays set to zero.
    if(GameScore.isNetworkGame == false) {
      GameScore.updateExp(playerNum,0);
      GameScore.updatePlayerCoins(playerNum,0);            
    }

    if(GameScore.isNetworkGame == true) {
      // Compares the local Photon player's activator slot with this card's number. The lookup by
      // name works only after this card has been renamed above.
      if(GameScore.getActivatorFromID(PhotonNetwork.player.ID) == playerNum) {
        GameScore.updateExp(playerNum,0);
        GameScore.updatePlayerCoins(playerNum,0);       
      } else {
        Camera.main.transform.FindChild("guiCam").FindChild("GUI_Player"+playerNum).FindChild("ProgressBar").gameObject.SetActive(false);
        Camera.main.transform.FindChild("guiCam").FindChild("GUI_Player"+playerNum).FindChild("coins").gameObject.SetActive(false);  
        Camera.main.transform.FindChild("guiCam").FindChild("GUI_Player"+playerNum).FindChild("CoinModel").gameObject.SetActive(false);
        Camera.main.transform.FindChild("guiCam").FindChild("GUI_Player"+playerNum).FindChild("lvl").gameObject.SetActive(false);        
      }
    }
  }
  
  /// <summary>
  /// The title and lives panels go at the top edge (+height) and the enemy and timer panels at the
  /// bottom, with -4 and 4 putting them on either side of the centre.
  /// </summary>
  public void setupGameGui() {
    GameObject levelTitle                     = Instantiate(Resources.Load("GUI/Gui_LevelTitle")) as GameObject;
    levelTitle.transform.parent               = Camera.main.transform.FindChild("guiCam");
    levelTitle.transform.localPosition        = new Vector3(-4,ScreenSize.height,10);
    levelTitle.transform.localRotation        = Quaternion.Euler(0,0,0);
    levelTitle.name                           = "GUI_LevelTitle";
    TextHandler.addText(levelTitle,"Level "+GameScore.currentLevel,1);

    GameObject bugsLeft                       = Instantiate(Resources.Load("GUI/Gui_EnemiesLeft")) as GameObject;
    bugsLeft.transform.parent                 = Camera.main.transform.FindChild("guiCam");
    bugsLeft.transform.localPosition          = new Vector3(-4,-ScreenSize.height,10);
    bugsLeft.transform.localRotation          = Quaternion.Euler(0,0,0);
    bugsLeft.name                             = "GUI_BugsLeft";

    GameObject lives                          = Instantiate(Resources.Load("GUI/Gui_Lives")) as GameObject;
    lives.transform.parent                    = Camera.main.transform.FindChild("guiCam");
    lives.transform.localPosition             = new Vector3(4,ScreenSize.height,10);
    lives.transform.localRotation             = Quaternion.Euler(0,0,0);
    lives.name                                = "GUI_Lives";
    // Passes 0, which shows the current lives without changing them.
    GameScore.updateLives(0);

    GameObject timer                          = Instantiate(Resources.Load("GUI/Gui_Timer")) as GameObject;
    timer.transform.parent                    = Camera.main.transform.FindChild("guiCam");
    timer.transform.localPosition             = new Vector3(4,-ScreenSize.height,10);
    timer.transform.localRotation             = Quaternion.Euler(0,0,0);
    timer.name                                = "GUI_Timer";
  }
}
