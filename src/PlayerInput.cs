/*
 * Holds keyboard bindings for four players in a static AllPlayersInputClass and builds a
 * PlayerInputClass for one player on request. getPlayerInput reads the saved settings on each
 * call: a nonzero pNInput value selects that joystick's first button as confirm, otherwise the
 * player's five keyboard keys are copied from allInput. updateKeys replaces the bindings with the
 * saved copy from SaveLoad, and resetAll restores the defaults. A player number outside 1 to 4
 * gets an empty result.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {

    /// <summary>
    /// Starts with the defaults and is shared by every caller until updateKeys or resetAll replaces
    /// the whole object.
    /// </summary>
    public static AllPlayersInputClass allInput = new AllPlayersInputClass();

    public static KeyCode p1ConfirmJoy = KeyCode.Joystick1Button0;
    public static KeyCode p2ConfirmJoy = KeyCode.Joystick2Button0;
    public static KeyCode p3ConfirmJoy = KeyCode.Joystick3Button0;
    public static KeyCode p4ConfirmJoy = KeyCode.Joystick4Button0;

    public static void updateKeys()
    {
        allInput = SaveLoad.LoadControllerInput();
    }

    public static void resetAll()
    {
        allInput = new AllPlayersInputClass();
    }

    public static PlayerInputClass getPlayerInput(int player)
    {

        PlayerInputClass playerInput = new PlayerInputClass();
        // Settings are loaded from disk on every call, so a changed controller choice applies at
        // the next lookup.
        SettingsClass curSet = SaveLoad.LoadSettings();


        if (player == 1)
        {
            if (curSet.p1Input != 0)
            {
                // The name is built from the stored number, so p1Input 2 parses as
                // Joystick2Button0; Enum.Parse throws if no KeyCode has that name.
                playerInput.confirmKey = (KeyCode)System.Enum.Parse(typeof(KeyCode), "Joystick" + curSet.p1Input + "Button0");
                // In controller mode only confirmKey is set; the direction keys keep the KeyCode
                // default, None.
                playerInput.usingController = true;
            }
            else
            {
                playerInput.confirmKey = allInput.p1Confirm;
                playerInput.upKey = allInput.p1Up;
                playerInput.downKey = allInput.p1Down;
                playerInput.leftKey = allInput.p1Left;
                playerInput.rightKey = allInput.p1Right;
                playerInput.usingController = false;
            }
        }
        if (player == 2)
        {
            if (curSet.p2Input != 0)
            {
                playerInput.confirmKey = (KeyCode)System.Enum.Parse(typeof(KeyCode), "Joystick" + curSet.p2Input + "Button0");
                playerInput.usingController = true;
            }
            else
            {
                playerInput.confirmKey = allInput.p2Confirm;
                playerInput.upKey = allInput.p2Up;
                playerInput.downKey = allInput.p2Down;
                playerInput.leftKey = allInput.p2Left;
                playerInput.rightKey = allInput.p2Right;
                playerInput.usingController = false;
            }
        }
        if (player == 3)
        {
            if (curSet.p3Input != 0)
            {
                playerInput.confirmKey = (KeyCode)System.Enum.Parse(typeof(KeyCode), "Joystick" + curSet.p3Input + "Button0");
                playerInput.usingController = true;
            }
            else
            {
                playerInput.confirmKey = allInput.p3Confirm;
                playerInput.upKey = allInput.p3Up;
                playerInput.downKey = allInput.p3Down;
                playerInput.leftKey = allInput.p3Left;
                playerInput.rightKey = allInput.p3Right;
                playerInput.usingController = false;
            }
        }
        if (player == 4)
        {
            if (curSet.p4Input != 0)
            {
                playerInput.confirmKey = (KeyCode)System.Enum.Parse(typeof(KeyCode), "Joystick" + curSet.p4Input + "Button0");
                playerInput.usingController = true;
            }
            else
            {
                playerInput.confirmKey = allInput.p4Confirm;
                playerInput.upKey = allInput.p4Up;
                playerInput.downKey = allInput.p4Down;
                playerInput.leftKey = allInput.p4Left;
                playerInput.rightKey = allInput.p4Right;
                playerInput.usingController = false;
            }
        }

        // For a player outside 1 to 4 this returns usingController false with every key at None.
        return playerInput;
    }

}

/// <summary>
/// Default bindings for all four players; SaveLoad serializes this object as a whole to
/// savedController.de.
/// </summary>
[System.Serializable]
public class AllPlayersInputClass
{

    //--------------- Default Keys ---------------

    public KeyCode p1Confirm = KeyCode.Space;
    public KeyCode p1Up = KeyCode.W;
    public KeyCode p1Down = KeyCode.S;
    public KeyCode p1Left = KeyCode.A;
    public KeyCode p1Right = KeyCode.D;

    public KeyCode p2Confirm = KeyCode.RightControl;
    public KeyCode p2Up = KeyCode.UpArrow;
    public KeyCode p2Down = KeyCode.DownArrow;
    public KeyCode p2Left = KeyCode.LeftArrow;
    public KeyCode p2Right = KeyCode.RightArrow;

    public KeyCode p3Confirm = KeyCode.H;
    public KeyCode p3Up = KeyCode.I;
    public KeyCode p3Down = KeyCode.K;
    public KeyCode p3Left = KeyCode.J;
    public KeyCode p3Right = KeyCode.L;

    public KeyCode p4Confirm = KeyCode.Keypad0;
    public KeyCode p4Up = KeyCode.Keypad8;
    public KeyCode p4Down = KeyCode.Keypad5;
    public KeyCode p4Left = KeyCode.Keypad4;
    public KeyCode p4Right = KeyCode.Keypad6;
    
}

/// <summary>
/// One player's resolved input, built fresh on each getPlayerInput call.
/// </summary>
[System.Serializable]
public class PlayerInputClass
{
    public bool usingController = false;

    public KeyCode confirmKey;
    public KeyCode upKey;
    public KeyCode downKey;
    public KeyCode leftKey;
    public KeyCode rightKey;
}
