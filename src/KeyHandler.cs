/*
 * Turns raw Unity input into static flags that menu code reads each frame. UpdateKeys, driven by
 * KeyUpdater, clears the one-frame flags and sets them again from the Vertical and Horizontal axes
 * and from the key and pad codes in myInput; Awake resets everything first.
 */
using UnityEngine;

public class KeyHandler : MonoBehaviour {
	
	/// <summary>
	/// Latches that hold a direction while its axis stays pushed, so a held stick fires that
	/// direction only once.
	/// </summary>
	private static bool upKeyInUse;
	private static bool downKeyInUse;
	private static bool leftKeyInUse;
	private static bool rightKeyInUse;
	
	/// <summary>
	/// True only in the frame a direction is first pushed.
	/// </summary>
	public static bool upKeyDown;
	public static bool downKeyDown;
	public static bool leftKeyDown;
	public static bool rightKeyDown;
	
	/// <summary>
	/// Held flags: set on press and cleared only on release.
	/// </summary>
	public static bool startKeyDown;
	public static bool confirmKeyDown;
	public static bool cancelKeyDown;
	public static bool escapeKeyDown;

	/// <summary>
	/// One-frame flags: set on press and cleared at the next UpdateKeys call.
	/// </summary>
	public static bool startKey;
	public static bool confirmKey;
	public static bool cancelKey;
	public static bool escapeKey;
	
	public static InputClass myInput = new InputClass();
		
	public static void Awake(){
		// Replaces any changed bindings with the InputClass defaults.
		myInput = new InputClass();
		startKeyDown = false;
		confirmKeyDown = false;
		cancelKeyDown = false;
		escapeKeyDown = false;
		
		upKeyDown = false;
		downKeyDown = false;
		leftKeyDown = false;
		rightKeyDown = false;
		
		startKey = false;
		confirmKey = false;
		cancelKey = false;
		escapeKey = false;

	}
	
	public static void UpdateKeys () {
		upKeyDown = false;
		downKeyDown = false;
		leftKeyDown = false;
		rightKeyDown = false;

		startKey = false;
		confirmKey = false;
		cancelKey = false;
		escapeKey = false;
		
		// Raw axis values are compared exactly with 1 and -1, so only a full push counts; the
		// latch resets only when the axis returns to 0.
		if (Input.GetAxisRaw("Vertical") == 1 && !upKeyInUse)
		{
			upKeyDown = true;
			upKeyInUse = true;
		}
		if (Input.GetAxisRaw("Vertical") == -1 && !downKeyInUse)
		{
			downKeyDown = true;
			downKeyInUse = true;
		}
		if (Input.GetAxisRaw("Vertical") == 0)
		{
			upKeyInUse = false;
			downKeyInUse = false;
			
			upKeyDown = false;
			downKeyDown = false;
		}
		
		if (Input.GetAxisRaw("Horizontal") == 1 && !rightKeyInUse)
		{
			rightKeyDown = true;
			rightKeyInUse = true;
		}
		if (Input.GetAxisRaw("Horizontal") == -1 && !leftKeyInUse)
		{
			leftKeyDown = true;
			leftKeyInUse = true;
		}
		
		if (Input.GetAxisRaw("Horizontal") == 0)
		{
			rightKeyInUse = false;
			leftKeyInUse = false;
			rightKeyDown = false;
			leftKeyDown = false;
		}

		// Keyboard and pad codes both count; since cancelKey and escapeKey both default to Escape,
		// one Escape press sets the cancel and escape flags together.
		if (Input.GetKeyDown(myInput.confirmKey) || Input.GetKeyDown(myInput.confirmJoy)){
			confirmKeyDown = true;
			confirmKey = true;
		}
		if (Input.GetKeyUp(myInput.confirmKey) || Input.GetKeyUp(myInput.confirmJoy)){
			confirmKeyDown = false;
		}
		
		if (Input.GetKeyDown(myInput.cancelKey) || Input.GetKeyDown(myInput.cancelJoy)){
			cancelKeyDown = true;
			cancelKey = true;
		}
		if (Input.GetKeyUp(myInput.cancelKey) || Input.GetKeyUp(myInput.cancelJoy)){
			cancelKeyDown = false;
		}
		
		if (Input.GetKeyDown(myInput.escapeKey) || Input.GetKeyDown(myInput.escapeJoy)){
			escapeKeyDown = true;
			escapeKey = true;
		}
		if (Input.GetKeyUp(myInput.escapeKey) || Input.GetKeyUp(myInput.escapeJoy)){
			escapeKeyDown = false;
		}
		
		if (Input.GetKeyDown(myInput.startKey) || Input.GetKeyDown(myInput.startJoy)){
			startKeyDown = true;
			startKey = true;
		}
		if (Input.GetKeyUp(myInput.startKey) || Input.GetKeyUp(myInput.startJoy)){
			startKeyDown = false;
		}
		
	}
}
[System.Serializable]
public class InputClass
{
	public KeyCode startKey = KeyCode.Return;
	public KeyCode confirmKey = KeyCode.Space;
	public KeyCode cancelKey = KeyCode.Escape;
	public KeyCode escapeKey = KeyCode.Escape;
	
	public KeyCode startJoy = KeyCode.JoystickButton7;
	public KeyCode confirmJoy = KeyCode.JoystickButton0;
	public KeyCode cancelJoy = KeyCode.JoystickButton1;
	public KeyCode escapeJoy = KeyCode.JoystickButton6;
}
