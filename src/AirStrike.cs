/*
 * Moves the strike object along world X at 10 units per second while a timer drops three pooled
 * bombs, sets the animator Stage to a random value, resets it to 0, and finally destroys the
 * object.
 */
using UnityEngine;

public class AirStrike : MonoBehaviour {
    
    Animator myAnim;
    int r;
    float t = -0.7f;
    float addT = 0.6f;
    
    void Start()
    {
        myAnim = GetComponent<Animator>();
        // Integer Random.Range excludes the upper bound, so the Stage value is 1, 2 or 3.
        r = Random.Range(1, 4);
    }

    void Update()
    {
        t += Time.deltaTime;
        // Each window is 0.1 s wide, and adding addT after acting pushes t past it so each step
        // fires once: firing at 7.05 moves t to 7.65, which then waits for the 8.0 window.
        if(t > 7f && t < 7.1f)
        {
            InstB();
            t += addT;
        }
        else if(t > 8f && t < 8.1f)
        {
            InstB();
            t += addT;
        }
        else if(t > 9f && t < 9.1f)
        {
            InstB();
            t += addT;
        }
        else if(t > 10f && t < 10.1f)
        {
            myAnim.SetInteger("Stage", r);
            t += addT;
        }
        else if (t > 11f && t < 11.1f)
        {
            myAnim.SetInteger("Stage", 0);
            t += addT;
        }
        else if(t > 20f)
        {
            Destroy(gameObject);
        }
        
        transform.Translate(Vector3.right * Time.deltaTime * 10f, Space.World);
    }

    void InstB()
    {
        GameObject B = FastPoolManager.GetPool(1003).FastInstantiate();
        B.GetComponent<Bomb>().EnableBomb();
        B.transform.eulerAngles = Vector3.zero;
        B.transform.position = transform.position;
    }
}
