/*
 * Loops a falling, spinning decoration. newPos picks an integer speed from 15 to 79, a spin of 100
 * to 199 in a random direction, and a start above the view at z 80; Update respawns it below y
 * -150.
 */
using UnityEngine;

public class FxFallingBug : MonoBehaviour
{
	private float speed = 10;
	private float rotSpeed = 10;
	
	void Start()
	{
		newPos();
	}
	
	void newPos()
	{
		speed = Random.Range(15, 80);
		rotSpeed = Random.Range(100, 200);
		
		if(Random.Range(0.0f, 1.0f) < 0.5f)
		{
			rotSpeed *= -1;
		}
		
		transform.position = new Vector3(Random.Range(-100, 100), Random.Range(150, 200), 80);
		
		transform.localRotation = Quaternion.Euler(Random.Range(0, 360), 270, 90);
	}
	
	void Update()
	{
		transform.position += new Vector3(0, -speed*Time.deltaTime, 0);
		
		transform.Rotate(0, rotSpeed*Time.deltaTime, 0);
		
		if(transform.position.y < -150)
		{
			newPos();
		}
	}
}
