/*
 * Animates a soldier that either fires or plays an alternate animation on a timer. The timer t
 * starts at a random 0 to 2 seconds, which keeps soldiers out of step. Once t passes 4, a roll
 * either fires with a 4-in-5 chance or sets animator Stage 2. Firing means Stage 1, particles,
 * sound and a muzzle light. An Invoke later resets Stage and t to 0.
 */
using UnityEngine;
using System;

public class Soldier_Controller : MonoBehaviour {

    private Animator myAnim;
    [SerializeField]
    private AudioSource myAS;
    [SerializeField]
    private Light myLight;
    [SerializeField]
    private ParticleSystem myShoot;

    private float t;
    
	void Start ()
    {
        myAnim = GetComponent<Animator>();
        t = UnityEngine.Random.Range(0.0f, 2f);
        myLight.intensity = 4f;
    }

	void Update () 
	{
        t += Time.deltaTime;
        if (t > 4f && t < 5f)
        {
            int rand = UnityEngine.Random.Range(0, 5);
            if (rand < 4)
            {
                myAnim.SetInteger("Stage", 1);
                myShoot.Play();
                myAS.Play();
                myLight.enabled = true;
                // t++ pushes t past 5, so the 4–5 window closes and no second roll happens before
                // the Invoke resets t.
                t++;
                Invoke("ResetShoot", 0.2f);

            }
            else
            {
                myAnim.SetInteger("Stage", 2);
                t++;
                Invoke("ResetAnim", 3f);
            }
        }

        if (myLight.enabled == true)
        {
            // The light fades from 4 at 10 per second, so it turns off after about 0.39 s and is
            // reset to 4 for the next shot.
            myLight.intensity-=Time.deltaTime*10f;
            if (myLight.intensity<0.1f)
            {
                myLight.enabled = false;
                myLight.intensity = 4f;
            }
        }
	}

    void ResetShoot()
    {
        myAnim.SetInteger("Stage", 0);
        t = 0f;
    }

    void ResetAnim()
    {
        myAnim.SetInteger("Stage", 0);
        t = 0f;
    }
}
