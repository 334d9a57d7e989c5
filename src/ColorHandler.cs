/*
 * Maps a palette index from 0 to 13 to a fixed opaque Color32.
 */
using UnityEngine;

public class ColorHandler : MonoBehaviour {
		
	/// <summary>
	/// Indices outside 0..13 pass every check and return the default Color, which is fully
	/// transparent black; getColor(5), for example, returns (125,50,145,255).
	/// </summary>
	public static Color32 getColor(int col){

		Color whatColorToUse = new Color ();
		//0 = Black
		if (col == 0){
			whatColorToUse = new Color32(35,35,35,255);
		}
		//1 = White
		if (col == 1){
			whatColorToUse = new Color32(255,255,255,255);
		}
		//2 = Pink
		if (col == 2){
			whatColorToUse = new Color32(255,140,125,255);
		}
		//3 = HotPink
		if (col == 3){
			whatColorToUse = new Color32(255,65,205,255);
		}
		//4 = Red
		if (col == 4){
			whatColorToUse = new Color32(255,45,45,255);
		}
		//5 = Purple
		if (col == 5){
			whatColorToUse = new Color32(125,50,145,255);
		}
		//6 = Blue
		if (col == 6){
			whatColorToUse = new Color32(75,100,255,255);
		}
		//7 = Dark Blue
		if (col == 7){
			whatColorToUse = new Color32(40,65,135,255);
		}
		//8 = Teal
		if (col == 8){
			whatColorToUse = new Color32(20,230,205,255);
		}
		//9 = Lime
		if (col == 9){
			whatColorToUse = new Color32(55,255,115,255);
		}
		//10 = Green
		if (col == 10){
			whatColorToUse = new Color32(20,155,60,255);
		}
		//11 = Yellow
		if (col == 11){
			whatColorToUse = new Color32(255,245,85,255);
		}
		//12 = Orange
		if (col == 12){
			whatColorToUse = new Color32(215,165,0,255);
		}
		//13 = Brown
		if (col == 13){
			whatColorToUse = new Color32(255,95,40,255);
		}
		
		return whatColorToUse;
		
		
	}
	/// <summary>
	/// Number of palette entries, matching indices 0..13, so an integer Random.Range(0, colAmmount)
	/// stays inside the palette.
	/// </summary>
	public static int colAmmount = 14;
}
