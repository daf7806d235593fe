/*
 * Drives a computer-controlled tank: Update alternates between a driving branch and a timed
 * manoeuvre branch chosen by move, with direction picking the manoeuvre and t counting it down.
 * While driving, a check about once a second looks for a target, steers toward the nearest Point
 * or a spawn point and probes for obstacles with raycasts. An unblocked line to a tank found
 * within shootDistance switches to aiming, where the turret turns toward lookA and a
 * self-repeating Shoot coroutine fires when the aim is within 3 degrees. Hits reach ShowMinusHP,
 * which updates the health bar and, at zero HP, spawns a death object and returns the tank to its
 * pool. SetGun must be assigned before LoadData, which resets the state each time the object is
 * reused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class T34 : MonoBehaviour
{
    /// <summary>
    /// LoadData reads a spawn point from its GetSpawner and FindEnemy iterates that spawner's
    /// tanks, so SetGun must run before either.
    /// </summary>
    GunScript myGs;
    public GunScript SetGun
    {
        set
        {
            myGs = value;
        }
    }
    [SerializeField]
    Renderer[] trackTexture;
    [SerializeField]
    GameObject bullet;
    [SerializeField]
    GameObject gui;
    [SerializeField]
    float speed;
    [SerializeField]
    float speedShot;
    [SerializeField]
    float shootDistance;
    [SerializeField]
    float sightingSpeed;
    [SerializeField]
    ParticleSystem fire;
    [SerializeField]
    int maxHp;
    [SerializeField]
    int tankDmg;

    /// <summary>
    /// t counts down the current manoeuvre while move is false; t2 counts down from 0 to trigger
    /// the periodic checks in Update (at -1 while driving, below -2 otherwise) and is reset to 0
    /// after each one; angleTrack accumulates the track texture offset.
    /// </summary>
    float t, t2, gNaklon, angleTrack;
    /// <summary>
    /// direction selects the manoeuvre in Update: 0 reverse, 1 and 2 turn in place, 3 aim while
    /// standing, 4 aim while creeping, 6 spin; tankID is the pool key used to return this object.
    /// </summary>
    int n, direction, tankHP, tankID;
    bool lGuslo;
    bool inMassive;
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

    bool attack;

    [SerializeField]
    Image HPImage;
    [SerializeField]
    Text minusHP;
    [SerializeField]
    PartControllT34 tGc;

    [SerializeField]
    Transform leftChacker;
    [SerializeField]
    Transform rightChecker, top, gun, lookA;

    Transform point, player, enemy, sP;

    /// <summary>
    /// True selects the driving branch of Update; StartShot, CheckBlock and Shoot all change it.
    /// </summary>
    bool move = true;
    /// <summary>
    /// Obstacle flags for the left, right and front probes, in that order; they persist between
    /// calls.
    /// </summary>
    bool[] contacts = new bool[3];
    bool aLive = true;
    /// <summary>
    /// Resets state for a fresh life of a pooled object. Needs at least one object tagged Point and
    /// one tagged Player; the Point nearest this tank becomes the steering target.
    /// </summary>
    public void LoadData(int ID)
    {
        tankID = ID;
        move = aLive = true;
        lGuslo = attack = false;
        GameObject[] p = GameObject.FindGameObjectsWithTag("Point");
        point = p[0].transform;
        for (int i = 1; i < p.Length; i++)
        {
            if (Vector3.Distance(p[i].transform.position, transform.position) < Vector3.Distance(point.position, transform.position))
                point = p[i].transform;
        }

        sP = myGs.GetSpawner.GetAnySpawnPoint();
        player = GameObject.FindGameObjectWithTag("Player").transform;
        tGc.SetTankAI = this;
        HPImage.fillAmount = 1;
        tankHP = maxHp;
    }
    /// <summary>
    /// Each tank in range is tried in turn until one has a clear line; StartShot makes it the
    /// enemy with its direction and t. With none, there is no enemy.
    /// </summary>
    void FindEnemy()
    {
        enemy = null;
        foreach (GameObject i in myGs.GetSpawner.tanks)
        {
            if (i != null && i.activeSelf && Vector3.Distance(i.transform.position, transform.position) < shootDistance)
            {
                enemy = i.transform;
                // A failed StartShot also sets move true, attack false and direction 0, so a loop
                // that finds no clear line leaves the tank in driving mode.
                if (!StartShot())
                    enemy = null;
                else
                    break;
                t2 = 0;
            }
        }
    }



    /// <summary>
    /// Casts between points 2 units above this tank and above the enemy; true means no collider
    /// lies on that line.
    /// </summary>
    bool CanShoot()
    {
        Vector3 rayPos = transform.position + Vector3.up * 2;
        Vector3 enemyPos = enemy.position + Vector3.up * 2;

        if (Physics.Linecast(rayPos, enemyPos) == false)
        {
            return true;
        }
        else
        {

            return false;
        }
    }
    bool StartShot()
    {
        Vector3 rayPos = transform.position + Vector3.up * 2;
        Vector3 enemyPos = enemy.position + Vector3.up * 2;
        if (Physics.Linecast(rayPos, enemyPos) == false)
        {
            // Random.Range with int arguments excludes the maximum, so n is 3 or 4: aim standing
            // or aim while creeping.
            int n = UnityEngine.Random.Range(3, 5);
            t = 15f / (sightingSpeed / 5);
            direction = n;
            move = false;
            return true;
        }
        else

        {
            move = true;
            attack = false;
            direction = 0;
            return false;
        }
    }
    /// <summary>
    /// Probes 4 units left and right from the side checkers and 2 units ahead along
    /// -transform.right, the driving direction. Only TBody, Block, House, T34 or Water tags count;
    /// a hit on another tag leaves that flag as it was, while no hit clears it. Returns true when
    /// driving may continue, otherwise sets a one-second manoeuvre.
    /// </summary>
    bool CheckBlock()
    {
        //LeftSide
        RaycastHit hit;
        Ray rayLeft = new Ray(leftChacker.position, leftChacker.right * 4);
        if (Physics.Raycast(rayLeft, out hit, 4))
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

        //RightSide
        Ray rayRight = new Ray(rightChecker.position, rightChecker.right * 4);
        if (Physics.Raycast(rayRight, out hit, 4))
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

        //Front
        Ray rayFront = new Ray(transform.position, -transform.right * 2);
        if (Physics.Raycast(rayFront, out hit, 2))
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
        // All three blocked spins (6), both sides reverses (0), left only turns clockwise seen
        // from above (1), right only the other way (2). A blocked front with open sides returns
        // true and the tank keeps driving.
        if (contacts[2] && contacts[0] && contacts[1])
        {
            direction = 6;
            t = 1;
            return false;
        }
        else if (contacts[0] && contacts[1])
        {
            direction = 0;
            t = 1;
            return false;
        }
        else if (contacts[0])
        {
            direction = 1;
            t = 1;
            return false;
        }
        else if (contacts[1])
        {
            direction = 2;
            t = 1;
            return false;
        }
        else
        {
            return true;
        }

    }

    /// <summary>
    /// Shorter 3-unit side checks used while creeping during an attack. A hit stops the creep by
    /// switching to mode 3, which aims in place.
    /// </summary>
    void CheckCreepBlock()
    {
        //LeftSide
        RaycastHit hit;
        Ray rayLeft = new Ray(leftChacker.position, leftChacker.right * 3);
        if (Physics.Raycast(rayLeft, out hit, 3))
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

        //RightSide
        Ray rayRight = new Ray(rightChecker.position, rightChecker.right * 3);
        if (Physics.Raycast(rayRight, out hit, 3))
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

        // Switching to 3 keeps t and attack, so a running Shoot loop carries on while the hull
        // stops creeping.
        if (contacts[0] || contacts[1])
            direction = 3;
    }

    /// <summary>
    /// Returns the tank to its pool with no death object, unlike Destr.
    /// </summary>
    public void SilenceDestroy()
    {
          FastPoolManager.GetPool(tankID, null, false).FastDestroy(gameObject);

    }

    /// <summary>
    /// Places an object from pool 550 at this tank's position and rotation, passes it 550 through
    /// DeathTank.TankController, then returns the tank to its own pool under tankID.
    /// </summary>
    void Destr()
    {
        GameObject go = FastPoolManager.GetPool(550, null, true).FastInstantiate();
        go.transform.position = transform.position;
        go.transform.eulerAngles = transform.eulerAngles;
        go.GetComponent<DeathTank>().TankController(true, 550);

        FastPoolManager.GetPool(tankID, null, false).FastDestroy(gameObject);
    }
    void Update()
    {
        if (move)
        {
            t2 -= Time.deltaTime;
            if (t2 <= -1)
            {
                // A held enemy is rechecked by StartShot and returns at once on success, skipping
                // steering; a newly found one does not return, so CheckBlock below can overwrite
                // move and direction in the same check, and the attack then starts at the next
                // check through StartShot.
                if (enemy == null)
                {
                    FindEnemy();
                }
                else
                {
                    if (StartShot())
                        return;
                }
                // Steers toward the nearest Point while this tank's x is greater than the Point's,
                // and toward the spawn point sP once it is not.
                if (transform.position.x > point.position.x)
                {
                    lookA.LookAt(point.position);
                }
                else
                {
                    lookA.LookAt(sP.position);
                }
                move = CheckBlock();

                gui.transform.LookAt(player.transform.position);
                t2 = 0;
            }
            float angle = transform.eulerAngles.y;
            // Body yaw eases toward lookA yaw minus 270, that is plus 90, which turns local -X,
            // the axis Translate moves along, toward lookA's target; for lookA yaw 0 the body
            // settles at 90. The factor deltaTime/5 makes the turn slow.
            angle = Mathf.LerpAngle(angle, lookA.eulerAngles.y - 270, Time.deltaTime / 5f);
            transform.eulerAngles = Vector3.up * angle;
            transform.Translate(Vector3.left * Time.deltaTime * speed, Space.Self);
            TransformTrack(1);

        }
        else if (!move)
        {
            t -= Time.deltaTime;
            t2 -= Time.deltaTime;
            if (t2 < -2)
            {
                if (direction == 3 || direction == 4)
                {
                    if (enemy == null || !enemy.gameObject.activeSelf)
                    {
                        // FindEnemy runs StartShot again, so a new target restarts t at 75 /
                        // sightingSpeed, and finding only blocked tanks returns the tank to
                        // driving.
                        FindEnemy();
                    }
                    if (enemy != null)
                    {
                        lookA.LookAt(enemy.position + Vector3.up);
                    }
                }
                gui.transform.LookAt(player.transform.position);
                t2 = 0;
            }

            // When the manoeuvre time runs out CheckBlock picks the next step: clear means drive,
            // blocked starts another one-second manoeuvre. In aim modes Shoot sets t to 25 every
            // cycle, so this is reached only once shooting stops or a cycle takes longer than t.
            if (t <= 0)
            {
                if (direction == 3 || direction == 4)
                {
                    attack = false;
                }
                move = CheckBlock();
            }
            else
            {
                switch (direction)
                {
                    case 0:
                        // Reverses along local +X at half speed while turning that side toward
                        // lookA; lookA is re-aimed only in aim modes, so here it keeps its last
                        // target.
                        transform.Translate(Vector3.right * Time.deltaTime * (speed / 2), Space.Self);
                        float angle2 = transform.eulerAngles.y;
                        angle2 = Mathf.LerpAngle(angle2, lookA.eulerAngles.y - 90, Time.deltaTime / 3f);
                        transform.eulerAngles = Vector3.up * angle2;
                        TransformTrack(2);
                        break;
                    case 1:
                        transform.Rotate(Vector3.up * Time.deltaTime * speed);
                        TransformTrack(3);
                        break;
                    case 2:
                        transform.Rotate(Vector3.down * Time.deltaTime * speed);
                        TransformTrack(4);
                        break;
                    case 3:
                        // Case 3/4 starts the shooting loop once t is below 25, and the attack
                        // flag stops a second start. t comes from StartShot as 75 / sightingSpeed.
                        // With sightingSpeed 2.5, t is 30, so the first shot starts after about 5
                        // seconds; above sightingSpeed 3 it starts at once.
                        if (t < 25)
                        {
                            if (!attack)
                            {
                                StartCoroutine(Shoot());
                                attack = true;
                            }
                        }
                        // Turret yaw and gun pitch move toward lookA at sightingSpeed degrees per
                        // second, the yaw target carrying the same -270 offset as the hull. Pitch
                        // is held within 15 degrees either side of 0: 200 becomes 345, 40 becomes
                        // 15.
                        float angle31 = top.localEulerAngles.y;
                        float angle32 = gun.localEulerAngles.z;
                        angle31 = Mathf.MoveTowardsAngle(angle31, -270 + lookA.localEulerAngles.y, Time.deltaTime * sightingSpeed);
                        angle32 = Mathf.MoveTowardsAngle(angle32, lookA.localEulerAngles.x, Time.deltaTime * sightingSpeed);
                        if (angle32 < 345 && angle32 > 180)
                            angle32 = 345;
                        if (angle32 > 15 && angle32 < 180)
                            angle32 = 15;
                        top.localEulerAngles = Vector3.up * angle31;
                        gun.localEulerAngles = Vector3.forward * angle32;
                        break;
                    case 4:
                        CheckCreepBlock();
                        if (t < 25)
                        {
                            if (!attack)
                            {
                                StartCoroutine(Shoot());
                                attack = true;
                            }
                        }
                        float angle41 = top.localEulerAngles.y;
                        float angle42 = gun.localEulerAngles.z;
                        angle41 = Mathf.MoveTowardsAngle(angle41, -270 + lookA.localEulerAngles.y, Time.deltaTime * sightingSpeed);
                        angle42 = Mathf.MoveTowardsAngle(angle42, lookA.localEulerAngles.x, Time.deltaTime * sightingSpeed);
                        if (angle42 < 345 && angle42 > 180)
                            angle42 = 345;
                        if (angle42 > 15 && angle42 < 180)
                            angle42 = 15;
                        top.localEulerAngles = Vector3.up * angle41;
                        gun.localEulerAngles = Vector3.forward * angle42;
                        // Creeps forward at a tenth of speed, with the track scroll at half rate
                        // through mode 5.
                        transform.Translate(Vector3.left * Time.deltaTime * (speed / 10), Space.Self);
                        TransformTrack(5);
                        break;
                    case 6:
                        // Spins in place without scrolling the tracks.
                        transform.Rotate(Vector3.up * Time.deltaTime * speed);
                        break;
                }
            }
        }

    }

    /// <summary>
    /// Scrolls both track textures by angleTrack, which changes by 0.7 * speed per second, 3.5 for
    /// speed 5. Mode 2 runs backward, modes 3 and 4 give the two tracks opposite offsets for
    /// turning in place, mode 5 runs at half rate, mode 0 does nothing.
    /// </summary>
    void TransformTrack(int dir)
    {
        switch (dir)
        {
            case 0:
                break;
            case 1:
                angleTrack += Time.deltaTime * 0.7f * speed;
                // Renderer.material gives each renderer its own material instance, so the offset
                // changes only this tank's tracks.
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
                angleTrack += Time.deltaTime * 0.7f * speed / 2;
                trackTexture[0].material.SetTextureOffset("_MainTex", Vector2.up * angleTrack);
                trackTexture[1].material.SetTextureOffset("_MainTex", Vector2.up * angleTrack);
                break;
        }
    }

    /// <summary>
    /// Only part index 10 passes damage on to the health pool; other indices are ignored here.
    /// </summary>
    public void GetPartDmg(int n, int dmg)
    {
        if (n == 10)//HP
        {
            ShowMinusHP(dmg);
        }
    }
    public void GetPartDmg(int n)
    {
    }

    public void ShowMinusHP(int dmg)
    {
        // The health bar is shown from the first hit on.
        if (!HPImage.gameObject.activeSelf)
        {
            HPImage.gameObject.SetActive(true);
        }
        tankHP -= dmg;
        if (tankHP <= 0)
        {
            // aLive makes the death run once even when more hits land after HP reaches 0; LoadData
            // sets it back for the next life.
            if (aLive)
            {
                Destr();
                aLive = false;
            }
        }
        else
        {
            minusHP.text = "-" + dmg;
            gui.transform.LookAt(player.transform.position);
            // The cast avoids integer division: 30 of 100 HP fills the bar to 0.3 rather than 0.
            float fillAmountHP = (float)tankHP / maxHp;
            HPImage.fillAmount = fillAmountHP;
            minusHP.GetComponent<Animator>().SetBool("Show", true);
            // HideMinusHp clears the label's Show flag 0.2 seconds later.
            Invoke("HideMinusHp", 0.2f);
        }

    }
    void HideMinusHp()
    {
        minusHP.GetComponent<Animator>().SetBool("Show", false);
    }


    /// <summary>
    /// Fire loop started from aim modes: each cycle checks the line, waits speedShot, fires only if
    /// turret and gun are within 3 degrees of lookA, then sets t to 25 to hold the tank in aim mode
    /// and starts the next cycle. A missing enemy or blocked line ends the loop and returns the
    /// tank to driving with t2 reset.
    /// </summary>
    IEnumerator Shoot()
    {
        if (enemy != null)
        {
            bool canShoot = CanShoot();
            if (!canShoot)
            {
                move = true;
                attack = false;
                direction = 0;
                t2 = 0;
                yield break;
            }
            yield return new WaitForSeconds(speedShot);
            float angSide = top.localEulerAngles.y + 270 - lookA.localEulerAngles.y;
            float angUp = gun.localEulerAngles.z - lookA.localEulerAngles.x;
            // Both differences are accepted near 0 and near 360 to absorb wraparound; with turret
            // yaw 100 and lookA yaw 10, angSide is 100 + 270 - 10 = 360, which counts as aligned.
            if ((angSide >= -3 && angSide <= 3) || (angSide >= 357 && angSide <= 363))
            {
                if ((angUp >= -3 && angUp <= 3) || (angUp >= 357 && angUp <= 363))
                {
                    fire.Play();
                    // The bullet comes from Instantiate, not the pool, and is parented to the gun;
                    // it starts one unit along the gun's -X axis, the local 180-degree z turn
                    // points its right axis the same way, and the impulse of 1000 pushes it along
                    // that axis.
                    GameObject go = Instantiate(bullet);
                    go.GetComponent<BulletT>().SetDmg = tankDmg;
                    go.GetComponent<BulletT>().SetGun = myGs;
                    go.transform.parent = gun.transform;
                    go.transform.position = gun.position - gun.transform.right;
                    go.transform.localEulerAngles = Vector3.forward * 180;
                    go.GetComponent<Rigidbody>().AddForce(go.transform.right * 1000, ForceMode.Impulse);


                }



            }
            t = 25;
            StartCoroutine(Shoot());
        }
        else
        {
            move = true;
            attack = false;
            direction = 0;
            t2 = 0;
            yield break;
        }
    }
}
