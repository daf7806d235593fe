/*
 * Player shell. Callers set type flags with SetTupe and percent chances with SetupBulletStats,
 * then UpdateBullet clears the shell and rolls whether this shot penetrates or ricochets. On
 * collision the shell branches on the hit object's tag and reports a message code to the Spawner.
 * It then spawns a pooled effect at its position, applies damage or a part state change, bumps
 * GunScript hit counters and destroys itself. Once Used is set, later collisions return at once.
 * Every shell is destroyed two seconds after Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bullet : MonoBehaviour 
{
    /// <summary>
    /// Holds the latest spawned effect only while it is being positioned.
    /// </summary>
    GameObject e;

    Spawner mySpawner;
    GunScript myGun;

    /// <summary>
    /// Both must be assigned before the shell hits a tagged object, because the collision branches
    /// call into them directly.
    /// </summary>
    public Spawner SetSpawner{set{mySpawner = value;}}
    public GunScript SetGun{get{return myGun;}set{myGun = value;}}

    Rigidbody myRb;

    /// <summary>
    /// Fugas selects the area-damage path. Podkal skips the ricochet and penetration rolls on tank
    /// parts, so every such hit counts.
    /// </summary>
    bool Fugas;
    bool Podkal;

    /// <summary>
    /// Set once the shell has ricocheted, or has hit a TTop part with Podkal set.
    /// </summary>
    bool Used = false;
    bool penetrates;
    bool ricochets;

    /// <summary>
    /// Percent chances compared against rolls from 0 to 100.
    /// </summary>
    int Penetrate;
    int Reflect;

    public void SetTupe(bool _fugas, bool _podkal)
    {
        Fugas = _fugas;
        Podkal = _podkal;
    }

    public void SetupBulletStats(int _penetrate, int _reflect)
    {
        Penetrate = _penetrate;
        Reflect = _reflect;
    }

    /// <summary>
    /// Prepares the shell for a new shot: clears Used and the velocity, then rerolls both outcome
    /// flags.
    /// </summary>
    public void UpdateBullet()
    {
        Used = false;

        if (myRb == null)
        {
            myRb = GetComponent<Rigidbody>();
        }

        myRb.velocity = Vector3.zero;

        // Range(0, 101) yields 0..100, and the test uses <=. A stat of 100 therefore always
        // passes, and 0 still passes on a roll of 0. Penetrate 30 succeeds on 31 of 101 rolls.
        int rand1 = Random.Range(0,101);
        int rand2 = Random.Range(0, 101);

        if (rand1 <= Penetrate)
        {
            penetrates = true;
        }
        else
        {
            penetrates = false;
        }

        if(rand2 <= Reflect)
        {
            ricochets = true;
        }
        else
        {
            ricochets = false;
        }
    }

    void Start()
    {
        // Start runs once per component, so this lifetime timer begins on first activation.
        StartCoroutine(DelDestr(2));
    }

    /// <summary>
    /// A ricochet starts a second, one-second timer, and whichever timer ends first destroys the
    /// shell.
    /// </summary>
    IEnumerator DelDestr(float t)
    {
        yield return new WaitForSeconds(t);

        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Stops a bouncing shell from scoring twice.
        if (Used) return;

        if (Fugas == false)
        {
            // Effects spawn at the shell's position at impact, not at the contact point.
            Vector3 kn = transform.position;
            // Tags not listed here leave the shell alive and unhandled until its timer ends.
            switch (collision.gameObject.tag)
            {
                case("TTop"):
                    
                    // Without Podkal the pre-rolled flags decide. Ricochet is checked first, so a
                    // shell with both flags set still bounces.
                    if (Podkal == false)
                    {
                        if (ricochets == true)
                        {
                            // Ricochet reports code 13 and pushes the shell along its own right
                            // axis with an impulse. The shell then lives one more second instead
                            // of being destroyed at once.
                            mySpawner.SendMassageInfo(13);

                            //виставка на кожусі - невдачна
                            myRb.AddForce(transform.right * 100f, ForceMode.Impulse);
                            e = FastPoolManager.GetPool(2006).FastInstantiate();
                            e.transform.position = kn;
                            e.transform.eulerAngles = Vector3.left * 90f;

                            StartCoroutine(DelDestr(1f));

                            Used = true;

                            break;
                        }
                        else if(penetrates == false)
                        {
                            // A non-penetrating hit spawns an effect and removes the shell without
                            // dealing damage.
                            mySpawner.SendMassageInfo(12);
                            //Не вбив
                            e = FastPoolManager.GetPool(2005).FastInstantiate();
                            e.transform.position = kn;
                            e.transform.eulerAngles = Vector3.left * 90f;

                            Destroy(gameObject);

                            return;
                        }
                        else
                        {
                            // A penetrating turret hit counts toward both hitStrike and hitTop and
                            // changes the part's state through PartsControll.
                            mySpawner.SendMassageInfo(4);
                            ////уничтожили башню , хороший выстрел
                            myGun.hitStrike++;
                            myGun.hitTop++;
                            e = FastPoolManager.GetPool(2002).FastInstantiate();
                            e.transform.position = kn;
                            e.transform.eulerAngles = Vector3.left * 90f;

                            collision.gameObject.GetComponent<PartsControll>().SetState();

                            Destroy(gameObject);

                            break;
                        }
                    }
                    else
                    {
                        mySpawner.SendMassageInfo(4);
                        myGun.hitStrike++;
                        myGun.hitTop++;
                        e = FastPoolManager.GetPool(2002).FastInstantiate();
                        e.transform.position = kn;
                        e.transform.eulerAngles = Vector3.left * 90f;

                        collision.gameObject.GetComponent<PartsControll>().SetState();

                        Destroy(gameObject);

                        Used = true;

                        break;
                    }

                    
                    
                case("TGuslo"):
                    // A TGuslo hit reports code 6, calls CheckAch(false) and changes the part
                    // state whatever the rolls were.
                    mySpawner.SendMassageInfo(6);
                    myGun.CheckAch(false);
                    e = FastPoolManager.GetPool(2004).FastInstantiate();
                    e.transform.position = kn;
                    e.transform.eulerAngles = Vector3.left * 90f;

                    collision.gameObject.GetComponent<PartsControll>().SetState();

                    Destroy(gameObject);
                    break;
                case ("Tree"):
                    // Untagging the tree first means later shells match no case, so Die is not
                    // triggered again.
                    collision.gameObject.tag = "Untagged";
                    mySpawner.SendMassageInfo(7);
                    e = FastPoolManager.GetPool(2008).FastInstantiate();
                    e.transform.position = kn;
                    e.transform.eulerAngles = Vector3.left * 90f;

                    collision.gameObject.GetComponent<TreeControll>().Die();

                    Destroy(gameObject);
                    break;
                case ("Light"):
                    mySpawner.SendMassageInfo(8);
                    e = FastPoolManager.GetPool(2006).FastInstantiate();
                    e.transform.position = kn;
                    e.transform.eulerAngles = Vector3.left * 90f;

                    collision.gameObject.GetComponent<LampControll>().BrekLamp();

                    Destroy(gameObject);
                    break;
                case ("TBody"):
                    // Uses the same roll logic as TTop, but a penetrating or Podkal hit deals
                    // myGun.BulletDamage() through TankAI.ShowMinusHP and counts hitBody.
                    if (Podkal == false)
                    {
                        if (ricochets == true)
                        {
                            mySpawner.SendMassageInfo(13);

                            //виставка на кожусі - невдачна
                            myRb.AddForce(transform.right * 100f, ForceMode.Impulse);
                            e = FastPoolManager.GetPool(2006).FastInstantiate();
                            e.transform.position = kn;
                            e.transform.eulerAngles = Vector3.left * 90f;

                            StartCoroutine(DelDestr(1f));

                            Used = true;

                            break;
                        }
                        else if (penetrates == false)
                        {
                            mySpawner.SendMassageInfo(12);
                            //Не вбив
                            e = FastPoolManager.GetPool(2005).FastInstantiate();
                            e.transform.position = kn;
                            e.transform.eulerAngles = Vector3.left * 90f;

                            Destroy(gameObject);

                            break;

                        }
                        else
                        {
                            mySpawner.SendMassageInfo(5);
                            //кознув бобра , простой выстрел
                            myGun.hitStrike += 1;
                            myGun.hitBody += 1;
                            e = FastPoolManager.GetPool(2002).FastInstantiate();
                            e.transform.position = kn;
                            e.transform.eulerAngles = Vector3.left * 90f;

                            collision.gameObject.GetComponent<TankAI>().ShowMinusHP(myGun.BulletDamage(), false);

                            Destroy(gameObject);

                            break;
                        }
                    }
                    else
                    {
                        mySpawner.SendMassageInfo(5);
                        //кознув бобра , простой выстрел
                        myGun.hitStrike += 1;
                        myGun.hitBody += 1;
                        e = FastPoolManager.GetPool(2002).FastInstantiate();
                        e.transform.position = kn;
                        e.transform.eulerAngles = Vector3.left * 90f;

                        collision.gameObject.GetComponent<TankAI>().ShowMinusHP(myGun.BulletDamage(), false);

                        Destroy(gameObject);

                        break;
                    }
                    
                case ("Water"):
                    mySpawner.SendMassageInfo(9);
                    e = FastPoolManager.GetPool(2009).FastInstantiate();
                    e.transform.position = kn;
                    e.transform.eulerAngles = Vector3.left * 90f;
                    // After rotation, the splash is moved half a unit along its own back axis.
                    e.transform.Translate(Vector3.back * 0.5f);

                    Destroy(gameObject);
                    break;
                case ("Ground"):
                    // Ground and Block share code 10 and the same effect pool.
                    mySpawner.SendMassageInfo(10);
                    e = FastPoolManager.GetPool(2003).FastInstantiate();
                    e.transform.position = kn;
                    e.transform.eulerAngles = Vector3.left * 90f;

                    Destroy(gameObject);
                    break;
                case ("House"):
                    mySpawner.SendMassageInfo(11);
                    e = FastPoolManager.GetPool(2001).FastInstantiate();
                    e.transform.position = kn;
                    e.transform.eulerAngles = Vector3.left * 90f;

                    Destroy(gameObject);
                    break;
                case ("Block"):
                    mySpawner.SendMassageInfo(10);
                    e = FastPoolManager.GetPool(2003).FastInstantiate();
                    e.transform.position = kn;
                    e.transform.eulerAngles = Vector3.left * 90f;

                    Destroy(gameObject);
                    break;
            }
        }
        else
        {
            // Fugas shells skip the tank rolls. Water gives a splash, and anything not tagged
            // Player triggers FugasShot at the impact point. Player contacts leave the shell
            // flying.
            if (collision.gameObject.tag == "Water")
            {
                mySpawner.SendMassageInfo(9);
                e = FastPoolManager.GetPool(2009).FastInstantiate();
                e.transform.position = transform.position;
                e.transform.eulerAngles = Vector3.left * 90f;

                Destroy(gameObject);
            }
            else if(collision.gameObject.tag != "Player")
            {
                mySpawner.FugasShot(transform.position);
                e = FastPoolManager.GetPool(2002).FastInstantiate();
                e.transform.position = transform.position;
                e.transform.eulerAngles = Vector3.left * 90f;

                Destroy(gameObject);
            }
        }
    }
}
