/*
 * Pooled falling bomb. EnableBomb resets its rotation and adds a box collider and rigidbody if
 * either is missing. FixedUpdate eases its Z angle toward 270 while a rigidbody exists. A
 * collision spawns a pooled effect, removes both physics components and returns the bomb to pool
 * 1003.
 */
using UnityEngine;

public class Bomb : MonoBehaviour 
{
    Vector3 angle;
    
    public void EnableBomb()
    {
        angle = Vector3.up * 180f;

        if(GetComponent<BoxCollider>() == null)
        {
            gameObject.AddComponent<BoxCollider>();
        }

        if (GetComponent<Rigidbody>() == null)
        {
            gameObject.AddComponent<Rigidbody>();
        }
    }

    void FixedUpdate()
    {
        if(GetComponent<Rigidbody>() != null)
        {
            // LerpAngle closes a fraction of the remaining gap at each step, so the tilt eases
            // toward 270 without overshooting.
            angle.z = Mathf.LerpAngle(angle.z, 270f, Time.deltaTime / 2f);

            transform.localEulerAngles = angle;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        GameObject A;
        A = FastPoolManager.GetPool(2003).FastInstantiate();
        A.transform.position = transform.position;
        A.transform.eulerAngles = Vector3.left * 90f;
        if (GetComponent<BoxCollider>() != null)
            Destroy(gameObject.GetComponent<BoxCollider>());
        if (GetComponent<Rigidbody>() != null)
            Destroy(gameObject.GetComponent<Rigidbody>());

        FastPoolManager.GetPool(1003, null, false).FastDestroy(gameObject);
    }
}
