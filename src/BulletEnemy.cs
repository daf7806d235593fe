/*
 * Enemy shell. Callers set its damage and GunScript. On collision it branches on the hit object's
 * tag, spawns a pooled effect at its position, damages the target where one applies and destroys
 * itself. Player hits go through GunScript.PlayerTakeDmg. Hits on T34 body and top parts have a
 * one-in-three chance to glance off without dealing damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BulletEnemy : MonoBehaviour 
{
    GunScript myGs;
    public GunScript SetGS {set{myGs = value;}}

    int dmg;

    /// <summary>
    /// dmg stays 0 if never set. myGs must be set before the shell can hit the Player.
    /// </summary>
    public int SetDmg { set { dmg = value; } }

    /// <summary>
    /// Delayed removal for glancing shells. The shell stays in play for t seconds with used set, so
    /// further contacts are ignored.
    /// </summary>
    IEnumerator DelayDestroy(int t)
    {
        yield return new WaitForSeconds(t);
        used = false;
        Destroy(gameObject);
    }

    bool used = false;

    void OnCollisionEnter(Collision collision)
    {
        if (used == true) return;

        // Range(0, 3) gives 0, 1 or 2, so rand == 0 is the one-in-three glance on T34 parts. The
        // roll is drawn on every collision, including those that ignore it.
        int rand = Random.Range(0, 3);

        Vector3 hit = transform.position;
        GameObject e = null;

        // Untagged or unlisted objects leave the shell intact and used unset.
        switch (collision.gameObject.tag)
        {
            case ("Player"):
                myGs.PlayerTakeDmg(dmg);
                used = true;
                e = FastPoolManager.GetPool(2002).FastInstantiate();
                e.transform.position = hit;
                e.transform.eulerAngles = Vector3.left * 90f;

                Destroy(gameObject);
                break;
            case ("T34"):
                if (rand == 0)
                {
                    e = FastPoolManager.GetPool(2006).FastInstantiate();
                    e.transform.position = hit;
                    e.transform.eulerAngles = Vector3.left * 90f;

                    // A glancing hit deals no damage and only spawns an effect; the shell lives
                    // one more second.
                    StartCoroutine(DelayDestroy(1));

                    used = true;
                }
                else
                {
                    e = FastPoolManager.GetPool(2002).FastInstantiate();
                    e.transform.position = hit;
                    e.transform.eulerAngles = Vector3.left * 90f;

                    // Body damage goes through T34.ShowMinusHP, while the T34Top case routes dmg
                    // to PartControllT34.SetState.
                    collision.gameObject.GetComponent<T34>().ShowMinusHP(dmg);
                    used = true;

                    Destroy(gameObject);
                }
                break;
            case ("T34Top"):
                if (rand == 0)
                {
                    e = FastPoolManager.GetPool(2006).FastInstantiate();
                    e.transform.position = hit;
                    e.transform.eulerAngles = Vector3.left * 90f;

                    StartCoroutine(DelayDestroy(1));

                    used = true;
                }
                else
                {
                    e = FastPoolManager.GetPool(2002).FastInstantiate();
                    e.transform.position = hit;
                    e.transform.eulerAngles = Vector3.left * 90f;

                    collision.gameObject.GetComponent<PartControllT34>().SetState(dmg);
                    used = true;

                    Destroy(gameObject);
                }
                break;
            // Unlike the player shell, this case leaves the tree's tag in place, so each enemy hit
            // calls Die again.
            case ("Tree"):
                e = FastPoolManager.GetPool(2008).FastInstantiate();
                e.transform.position = hit;
                e.transform.eulerAngles = Vector3.left * 90f;

                collision.gameObject.GetComponent<TreeControll>().Die();

                Destroy(gameObject);
                break;
            case ("Ground"):
                e = FastPoolManager.GetPool(2003).FastInstantiate();
                e.transform.position = hit;
                e.transform.eulerAngles = Vector3.left * 90f;

                Destroy(gameObject);
                break;
            case ("Block"):
                e = FastPoolManager.GetPool(2003).FastInstantiate();
                e.transform.position = hit;
                e.transform.eulerAngles = Vector3.left * 90f;

                Destroy(gameObject);
                break;
            case ("Light"):
                collision.gameObject.GetComponent<LampControll>().BrekLamp();

                e = FastPoolManager.GetPool(2006).FastInstantiate();
                e.transform.position = hit;
                e.transform.eulerAngles = Vector3.left * 90f;

                Destroy(gameObject);
                break;
        }
    }
}
