using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads a level layout from Resources/Levels.txt, one level a line in LevelEditor's export format:
/// the 266 inner cells of the 21x16 grid, 0 empty and 1 block, x-major.
/// </summary>
public class LoadLevel : MonoBehaviour {

	public List<int> loadLevel(int level, bool random){
		string[] levels = Resources.Load<TextAsset>("Levels").text.Trim().Split('\n');
		if(random){
			level = Random.Range(0, levels.Length);
		}
		List<int> layout = new List<int>();
		foreach(string cell in levels[level].Trim().Split(',')){
			layout.Add(int.Parse(cell));
		}
		return layout;
	}
}
