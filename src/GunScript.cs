/*
 * Runs the player's turret for one round and the screens around it. Update is a three-stage
 * machine on gameStage. Stage 0 aims the turret from the two SteeringWheel angles, advances reload
 * and support-weapon cooldowns and checks streak rewards. Stage 1 counts down a continue offer.
 * Stage 2 runs the end-of-round sequence once, guarded by Spawner.SpawnTimeGS. UI buttons call
 * Shot, ChangeBullet, TopDownCam, KatAttack and initT34, which spend stock held in Menu.LoadDatas
 * and reset the matching cooldown, while PlayerTakeDmg, the ad callbacks, PayToContinie,
 * RestartGame and MainMenu move the round between stages or reset its counters.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GunScript : MonoBehaviour
{


    /// <summary>
    /// Played once on every successful Shot.
    /// </summary>
    [SerializeField] private AudioSource shot;

    /// <summary>
    /// hitTop, hitBody, hitStrike, countTanks and killedAtRound are never increased in this file,
    /// only zeroed by RestartGame and MainMenu; gusloAtRound is counted by CheckAch.
    /// Leveler.GetPlayerInfo reads hitTop and hitBody at the end of the round.
    /// </summary>
    [Space(10)]

    [Header("Quests")]

    public int hitTop;
    public int hitBody;
    public int hitStrike;
    public int countTanks;
    public int killedAtRound;
    public int gusloAtRound;

    //GUI
    [Header("Rashodniki")]
    [SerializeField] Button rewardButton;
    [SerializeField] Image bulletImage;
    [SerializeField] Image bulletFugasImage;
    [SerializeField] Image bulletPodImage;
    [SerializeField] Image airStrikeImage;
    [SerializeField] Image tankImage;
    [SerializeField] Image bImage;
    [SerializeField] Image iImage;
    [SerializeField] Image katImage;
    [SerializeField] Image rewardImage;
    [SerializeField] RectTransform upDownTransformer;
    /// <summary>
    /// Indexed by bullet type 0 to 2 to show the loaded round in bImage.
    /// </summary>
    [SerializeField] Sprite[] bImages;
    [SerializeField] GameObject HightLightBullet;
    [SerializeField] GameObject HightLightFugas;
    [SerializeField] GameObject HightLightPodkal;
    [SerializeField] GameObject scopeImg;

    [SerializeField] GameObject AirStrike;
    [SerializeField] GameObject Katusha;
    /// <summary>
    /// Round model that slides into the breech during reload: GilzaOtstrel puts it back at local x
    /// = -5 and Update lerps it toward -0.05.
    /// </summary>
    [SerializeField] GameObject patron;
    [SerializeField] GameObject guiMain;
    [SerializeField] GameObject box;

    /// <summary>
    /// Created by InstaniatePriz, used by EndGameMenu and destroyed by EndGameMenuTwo, so
    /// EndGameMenu needs InstaniatePriz to have run first.
    /// </summary>
    private GameObject curentBox;


    [SerializeField] GameObject bullet;

    //Script
    [Header("Scripts")]

    [SerializeField] SteeringWheel leftRightController;
    [SerializeField] SteeringWheel upDownController;
    [SerializeField] Learning myLearn;
    [SerializeField] Leveler myLeveler;
    [SerializeField] Menu myMenu;
    [SerializeField] GPS myGPS;
    [SerializeField] Spawner mySpawner;
    [SerializeField] Text myText;
    [SerializeField] Text myHPText;
    /// <summary>
    /// Five stock labels: slots 0 and 1 show LoadDatas[0] and [1] (the two special shells), slot 2
    /// LoadDatas[2] (air strike), slot 3 LoadDatas[18] (tank), slot 4 LoadDatas[22] (Katusha).
    /// </summary>
    [SerializeField] Text[] countRashodniki;

    [SerializeField] Animator gunAnimator;
    [SerializeField] Animator menuAnimatro;

    [SerializeField] ParticleSystem fire;

    [SerializeField] Camera topDownCam;
    [SerializeField] Camera scopeCam;
    [SerializeField] Camera myCam;

    /// <summary>
    /// Starts at 100, but GetData, RestartGame and ContinieGame overwrite it from the upgrade
    /// values.
    /// </summary>
    int HP = 100;

    public GPS GetGPS
    {
        get
        {
            return myGPS;
        }
    }

    public Spawner GetSpawner
    {
        get
        {
            return mySpawner;
        }
    }

    /// <summary>
    /// Reads and writes HP directly; unlike PlayerTakeDmg it does not refresh myHPText or check for
    /// death.
    /// </summary>
    public int SetHP
    {
        get
        {
            return HP;
        }
        set
        {
            HP = value;
        }
    }

    /// <summary>
    /// Seconds since the current reload began; Update compares it with delayArm to decide when the
    /// gun is Ready.
    /// </summary>
    private float timer;
    /// <summary>
    /// Reload length in seconds, set by GetData. speedArm is 7 / delayArm, so the patron slides in
    /// faster when the reload is shorter.
    /// </summary>
    private float delayArm;
    private float speedArm;
    private float halfLiveTimer;
    private float gameTimer;
    /// <summary>
    /// Passed to the bullet only for standard rounds in Shot.
    /// </summary>
    private int PenetrateInt;
    private int ReflectInt;
    /// <summary>
    /// BulletType is the round now loaded (Shot treats 1 and 2 as special shells, anything else as
    /// standard). nextBullet is the type that becomes loaded after the next shot.
    /// </summary>
    private int BulletType;
    private int nextBullet;
    /// <summary>
    /// Highest hitStrike reached this round; Update raises it and InstaniatePriz passes it to
    /// Leveler.
    /// </summary>
    private int maxStrike;
    private int curentsGameScore;
    /// <summary>
    /// Continue-price multiplier. Only EndGameCount writes it, doubling it on each death, so it is
    /// not reset by RestartGame or MainMenu.
    /// </summary>
    private int halfEndGame;

    //GameStage Control
    private int gameStage; // 0 - game, 1 - freez, 2 - endGame
    private int BulletDMG;
    private bool Ready = true;
    private bool Scope;
    /// <summary>
    /// Mirrors the OnOff bool last sent to menuAnimatro.
    /// </summary>
    private bool sideMenu;
    //Противотанковые орудия
    private float airStrikeDelay = 30;
    private float katDelay = 60;
    private float tankDelay = 30;
    /// <summary>
    /// True from TopDownCam until a valid map click. While set, Update waits for the click and the
    /// air-strike cooldown does not advance.
    /// </summary>
    private bool airAttackStage;
    /// <summary>
    /// Point clicked on the map, kept for AirStrikeClear to hand to the spawner 9.8 s later.
    /// </summary>
    Vector3 posAirAttack;

    #region Timer

    /// <summary>
    /// Applies the saved orientation before Start. PlayerPrefs.GetInt returns 0 for a missing key,
    /// so a first launch gets portrait.
    /// </summary>
    void Awake()
    {
        SwitchScreen(PlayerPrefs.GetInt("ScreenOrientation"));
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(DeleayLoadAdsGps());
    }

    /// <summary>
    /// Waits 1.5 s before connecting the game service, then 0.5 s more before filling activeQuests
    /// from the keys Quests0, Quests1 and so on. A missing key yields quest id 0.
    /// </summary>
    IEnumerator DeleayLoadAdsGps()
    {
        yield return new WaitForSeconds(1.5f);
        myGPS.ConnectGPS();
        yield return new WaitForSeconds(0.5f);

        for (int z = 0; z < myGPS.activeQuests.Length; z++)
        {
            myGPS.activeQuests[z] = PlayerPrefs.GetInt("Quests" + z);
        }
    }

    /// <summary>
    /// The cooldown limit is 30 s minus LoadDatas[17], so an upgrade of 5 gives 25 s. A tank also
    /// needs stock in LoadDatas[18]; UseBullet(18) spends one before the label is refreshed from
    /// the new count.
    /// </summary>
    public void initT34()
    {
        int res = 30 - myMenu.LoadDatas[17];

        if (tankDelay >= res && myMenu.LoadDatas[18] > 0)
        {
            myMenu.UseBullet(18);
            mySpawner.T34();
            tankDelay = 0;
            countRashodniki[3].text = myMenu.LoadDatas[18].ToString();
            tankImage.fillAmount = 0;
        }
    }

    /// <summary>
    /// Recomputes the gun stats, then fills the five stock labels in the slot order described at
    /// countRashodniki.
    /// </summary>
    public void LoadStartData()
    {
        GetData();

        for (int u = 0; u < 3; u++)
        {
            countRashodniki[u].text = myMenu.LoadDatas[u].ToString();
        }

        countRashodniki[3].text = myMenu.LoadDatas[18].ToString();
        countRashodniki[4].text = myMenu.LoadDatas[22].ToString();
    }

    /// <summary>
    /// Called once per round from stage 2 of Update. It shows the end menu, scores the round
    /// through Leveler and spawns the prize box.
    /// </summary>
    void InstaniatePriz()
    {
        myMenu.endGameMenu.SetActive(true);
        Scope = false;

        myLeveler.UpdateGUI();

        curentsGameScore = myLeveler.GetPlayerInfo(hitTop, hitBody, maxStrike);

        myMenu.endScore.text = curentsGameScore.ToString() + " exp";

        myMenu.killedTanks.text = killedAtRound.ToString();

        // Average seconds per kill under 1.5 shows a dialog instead of posting. For example, 60 s
        // and 50 kills gives 1.2, which shows the dialog, while 120 s and 50 kills gives 2.4,
        // which is posted. With zero kills the float division gives infinity or NaN, neither of
        // which is below 1.5, so the score is posted.
        if (gameTimer / killedAtRound < 1.5f)
        {
            AndroidDialog.Create(Localization.getLocalizedString("Sorry"), Localization.getLocalizedString("YourResultNotOk"));
        }
        else
        {
            myGPS.PostScore(killedAtRound, gameTimer);
        }

        Debug.Log("timer" + gameTimer.ToString() + "killed" + killedAtRound.ToString());

        // The Box receives myMenu right after Instantiate. The reward menu is shown only if an ad
        // is ready at this moment.
        curentBox = Instantiate(box);
        if (Advertisement.IsReady())
        {
            myMenu.rewardMenu.SetActive(true);
        }
        else
        {
            myMenu.rewardMenu.SetActive(false);
        }
        curentBox.GetComponent<Box>().myMenu = myMenu;

    }

    /// <summary>
    /// Callback for the end-of-round reward ad. A finished ad adds one to the stored LoadDatas19
    /// count, the same count EndGameCount compares with halfEndGame to enable paying. A skipped or
    /// failed ad keeps the reward menu up so it can be retried.
    /// </summary>
    void HandleShowResultGame(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:

                int ic = PlayerPrefs.GetInt("LoadDatas19");
                ic++;
                PlayerPrefs.SetInt("LoadDatas19", ic);
                myMenu.rewardMenu.SetActive(false);
                TextMassage(Localization.getLocalizedString("Added"), true);

                break;
            case ShowResult.Skipped:
                myMenu.rewardMenu.SetActive(true);
                TextMassage(Localization.getLocalizedString("Error"), true);
                break;
            case ShowResult.Failed:
                myMenu.rewardMenu.SetActive(true);
                TextMassage(Localization.getLocalizedString("Error"), true);
                break;
        }
    }

    /// <summary>
    /// Callback for the menu reward ad. A finished ad adds one to LoadDatas19 and dims and disables
    /// the button, but Update re-enables it as soon as Advertisement.IsReady is true again.
    /// </summary>
    void HandleShowResultMenu(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:

                int ic = PlayerPrefs.GetInt("LoadDatas19");
                ic++;
                PlayerPrefs.SetInt("LoadDatas19", ic);

                Color cl = Color.black;
                cl.a = 0.1f;
                rewardImage.color = cl;
                rewardButton.interactable = false;
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    /// <summary>
    /// Callback for the continue ad. PayToContinie slows time to 0.001 while the ad plays. A
    /// finished ad resumes through ContinieGame; a skip or failure restores normal time and sends
    /// the round to stage 2.
    /// </summary>
    void HandleShowResultRessurect(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:

                ContinieGame();
                break;
            case ShowResult.Skipped:
                Time.timeScale = 1;
                gameStage = 2;
                break;
            case ShowResult.Failed:
                Time.timeScale = 1;
                gameStage = 2;
                break;
        }
    }

    /// <summary>
    /// Shows the ad only when one is ready. Otherwise nothing happens and no callback fires.
    /// </summary>
    public void AdsReward()
    {
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = HandleShowResultGame };
            Advertisement.Show("rewardedVideoZone", options);
        }
    }

    public void AdsRewardMenu()
    {
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = HandleShowResultMenu };
            Advertisement.Show("rewardedVideoZone", options);
        }
    }

    /// <summary>
    /// Opens the prize with the score stored by InstaniatePriz, then after 5 s EndGameMenuTwo
    /// removes the box and shows the end buttons.
    /// </summary>
    public void EndGameMenu()
    {
        curentBox.GetComponent<Box>().Priz(curentsGameScore);
        Invoke("EndGameMenuTwo", 5f);
    }

    /// <summary>
    /// Completes every active quest slot holding id n, so duplicate slots are each completed.
    /// </summary>
    public void CheckQuests(int n)
    {
        for (int i = 0; i < myGPS.activeQuests.Length; i++)
        {
            if (myGPS.activeQuests[i] == n)
            {
                myGPS.CompliteQuest(i, myGPS.activeQuests[i]);
            }
        }
    }


    #region Achievements

    /// <summary>
    /// Does nothing while the game service is not connected, so no counter changes then either.
    /// With k true it checks killedAtRound against exact milestones (30, 40, 50, 100) and zeroes
    /// gusloAtRound. With k false it counts gusloAtRound and unlocks Stop at exactly 5 and Stop2 at
    /// exactly 10.
    /// </summary>
    public void CheckAch(bool k)
    {
        if (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {


            if (k)
            {
                switch (killedAtRound)
                {
                    case 30:
                        SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("Defender");


                        for (int i = 0; i < myGPS.activeQuests.Length; i++)
                        {
                            if (myGPS.activeQuests[i] == 1)
                            {
                                myGPS.CompliteQuest(i, myGPS.activeQuests[i]);
                            }
                      }

                        break;
                    case 40:

                        for (int i = 0; i < myGPS.activeQuests.Length; i++)
                        {
                            if (myGPS.activeQuests[i] == 4)
                            {
                                myGPS.CompliteQuest(i, myGPS.activeQuests[i]);
                            }
                        }
                        break;
                    case 50:
                        SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("Hero");

                        break;
                    case 100:
                        SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("Hero2");
                        break;
                }

                gusloAtRound = 0;
            }
            else
            {
                gusloAtRound++;

                if (gusloAtRound == 5)
                {
                    SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("Stop");
                }
                if (gusloAtRound == 10)
                {
                    SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("Stop2");
                }
            }
        }
    }

    #endregion

    public void PlayerTakeDmg(int d) //при получении пулли HP (выстрел танка)
    {
        // Upgrade LoadDatas[16] is a percentage reduction: d = 40 with 25 gives 40 × 0.75 = 30,
        // and the cast truncates any fraction.
        float rDMG = d * (1 - myMenu.LoadDatas[16] / 100f);
        HP -= (int)rDMG;
        myHPText.text = HP.ToString();

        // Only the first lethal hit in stage 0 opens the countdown. Later hits still lower HP and
        // the label but cannot restart it.
        if (gameStage == 0 && HP <= 0) //Если игрок еще в игре но hp <=0
        {
            EndGameCount();
            gameStage = 1;
        }

    }

    /// <summary>
    /// Runs 5 s after EndGameMenu; clearing myText removes the death or surrender message.
    /// </summary>
    void EndGameMenuTwo()
    {
        Destroy(curentBox); //Удаление коробки
        myText.text = string.Empty;
        myMenu.prizPanel.SetActive(false);
        myMenu.endGameButtons.SetActive(true);
    }

    /// <summary>
    /// Setting the delays to 100 makes every support weapon ready at once. HP is rebuilt from
    /// LoadDatas[6] alone, without the dopStats multiplier that GetData applies.
    /// </summary>
    public void RestartGame()
    {
        Time.timeScale = 1;
        hitTop = hitBody = hitStrike = maxStrike = killedAtRound = gusloAtRound = countTanks = gameStage = 0;
        katDelay = tankDelay = airStrikeDelay = 100;
        gameTimer = 0f;
        sideMenu = false;
        Scope = false;

        scopeCam.gameObject.SetActive(false);
        myCam.gameObject.SetActive(true);
        myMenu.gameMenu.SetActive(true);

        myMenu.endGameButtons.SetActive(false);
        myMenu.prizPanel.SetActive(true);
        myMenu.endGameMenu.SetActive(false);
        myMenu.getBox.SetActive(true);
        myMenu.halfEndGameMenu.SetActive(false);

        scopeImg.SetActive(false);

        HP = 100 + (myMenu.LoadDatas[6] * 10);
        myHPText.text = HP.ToString();

        // Hides leftover wrecks, re-arms the one-shot stage-2 block through SpawnTimeGS, then
        // starts spawning again.
        ClearMap();
        mySpawner.SpawnTimeGS = true;
        mySpawner.InitTank();
        System.GC.Collect();
    }

    /// <summary>
    /// Same reset as RestartGame, but it shows the main menu and neither clears wrecks nor spawns
    /// tanks.
    /// </summary>
    public void MainMenu()
    {
        Time.timeScale = 1;
        hitTop = hitBody = hitStrike = maxStrike = killedAtRound = gusloAtRound = countTanks = gameStage = 0;
        katDelay = tankDelay = airStrikeDelay = 100;
        gameTimer = 0f;
        sideMenu = false;
        Scope = false;

        scopeCam.gameObject.SetActive(false);
        myCam.gameObject.SetActive(true);
        myMenu.mainMenu.SetActive(true);

        myMenu.endGameButtons.SetActive(false);
        myMenu.prizPanel.SetActive(true);
        myMenu.endGameMenu.SetActive(false);
        myMenu.getBox.SetActive(true);
        myMenu.halfEndGameMenu.SetActive(false);

        scopeImg.SetActive(false);

        HP = 100 + (myMenu.LoadDatas[6] * 10);
        myHPText.text = HP.ToString();

        mySpawner.SpawnTimeGS = true;
        System.GC.Collect();
    }

    /// <summary>
    /// The multiplier runs 1, 2, 4, 8 over successive deaths, because the first doubling of 0 is
    /// replaced with 1. The watch button is offered only at multiplier 1. The pay button is enabled
    /// when the stored LoadDatas19 count covers the multiplier, for example 3 against x2.
    /// </summary>
    void EndGameCount()
    {
        halfEndGame *= 2;
        if (halfEndGame == 0)
        {
            halfEndGame = 1;
        }

        halfLiveTimer = 0;
        myMenu.halfEndGameMenu.SetActive(true);
        myMenu.gameMenu.SetActive(false);
        myMenu.payCount.text = "x" + halfEndGame.ToString();

        if (Advertisement.IsReady() && halfEndGame == 1)
        {
            myMenu.GetWatchButton.interactable = true;
        }
        else
        {
            myMenu.GetWatchButton.interactable = false;
        }
        if (PlayerPrefs.GetInt("LoadDatas19") >= halfEndGame)
        {
            myMenu.GetPayButton.interactable = true;
        }
        else
        {
            myMenu.GetPayButton.interactable = false;
        }
    }

    /// <summary>
    /// Every tank stops shooting. Tanks within 20 units of the spawner's finishPos get
    /// ShowMinusHP(1000, false), so the player is not killed again at once on resuming.
    /// </summary>
    void ContinieGame()
    {
        foreach (GameObject g in mySpawner.tanks)
        {
            TankAI n = g.GetComponent<TankAI>();
            n.StopShooting();

            if (Vector3.Distance(g.transform.position, mySpawner.finishPos) < 20)
            {
                n.ShowMinusHP(1000, false);
            }
        }

        // Restores full base HP and normal time, refills the countdown circle for the next death
        // and returns to stage 0.
        HP = 100 + (myMenu.LoadDatas[6] * 10);
        myHPText.text = HP.ToString();

        Time.timeScale = 1;
        myMenu.halfEndGameMenu.SetActive(false);
        myMenu.gameMenu.SetActive(true);
        myMenu.CountCircleImg.fillAmount = 1;
        gameStage = 0;
        System.GC.Collect();
    }

    /// <summary>
    /// The gold branch asks Menu.CheckBuyGold to charge halfEndGame and ends the round at stage 2
    /// if that fails. The video branch nearly freezes time until HandleShowResultRessurect resolves
    /// it.
    /// </summary>
    public void PayToContinie(bool gold) // false - watch video
    {
        if (gold)
        {
            if (myMenu.CheckBuyGold(halfEndGame))
            {
                ContinieGame();
            }
            else
            {
                gameStage = 2;
            }
        }
        else if (!gold)
        {
            Time.timeScale = 0.001f;
            var options = new ShowOptions { resultCallback = HandleShowResultRessurect };
            Advertisement.Show("rewardedVideoZone", options);
        }
    }

    /// <summary>
    /// true is used for landscape and gives narrower fields of view. The wheel repositioning and
    /// UpdateWheel follow the same flag.
    /// </summary>
    void CamSwitch(bool close)
    {

        if (close)
        {
            myCam.fieldOfView = 40;
            scopeCam.fieldOfView = 20;
            upDownTransformer.anchoredPosition = new Vector3(-200, 220, 0);
        }
        else
        {
            myCam.fieldOfView = 60;
            scopeCam.fieldOfView = 25;
            upDownTransformer.anchoredPosition = new Vector3(-110, 220, 0);
        }
        leftRightController.UpdateWheel(close);
        upDownController.UpdateWheel(close);
    }

    /// <summary>
    /// Values 0 and 2 are portrait, 1 and 3 landscape. Any other value leaves the orientation alone
    /// but is still saved.
    /// </summary>
    public void SwitchScreen(int p)
    {
        switch (p)
        {
            case 0:
                Screen.orientation = ScreenOrientation.Portrait;
                CamSwitch(false);
                break;
            case 1:
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                CamSwitch(true);
                break;
            case 2:
                Screen.orientation = ScreenOrientation.PortraitUpsideDown;
                CamSwitch(false);
                break;
            case 3:
                Screen.orientation = ScreenOrientation.LandscapeRight;
                CamSwitch(true);
                break;
        }

        PlayerPrefs.SetInt("ScreenOrientation", p);
    }

    #endregion

    public int GetGameStage
    {
        get
        {
            return gameStage;
        }
    }

    /// <summary>
    /// Таймеры перезарядки, управление стадией игры. 0 - Игра, 1 - пауза, 2 - конец игры. Дальше поворот турели по установкам на кнопки и камере.
    /// </summary>
    void Update()
    {
        switch (gameStage)
        {
            case 0:
                #region Упраление танком. Квесты.
                if (hitStrike > maxStrike)
                {
                    maxStrike = hitStrike;

                    // maxStrike is raised before the connection check, so the streak is tracked
                    // offline, but rewards only fire while connected and only when maxStrike
                    // becomes exactly 4, 5, 7, 12 or 15. Cases 13 and 14 do nothing.
                    if (SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
                    {
                        switch (maxStrike)
                        {
                            case 13:
                                break;

                            case 14:
                                break;
                            case 4:

                                for (int i = 0; i < myGPS.activeQuests.Length; i++)
                                {
                                    if (myGPS.activeQuests[i] == 2)
                                    {
                                        myGPS.CompliteQuest(i, myGPS.activeQuests[i]);
                                        Debug.Log("Quest 4 kill complite");
                                    }
                                }
                                break;
                            case 5:

                                for (int i = 0; i < myGPS.activeQuests.Length; i++)
                                {
                                    if (myGPS.activeQuests[i] == 5)
                                    {
                                        myGPS.CompliteQuest(i, myGPS.activeQuests[i]);
                                        Debug.Log("Quest 5 kill complite");
                                    }
                                }
                                break;
                            case 7:
                                {
                                    SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("Series");
                                }
                                break;
                            case 12:
                                {
                                    SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("Series2");
                                }
                                break;
                            case 15:
                                {
                                    SA_Singleton<UM_GameServiceManager>.instance.UnlockAchievement("Series3");
                                }
                                break;


                        }
                    }                   
                }

                // Yaw comes from the left-right wheel and the z angle from the up-down wheel,
                // replacing the previous values each frame.
                Vector3 r = transform.localEulerAngles;

                r.y = leftRightController.GetAngle();
                r.z = upDownController.GetAngle();

                transform.localEulerAngles = r;

                // The main camera tracks the muzzle only while its Animator is off; during the
                // air-strike flight the animation drives it instead.
                if (myCam.GetComponent<Animator>().enabled == false)
                {
                    myCam.transform.LookAt(fire.transform.position);
                }

                //timers
                if (tankDelay <= 30 - myMenu.LoadDatas[17])
                {
                    // Each cooldown stops once it passes its limit. With LoadDatas[17] = 5,
                    // tankDelay climbs to just over 25 and the fill reaches 1. None of the
                    // cooldowns advances outside stage 0.
                    tankDelay += Time.deltaTime;
                    tankImage.fillAmount = tankDelay / (30 - myMenu.LoadDatas[17]);
                }


                if (katDelay <= 60 - myMenu.LoadDatas[23])
                {
                    katDelay += Time.deltaTime;
                    katImage.fillAmount = katDelay / (60 - myMenu.LoadDatas[23]);
                }

                if (Ready == false)
                {
                    // Each fill grows by deltaTime / delayArm, so it reaches 1 when timer reaches
                    // delayArm. Only the icon of the type being loaded fills.
                    timer += Time.deltaTime;

                    switch (BulletType)
                    {
                        case 0:
                            bulletImage.fillAmount += Time.deltaTime / delayArm;
                            break;
                        case 1:
                            bulletFugasImage.fillAmount += Time.deltaTime / delayArm;
                            break;
                        case 2:
                            bulletPodImage.fillAmount += Time.deltaTime / delayArm;
                            break;
                    }
                    iImage.fillAmount += Time.deltaTime / delayArm;

                    Vector3 res = patron.transform.localPosition;
                    res.x = Mathf.Lerp(res.x, -0.05f, Time.deltaTime * speedArm);
                    patron.transform.localPosition = res;

                    // Only the reload timer re-arms the gun, so Shot does nothing until timer
                    // exceeds delayArm.
                    if (timer > delayArm)
                    {
                        gunAnimator.SetBool("Arm", true);
                        Ready = true;
                    }
                }


                if (airAttackStage)
                {
                    if (Input.GetKeyDown(KeyCode.Mouse0))
                    {
                        // Clicks count only after the camera has risen to y ≥ 125. The ray from
                        // topDownCam reaches 100 units, so a click outside that range is ignored
                        // and the wait continues.
                        if (myCam.transform.position.y >= 125)
                        {
                            Ray mR = topDownCam.ScreenPointToRay(Input.mousePosition);
                            RaycastHit hit;
                            if (Physics.Raycast(mR, out hit, 100f))
                            {
                                // The unmodified hit point is kept for the damage call. The plane
                                // spawns 78 units along x from it at height 65.
                                Vector3 p = hit.point;
                                posAirAttack = p;
                                p.x += 78;
                                p.y = 65;

                                AirStrikeSpawn(p);
                                myCam.GetComponent<Animator>().SetBool("Main", false);
                                Invoke("DisableAnimatorCam", 1.05f);
                                myMenu.gameMenu.SetActive(true);
                                airAttackStage = false;
                            }

                        }
                    }
                }
                else
                {
                    // Advances only while no target is being chosen, so the cooldown restarts from
                    // 0 after the click.
                    if (airStrikeDelay <= 30 - myMenu.LoadDatas[14])
                    {
                        airStrikeDelay += Time.deltaTime;
                        airStrikeImage.fillAmount = airStrikeDelay / (30 - myMenu.LoadDatas[14]);
                    }
                }

                // Counted only in stage 0, so the countdown and end screens do not add to the
                // seconds-per-kill ratio in InstaniatePriz.
                gameTimer += Time.deltaTime;

                #endregion
                break;
            case 1:
                #region endGameCount
                // halfLiveTimer grows at half speed and passes 3 after about 6 s, the same time
                // the circle empties at 1/6 per second. The label shows 4 − halfLiveTimer rounded
                // by the "#" format, so it reads 4, 3, 2, 1.
                halfLiveTimer += Time.deltaTime / 2;
                myMenu.CountCircleImg.fillAmount -= Time.deltaTime / 6;
                myMenu.CountText.text = (4 - halfLiveTimer).ToString("#");

                if (halfLiveTimer > 3f)
                {
                    gameStage = 2;

                }
                #endregion
                break;
            case 2:
                // Runs once per round: clearing SpawnTimeGS blocks it until RestartGame or
                // MainMenu set it again.
                if (mySpawner.SpawnTimeGS)
                {
                    mySpawner.SpawnTimeGS = false;
                    myHPText.text = string.Empty;

                    //Resume UI
                    myMenu.gameMenu.SetActive(false);
                    myMenu.halfEndGameMenu.SetActive(false);
                    myMenu.CountCircleImg.fillAmount = 1;
                    scopeCam.gameObject.SetActive(false);
                    myCam.gameObject.SetActive(true);
                    myCam.GetComponent<Animator>().SetBool("Main", false);
                    Invoke("DisableAnimatorCam", 1f);
                    scopeImg.SetActive(false);


                    TextMassage(Localization.getLocalizedString("YouAreDeath"), false);
                    // If the air-strike view is still active, the camera is pulled back and the
                    // pending target click is cancelled.
                    if (myCam.GetComponent<Animator>().enabled)
                    {
                        myCam.GetComponent<Animator>().SetBool("Main", false);
                        Invoke("DisableAnimatorCam", 1.05f);
                        airAttackStage = false;
                    }
                    InstaniatePriz();
                    mySpawner.Clear();
                }
                break;
        }

        // Checked in every stage, so a button dimmed after a finished ad comes back whenever a new
        // ad is ready.
        if (!rewardButton.interactable && Advertisement.IsReady())
        {
            rewardImage.color = Color.white;
            rewardButton.interactable = true;
        }
    }


    #region GUI

    /// <summary>
    /// A temp message is cleared after 1 s; any other message stays until EndGameMenuTwo or another
    /// message replaces it.
    /// </summary>
    public void TextMassage(string t, bool temp)
    {
        myText.text = t;

        if (temp)
        {
            StartCoroutine(ClearMassage());
        }
    }

    IEnumerator ClearMassage()
    {
        yield return new WaitForSeconds(1f);

        // Skipped once HP is 0 or less, so messages shown after death or surrender stay on screen.
        if (HP > 0)
        {
            myText.text = string.Empty;
        }
    }

    #endregion

    void ClearMap()
    {
        // FindObjectsOfType returns only active objects, so inactive wrecks are not marked.
        DeathTank[] dT = FindObjectsOfType(typeof(DeathTank)) as DeathTank[];

        foreach (DeathTank d in dT)
        {
            d.SetHide = true;
        }
    }


    // Update Calculations for start and levelups
    public void GetData()
    {
        // Worked example: LoadDatas[3] = 10 gives delayArm 2.0 s and speedArm 3.5; LoadDatas[4] =
        // 5 gives penetration 70; LoadDatas[5] = 5 gives 20.
        delayArm = (30 - myMenu.LoadDatas[3]) / 10f;
        PenetrateInt = 60 + (myMenu.LoadDatas[4] * 2);
        ReflectInt = 25 - myMenu.LoadDatas[5];

        // HP and damage are scaled by dopStats[1] and dopStats[0] and then truncated: LoadDatas[6]
        // = 2 with dopStats[1] = 1.5 gives 120 × 1.5 = 180 HP.
        float newHP = (100 + (myMenu.LoadDatas[6] * 10)) * myMenu.dopStats[1];
        float DMG = (60 + myMenu.LoadDatas[7]) * myMenu.dopStats[0];

        HP = (int)newHP;
        BulletDMG = (int)DMG;

        speedArm = 7.0f / delayArm;

        myHPText.text = HP.ToString();
    }

    /// <summary>
    /// Работа с воздушным ударом. В этом же методе вызов камеры последующий
    /// </summary>
    public void TopDownCam()
    {
        // Needs no target selection in progress, a charged cooldown (30 s minus LoadDatas[14]) and
        // stock in LoadDatas[2].
        if (airAttackStage == false && airStrikeDelay >= 30 - myMenu.LoadDatas[14] && myMenu.LoadDatas[2] > 0)
        {
            // Scope is left first because Switchcam ignores calls once the camera Animator is
            // enabled on the next lines.
            if (Scope)
            {
                Switchcam();
            }
            myMenu.UseBullet(2);
            airStrikeDelay = 0;
            airStrikeImage.fillAmount = 0;
            myCam.GetComponent<Animator>().enabled = true;
            myCam.GetComponent<Animator>().SetBool("Main", true);

            // ShowSideMenu toggles the menu and only acts while gameMenu is active, so it has to
            // run before gameMenu is hidden.
            ShowSideMenu();
            myMenu.gameMenu.SetActive(false);
            countRashodniki[2].text = myMenu.LoadDatas[2].ToString();
            airAttackStage = true;

        }
    }

    void AirStrikeSpawn(Vector3 pos)
    {
        // The plane faces back along y. After 9.8 s AirStrikeClear applies the damage at the saved
        // point.
        Instantiate(AirStrike, pos, Quaternion.Euler(Vector3.up * 180f));
        Invoke("AirStrikeClear", 9.8f);
    }

    /// <summary>
    /// Работа с катушой. Реализация кнопки вызова,  катушей по времени заряжаемости
    /// </summary>
    public void KatAttack()
    {
        // The cooldown limit is 60 s minus LoadDatas[23], and stock comes from LoadDatas[22]. The
        // launcher always spawns at the same fixed point and rotation and is given the spawner.
        if (katDelay >= 60 - myMenu.LoadDatas[23] && myMenu.LoadDatas[22] > 0)
        {
            Vector3 pos = new Vector3(200, 150, -10);
            myMenu.UseBullet(22);
            katDelay = 0;
            katImage.fillAmount = 0;
            countRashodniki[4].text = myMenu.LoadDatas[22].ToString();

            GameObject h = Instantiate(Katusha, pos, Quaternion.Euler(0, 180f, 330f));

            h.GetComponent<Katusha_Controller>().SetSpawner = mySpawner;
            Debug.Log("KatInited");
        }
    }

    void AirStrikeClear()
    {
        mySpawner.AirAttack(posAirAttack);
    }

    #region SnipeMoment

    /// <summary>
    /// Общая активная камера
    /// </summary>
    public void Switchcam()
    {
        // Ignored while the camera Animator runs, so the view cannot switch during the air-strike
        // flight.
        if (!myCam.GetComponent<Animator>().enabled)
        {
            if (Scope)
            {
                Scope = false;
                scopeCam.gameObject.SetActive(false);
                myCam.gameObject.SetActive(true);
                scopeImg.SetActive(false);
                // Tutorial hooks: leaving scope while step object 3 is shown advances to stage 4,
                // and the dialog is hidden while scoped.
                if (myLearn != null)
                {
                    if (myLearn.objectsToHideAtStart[3].activeSelf)
                    {
                        myLearn.Stage(4);
                    }

                    myLearn.dialog.SetActive(true);
                }
            }
            else
            {
                Scope = true;
                myCam.gameObject.SetActive(false);
                scopeCam.gameObject.SetActive(true);
                scopeImg.SetActive(true);
                if (myLearn != null)
                {
                    myLearn.dialog.SetActive(false);
                }
            }
        }

    }

    #endregion

    #region END GAME

    /// <summary>
    /// Only opens the confirmation panel; EndGameFin performs the surrender.
    /// </summary>
    public void EndGameAndGatPriz()
    {
        myMenu.endGamePrizMenu.SetActive(true);
    }

    /// <summary>
    /// HP = 0 keeps ClearMassage from erasing text. Stage 2 makes the next Update run the
    /// end-of-round block, and time is restored in case the pause menu had stopped it.
    /// </summary>
    public void EndGameFin()
    {
        myMenu.endGamePrizMenu.SetActive(false);
        myMenu.pauseMenu.SetActive(false);
        HP = 0;
        gameStage = 2;

        StartCoroutine(endMassageDelay());
        Time.timeScale = 1;
    }

    /// <summary>
    /// The 0.2 s wait lets the stage-2 block write YouAreDeath first, so the surrender text is the
    /// one left on screen.
    /// </summary>
    IEnumerator endMassageDelay()
    {

        yield return new WaitForSeconds(0.2f);
        TextMassage(Localization.getLocalizedString("YouSurrended"), false);

    }

    public void ChangeBullet(int n)
    {
        // Types 1 and 2 need stock at LoadDatas[0] and [1]. When out, the selection quietly falls
        // back to the standard round with no highlight change.
        if (n > 0)
        {
            if (myMenu.LoadDatas[n - 1] <= 0)
            {
                nextBullet = 0;
                return;
            }
        }

        if (n == 0)
        {
            HightLightFugas.SetActive(false);
            HightLightPodkal.SetActive(false);
            HightLightBullet.SetActive(true);
        }
        else if (n == 1)
        {
            HightLightBullet.SetActive(false);
            HightLightPodkal.SetActive(false);
            HightLightFugas.SetActive(true);
        }
        else if (n == 2)
        {
            HightLightBullet.SetActive(false);
            HightLightFugas.SetActive(false);
            HightLightPodkal.SetActive(true);
        }

        // The first press of a new type only queues it for after the next shot. Pressing the same
        // type again reloads it at once. For example, with a standard round loaded, pressing 1
        // queues type 1, and pressing 1 again resets the reload and loads type 1 immediately.
        if (nextBullet != n)
        {
            nextBullet = n;

        }
        else
        {
            BulletType = n;
            Ready = false;
            timer = 0f;
            Invoke("GilzaOtstrel", 0.1f);
            gunAnimator.SetBool("Arm", false);
            bulletImage.fillAmount = 0;
            bulletFugasImage.fillAmount = 0;
            bulletPodImage.fillAmount = 0;
            iImage.fillAmount = 0;
            bImage.sprite = bImages[n];
        }
    }

    #endregion

    #region ShotActions

    /// <summary>
    /// Выстрел. В этом же методе инициализация перезадругни, звуки, запуск Particle effects
    /// </summary>
    public void Shot() //Метод выстрела
    {


        // Fires only when the reload has finished. The tutorial hook advances stage 3 to 4 on the
        // first shot.
        if (Ready) //Установки выстрела
        {

            if (myLearn != null)
            {
                if (myLearn.objectsToHideAtStart[2].activeSelf)
                {
                    myLearn.Stage(3);
                }
            }

            if (!fire.isPlaying)
            {
                fire.Play();
            }

            GameObject _bullet = Instantiate(bullet);
            shot.Play();
            Bullet t = _bullet.GetComponent<Bullet>();
            t.SetGun = this;
            t.SetSpawner = mySpawner;

            // Type 1 spends LoadDatas[0] and type 2 spends LoadDatas[1]. When the last one is
            // used, ChangeBullet(0) sets nextBullet to 0, so the reload after this shot loads a
            // standard round.
            if (BulletType == 1) //Для расходников (фугасный) для обновления установки расходников на выстрел
            {
                myMenu.UseBullet(0);

                if (myMenu.LoadDatas[0] <= 0)
                {
                    ChangeBullet(0);
                    bImage.sprite = bImages[0];

                }

                countRashodniki[0].text = myMenu.LoadDatas[0].ToString();

                t.SetTupe(true, false);
            }
            else if (BulletType == 2)//Для расходников (подкалиберны)
            {
                myMenu.UseBullet(1);

                if (myMenu.LoadDatas[1] <= 0)
                {
                    ChangeBullet(0);
                    bImage.sprite = bImages[0];
                }

                countRashodniki[1].text = myMenu.LoadDatas[1].ToString();

                t.SetTupe(false, true);
            }
            else //Стандартная (талонная)
            {
                // Only standard rounds receive the upgrade-based penetration and reflect values
                // from GetData.
                t.SetTupe(false, false);

                t.SetupBulletStats(PenetrateInt, ReflectInt);
            }
            t.UpdateBullet();

            // The bullet starts at the gun, is moved 1.6 units along its local x and pushed with
            // an impulse of 700 along transform.right, the same axis.
            _bullet.transform.position = transform.position;
            _bullet.transform.eulerAngles = transform.eulerAngles;
            _bullet.transform.Translate(Vector3.left * -1.6f, Space.Self);
            _bullet.GetComponent<Rigidbody>().AddForce(transform.right * 700, ForceMode.Impulse);

            // The casing ejects at 0.3 s and the recoil animation stops at 0.25 s.
            Invoke("GilzaOtstrel", 0.3f);
            Invoke("StopAnimation", 0.25f);
            gunAnimator.SetBool("Stage", true);

            // Clearing the fills and timer starts the next reload in Update. The queued type
            // becomes the loaded type, so nextBullet stays in force for later shots as well.
            iImage.fillAmount = bulletPodImage.fillAmount = bulletFugasImage.fillAmount = bulletImage.fillAmount = timer = 0;
            BulletType = nextBullet;

            bImage.sprite = bImages[BulletType];
            Ready = false;
        }

    }

    public int BulletDamage()
    {
        // Random.Range with ints excludes the upper bound, so damage 60 gives 50 to 69.
        return BulletDMG + Random.Range(-10, 10);
    }

    void StopAnimation()
    {

        // Clearing Arm here leaves it off until the reload in Update sets it again.
        gunAnimator.SetBool("Stage", false);
        gunAnimator.SetBool("Arm", false);
    }

    void GilzaOtstrel()
    {


        // Takes a casing from FastPoolManager pool 1004, parents it to the gun at local x -0.25
        // facing backward, and moves the patron to x -5, y 0.19 so Update can slide it back during
        // reload. The patron is hidden during the move and shown again after.
        patron.SetActive(false);
        Vector3 a = Vector3.zero;
        a.x = -0.25f;

        GameObject g = FastPoolManager.GetPool(1004).FastInstantiate();
        g.transform.parent = transform;
        g.transform.localPosition = a;
        g.transform.localEulerAngles = Vector3.up * 180;
        a.y = 0.19f;
        a.x = -5f;
        patron.transform.localPosition = a;

        patron.SetActive(true);
    }

    /// <summary>
    /// Анимация меню дополнительного и отвечает за активацию и disable обьекта
    /// </summary>
    public void ShowSideMenu()//Menu anim
    {
        // Acts only while gameMenu is visible; each call flips sideMenu and the OnOff animation.
        // Opening while tutorial step object 4 is shown advances to stage 5.
        if (myMenu.gameMenu.activeSelf)
        {
            if (!sideMenu)
            {
                menuAnimatro.SetBool("OnOff", true);
                sideMenu = true;

                if (myLearn != null)
                {
                    if (myLearn.objectsToHideAtStart[4].activeSelf)
                    {
                        myLearn.Stage(5);
                    }
                }

            }
            else if (sideMenu)
            {
                menuAnimatro.SetBool("OnOff", false);
                sideMenu = false;
            }
        }
    }

    void DisableAnimatorCam()
    {
        // Called through Invoke after the camera returns, letting Update aim the camera at the
        // muzzle again.
        myCam.GetComponent<Animator>().enabled = false;
    }

    #endregion

    #region Save&Load

    /// <summary>
    /// Изменение чувствительности для джойстиков
    /// </summary>
    public void SensChange()
    {
        // The wheel settings are active when the saved Wheel value is 1 or more. The slider value
        // is applied to both wheels and saved as Sens.
        bool h = false;
        float value = myMenu.mySens.value;
        int wheel = PlayerPrefs.GetInt("Wheel");

        if (wheel >= 1)
        {
            h = true;
        }

        leftRightController.UpdateSettings(value);
        leftRightController.activeSetting = h;

        upDownController.UpdateSettings(value);
        upDownController.activeSetting = h;

        PlayerPrefs.SetFloat("Sens", value);
    }

    public void Exitgame()
    {
        Application.Quit();
    }
    #endregion
}
