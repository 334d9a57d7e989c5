using UnityEngine;

public class LevelUpClass : MonoBehaviour {
/* 
 * Exp curve, exponential growth -- formula to return amount needed to get from a given player level to the next.
 * baseExp = minimum needed exp at level 1,
 * maxLvl = the maximum level the formula can return a value at
 * endExp is = the exp needed to reach maxLvl
 *
 */
	public static int expBase = 50;
	/// <summary>
	/// These two static fields are not used by levelUp, which has its own local values.
	/// </summary>
	public static int maxLvl = 40;

	public static int levelUp (int lvl)
	{
		int baseExp = 20;
		int maxLvl = 50;
		int endExp = 200;
		// The curve grows by a factor of 200/20 = 10 over 49 steps, about 4.8% each step.
		float a = Mathf.Log((float)endExp/baseExp)/(maxLvl-1);
		// x is chosen so the first step, from level 1 to 2, costs about baseExp, i.e. 20.
		float x = (float)(baseExp/(Mathf.Exp(a) - 1d));
		
		int amount = 0;
		// Only the last pass of the loop matters; a level below 1 returns 0.
		for (int i = 1; i <= lvl; i++){
			int preLevel = Mathf.RoundToInt(x * Mathf.Exp(a*(i-1)));
			int nextLevel = Mathf.RoundToInt(x * Mathf.Exp(a*(i)));
			
			//Return defference in exp between player level and next level
			amount = nextLevel - preLevel;
		}
		return amount;
    }
}
