/*
 * Drives an enemy wave round. It spawns pooled TankAI enemies at spawn points, orders random
 * attacks, applies the area weapons (AirAttack, FugasShot, KatShot) and resets the scene through
 * Clear. getLevelItems must run first to set spawn points, finish, and trees or lamps. InitTank
 * then starts the round, and Update calls it again on a timer that slowly shortens. The tanks list
 * is shared by the spawn, weapon, scenery and finish-line checks, which skip null or inactive
 * entries. The localized messages cached in Start are shown through the gun.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;



public class Spawner : MonoBehaviour
{
    [SerializeField]
    private GunScript myGun;
    /// <summary>
    /// Map index set through SetMap. Clear and treeControll switch on it to pick trees or lamps.
    /// </summary>
    private int map;
    /// <summary>
    /// getLevelItems fills at most one of Trees or Lamps per map and leaves the other null.
    /// </summary>
    private TreeControll[] Trees;
    private LampControll[] Lamps;
    /// <summary>
    /// Taken from the map. Only indices 0 to 2 are ever used, so at least three points are needed.
    /// </summary>
    private Transform[] spawnPoints;
    private Transform finishTransform;
    /// <summary>
    /// Seconds since the last spawn tick, compared with delaySpawnAttack.
    /// </summary>
    private float timer;
    /// <summary>
    /// Seconds since the last scenery and quest check, which runs every 2 seconds.
    /// </summary>
    private float timerTwo;
    /// <summary>
    /// tanks holds enemies and alliedTanks the allied T34s. Pooled objects stay listed across rounds, and
    /// SetMassive marks them as listed.
    /// </summary>
    public List<GameObject> tanks = new List<GameObject>();
    private List<GameObject> alliedTanks = new List<GameObject>();
    private int count;
    /// <summary>
    /// Set by InitTank and cleared by Clear. Update does nothing while it is false.
    /// </summary>
    private bool gameOn;
    /// <summary>
    /// Seconds between spawn ticks. Update lowers it by 0.01 per second of play down to 1, and
    /// Clear resets it to 15. Starting from 12, it reaches 1 after about 1100 seconds.
    /// </summary>
    private float delaySpawnAttack = 12;

    private bool spawnTime = true;


    /// <summary>
    /// Messages looked up by index. Entries 0–3 are general texts and 4–13 are bullet-hit texts,
    /// filled in Start.
    /// </summary>
    private string[] textInfo = new string[14];

    public int SetMap
    {
        get
        {
            return map;
        }
        set
        {
            map = value;
        }
    }

    public bool GetGameOn
    {
        get
        {
            return gameOn;
        }
    }

    /// <summary>
    /// Valid only after getLevelItems has set the finish transform.
    /// </summary>
    public Vector3 finishPos
    {
        get
        {
            return finishTransform.position;
        }
    }

    public Transform GetAnySpawnPoint()
    {
        // Random.Range excludes 3, so one of the first three spawn points is returned.
        int n = UnityEngine.Random.Range(0, 3);
        return spawnPoints[n];
    }

    /// <summary>
    /// Caches localized texts once. SendMassageInfo and the weapon methods read from this array, so
    /// they rely on Start having run.
    /// </summary>
    void Start()
    {
        textInfo[0] = Localization.getLocalizedString("DestrTanks");

        textInfo[1] = Localization.getLocalizedString("Hit");
        textInfo[2] = Localization.getLocalizedString("Surrended");
        textInfo[3] = Localization.getLocalizedString("YouSurrended");

        textInfo[4] = Localization.getLocalizedBullet("HitTop");
        textInfo[5] = Localization.getLocalizedBullet("HitBody");
        textInfo[6] = Localization.getLocalizedBullet("HitTrack");
        textInfo[7] = Localization.getLocalizedBullet("HitTree");
        textInfo[8] = Localization.getLocalizedBullet("HitLamp");
        textInfo[9] = Localization.getLocalizedBullet("HitWater");
        textInfo[10] = Localization.getLocalizedBullet("HitGround");
        textInfo[11] = Localization.getLocalizedBullet("HitWall");
        textInfo[12] = Localization.getLocalizedBullet("HitNot");
        textInfo[13] = Localization.getLocalizedBullet("HitDeflect");
    }

    /// <summary>
    /// n indexes textInfo, so it must be in 0 to 13.
    /// </summary>
    public void SendMassageInfo(int n)
    {
        myGun.TextMassage(textInfo[n],true);
    }

    public bool SpawnTimeGS
    {
        get
        {
            return spawnTime;
        }
        set
        {
            spawnTime = value;
        }
    }

    /// <summary>
    /// Takes spawn points and the finish from the map, plus its trees or lamps depending on m.
    /// </summary>
    public void getLevelItems(Map _map,int m)
    {
        // Both arrays are cleared first, so an m outside 0–8 leaves neither trees nor lamps.
        Trees = null;
        Lamps = null;
        spawnPoints = _map.spawners;
        finishTransform = _map.finish;

        // Maps 3 to 5 use lamps, and maps 0–2 and 6–8 use trees. Clear and treeControll switch on
        // map, not m, so they reach the array set here only when the two agree.
        switch (m)
        {
            case (0):
                Trees = _map._trees;
                break;
            case (1):
                Trees = _map._trees;
                break;
            case (2):
                Trees = _map._trees;
                break;
            case (3):
                Lamps =_map._lamps;
                break;
            case (4):
                Lamps =_map._lamps;
                break;
            case (5):
                Lamps =_map._lamps;
                break;
            case (6):
                Trees = _map._trees;
                break;
            case (7):
                Trees = _map._trees;
                break;
            case (8):
                Trees =_map._trees;
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// Returns the first active allied tank, or null if none is active. Pooled tanks stay in the
    /// list while inactive.
    /// </summary>
    public Transform FindT34()
    {
        foreach (GameObject o in alliedTanks)
        {
            if (o != null && o.activeSelf)
            {
                return o.transform;
            }
        }
        return null;
    }

    public void T34() //активация Т34
    {
        int poolID = PlayerPrefs.GetInt("LoadDatas20"); // загружаемая Т34
        // The saved choice is clamped to 0–6 and offset by 500 to form the pool ID. A saved 9
        // gives pool 506, so allied tanks come from pools 500 to 506.
        poolID = Mathf.Clamp(poolID, 0, 6);
        poolID += 500;

        GameObject obj = FastPoolManager.GetPool(poolID).FastInstantiate();
        // The tank is placed slightly below the finish point.
        obj.transform.position = finishTransform.position - Vector3.up*0.07f;
        T34 tank = obj.GetComponent<T34>();
        tank.SetGun = myGun;
        tank.LoadData(poolID);
        // An object reused from the pool already has SetMassive set, so it is not added to
        // alliedTanks a second time.
        if (tank.SetMassive == false)
        {
            alliedTanks.Add(obj);
            tank.SetMassive = true;
        }
    }

    public void Clear() // Очистка сцены после проигрыша
    {
        // Every listed enemy and ally gets SilenceDestroy. The lists themselves are kept, so
        // pooled objects stay listed for the next round.
        foreach (GameObject o in tanks)
        {
            o.GetComponent<TankAI>().SilenceDestroy();
        }
        foreach (GameObject o in alliedTanks)
        {
            o.GetComponent<T34>().SilenceDestroy();
        }
        // The next round's spawn delay starts at 15, above the initial 12.
        delaySpawnAttack = 15;
        // Restores the trees or lamps knocked down during the round, chosen by the same map
        // grouping as getLevelItems.
        switch (map)
        {
            case (0):
                foreach (TreeControll o in Trees)
                {
                    o.Restart();
                }
                break;
            case (1):
                foreach (TreeControll o in Trees)
                {
                    o.Restart();
                }
                break;
            case (2):
                foreach (TreeControll o in Trees)
                {
                    o.Restart();
                }
                break;
            case (3):
                foreach (LampControll o in Lamps)
                {
                    o.ResetLamp();
                }
                break;
            case (4):
                foreach (LampControll o in Lamps)
                {
                    o.ResetLamp();
                }
                break;
            case (5):
                foreach (LampControll o in Lamps)
                {
                    o.ResetLamp();
                }
                break;
            case (6):
                foreach (TreeControll o in Trees)
                {
                    o.Restart();
                }
                break;
            case (7):
                foreach (TreeControll o in Trees)
                {
                    o.Restart();
                }
                break;
            case (8):
                foreach (TreeControll o in Trees)
                {
                    o.Restart();
                }
                break;
            default:
                break;
        }
        // Update stops spawning until InitTank runs again.
        gameOn = false;
    }

    /// <summary>
    /// Called every 2 seconds from Update. Any tree within 1.2 units of a listed tank gets Die, and
    /// any lamp gets BrekLamp. Every object is checked against every tank, so the cost is objects
    /// times tanks.
    /// </summary>
    void treeControll()
    {
        switch (map)
        {
            case (0):
                foreach (TreeControll ob in Trees)
                {
                    foreach (GameObject o in tanks)
                    {
                        if ((ob != null) && (o != null) && (Vector3.Distance(ob.transform.position, o.transform.position) < 1.2f))
                        {
                            ob.Die();
                        }
                    }
                }              
                break;
            case (1):
                foreach (TreeControll ob in Trees)
                {
                    foreach (GameObject o in tanks)
                    {
                        if ((ob != null) && (o != null) && (Vector3.Distance(ob.transform.position, o.transform.position) < 1.2f))
                        {
                            ob.Die();
                        }
                    }
                }                
                break;
            case (2):
                foreach (TreeControll ob in Trees)
                {
                    foreach (GameObject o in tanks)
                    {
                        if ((ob != null) && (o != null) && (Vector3.Distance(ob.transform.position, o.transform.position) < 1.2f))
                        {
                            ob.Die();
                        }
                    }
                }               
                break;
            case (3):
                foreach (LampControll ob in Lamps)
                {
                    foreach (GameObject o in tanks)
                    {
                        if ((ob != null) && (o != null) && (Vector3.Distance(ob.transform.position, o.transform.position) < 1.2f))
                        {
                            ob.BrekLamp();
                        }
                    }
                }
                break;
            case (4):
                foreach (LampControll ob in Lamps)
                {
                    foreach (GameObject o in tanks)
                    {
                        if ((ob != null) && (o != null) && (Vector3.Distance(ob.transform.position, o.transform.position) < 1.2f))
                        {
                            ob.BrekLamp();
                        }
                    }
                }
                break;
            case (5):
                foreach (LampControll ob in Lamps)
                {
                    foreach (GameObject o in tanks)
                    {
                        if ((ob != null) && (o != null) && (Vector3.Distance(ob.transform.position, o.transform.position) < 1.2f))
                        {
                            ob.BrekLamp();
                        }
                    }
                }                
                break;
            case (6):
                foreach (TreeControll ob in Trees)
                {
                    foreach (GameObject o in tanks)
                    {
                        if ((ob != null) && (o != null) && (Vector3.Distance(ob.transform.position, o.transform.position) < 1.2f))
                        {
                            ob.Die();
                        }
                    }
                }
                break;
            case (7):
                foreach (TreeControll ob in Trees)
                {
                    foreach (GameObject o in tanks)
                    {
                        if ((ob != null) && (o != null) && (Vector3.Distance(ob.transform.position, o.transform.position) < 1.2f))
                        {
                            ob.Die();
                        }
                    }
                }                
                break;
            case (8):
                foreach (TreeControll ob in Trees)
                {
                    foreach (GameObject o in tanks)
                    {
                        if ((ob != null) && (o != null) && (Vector3.Distance(ob.transform.position, o.transform.position) < 1.2f))
                        {
                            ob.Die();
                        }
                    }
                }               
                break;
            default:
                break;
        }
    }

    void Update()
    {
        if (gameOn)
        {
            // The delay falls by deltaTime/100 per frame, which is 0.01 per second, and is held at
            // a floor of 1.
            if (delaySpawnAttack > 1)
            {
                delaySpawnAttack -= Time.deltaTime / 100;
            }
            else delaySpawnAttack = 1;

            timer += Time.deltaTime;
            timerTwo += Time.deltaTime;

            // On each spawn tick, one random listed tank may be ordered to fire, then a new tank
            // is spawned and the timer restarts.
            if (timer >= delaySpawnAttack)
            {
                // Only a tank inside the box 14 < x < 50 and -20 < z < 5 gets StartShot. If the
                // picked tank is elsewhere, no one fires this tick.
                int rand = UnityEngine.Random.Range(0, tanks.Count);
                if (tanks[rand] != null) // Проверка настала ли пора для атаки
                    if (tanks[rand].transform.position.x > 14 && tanks[rand].transform.position.x < 50 && tanks[rand].transform.position.z > -20 && tanks[rand].transform.position.z < 5)
                    {
                        tanks[rand].GetComponent<TankAI>().StartShot();
                    }
                InitTank();
                timer = 0;

            }

            // Every 2 seconds, scenery near tanks is knocked down and quest 7 is checked.
            if (timerTwo > 2)
            {
                treeControll();
                // For each active slot holding quest 7, listed tanks with lGuslo set are counted.
                // A count of 4 or more completes that slot's quest.
                int i=0;
                for (int n = 0; n < myGun.GetGPS.activeQuests.Length; n++)
                {
                    if (myGun.GetGPS.activeQuests[n] == 7)
                    {
                        for (int r = 0; r < tanks.Count; r++)
                        {
                            if (tanks[r] != null && tanks[r].GetComponent<TankAI>().lGuslo)
                            {
                                i++;
                            }
                        }
                        if (i >= 4)
                        {
                            myGun.GetGPS.CompliteQuest(n, myGun.GetGPS.activeQuests[n]);
                        }
                    }
                }
                timerTwo = 0;
            }

            

        }
    }

    // Штука, которая вызывается при береске камня артой и наносит урон
    public void AirAttack(Vector3 pos)
    {
        // Radius is 7 plus a tenth of the saved LoadDatas13 level. Damage falls from 200 + radius*50
        // at the centre to 200 at the edge: at level 20 the radius is 9, and a tank 4 away takes
        // 200 + 5*50 = 450.
        float radius = PlayerPrefs.GetInt("LoadDatas13") / 10f + 7;
        // hit counts the active tanks inside the radius. It drives the message, achievements and
        // quests below.
        int hit = 0;
        for (int i = 0; i < tanks.Count; i++)
        {
            if (tanks[i] != null && tanks[i].activeSelf)
            {
                float dist = Vector3.Distance(tanks[i].transform.position, pos);
                if (dist < radius)
                {
                    hit++;
                    // Each hit raises hitBody and hitStrike on the gun, and CheckAch runs again.
                    myGun.hitBody++;
                    myGun.hitStrike++;
                    myGun.CheckAch(true);
                    int dmg = 200 + (int)((radius - dist) * 50);
                    tanks[i].GetComponent<TankAI>().ShowMinusHP(dmg,false);
                }
            }
        }

        // The thresholds are not exclusive: 10 hits unlock both achievements and also complete
        // quests 6 and 3.
        if (hit >= 10)
        {
            SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("Entry2");
        }

        if (hit >= 5)
        {
            SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("Entry");
        }

        if (hit >= 4)
        {
            for (int n = 0; n < myGun.GetGPS.activeQuests.Length; n++)
            {
                if (myGun.GetGPS.activeQuests[n] == 6)
                {
                    myGun.GetGPS.CompliteQuest(n, myGun.GetGPS.activeQuests[n]);
                }
            }
        }
        if (hit >= 3)
        {
            for (int n = 0; n < myGun.GetGPS.activeQuests.Length; n++)
            {
                if (myGun.GetGPS.activeQuests[n] == 3)
                {
                    myGun.GetGPS.CompliteQuest(n, myGun.GetGPS.activeQuests[n]);
                }
            }
        }

        // A strike that hits nothing resets hitStrike. Otherwise the count is appended to the
        // DestrTanks text.
        if (hit < 1)
        {
            myGun.hitStrike = 0;
        }
        else
        {
            myGun.TextMassage(textInfo[0]+hit.ToString(),true);
           }
    }

    /// <summary>
    /// Resolves a shell impact at pos. It damages active tanks within a radius that grows with
    /// LoadDatas15 and knocks down trees inside the same radius.
    /// </summary>
    public void FugasShot(Vector3 pos)
    {
        // Radius is 2 plus a twentieth of the saved LoadDatas15 level. Damage is BulletDamage minus
        // 20 per unit inside the radius: with radius 3 and distance 1, a tank takes BulletDamage - 40.
        float radius = PlayerPrefs.GetInt("LoadDatas15") / 20f + 2f;
        int hit = 0;
        for (int i = 0; i < tanks.Count; i++)
        {
            if (tanks[i] != null && tanks[i].activeSelf)
            {
                float dist = Vector3.Distance(tanks[i].transform.position, pos);
                if (dist < radius)
                {
                    hit++;
                    // The Hit message is sent once for each tank hit, not once per shot.
                    myGun.TextMassage(textInfo[1],true);
                    myGun.hitBody++;
                    myGun.hitStrike++;
                    myGun.CheckAch(true);
                    int dmg = (myGun.BulletDamage() - (int)((radius - dist) * 20));
                    tanks[i].GetComponent<TankAI>().ShowMinusHP(dmg,false);
                }
            }
        }
        // If no tank is hit, hitStrike is reset and the HitGround text is shown.
        if (hit < 1)
        {
            myGun.hitStrike = 0;
            myGun.TextMassage(textInfo[10], true);
        }
        // Trees is set only on tree maps. On lamp maps this shot leaves the scenery untouched.
        if (Trees != null)
        {
            foreach (TreeControll o in Trees)
            {
                if (o != null)
                {
                    if (Vector3.Distance(o.gameObject.transform.position, pos) < radius)
                    {
                        o.Die();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each tank is tested against every impact point. A tank within 7 of several points is hit and
    /// counted once per point, for 150 + 5 * LoadDatas24 each.
    /// </summary>
    public void KatShot(Vector3[] pos)
    {
        int strikeUpgrade = PlayerPrefs.GetInt("LoadDatas24") * 5; // загруженное улучшение
        // hit counts impacts, not tanks. It drives the streak reset, the achievement and the
        // message.
        int hit = 0;
        for (int i = 0; i < tanks.Count; i++)
        {
            if (tanks[i] != null && tanks[i].activeSelf)
            {
                foreach (Vector3 v in pos)
                {
                    float dist = Vector3.Distance(tanks[i].transform.position, v);
                    if (dist < 7)
                    {
                        Debug.Log("Distance: "+dist.ToString());
                        hit++;
                        myGun.hitBody++;
                        myGun.hitStrike++;
                        myGun.CheckAch(true);
                        // Damage per impact does not depend on distance: with LoadDatas24 at 4,
                        // each impact deals 170.
                        int dmg = 150 + strikeUpgrade;
                        Debug.Log("Dmg: " + dmg.ToString());
                        tanks[i].GetComponent<TankAI>().ShowMinusHP(dmg,false);
                    }
                }
            }
        }
        if (hit < 1)
        {
            myGun.hitStrike = 0;
        }
        // Ten or more counted impacts unlock the HayKatusha achievement.
        if (hit >= 10)
        {
            SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("HayKatusha");
        }
        // The count is reported even when it is 0.
        myGun.TextMassage(textInfo[0] + " " +hit.ToString(),true);
        Debug.Log("Hit:  "+hit.ToString());
    }

    /// <summary>
    /// Starts or continues the round. It spawns one pooled enemy while fewer than 15 have spawned,
    /// then schedules a finish-line check. Update calls it on every spawn tick, so each tick also
    /// starts one CheckFinLine coroutine.
    /// </summary>
    public void InitTank()
    {
        gameOn = true;
        if (myGun.countTanks < 15)
        {
            // The first spawn of a round also loads the gun's start data.
            if (myGun.countTanks == 0)
            {
                myGun.LoadStartData();
            }
            // Picks one of the first three spawn points.
            int spawn = UnityEngine.Random.Range(0, 3);
            // Destroyed entries are dropped. i-- keeps the index on the element that slides into
            // the removed slot.
            for (int i = 0; i < tanks.Count; i++)
            {
                if (tanks[i] == null)
                {
                    tanks.RemoveAt(i--);
                }
            }
            int tankType;


            // rank adds one tank type per 7 kills, capped at 29. With 20 kills, (20+7)/7 = 3, so
            // types 0 to 2 can spawn; at the cap, pools 0 to 28.
            int rank = (myGun.killedAtRound + 7) / 7;
            if (rank > 29)
            {
                rank = 29;
            }
            
            tankType = UnityEngine.Random.Range(0, rank);
            // The tank type is also the pool ID. Allied tanks use pools 500 and up.
            GameObject obj = FastPoolManager.GetPool(tankType).FastInstantiate();

            obj.transform.eulerAngles = spawnPoints[spawn].eulerAngles;
            obj.transform.position = spawnPoints[spawn].position;
            obj.GetComponent<TankAI>().LoadData(myGun, this);
            // A reused pooled tank already has SetMassive set, so it is listed only once.
            if (obj.GetComponent<TankAI>().SetMassive == false)
            {
                tanks.Add(obj);
                obj.GetComponent<TankAI>().SetMassive = true;
            }
            // countTanks counts spawns, not living tanks. After 15 spawns no more appear until
            // countTanks drops below 15 again.
            myGun.countTanks++;            
        }

        StartCoroutine(CheckFinLine());


    }

    /// <summary>
    /// One second after each spawn tick, every active listed tank within 2 units of the finish
    /// deals 1000 damage to the player. The Surrended text follows 0.2 s later, once for each such
    /// tank.
    /// </summary>
    private IEnumerator CheckFinLine()
    {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < tanks.Count; i++)
        {
            if ((tanks[i] != null) && tanks[i].activeSelf && (Vector3.Distance(tanks[i].transform.position, finishTransform.position) < 2))
            {
                myGun.PlayerTakeDmg(1000);
                yield return new WaitForSeconds(0.2f);
                myGun.TextMassage(textInfo[2], false);
            }
        }

    }
}
