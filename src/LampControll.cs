/*
 * Handles a lamp that can be knocked down and later restored. Start stores the original pose and,
 * at night, lights the lamp; BrekLamp hands it to physics and spawns a pooled effect, and
 * ResetLamp puts everything back.
 */
using UnityEngine;

public class LampControll : MonoBehaviour
{
    Light myLight;
    [SerializeField]Renderer myLamp;
    [SerializeField]Material lightOff;
    [SerializeField]Material lightOn;
    Vector3 pos;
    Vector3 eu;
    bool crashed;
    [SerializeField]bool night;
	// Use this for initialization
	void Start ()
    {
        pos = transform.position;
        eu = transform.eulerAngles;
        if (night)
        {
            myLamp.material = lightOn;
            myLight = myLamp.gameObject.AddComponent<Light>();
            myLight.bounceIntensity = 0f;
        }
	}
    public void BrekLamp()
    {
        // The crashed flag stops repeated hits from spawning more effects until ResetLamp clears
        // it.
        if (!crashed)
        {
            if (gameObject.GetComponent<Rigidbody>() == null)
            {
                gameObject.AddComponent<Rigidbody>();
            }
            GameObject go = FastPoolManager.GetPool(2006).FastInstantiate(null);
            go.transform.position = transform.position;
            // Vector3.left * 90 gives the Euler angles (-90, 0, 0).
            go.transform.eulerAngles = Vector3.left * 90;

            if (night)
            {
                Destroy(myLight);
                myLamp.material = lightOff;
            }
            // The Rigidbody is removed after three seconds, leaving the lamp wherever it came to
            // rest.
            Destroy(GetComponent<Rigidbody>(), 3f);
            crashed = true;
        }
    }

    public void ResetLamp()
    {
        gameObject.tag = "Light";
        transform.position = pos;
        transform.eulerAngles = eu;
        if (night)
        {
            myLamp.material = lightOn;
            if (myLight == null)
            {
                myLight = myLamp.gameObject.AddComponent<Light>();
                myLight.bounceIntensity = 0f;
            }
        }
        crashed = false;
    }
}
