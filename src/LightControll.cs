using UnityEngine;

/// <summary>
/// Short flash: intensity rises at 40 per second to 7, then falls until the object is destroyed at
/// 0.6 seconds.
/// </summary>
public class LightControll : MonoBehaviour
{
    Light myL;
    int power = 40;
	// Use this for initialization
	void Start ()
    {
        myL = GetComponent<Light>();
        Destroy(gameObject, 0.6f);
	}
	
	// Update is called once per frame
	void Update ()
    {
        myL.intensity += Time.deltaTime * power;
        if(myL.intensity >= 7f)
        {
            power = -40;
        }
	}
}
