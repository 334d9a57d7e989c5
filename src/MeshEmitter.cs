/*
 * Gives a debris-style object a random push when it wakes, then removes it by any enabled mix of
 * three routes checked every frame: fading its material alpha to zero, counting down a lifetime,
 * or shrinking after a delay until its scale goes negative. Each route checks itself on its own,
 * so whichever finishes first destroys the object. The fade rate reads timer, and the timed route
 * lowers that same field.
 */
using UnityEngine;

public class MeshEmitter : MonoBehaviour {

    public int power = 10000;
    public bool shrink = false;
    public bool timed = false;
    public bool alphaFade = true;
    public float timer = 1.0f;
    public float shrinkAmmount = 0.5f;
    public float shrinkTimer = 1.0f;

	// Use this for initialization
	private void Awake () {
        if (alphaFade)
        {
            // A transparent shader lets the alpha changes made in Update show on screen.
            GetComponent<MeshRenderer>().material.shader = Shader.Find("Transparent/Diffuse");
        }
        // Each axis is drawn from -1 to 1, so the direction is random and the force ranges from
        // zero up to about 1.73 times power.
        GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)) * power);
    }
	
	// Update is called once per frame
	private void Update () {

        if (alphaFade)
        {
            // Alpha drops by timer per second; with timer at 1.0 a fully opaque material reaches
            // zero in about one second.
            GetComponent<MeshRenderer>().material.color -= new Color(0, 0, 0, timer * Time.deltaTime);

            if (GetComponent<MeshRenderer>().material.color.a <= 0)
            {
                Destroy(gameObject);
            }
        }

        if (timed)
        {
            timer -= Time.deltaTime;

            if (timer < 0)
            {
                Destroy(gameObject);
            }

        }

        if (shrink)
        {
            shrinkTimer -= Time.deltaTime;

            if (shrinkTimer <= 0)
            {
                // Shrinking goes on while the y scale is not negative; for example, scale 1 with
                // shrinkAmmount 0.5 shrinks for about two seconds after shrinkTimer runs out, and
                // the frame after it passes zero destroys the object.
                if (transform.localScale.y >= 0)
                {
                    transform.localScale -= new Vector3(shrinkAmmount, shrinkAmmount, shrinkAmmount) * Time.deltaTime;
                }
                else
                {
                    Destroy(gameObject);
                }
                
            }
        }
        
	}
}
