/*
 * Drives a pooled enemy tank or gun. LoadData wires in the shared GunScript and Spawner, picks the
 * nearest waypoint and resets state, and Update then runs one of two branches each frame. While
 * move is true the tank steers toward the waypoint or finish and drives ahead, re-planning once a
 * second through CheckBlock and an occasional StartShot. Otherwise it runs the mode held in
 * direction until the countdown t expires; modes 3 and 4 aim and start the Shoot coroutine, which
 * keeps firing while the line of sight holds. Damage arrives through GetPartDmg and ShowMinusHP,
 * and death returns the object to FastPoolManager after ResetTank.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TankAI : MonoBehaviour
{

    /// <summary>
    /// Gun script that supplies bullet damage and receives the kill counters and achievement
    /// checks; its position is also the origin for the long-range achievement distance.
    /// </summary>
    private GunScript myGun;
    /// <summary>
    /// Spawner that FindEnemy asks for a target before falling back to the player.
    /// </summary>
    private Spawner mySpawn;
    public int GetTankID
    {
        get
        {
            return tankID;
        }
    }

    public bool SetMassive
    {
        get
        {
            return inMassive;
        }
        set
        {
            inMassive = value;
        }
    }

    private bool inMassive;
    /// <summary>
    /// Mode code read by Update when move is false: 0 backs up, 1 and 2 turn in place one way or
    /// the other, 3 aims and shoots in place, 4 aims, shoots and creeps forward, 5 swings toward
    /// angle after track damage, 6 spins slowly when boxed in.
    /// </summary>
    private int direction;

    [SerializeField]
    private Renderer[] trackTexture;

    [SerializeField]
    private GameObject bullet;
    /// <summary>
    /// When true, Update runs the driving branch; when false, the mode in direction runs until t
    /// runs out.
    /// </summary>
    private bool move = true;

    [SerializeField]
    private GameObject gui;

    [SerializeField]
    private ParticleSystem fire;

    [SerializeField]
    private int tankDmg;

    [SerializeField]
    private int maxHp;

    /// <summary>
    /// Current hit points, reset to maxHp by LoadData and ResetTank.
    /// </summary>
    private int tankHP;

    /// <summary>
    /// Values above zero are passed to GunScript.CheckQuests on death.
    /// </summary>
    [SerializeField]
    private int ElliteTank;

    /// <summary>
    /// Pool key used to return this object to FastPoolManager; tankDeathID is the pool for the
    /// wreck object.
    /// </summary>
    [SerializeField]
    private int tankID;

    [SerializeField]
    private int tankDeathID;

    [SerializeField]
    private float speed;

    /// <summary>
    /// Seconds that Shoot waits between its line-of-sight check and firing, each round.
    /// </summary>
    [SerializeField]
    private float speedShot;

    /// <summary>
    /// Compared against the player's x position minus this tank's x position before a random shot
    /// is tried.
    /// </summary>
    [SerializeField]
    private float shootDistance;

    /// <summary>
    /// Turn rate for turret and gun; it also scales the aiming time set in StartShot.
    /// </summary>
    [SerializeField]
    private float sightingSpeed;

    /// <summary>
    /// Countdown in seconds for the current non-driving mode; at or below zero, Update reruns
    /// CheckBlock.
    /// </summary>
    private float t;
    /// <summary>
    /// Re-plan timer counting down below zero: it triggers every second while driving and every two
    /// seconds otherwise.
    /// </summary>
    private float t2;

    private float gNaklon;

    /// <summary>
    /// Yaw target for mode 5, set 20 degrees off the heading by a track hit.
    /// </summary>
    private float angle;

    /// <summary>
    /// Accumulated track texture offset, grown or shrunk by TransformTrack.
    /// </summary>
    private float angleTrack;

    [SerializeField]
    private Sprite dengion;

    [SerializeField]
    private Sprite repair;

    [SerializeField]
    private Image info;

    [SerializeField]
    private Image HPImage;

    [SerializeField]
    private Text minusHP;

    [SerializeField]
    private PartsControll lGc;

    [SerializeField]
    private PartsControll rGc;

    [SerializeField]
    private PartsControll tGc;

    [SerializeField]
    private Transform leftChacker;

    [SerializeField]
    private Transform rightChecker;

    [SerializeField]
    private Transform top;

    [SerializeField]
    private Transform gun;

    /// <summary>
    /// Helper transform pointed at waypoints or targets. The body steers to its yaw minus 90,
    /// because the tank drives along its local right axis.
    /// </summary>
    [SerializeField]
    private Transform lookA;

    /// <summary>
    /// True while a track is damaged, between DmgTrack and RepairTrack.
    /// </summary>
    public bool lGuslo;

    /// <summary>
    /// Set once a Shoot coroutine chain has started, so that modes 3 and 4 do not start another;
    /// cleared when shooting stops.
    /// </summary>
    public bool attack;

    /// <summary>
    /// When true, turret and gun aim and the turret must be aligned before firing. When false, only
    /// the gun turns, the body follows it, and no alignment check is made.
    /// </summary>
    public bool tank;
    private bool aLive = true;
    Transform finish;

    Transform point;

    Transform player;
    Transform attackTarget;

    /// <summary>
    /// Blocked flags from the probes: [0] is the left checker, [1] the right checker, [2] the rear
    /// ray.
    /// </summary>
    bool[] contacts = new bool[3];

    /// <summary>
    /// Must run before Update, which reads point, finish and player without checks. points[0]
    /// throws if no object is tagged Point. A later point replaces the current one only when
    /// strictly closer, so ties keep the earlier one.
    /// </summary>
    public void LoadData(GunScript gs,Spawner sp)
    {
        myGun = gs;
        mySpawn = sp;
        tankHP = maxHp;
        aLive = move = true;
        contacts[0] = false;
        contacts[1] = false;
        contacts[2] = false;
        t = t2 = angle = angleTrack = 0;
        GameObject[] points = GameObject.FindGameObjectsWithTag("Point");
        point = points[0].transform;
        for (int i = 1; i < points.Length;i++)
        {
            if (Vector3.Distance(points[i].transform.position, transform.position) < Vector3.Distance(point.position, transform.position))
            {
                point = points[i].transform;
            }
        }
        finish = GameObject.FindGameObjectWithTag("Finish").transform;

        player = GameObject.FindGameObjectWithTag("Player").transform;
        // Gives each part controller a reference back to this tank, so part hits can come back
        // through GetPartDmg.
        lGc.SetTankAI = tGc.SetTankAI = rGc.SetTankAI = this;
    }

    /// <summary>
    /// Acts only while driving, so a track hit during turning or aiming changes nothing but the
    /// angle set in GetPartDmg. It starts mode 5 for 15 seconds, after which Update calls
    /// RepairTrack.
    /// </summary>
    void DmgTrack()
    {
        if (move)
        {
            info.gameObject.SetActive(true);
            info.sprite = repair;
            lGuslo = true;
            t = 15;
            direction = 5;
            move = false;
        }
       
    }

    /// <summary>
    /// Clears the repair icon and returns to driving; Update then runs CheckBlock in the same
    /// frame.
    /// </summary>
    void RepairTrack()
    {
        info.gameObject.SetActive(false);
        info.sprite = null;
        lGuslo = false;
        move = true;
    }

    /// <summary>
    /// n 1 and 2 are track hits. n 10 applies the gun's own bullet damage and leads to the
    /// turret-blown death. Other values do nothing.
    /// </summary>
    public void GetPartDmg(int n)
    {
        switch (n)
        {
            case 1:
                // Skipped in mode 5 so repeated track hits do not push the target further. For
                // example, heading 90 becomes 70 on a left hit and 110 on a right one.
                if (direction != 5)
                {
                    angle = transform.eulerAngles.y - 20;
                }
                DmgTrack();
                break;
            case 2:
                if (direction != 5)
                {
                    angle = transform.eulerAngles.y + 20;
                }
                DmgTrack();
                break;
            case 10:
                
                ShowMinusHP(myGun.BulletDamage(),true);
                break;
        }
    }


    /// <summary>
    /// Applies damage d directly with the ordinary death; n is not read.
    /// </summary>
    public void GetPartDmg(int n,int d)
    {
        ShowMinusHP(d,false);
    }

    /// <summary>
    /// Prefers whatever Spawner.FindT34 returns and falls back to the player when it returns null.
    /// </summary>
    void FindEnemy()
    {
        Transform t = mySpawn.FindT34();
        if (t == null)
        {
            attackTarget = player;
        }
        else
        {
            attackTarget = t;
        }
    }

    /// <summary>
    /// Re-targets when the target is gone or inactive. With a clear line of sight it picks mode 3
    /// or 4 (Random.Range with int bounds excludes 5) and sets the aiming time: sightingSpeed 10
    /// gives t = 15 / 2 = 7.5. Without a line of sight it goes back to driving.
    /// </summary>
    public void StartShot()
    {
        if (attackTarget == null || !attackTarget.gameObject.activeSelf)
        {
            FindEnemy();
        }
        lookA.LookAt(attackTarget.position + Vector3.up);
        if (CanShoot())
        {
            int random = Random.Range(3, 5);
            t = 15 / (sightingSpeed / 5);
            direction = random;
            info.gameObject.SetActive(true);
            info.sprite = dengion;
            move = false;
        }
        else
        {
            move = true;
            direction = 0;
            t = t2 = 0;
            attack = false;
        }
    }

    /// <summary>
    /// Takes a given target and skips re-targeting. Both outcomes leave move true, so the caller
    /// decides whether to stop; CheckBlock does so by returning false for modes 3 and 4.
    /// </summary>
    public void StartShot(Transform target)
    {
        attackTarget = target;
        lookA.LookAt(attackTarget.position + Vector3.up);
        if (CanShoot())
        {
            int random = Random.Range(3, 5);
            t = 15 / (sightingSpeed / 5);
            direction = random;
            info.gameObject.SetActive(true);
            info.sprite = dengion;
            move = true;
        }
        else
        {
            move = true;
            direction = 0;
            t = t2 = 0;
            attack = false;
        }
    }
    /// <summary>
    /// Fills in a missing target first, then casts a line between points two units above both
    /// positions; any collider in between blocks the shot.
    /// </summary>
    bool CanShoot()
    {
       
        if (attackTarget == null)
        {
            FindEnemy();
        }
        Vector3 f = transform.position + Vector3.up * 2f;
        Vector3 c = attackTarget.position + Vector3.up*2f;
        if (!Physics.Linecast(f,c))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns to driving and hides the icon; attack is cleared so a later aim can start Shoot
    /// again.
    /// </summary>
    public void StopShooting()
    {
        move = true;
        direction = 0;
        t = t2 = 0;
        attack = false;
        info.gameObject.SetActive(false);
    }

    /// <summary>
    /// Probes left, right and rear for colliders tagged TBody, Block, House, T34 or Water. It
    /// returns true only when driving can go on; otherwise it sets a mode and its duration. A hit
    /// with any other tag leaves that flag at its earlier value. The rear ray points along negative
    /// local right, which is behind the tank.
    /// </summary>
    bool CheckBlock()
    {
        RaycastHit hit;

        // Ray normalizes its direction, so the reach comes from the distance passed to Raycast: 4
        // for the side probes, 2 for the rear.
        Ray r = new Ray(transform.position, -transform.right * 2f);

        Ray rL = new Ray(leftChacker.position, leftChacker.right * 4);

        Ray rR = new Ray(rightChecker.position, rightChecker.right * 4);

        if (Physics.Raycast(rL, out hit, 4))
        {
            if (hit.collider.tag == "TBody" || hit.collider.tag == "Block" || hit.collider.tag == "House" || hit.collider.tag == "T34" || hit.collider.tag == "Water")
            {
                // A T34 in front of a side probe is engaged instead of avoided. If StartShot chose
                // mode 3 or 4, the method returns false at once, so Update stops driving and aims;
                // otherwise the contact is recorded like any obstacle.
                if (hit.collider.tag == "T34")
                {
                    StartShot(hit.collider.transform);
                    if (direction > 2) return false;
                }
                    contacts[0] = true;
            }
  

        }
        else
        {
            contacts[0] = false;
        }
        if (Physics.Raycast(rR, out hit, 4))
        {
            if (hit.collider.tag == "TBody" || hit.collider.tag == "Block" || hit.collider.tag == "House" || hit.collider.tag == "T34" || hit.collider.tag == "Water")
            {
                if (hit.collider.tag == "T34")
                {
                    StartShot(hit.collider.transform);
                    if (direction > 2) return false;
                }
                contacts[1] = true;
            }
        }
        else
        {
            contacts[1] = false;
        }
        if (Physics.Raycast(r, out hit, 2))
        {
            if (hit.collider.tag == "TBody" || hit.collider.tag == "Block" || hit.collider.tag == "House" || hit.collider.tag == "T34" || hit.collider.tag == "Water")
            {
                contacts[2] = true;
            }


        }
        else
        {
            contacts[2] = false;
        }

        // Checked from most to least blocked: all three spin for 1 second, both sides back up for
        // 0.3 seconds, one side turns away for 1 second. A rear contact alone does not stop the
        // tank.
        if (contacts[2] && contacts[0] && contacts[1])
        {
            direction = 6;
            t = 1;
            return false;
        }
        if (contacts[0] && contacts[1])
        {
            direction = 0;
            t = 0.3f;
            return false;
        }
        if (contacts[0])
        {
            direction = 1;
            t = 1;
            return false;
        }
        if (contacts[1])
        {
            direction = 2;
            t = 1;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Halts forward creep in mode 4 when either side is blocked, by switching to mode 3, which aims
    /// in place.
    /// </summary>
    private void CheckCreepBlock()
    {
        // Near-zero speed skips the probes and leaves mode 4 running.
        if (speed <= 0.01f)
        {
            return;
        }
        RaycastHit hit;

        // Reaches 3 units, shorter than CheckBlock, and T34 counts only as an obstacle here.
        Ray rL = new Ray(leftChacker.position, leftChacker.right * 3);
        Ray rR = new Ray(rightChecker.position, rightChecker.right * 3);
        if (Physics.Raycast(rL, out hit, 3))
        {
            if (hit.collider.tag == "TBody" || hit.collider.tag == "Block" || hit.collider.tag == "House" || hit.collider.tag == "T34" || hit.collider.tag == "Water")
            {
                contacts[0] = true;
            }

        }
        else
        {
            contacts[0] = false;
        }
        if (Physics.Raycast(rR, out hit, 3))
        {
            if (hit.collider.tag == "TBody" || hit.collider.tag == "Block" || hit.collider.tag == "House" || hit.collider.tag == "T34" || hit.collider.tag == "Water")
            {
                contacts[1] = true;
            }
        }
        else
        {
            contacts[1] = false;
        }
        if (contacts[0] || contacts[1])
        {
            direction = 3;
        }
    }

    /// <summary>
    /// Returns the tank to its pool with no wreck, counters or achievements.
    /// </summary>
    public void SilenceDestroy()
    {
        ResetTank(top.transform.localPosition);
        FastPoolManager.GetPool(tankID).FastDestroy(gameObject);
    }

    /// <summary>
    /// Ordinary death. It places a wreck from the death pool on the same pose, passes it the turret
    /// pose, and grants Sniper when the kill is more than 120 units from the gun.
    /// </summary>
    void Destr()
    {
        GameObject dt = FastPoolManager.GetPool(tankDeathID).FastInstantiate();
        dt.transform.position = transform.position;
        dt.transform.eulerAngles = transform.eulerAngles;
        dt.GetComponent<DeathTank>().TankController(true, tankDeathID);
        dt.GetComponent<DeathTank>().TopPos(top.position, top.eulerAngles);
        if (Vector3.Distance(myGun.gameObject.transform.position,  gameObject.transform.position) > 120)
        {
            UM_GameServiceManager.instance.UnlockAchievement("Sniper");
        }

        // The reset comes before the pool release so the next FastInstantiate gets a tank at full
        // health.
        ResetTank(top.transform.localPosition);
        FastPoolManager.GetPool(tankID).FastDestroy(gameObject);
    }

    /// <summary>
    /// Restores a pooled tank: removes any turret Rigidbody added by DestrTopUp, puts the turret
    /// back at pos, and resets flags and health. It also moves the tank 100 units along negative x.
    /// </summary>
    void ResetTank(Vector3 pos)
    {
        if (top.GetComponent<Rigidbody>() != null)
        {
            Destroy(top.GetComponent<Rigidbody>());
        }
        top.transform.localPosition = pos;
        top.transform.localEulerAngles = Vector3.zero;


        gui.SetActive(true);
        move = aLive = true;
        direction = 0;
        info.sprite = null;
        info.gameObject.SetActive(false);
        tankHP = maxHp;
        attack = false;
        lGuslo = false;
        transform.position -= Vector3.right * 100;
    }

    /// <summary>
    /// Turret-blown death. The turret gets a Rigidbody and is thrown up and spun, and the wreck is
    /// placed at once; after two seconds the wreck gets the turret's landing pose. aLive was
    /// already cleared, so Update does nothing meanwhile.
    /// </summary>
    IEnumerator DestrTopUp()
    {
        Vector3 posTank = transform.position;
        Vector3 topOldPos = top.localPosition;
        // Random.Range with int bounds returns -2 to 1 here, so x and z vary while the upward push
        // is always 5.
        Vector3 randT = new Vector3(Random.Range(-2, 2), 5, Random.Range(-2, 2));
        if (top.GetComponent<Rigidbody>() == null)
        {
            Rigidbody topRB = top.gameObject.AddComponent<Rigidbody>();
            // Faster tanks get lighter turrets: speed 1 gives mass 1.2.
            topRB.mass = 1.7f - speed/2;
            topRB.AddForce(randT, ForceMode.Impulse);
            // Torque reuses the same x and z with y cleared, so the spin is around a horizontal
            // axis.
            randT.y = 0;
            topRB.AddTorque(randT, ForceMode.Impulse);

        }
        gui.SetActive(false);

        GameObject dt = FastPoolManager.GetPool(tankDeathID).FastInstantiate();
        dt.transform.position = posTank;
        dt.transform.eulerAngles = transform.eulerAngles;
        dt.GetComponent<DeathTank>().TankController(false, tankDeathID);
        yield return new WaitForSeconds(2);
        dt.GetComponent<DeathTank>().TopPos(top.position, top.eulerAngles);
        // This kill grants EliteSniper instead, using the same 120-unit test measured after the
        // wait.
        if (Vector3.Distance(myGun.gameObject.transform.position, gameObject.transform.position) > 120)
        {
            UM_GameServiceManager.instance.UnlockAchievement("EliteSniper");
        }

        // topOldPos is the local position taken before the throw, since the turret has moved by
        // now.
        ResetTank(topOldPos);
        FastPoolManager.GetPool(tankID).FastDestroy(gameObject);
    }



    /// <summary>
    /// Dead tanks stay frozen until ResetTank sets aLive again.
    /// </summary>
    void Update()
    {
        if (!aLive)
        {
            return;
        }
        float tcA = transform.eulerAngles.y;
        if (move)
        {



            t2 -= Time.deltaTime;
          
            // Once a second it picks the next aim point, may start a shot, and reruns CheckBlock.
            if (t2 <= -1)
            {
                // Once past the waypoint on x, the tank heads for the finish instead.
                if (transform.position.x > point.position.x)
                {
                    lookA.LookAt(finish.position);
                }
                else
                {
                    lookA.LookAt(point.position);
                }
                // Within shootDistance and below x 60, each check has a 10 percent chance to stop
                // and aim; the return skips this frame's driving.
                if (player.transform.position.x - transform.position.x < shootDistance)
                {
                    if (transform.position.x < 60f)
                    {
                        if (Random.Range(0f, 1f) > 0.9f)
                        {
                            StartShot();
                            t2 = 0;
                            return;
                        }
                    }
                }
                gui.transform.LookAt(player.transform.position);
               move = CheckBlock();
                t2 = 0;
            }
            // Eases the heading toward lookA's yaw minus 90 at a third of deltaTime per frame, so
            // turns are gradual.
            tcA = Mathf.LerpAngle(tcA, lookA.eulerAngles.y - 90, Time.deltaTime / 3);
            transform.eulerAngles = Vector3.up * tcA;
            transform.Translate(Vector3.right * Time.deltaTime * speed, Space.Self);
            TransformTrack(1);
        }
        else
        {
            t -= Time.deltaTime;
            t2 -= Time.deltaTime;
            if (t2 < -2)
            {
                if (direction == 3 || direction == 4)
                {
                    if (attackTarget == null || !attackTarget.gameObject.activeSelf)
                    {
                        FindEnemy();
                    }
                    lookA.LookAt(attackTarget.position + Vector3.up);
                }
                    gui.transform.LookAt(player.transform.position);
                
                t2 = 0;
            }
            // After the mode time runs out, CheckBlock is called every frame until it allows
            // driving.
            if (t <= 0)
            {
                if (direction == 5)
                {
                    RepairTrack();
                }
                move = CheckBlock();
            }
            else
            {
                switch (direction)
                {
                    case 0:
                        // Backs away at a third of speed while easing toward the aim heading.
                        transform.Translate(Vector3.left * Time.deltaTime * speed / 3f, Space.Self);
                        tcA = Mathf.LerpAngle(tcA, lookA.eulerAngles.y - 90, Time.deltaTime / 2);
                        transform.eulerAngles = Vector3.up * tcA;
                        TransformTrack(2);
                        break;
                    case 1:
                        // Turns in place at four times speed degrees per second, with the two
                        // tracks scrolling in opposite directions.
                        transform.Rotate(Vector3.up * Time.deltaTime * speed * 4f);
                        TransformTrack(3);
                        break;
                    case 2:
                        transform.Rotate(Vector3.down * Time.deltaTime * speed * 4f);
                        TransformTrack(4);
                        break;
                    case 3:
                        // Fires once t is below 25: at sightingSpeed 5 (t = 15) at once, at 2.5
                        // (t = 30) after 5 seconds.
                        if (t < 25 && !attack)
                        {
                            StartCoroutine(Shoot());
                            attack = true;
                        }
                        if (tank)
                        {
                            float tcX3 = top.localEulerAngles.y;
                            float tgC3 = gun.localEulerAngles.z;


                            // Turret yaw turns at twice sightingSpeed degrees per second and gun
                            // pitch at sightingSpeed. The clamp keeps pitch within 15 degrees of
                            // level: 200 becomes 345, and 30 becomes 15.
                            tcX3 = Mathf.MoveTowardsAngle(tcX3, -90 + lookA.localEulerAngles.y, Time.deltaTime * sightingSpeed * 2);
                            tgC3 = Mathf.MoveTowardsAngle(tgC3, -lookA.localEulerAngles.x, Time.deltaTime * sightingSpeed);
                            if (tgC3 < 345 && tgC3 > 180)
                            {
                                tgC3 = 345;
                            }
                            if (tgC3 > 15 && tgC3 < 180)
                            {
                                tgC3 = 15;
                            }
                            top.localEulerAngles = Vector3.up * tcX3;

                            gun.localEulerAngles = Vector3.forward * tgC3;
                        }
                        else if (!tank){
                            Vector3 t3 = gun.localEulerAngles;

                            t3.x = 0;
                            t3.y = Mathf.MoveTowardsAngle(t3.y, -90 + lookA.localEulerAngles.y, Time.deltaTime * sightingSpeed * 2);
                            t3.z = Mathf.MoveTowardsAngle(t3.z, 1 - lookA.localEulerAngles.x, Time.deltaTime * sightingSpeed);
                            if (t3.z < 345 && t3.z > 180)
                            {
                                t3.z = 345;
                            }
                            if (t3.z > 15 && t3.z < 180)
                            {
                                t3.z = 15;
                            }
                            // The body follows only when the gun yaw is more than 10 degrees off
                            // centre either way, that is between 10 and 350.
                            if (gun.localEulerAngles.y < 350)
                            {
                                if (gun.localEulerAngles.y > 10)
                                { 
                                    transform.eulerAngles = Vector3.up * Mathf.LerpAngle(transform.eulerAngles.y,-90 + lookA.eulerAngles.y, Time.deltaTime * sightingSpeed /10);
                                }
                            }

                            gun.localEulerAngles = t3;
                        }
                        break;

                    case 4:
                        CheckCreepBlock();
                        if (t < 25 && !attack)
                        {
                            StartCoroutine(Shoot());
                            attack = true;
                        }
                        if (tank)
                        {
                            float tcX4 = top.localEulerAngles.y;
                            float tgC4 = gun.localEulerAngles.z;

                            tcX4 = Mathf.MoveTowardsAngle(tcX4, -90 + lookA.localEulerAngles.y, Time.deltaTime * sightingSpeed * 2);
                            tgC4 = Mathf.MoveTowardsAngle(tgC4, -lookA.localEulerAngles.x, Time.deltaTime * sightingSpeed);

                            if (tgC4 < 345 && tgC4 > 180)
                            {
                                tgC4 = 345;
                            }
                            if (tgC4 > 15 && tgC4 < 180)
                            {
                                tgC4 = 15;
                            }
                            top.localEulerAngles = Vector3.up * tcX4;

                            gun.localEulerAngles = Vector3.forward * tgC4;

                            // Creeps forward at a tenth of speed while aiming.
                            transform.Translate(Vector3.right * Time.deltaTime * speed / 10f, Space.Self);
                        }
                        else if (!tank)
                        {
                            Vector3 t3 = gun.localEulerAngles;

                            t3.x = 0;
                            t3.y = Mathf.LerpAngle(t3.y, -90 + lookA.localEulerAngles.y, Time.deltaTime * sightingSpeed * 2);
                            t3.z = Mathf.MoveTowardsAngle(t3.z, 1 - lookA.localEulerAngles.x, Time.deltaTime * sightingSpeed);
                            if (t3.z < 345 && t3.z > 180)
                            {
                                t3.z = 345;
                            }
                            if (t3.z > 15 && t3.z < 180)
                            {
                                t3.z = 15;
                            }
                            // Uses a tighter 5-degree dead zone than mode 3.
                            if (gun.localEulerAngles.y < 355)
                            {
                                if (gun.localEulerAngles.y > 5)
                                {
                                    transform.eulerAngles = Vector3.up * Mathf.LerpAngle(transform.eulerAngles.y, lookA.eulerAngles.y - 90, Time.deltaTime * sightingSpeed / 10);
                                }
                            }

                            gun.localEulerAngles = t3;
                        }
                        TransformTrack(5);
                        break;
                    case 5:
                        Vector3 uu = transform.eulerAngles;
                        // Eases toward angle; the tank does not translate while the track is down.
                        uu.y = Mathf.LerpAngle(uu.y, angle, Time.deltaTime * speed * 4);

                        transform.eulerAngles = uu;
                        break;
                    case 6:
                        // Spins at speed degrees per second for the one second set in CheckBlock.
                        transform.Rotate(Vector3.up * Time.deltaTime * speed);
                        break;
                }

            }

        }



    }
    
    /// <summary>
    /// Scrolls both track textures: 1 forward, 2 backward, 3 and 4 in opposite directions for
    /// turning in place, 5 at half rate for creeping; 0 does nothing. angleTrack is shared, so the
    /// offset carries over between modes.
    /// </summary>
    void TransformTrack(int dir)
    {
        switch (dir)
        {
            case 0:
                break;
            case 1:
                angleTrack += Time.deltaTime * 0.7f * speed;
                trackTexture[0].material.SetTextureOffset("_MainTex", Vector2.up * angleTrack);
                trackTexture[1].material.SetTextureOffset("_MainTex", Vector2.up * angleTrack);
                break;
            case 2:
                angleTrack -= Time.deltaTime * 0.7f * speed;
                trackTexture[0].material.SetTextureOffset("_MainTex", Vector2.up * angleTrack);
                trackTexture[1].material.SetTextureOffset("_MainTex", Vector2.up * angleTrack);
                break;
            case 3:
                angleTrack += Time.deltaTime * 0.7f * speed;
                trackTexture[0].material.SetTextureOffset("_MainTex", Vector2.up * angleTrack);
                trackTexture[1].material.SetTextureOffset("_MainTex", Vector2.up * -angleTrack);
                break;
            case 4:
                angleTrack += Time.deltaTime * 0.7f * speed;
                trackTexture[0].material.SetTextureOffset("_MainTex", Vector2.up * -angleTrack);
                trackTexture[1].material.SetTextureOffset("_MainTex", Vector2.up * angleTrack);
                break;
            case 5:
                angleTrack += Time.deltaTime * 0.35f * speed;
                trackTexture[0].material.SetTextureOffset("_MainTex", Vector2.up * angleTrack);
                trackTexture[1].material.SetTextureOffset("_MainTex", Vector2.up * angleTrack);
                break;
        }
    }

    /// <summary>
    /// Applies damage and updates the health bar. top selects the turret-blown death. aLive blocks
    /// Update at once, and any hit after death does nothing.
    /// </summary>
    public void ShowMinusHP(int dmg,bool top)
    { 
        if (!aLive)
        {
            return;
        }
        if (!HPImage.gameObject.activeSelf)
        {
            HPImage.gameObject.SetActive(true);
        }
        tankHP -= dmg;
        // The float cast avoids integer division: maxHp 100 and tankHP 70 give 0.7 rather than 0.
        HPImage.fillAmount = (float)tankHP / maxHp;
        if (tankHP <= 0)
        {
            // Cleared first so that further hits and Update stop before the death sequence starts.
            aLive = false;
            myGun.countTanks--;
            myGun.killedAtRound++;
            myGun.CheckAch(true);
            if (ElliteTank > 0)
            {
                myGun.CheckQuests(ElliteTank);
            }
            // Here top is the parameter, which hides the turret field of the same name.
            if (top)
            {
                StartCoroutine(DestrTopUp());
            }
            else
            {
                Destr();
            }
        }
        else
        {
            // A surviving tank shows the damage number, and HideMinusHp clears it 0.2 seconds
            // later.
            minusHP.text = "-" + dmg;

            minusHP.GetComponent<Animator>().SetBool("Show",true);
            gui.transform.LookAt(player.transform.position);
            StartCoroutine(HideMinusHp());
        }
    }

    IEnumerator HideMinusHp()
    {
        yield return new WaitForSeconds(0.2f);
        // Skipped when DestrTopUp has hidden the GUI in the meantime.
        if (gui.activeSelf)
        {
            minusHP.GetComponent<Animator>().SetBool("Show", false);
        }
    }
    /// <summary>
    /// Each round re-aims, checks line of sight, waits speedShot, then fires if the turret is
    /// aligned and starts itself again. Losing sight ends the chain through StopShooting.
    /// </summary>
    IEnumerator Shoot()
    {
        lookA.LookAt(attackTarget.position + Vector3.up);
        if (CanShoot())
        {
            yield return new WaitForSeconds(speedShot);
            float ang = top.localEulerAngles.y - lookA.localEulerAngles.y + 90;
            // An ang near 0 or 360 means the turret yaw matches the aim within 3 degrees; guns
            // without a turret fire regardless.
            if ((ang >= -3 && ang <= 3) || (ang >=357 && ang <=363) || !tank)
            {
                // A target that went inactive during the wait triggers a new target search instead
                // of a shot.
                if (attackTarget != null && !attackTarget.gameObject.activeSelf)
                {
                    attack = false;
                    StartShot();
                    yield break;
                }
                fire.Play();
                GameObject newB = Instantiate(bullet);
                newB.GetComponent<BulletEnemy>().SetDmg = tankDmg;
                newB.GetComponent<BulletEnemy>().SetGS = myGun;
                newB.transform.parent = gun.transform;
                // The bullet is parented to the gun, spawned one unit along its right axis, then
                // pushed along that axis with an impulse of 1000.
                newB.transform.position = gun.position + gun.transform.right;
                newB.transform.localEulerAngles = Vector3.zero;
                newB.GetComponent<Rigidbody>().AddForce(newB.transform.right * 1000, ForceMode.Impulse);

            }
            // Keeps t above zero so the aiming mode does not expire while the chain runs.
            t = 25f;
            StartCoroutine(Shoot());
        }
        else
        {
            StopShooting();
            yield break;
        }
    }
}
