/*
 * Launches rockets one at a time, moves each along its own slightly tilted local x axis, and swaps
 * each for the explosion at the same index once it drops below the spawner's finish height. When
 * explosion 14 is active, the fifteen recorded impact positions go to the spawner once. SetSpawner
 * must be set before the first Update.
 */
using UnityEngine;
using System.Collections;

public class Katusha_Controller : MonoBehaviour
{
	[SerializeField]Transform[] rokets;
    [SerializeField]GameObject[] explosions;
	bool send;
	Spawner mySpawner;
    Vector3[] posisions = new Vector3[15];
    public Spawner SetSpawner
    {
        set
        {
            mySpawner = value;
        }
    }
	// Use this for initialization
	void Start ()
    {
	    foreach(Transform tr in rokets)
        {
            // Tilts each rocket by up to 0.7 degrees either way around z, so the salvo spreads
            // out.
            tr.localEulerAngles = tr.localEulerAngles + Vector3.forward * Random.Range(-0.7f, 0.7f);
        }
        StartCoroutine(Shoot());
	}
	
	// Update is called once per frame
    void Update()
    {
        for (int i = 0; i < rokets.Length; i++)
        {
            if (rokets[i].gameObject.activeSelf)
            {
                rokets[i].Translate(Vector3.right * Time.deltaTime * 100f, Space.Self);
            }
            if (rokets[i].transform.position.y < mySpawner.finishPos.y)
            {
                posisions[i] = rokets[i].transform.position;
                explosions[i].transform.position = posisions[i] + Vector3.up;
                explosions[i].SetActive(true);
                rokets[i].gameObject.SetActive(false);
                rokets[i].localPosition = Vector3.zero;
                Debug.Log(string.Empty + posisions[i].ToString());
            }
            // The send flag limits this report to a single call, even though it is checked for
            // every rocket on every frame.
            if (explosions[14].activeSelf && !send)
            {
                mySpawner.KatShot(posisions);
                Debug.Log("Send Pos");
                send = true;
            }
        }
    }

    IEnumerator RoketHide(Transform roket)
    {
        yield return new WaitForSeconds(0.2f);
        roket.position = Vector3.zero;
    }

    IEnumerator Shoot()
    {
        foreach(Transform t in rokets)
        {
            yield return new WaitForSeconds(0.3f);
            t.gameObject.SetActive(true);
        }
        // With fifteen rockets the object lives 15 × 0.3 + 7 = 11.5 seconds.
        yield return new WaitForSeconds(7f);
        Destroy(gameObject);
    }
}
