/*
 * Cycles a SpriteRenderer through sprites loaded from Resources by path, one step each time a
 * timer counting at double speed passes interval.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimateSprites : MonoBehaviour
{
	int animState = 0;
	public float interval = 1;
	float animTimer;
	
	public List<string> sprites = new List<string>();


	void Update(){
		// Counting at twice real time makes interval half-seconds, so interval 1 swaps roughly
		// every 0.5 s.
		animTimer += 2*Time.deltaTime;
		if(animTimer > interval){
			GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(sprites[animState]);
			animState += 1;
			if(animState == sprites.Count){
				animState =0;
			}
			animTimer = 0;
		}
	}

}
