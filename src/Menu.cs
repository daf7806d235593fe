/*
 * Runs the main menu, the settings panel and the shop, and keeps player progress in PlayerPrefs
 * under keys named "LoadDatas" plus an index. The LoadDatas array mirrors those keys. Awake picks
 * a localization code, restores the sensitivity, wheel, sound and quality settings, and spawns map
 * 0. Start resets the skin multipliers, fills the shop slots and sets the localized UI texts. Each
 * purchase re-reads its stored value, charges through CheckBuy (key 8) or CheckBuyGold (key 19),
 * then writes the new value back and refreshes the slot labels. Update and the Show methods keep
 * the shop, settings, quest and info panels from staying open at the same time.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// ChangeMap sets the background colors of both cameras for each map. On the maps with a dimmed
    /// sun, the scope camera gets its own color instead of copying the main camera's color.
    /// </summary>
    [SerializeField]
    private UnityEngine.Camera myMainCam, myScopeCAm;

    /// <summary>
    /// TextureChange sets this material's main texture to the gunTextures entry at the equipped
    /// skin index.
    /// </summary>
    [SerializeField]
    private Material gunMat;

    [SerializeField]
    private Texture[] gunTextures;

    /// <summary>
    /// When the shop, settings or info panel opens while questPanel is active, this object's
    /// ShowQPanel is called first.
    /// </summary>
    [SerializeField]
    private GPS myGPS;

    [SerializeField]
    private Light Sun;

    /// <summary>
    /// SetMap holds the index of the selected map. ChangeMap gives the spawner each new map's Map
    /// component, and StartPlay calls InitTank on it.
    /// </summary>
    [SerializeField]
    private Spawner mySpawner;
    public Spawner GetSpawner
    {
        get { return mySpawner; }
    }

    /// <summary>
    /// maps holds the map prefabs, indexed by map number. itemsShop holds the shop pages; ShowItems
    /// keeps exactly one of them active.
    /// </summary>
    [SerializeField]
    private GameObject[] maps,  itemsShop;

    [SerializeField]
    private GameObject play, exitMenu, firstRun, infoPanelGo, questPanel;

    /// <summary>
    /// These two buttons are only exposed through the getters below; nothing in this class calls
    /// them.
    /// </summary>
    [SerializeField]
    private Button watchAndContinie,  payAndContinie;
    public Button GetWatchButton
    {
        get { return watchAndContinie; }
    }
    public Button GetPayButton
    {
        get { return payAndContinie; }
    }

    public Text CountText, payCount;

    public Image CountCircleImg;

    public GameObject halfEndGameMenu, mainMenu, gameMenu, endGameMenu, endGameButtons, prizPanel, getBox,
                        pauseMenu, rewardMenu, endGamePrizMenu;

    [SerializeField]
    private GameObject mountLB;

    private GameObject curentMap;

    public Animator shopAnim, settingsAnim;

    [SerializeField]
    private Outline[] outlines;

    /// <summary>
    /// Each shop row has a price text and a have text. LoadInfo ties rows 0–7 to LoadDatas 0–7,
    /// rows 8–12 to LoadDatas 13–17, and rows 13–18 to LoadDatas 18, 20, 21, 22, 23 and 24.
    /// </summary>
    [SerializeField]
    private SlotData[] slots;

    public Slider mySens;
    [SerializeField]
    private Toggle soundOnOff, shadowsOnOff,wheelShow;

    [SerializeField]
    private Text haveMoney1, haveMoney2, sensShowText, codeBonusInfo;

    [SerializeField]
    Text[] multiLang;

    public Text endScore, killedTanks;

    /// <summary>
    /// Sensetivity comes from the "Sens" key. timerX counts seconds while the shop is open, so the
    /// money labels refresh about every 2 seconds.
    /// </summary>
    private float Sensetivity,timerX;

    private int bulletStandart, bulletPodkal;
    /// <summary>
    /// Consumable prices. Indices 0–2 belong to the items counted in LoadDatas 0–2, index 3 to
    /// BuyTank (LoadDatas18) and index 4 to BuyKat (LoadDatas22).
    /// </summary>
    [SerializeField]
    private int[] priceRashodniki;

    [SerializeField]
    private InputField myInputCodes;

    #region DopStatistics
    /// <summary>
    /// Two multipliers. Start resets them to 1, and TextureChangeButton sets both to (10 + i) / 10
    /// for the equipped skin i, so skin 3 gives 1.3.
    /// </summary>
    public float[] dopStats = new float[2];
    #endregion

    #region LoadStatsInfo
    /// <summary>
    /// Each entry n mirrors the PlayerPrefs key "LoadDatas"+n, and a missing key reads as 0. Index
    /// 8 is the balance CheckBuy spends, index 19 is the balance CheckBuyGold spends, and index 12
    /// is the sound-off flag. Upgrade levels run from 0 to 20, and the premium levels at 20 and 21
    /// run from 0 to 5.
    /// </summary>
    public int[] LoadDatas = new int[12];

    /// <summary>
    /// An upgrade from level L costs priceUpgrade × (L + 1). With 500, going from level 0 to 1
    /// costs 500, and going from 19 to 20 costs 10000.
    /// </summary>
    [SerializeField]
    private int priceUpgrade = 500;
    #endregion

    #region ChangeGunTexture
    private void TextureChange(int n)
    {
        gunMat.mainTexture = gunTextures[n];
    }
    /// <summary>
    /// Checks skins 0–5 and applies every skin whose "Skins"+i value is 2. If several match, the
    /// highest index wins, because each later match overwrites both the texture and the
    /// multipliers.
    /// </summary>
    public void TextureChangeButton()
    {
        for (int i = 0; i < 6; i++)
        {
            if (PlayerPrefs.GetInt("Skins" + i) == 2)
            {
                TextureChange(i);
                dopStats[0] =  (10f+i)/10f;
                dopStats[1] = (10f + i) / 10f; 
            }
        }
    }
    #endregion

    /// <summary>
    /// LangNew 0, which is also what a missing key returns, means auto-detect from the system
    /// language. Any other value is a choice saved by ChangeLangSettings. In both branches, an
    /// unknown value falls back to "eng".
    /// </summary>
    private void Awake()
    {
        if (PlayerPrefs.GetInt("LangNew") == 0)
        {
            switch(Application.systemLanguage)
            {
            case SystemLanguage.English:
                Localization.setLanguageCode (code: "eng"); break;
            case SystemLanguage.Russian:
                Localization.setLanguageCode (code: "rus"); break;
            case SystemLanguage.Korean:
                Localization.setLanguageCode (code: "kor"); break;
            case SystemLanguage.Chinese:
                Localization.setLanguageCode (code: "chi"); break;
            case SystemLanguage.Spanish:
                Localization.setLanguageCode (code: "spa"); break;
            case SystemLanguage.Thai:
                Localization.setLanguageCode (code: "tai"); break;
            case SystemLanguage.Japanese:
                Localization.setLanguageCode (code: "jap"); break;
             default:
                Localization.setLanguageCode (code: "eng"); break;
            }
        }
         else
        {
            switch (PlayerPrefs.GetInt("LangNew"))
            {
                case 1 : Localization.setLanguageCode (code: "rus"); break;
                case 2 : Localization.setLanguageCode (code: "eng"); break;
                case 3 : Localization.setLanguageCode (code: "kor"); break; 
                case 4 : Localization.setLanguageCode (code: "chi"); break; 
                case 5 : Localization.setLanguageCode (code: "spa"); break; 
                case 6 : Localization.setLanguageCode (code: "tai"); break; 
                case 7 : Localization.setLanguageCode (code: "jap"); break; 

                 default: Localization.setLanguageCode (code: "eng"); break; 

            }
        }
        
        // The language code must be set before Start calls getLocalizedString in LoadLang. Skin
        // multipliers applied here are reset to 1 in Start and then applied again.
        TextureChangeButton();
        // A missing key reads 0. Any stored value below 1 is replaced by 1.2 and saved, so the
        // slider never starts below 1.
        Sensetivity = PlayerPrefs.GetFloat("Sens");
        if (Sensetivity < 1f)
        {
            PlayerPrefs.SetFloat("Sens", 1.2f);
            Sensetivity = 1.2f;
        }
        if (PlayerPrefs.GetInt("Wheel") >= 1)
        {
            wheelShow.isOn = true;
        }
        else wheelShow.isOn = false;
        mySens.value = Sensetivity;
        // Each launch starts on map 0. Setting the spawner's SetMap and calling ChangeMap keep the
        // spawner and the visible map in step.
        mySpawner.SetMap = 0;
        ChangeMap(0);
        // SoundControll writes LoadDatas12, and the value 1 means muted. The toggle is set here so
        // it matches the volume.
        if (PlayerPrefs.GetInt("LoadDatas12") == 1 )
        {
            AudioListener.volume = 0;
            soundOnOff.isOn = false;
        }
        else 
        {
            AudioListener.volume = 1;
            soundOnOff.isOn = true ;
        }
        // A stored Quality below 1, which includes a missing key, selects quality level 0 with the
        // shadows toggle off. Exactly 1 selects level 4. Any other value leaves the quality level
        // and the toggle as they are.
        if (PlayerPrefs.GetInt ("Quality") < 1)
        {
            QualitySettings.SetQualityLevel (0, applyExpensiveChanges: true);
            shadowsOnOff.isOn = false;
        }
        else if (PlayerPrefs.GetInt("Quality") == 1)
        {
            QualitySettings.SetQualityLevel (4, applyExpensiveChanges: true);
            shadowsOnOff.isOn = true ;
        }
    }
    /// <summary>
    /// This runs after Awake has set the language code. The multipliers are reset before
    /// TextureChangeButton so that a skin that is no longer equipped leaves them at 1.
    /// </summary>
    private void Start()
    {
        dopStats[0] = 1f;
        dopStats[1] = 1f;
        TextureChangeButton();
        this.LoadInfo();
        LoadLang();
    }

    /// <summary>
    /// Chained assignments give several labels the same localized text. The highest index used is
    /// 114, so multiLang needs at least 115 entries.
    /// </summary>
    private void LoadLang()
    {
        multiLang[0].text = Localization.getLocalizedString (key: "TouchToStart");
        multiLang[1].text = Localization.getLocalizedString("Skip");
        multiLang[82].text = multiLang[50].text = multiLang[2].text = Localization.getLocalizedString("Shop");
        multiLang[3].text = Localization.getLocalizedString("Fugas");
        multiLang[109].text =  multiLang[13].text =  multiLang[10].text = multiLang[7].text = multiLang[4].text = Localization.getLocalizedString("YouHave");
        multiLang[114].text =multiLang[113].text =  multiLang[110].text =  multiLang[46].text =  multiLang[25].text =  multiLang[96].text =  multiLang[92].text = multiLang[43].text =  multiLang[40].text =  multiLang[37].text =  multiLang[34].text =  multiLang[31].text =  multiLang[28].text =  multiLang[22].text =  multiLang[19].text =  multiLang[14].text =  multiLang[11].text = multiLang[8].text = multiLang[5].text = Localization.getLocalizedString("Buy");
        multiLang[6].text = Localization.getLocalizedString("SubCalliber");
        multiLang[9].text = Localization.getLocalizedString("AirStrike");
        multiLang[12].text = Localization.getLocalizedString("Tank");
        multiLang[47].text =  multiLang[15].text = Localization.getLocalizedString("Back");
        multiLang[49].text =  multiLang[16].text = Localization.getLocalizedString("Upgrade");
        multiLang[17].text = Localization.getLocalizedString("DealDmg");
        multiLang[101].text = multiLang[45].text =multiLang[42].text =multiLang[39].text =multiLang[36].text= multiLang[33].text =  multiLang[99].text =  multiLang[30].text =  multiLang[27].text = multiLang[24].text =multiLang[21].text= multiLang[18].text = Localization.getLocalizedString("Now");
        multiLang[20].text = Localization.getLocalizedString("ReloadSpeed");
        multiLang[23].text = Localization.getLocalizedString("PenetrateChanse");
        multiLang[26].text = Localization.getLocalizedString("DeflectChanse");
        multiLang[29].text = Localization.getLocalizedString("Armor");
        multiLang[32].text = Localization.getLocalizedString("AirStrikeDistance");
        multiLang[35].text = Localization.getLocalizedString("AirStrikeTime");
        multiLang[38].text = Localization.getLocalizedString("FugasDistance");
        multiLang[41].text = Localization.getLocalizedString("ReduceDmg");
        multiLang[44].text = Localization.getLocalizedString("TankTime");
        multiLang[48].text = Localization.getLocalizedString("Sensetiv");
        multiLang[53].text = multiLang[52].text = Localization.getLocalizedString("Level");
        multiLang[51].text = Localization.getLocalizedString("TouchToStartButton");
        multiLang[54].text = Localization.getLocalizedString("TapToGet");
        multiLang[55].text = Localization.getLocalizedString("TopBodySer");
        multiLang[56].text = Localization.getLocalizedString("DestrTanks");
        multiLang[57].text = Localization.getLocalizedString("Again");
        multiLang[58].text = Localization.getLocalizedString("Menu");
        multiLang[59].text = Localization.getLocalizedString("Exit");
        multiLang[60].text = Localization.getLocalizedString("WatchVid");
        multiLang[61].text = Localization.getLocalizedString("GetGold");
        multiLang[62].text = Localization.getLocalizedString("WantExit");
        multiLang[78].text = multiLang[63].text = Localization.getLocalizedString("Yes");
        multiLang[79].text = multiLang[64].text = Localization.getLocalizedString("No");
        multiLang[65].text = Localization.getLocalizedString("Info");
        multiLang[66].text = Localization.getLocalizedString("InfoText");
        multiLang[75].text = multiLang[68].text = multiLang[67].text = Localization.getLocalizedString("Click");
        multiLang[69].text = Localization.getLocalizedString("AnotherGames");
        multiLang[70].text = Localization.getLocalizedString("LumberJack");
        multiLang[71].text = Localization.getLocalizedString("PostmanRunner");
        multiLang[72].text = Localization.getLocalizedString("FlappyParrot");
        multiLang[73].text = Localization.getLocalizedString("Data");
        multiLang[74].text = Localization.getLocalizedString("ResetLearning");
        multiLang[76].text = Localization.getLocalizedString("DaysOnFront");
        multiLang[77].text = Localization.getLocalizedString("EndGameAndPriz");
        multiLang[80].text = Localization.getLocalizedString("LangChanse");
        multiLang[81].text = Localization.getLocalizedString("BestMount");
        multiLang[83].text = multiLang[85].text = multiLang[84].text = Localization.getLocalizedString("NoNewQuest");
        multiLang[86].text = Localization.getLocalizedString("Get2000");
        multiLang[87].text = Localization.getLocalizedString("Get20000");
        multiLang[88].text = Localization.getLocalizedString("Get200000");
        multiLang[89].text = Localization.getLocalizedString("Buy40");
        multiLang[90].text = Localization.getLocalizedString("Buy100");
        multiLang[91].text = Localization.getLocalizedString("Buy600");
        multiLang[93].text = Localization.getLocalizedString("ShareTw");
        multiLang[94].text = Localization.getLocalizedString("ShareFb");
        multiLang[95].text = Localization.getLocalizedString("Share");
        multiLang[97].text = Localization.getLocalizedString("Prem");
        multiLang[98].text = Localization.getLocalizedString("UpgradeT34");
        multiLang[100].text = Localization.getLocalizedString("MoneyChanse");
        multiLang[102].text = Localization.getLocalizedString("Dmg");
        multiLang[103].text = Localization.getLocalizedString("Speed");
        multiLang[104].text = Localization.getLocalizedString("HP");
        multiLang[105].text = Localization.getLocalizedString("Heal");
        multiLang[106].text = Localization.getLocalizedString("Pay");
        multiLang[107].text = Localization.getLocalizedString("Katusha");
        multiLang[111].text = Localization.getLocalizedString("KatushaTime");
        multiLang[112].text = Localization.getLocalizedString("KatushaDmg");
    }
    /// <summary>
    /// This only saves the choice. Awake reads it, so the new language takes effect on the next
    /// load.
    /// </summary>
    public void ChangeLangSettings(int l)
    {
        PlayerPrefs.SetInt("LangNew", l);
    }
    /// <summary>
    /// Awake reads this value to restore the wheel toggle. Any value of 1 or more counts as shown.
    /// </summary>
    public void ShowHideWheel(bool shw)
    {
        if (shw)
        {
            PlayerPrefs.SetInt("Wheel", 1);
        } else PlayerPrefs.SetInt("Wheel",0);
    }
    /// <summary>
    /// Moves the selection one step, staying within 0 to maps.Length − 1. The map is rebuilt only
    /// if the index actually changed, so pressing next on the last map does nothing.
    /// </summary>
    public void ChangeMapButton(bool more)
    {
        int localMap = mySpawner.SetMap;
        if (more && localMap < maps.Length - 1)
        {
            localMap++;
        }
        if (!more && localMap > 0)
        {
            localMap--;
        }
        if (localMap != mySpawner.SetMap)
        {
            this.ChangeMap(localMap);
            mySpawner.SetMap = localMap;
        }
    }
    /// <summary>
    /// Rebuilds the map even when n is already the selected one. ChangeMap clamps the index before
    /// using it.
    /// </summary>
    public void SelectLevel(int n)
    {
        ChangeMap(n);
        mySpawner.SetMap = n;
    }
    public void SendMail()
    {
      
    }
    /// <summary>
    /// Returns the name of the instantiated clone, which Unity gives a "(Clone)" suffix. The field
    /// is first set by Awake through ChangeMap(0).
    /// </summary>
    public string CurentMapName()
    {
        return this.curentMap.name;
    }
    /// <summary>
    /// Destroys the old instance before making the new one, so only one map exists at a time. It
    /// then sets the lighting for the index, hands the map to the spawner and PlayControll, and
    /// forces a garbage collection after the swap.
    /// </summary>
    private void ChangeMap(int m)
    {
        if (curentMap != null)
        {
            Destroy(curentMap);
        }
        m = Mathf.Clamp(m, 0, maps.Length);
        curentMap = Instantiate(maps[m]);
        // Maps 0, 2, 9 and 11 set only the fog color, so they keep the fog density and end
        // distance left by the previous map. An index above 11 keeps every lighting setting from
        // before.
        switch (m)
        {
            case 0: Sun.intensity = 1.1f; myMainCam.backgroundColor = new Color(0.43f, 0.76f, 0.94f); myScopeCAm.backgroundColor = myMainCam.backgroundColor;
                RenderSettings.fogColor = new Color(0.37f, 0.486f, 0.3f); break;
            case 1: Sun.intensity = 0.1f; myMainCam.backgroundColor = new Color(0.12f, 0.125f, 0.13f); myScopeCAm.backgroundColor = new Color(0.07f, 0.075f, 0.08f);
                RenderSettings.fogColor = new Color(0.1f, 0.1f, 0.1f); RenderSettings.fogDensity = 70f; RenderSettings.fogEndDistance = 100f; break;
            case 2: Sun.intensity = 1.1f; myMainCam.backgroundColor = new Color(0.43f, 0.76f, 0.94f); myScopeCAm.backgroundColor = myMainCam.backgroundColor;
                RenderSettings.fogColor = new Color(0.85f, 0.85f, 0.85f); break;
            case 3: Sun.intensity = 1.1f; myMainCam.backgroundColor = new Color(0.43f, 0.76f, 0.94f); myScopeCAm.backgroundColor = myMainCam.backgroundColor;
                RenderSettings.fogColor = new Color(0.37f, 0.35f, 0.28f); RenderSettings.fogDensity = 70f; RenderSettings.fogEndDistance = 100f; break;
            case 4: Sun.intensity = 0.1f; myMainCam.backgroundColor = new Color(0.12f, 0.125f, 0.13f); myScopeCAm.backgroundColor = new Color(0.07f, 0.075f, 0.08f);
                RenderSettings.fogColor = new Color(0.1f, 0.1f, 0.1f); RenderSettings.fogDensity = 70f; RenderSettings.fogEndDistance = 100f; break;
            case 5: Sun.intensity = 1.1f; myMainCam.backgroundColor = new Color(0.43f, 0.76f, 0.94f); myScopeCAm.backgroundColor = myMainCam.backgroundColor;
                RenderSettings.fogColor = new Color(0.85f, 0.85f, 0.85f); RenderSettings.fogDensity = 70f; RenderSettings.fogEndDistance = 100f; break;
            case 6: Sun.intensity = 1f; myMainCam.backgroundColor = new Color(0.43f, 0.76f, 0.94f); myScopeCAm.backgroundColor = myMainCam.backgroundColor;
                RenderSettings.fogColor = new Color(0.37f, 0.486f, 0.3f); RenderSettings.fogDensity = 90f; RenderSettings.fogEndDistance = 120f; break;
            case 7: Sun.intensity = 0.1f; myMainCam.backgroundColor = new Color(0.12f, 0.125f, 0.13f); myScopeCAm.backgroundColor = new Color(0.07f, 0.075f, 0.08f);
                RenderSettings.fogColor = new Color(0.1f, 0.1f, 0.1f); RenderSettings.fogDensity = 90f; RenderSettings.fogEndDistance = 120f; break;
            case 8: Sun.intensity = 1f; myMainCam.backgroundColor = new Color(0.43f, 0.76f, 0.94f); myScopeCAm.backgroundColor = myMainCam.backgroundColor;
                RenderSettings.fogColor = new Color(0.85f, 0.85f, 0.85f); RenderSettings.fogDensity = 90f; RenderSettings.fogEndDistance = 120f; break;
            case 9: Sun.intensity = 1.1f; myMainCam.backgroundColor = new Color(0.43f, 0.76f, 0.94f); myScopeCAm.backgroundColor = myMainCam.backgroundColor;
                RenderSettings.fogColor = new Color(0.37f, 0.486f, 0.3f); break;
            case 10: Sun.intensity = 0.1f; myMainCam.backgroundColor = new Color(0.12f, 0.125f, 0.13f); myScopeCAm.backgroundColor = new Color(0.07f, 0.075f, 0.08f);
                RenderSettings.fogColor = new Color(0.1f, 0.1f, 0.1f); RenderSettings.fogDensity = 70f; RenderSettings.fogEndDistance = 100f; break;
            case 11: Sun.intensity = 1.1f; myMainCam.backgroundColor = new Color(0.43f, 0.76f, 0.94f); myScopeCAm.backgroundColor = myMainCam.backgroundColor;
                RenderSettings.fogColor = new Color(0.85f, 0.85f, 0.85f); break;
        }
        // Every map prefab must carry a Map component, which is passed to the spawner together
        // with the index.
        this.mySpawner.getLevelItems(curentMap.GetComponent<Map>(), m);
        this.play.GetComponent<PlayControll>().ReloadData(m);
            GC.Collect();
    }
    /// <summary>
    /// Handler for the shadows toggle. It saves 1 with quality level 4, or 0 with level 0, and
    /// Awake restores the same pairs.
    /// </summary>
    public void ShadowsOnOff(bool sw)
    {
        if (sw)
        {
            QualitySettings.SetQualityLevel(4, applyExpensiveChanges: true);
            PlayerPrefs.SetInt("Quality", 1);
        }
        else
        {
            QualitySettings.SetQualityLevel(0, applyExpensiveChanges: true);
            PlayerPrefs.SetInt("Quality", 0);
        }
    }

    #region Update
    /// <summary>
    /// While the shop is open, this hides the play and info objects every frame, refreshes the
    /// money labels, and lets Escape close the shop. Otherwise it shows the play object every
    /// frame, and Escape toggles the exit menu.
    /// </summary>
    private void Update()
    {
        if (shopAnim.gameObject.activeSelf)
        {
            // The timer only advances while the shop is open, and it resets only after it passes 2
            // seconds. Time left over from a closed shop carries into the next opening.
            timerX += Time.deltaTime;
            if (timerX > 2f)
            {
                this.UpdateMoney();
                timerX = 0;
            }
            play.SetActive(false);
            infoPanelGo.SetActive(false);
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (shopAnim.gameObject.activeSelf)
                {
                    this.ShowShop();
                }
                
            }
        }
         else 
        {
            play.SetActive(true);
            if( settingsAnim.gameObject.activeSelf)
            {
                // The "#.#" format shows one decimal place, so a slider value of 1.25 appears as
                // "1.3".
                sensShowText.text = mySens.value.ToString("#.#");
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (exitMenu.activeSelf)
                {
                    this.exitMenu.SetActive(false);
                }
                else
                {
                    this.exitMenu.SetActive(true);
                }
                
            }
        }
       
    }
    #endregion

    #region Pause
    /// <summary>
    /// Opening the pause menu sets timeScale to 0. Invoke delays use scaled time, so the delayed
    /// hides in ShowShop and ShowSettings wait until the game resumes.
    /// </summary>
    public void Pause()
    {
        if (pauseMenu.activeSelf == false)
        {
            this.pauseMenu.SetActive(true);
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
            this.pauseMenu.SetActive(false);
        }
    }
    #endregion

    public void UpdateInfo()
    {
       
         this.LoadInfo();
    }
    private void LoadInfo()
    {

        // Reloads every entry from PlayerPrefs so the array matches storage before any label is
        // built.
        for (int n = 0; n < LoadDatas.Length; n++)
        {
            LoadDatas[n] = PlayerPrefs.GetInt("LoadDatas" + n);
        }

        // Reload time is (30 − L) / 10 seconds, so level 5 shows 2.5.
        slots[3].have.text = ((30f - LoadDatas[3]) / 10f).ToString() + Localization.getLocalizedString("Seconds");
        // Level 10 shows 80 %.
        slots[4].have.text = (60 + LoadDatas[4] * 2).ToString() + " %";
        slots[5].have.text = (25 - LoadDatas[5]).ToString() + " %";
        slots[6].have.text = (100 + LoadDatas[6] * 10).ToString();
        // Level 10 shows "80±10".
        slots[7].have.text = (60 + LoadDatas[7] * 2).ToString() + "±10";
        // Slot 8 reads LoadDatas13 with 7 + L / 10 metres, so level 5 shows 7.5.
        slots[8].have.text = (7f + LoadDatas[13] / 10f).ToString() + Localization.getLocalizedString("Meter");
        slots[9].have.text = (30f - LoadDatas[14]).ToString() + Localization.getLocalizedString("Seconds");
        // Slot 10 uses 2 + L / 20, so level 10 shows 2.5.
        slots[10].have.text = (2f + LoadDatas[15] / 20f).ToString() + Localization.getLocalizedString("Meter");
        slots[11].have.text = (100 - LoadDatas[16]).ToString() + " %";
        slots[12].have.text = (40 - LoadDatas[17]).ToString() + Localization.getLocalizedString("Seconds");

        this.haveMoney1.text = LoadDatas[8].ToString();
        this.haveMoney2.text = LoadDatas[19].ToString();

        // Rows 0–2 are consumables. They show a fixed price and the owned count.
        for (int r = 0; r < 3; r++)
        {
            slots[r].price.text = priceRashodniki[r].ToString();

            slots[r].have.text = LoadDatas[r].ToString();
        }
        // Rows 3–7 read LoadDatas 3–7. Rows 8–12 read LoadDatas 13–17 through t + 5, which skips
        // indices 8–12, including the balance at 8 and the sound flag at 12. A level of exactly 20
        // shows "---" instead of a price.
        for (int t = 3; t < 13; t++)
        {
            if (t < 8)
            {
                slots[t].price.text = (priceUpgrade * (LoadDatas[t] + 1)).ToString();
                if (LoadDatas[t] == 20)
                {
                    slots[t].price.text = "---";
                }
            }
            else
            {
                slots[t].price.text = (priceUpgrade * (LoadDatas[t + 5] + 1)).ToString();
                if (LoadDatas[t + 5] == 20)
                {
                    slots[t].price.text = "---";
                }
            }
        }
        slots[13].price.text = priceRashodniki[3].ToString();
        slots[13].have.text = LoadDatas[18].ToString();

        // The premium price is 3 × (L + 1)² paid from the key 19 balance. Multiplication binds
        // before the string concatenation, so level 0 shows "x3" and level 4 shows "x75". From
        // level 5 on, the row shows "---".
        slots[14].price.text = "x" + (LoadDatas[20] + 1) * 3 * (LoadDatas[20] + 1);
        if (LoadDatas[20] >= 5)
        {
            slots[14].price.text = "---";
        }
        slots[14].have.text = LoadDatas[20].ToString();
        slots[15].price.text = "x" + (LoadDatas[21] + 1) * 3 * (LoadDatas[21] + 1);
        if (LoadDatas[21] >= 5)
        {
            slots[15].price.text = "---";
        }
        // Level 5 shows 95 %.
        slots[15].have.text = (50 + LoadDatas[21] * 9).ToString() + " %";


        slots[16].price.text = priceRashodniki[4].ToString();
        slots[16].have.text = LoadDatas[22].ToString();
        slots[17].price.text = (priceUpgrade * (LoadDatas[23] + 1)).ToString();
        if (LoadDatas[23] == 20)
        {
            slots[17].price.text = "---";
        }
        slots[17].have.text = (60 - LoadDatas[23]).ToString();

        slots[18].price.text = (priceUpgrade * (LoadDatas[24] + 1)).ToString();
        if (LoadDatas[24] == 20)
        {
            slots[18].price.text = "---";
        }
        // Level 4 shows 170.
        slots[18].have.text = (150 +(LoadDatas[24])  * 5).ToString();
    }
    /// <summary>
    /// Re-reads both balances from PlayerPrefs into LoadDatas and the labels. It runs after every
    /// successful charge and every 2 seconds while the shop is open.
    /// </summary>
    private void UpdateMoney()
    {
        LoadDatas[8] = PlayerPrefs.GetInt("LoadDatas8");
        LoadDatas[19] = PlayerPrefs.GetInt("LoadDatas19");
        this.haveMoney1.text = LoadDatas[8].ToString();
        this.haveMoney2.text = LoadDatas[19].ToString();
    }
    /// <summary>
    /// Writes the new count straight back so the array and the stored key stay equal. For example,
    /// k = 1 updates LoadDatas1.
    /// </summary>
    public void UseBullet(int k)
    {
        LoadDatas[k] -= 1;
        PlayerPrefs.SetInt("LoadDatas" + k, LoadDatas[k]);
    }
    /// <summary>
    /// k indexes the price list, the slot and the key together, which only line up for the
    /// consumable rows 0–2. The stored count is re-read first so the increment starts from the
    /// saved value.
    /// </summary>
    public void BulletBuy(int k)
    {
        LoadDatas[k] = PlayerPrefs.GetInt("LoadDatas" + k);
        bool successBuy = CheckBuy(priceRashodniki[k]);
        if (successBuy)
        {
            LoadDatas[k] += 1;
            slots[k].have.text = LoadDatas[k].ToString();
            PlayerPrefs.SetInt("LoadDatas" + k, LoadDatas[k]);
        }
    }
    /// <summary>
    /// The item counted in LoadDatas18 is shown in slot 13 and priced at priceRashodniki[3].
    /// </summary>
    public void BuyTank()
    {
        LoadDatas[18] = PlayerPrefs.GetInt("LoadDatas18");
        Debug.Log("" + LoadDatas[18]);
        bool successBuy = CheckBuy(priceRashodniki[3]);
        if (successBuy)
        {
            LoadDatas[18] += 1;
            this.slots[13].have.text = LoadDatas[18].ToString();
            PlayerPrefs.SetInt("LoadDatas18", LoadDatas[18]);
        }
    }
    /// <summary>
    /// The item counted in LoadDatas22 is shown in slot 16 and priced at priceRashodniki[4].
    /// </summary>
    public void BuyKat()
    {
        LoadDatas[22] = PlayerPrefs.GetInt("LoadDatas22");
        Debug.Log("" + LoadDatas[22]);
        bool successBuy = CheckBuy(priceRashodniki[4]);
        if (successBuy)
        {
            LoadDatas[22] += 1;
            this.slots[16].have.text = LoadDatas[22].ToString();
            PlayerPrefs.SetInt("LoadDatas22", LoadDatas[22]);
        }
    }

    /// <summary>
    /// k is 20 or 21, the two rows that UpdatePrem refreshes. Only levels 0–4 can be bought, so the
    /// level stops at 5. Level 2 costs 3 × 3 × 3 = 27 from the key 19 balance.
    /// </summary>
    public void BuyPrem(int k)
    {
        LoadDatas[k] = PlayerPrefs.GetInt("LoadDatas" + k);
        if (LoadDatas[k] <= 4)
        {
            int price = (LoadDatas[k] + 1) * 3 * (LoadDatas[k] + 1);
            bool successBuy = CheckBuyGold(price);
            if (successBuy)
            {
                LoadDatas[k] += 1;
                PlayerPrefs.SetInt("LoadDatas" + k, LoadDatas[k]);
                this.UpdatePrem();
            }
        }
    }
    /// <summary>
    /// Uses the same price and label rules as LoadInfo, so both premium rows change together after
    /// a purchase.
    /// </summary>
    private void UpdatePrem()
    {
        if (LoadDatas[20] < 5)
        {
            slots[14].price.text = "x" + (LoadDatas[20] + 1) * 3 * (LoadDatas[20] + 1);
        }
        else slots[14].price.text = "---";
        slots[14].have.text = LoadDatas[20].ToString();
        if (LoadDatas[21] < 5)
        {
            slots[15].price.text = "x" + (LoadDatas[21] + 1) * 3 * (LoadDatas[21] + 1);
        }
        else slots[15].price.text = "---";
        slots[15].have.text = (50 + (LoadDatas[21]) * 9).ToString() +
    " %";
    }
    /// <summary>
    /// Spends count from the key 19 balance and adds count × 2000 to key 8. Spending 3 adds 6000.
    /// CheckBuyGold has already refreshed LoadDatas[19], so the second label shows the reduced
    /// value.
    /// </summary>
    public void ConvertGold(int count)
    {
        this.LoadDatas[8] = PlayerPrefs.GetInt("LoadDatas8");
        bool checkBuy = CheckBuyGold(count);
        if (checkBuy == true)
        {
            LoadDatas[8] += count * 2000;
            this.haveMoney1.text = LoadDatas[8].ToString();
            this.haveMoney2.text = LoadDatas[19].ToString();
            PlayerPrefs.SetInt("LoadDatas8", LoadDatas[8]);
        }

    }
    public void UpgradeShootPower()
    {
       
        // Every Upgrade method follows the same steps. It reads the saved level from PlayerPrefs,
        // refuses at 20, charges priceUpgrade × (L + 1) through CheckBuy, then labels and saves
        // the new level. Here, level 0 costs 500, then shows "62±10" and a next price of 1000.
        int FindUL = PlayerPrefs.GetInt("LoadDatas7");
        if (FindUL < 20)
        {
            bool successUpgrade = CheckBuy(priceUpgrade * (FindUL + 1));
            if (successUpgrade)
            {

                FindUL += 1;
                this.slots[7].have.text = (60 + FindUL * 2).ToString() + "±10";
               
                slots[7].price.text = (priceUpgrade * (FindUL + 1)).ToString();
                if (FindUL == 20)
                {
                    slots[7].price.text = "---";
                }
                PlayerPrefs.SetInt("LoadDatas7", FindUL);
                this.LoadDatas[7] = FindUL;
            }
        }
    }
    public void UpgradeReloadSpeed()
    {
       
        // The label uses (29 − old) / 10, which equals (30 − new) / 10 as long as LoadDatas[3]
        // matches the saved level. Going from 4 to 5 shows 2.5 seconds.
        int FindUL = PlayerPrefs.GetInt("LoadDatas3");
        if (FindUL < 20)
        {
            bool successUpgrade = CheckBuy(priceUpgrade * (FindUL + 1));
            if (successUpgrade)
            {

                FindUL += 1;
                this.slots[3].have.text = ((29f - LoadDatas[3]) / 10f).ToString() + Localization.getLocalizedString("Seconds");
                slots[3].price.text = (priceUpgrade * (FindUL + 1)).ToString();
                if (FindUL == 20)
                {
                    slots[3].price.text = "---";
                }
                PlayerPrefs.SetInt("LoadDatas3", FindUL);
                this.LoadDatas[3] = FindUL;
            }

        }
    }
    public void UpgradePenetrate()
    {
        
        // Going from level 0 to 1 costs 500 and shows 62 %.
        int FindUL = PlayerPrefs.GetInt("LoadDatas4");
        if (FindUL < 20)
        {
            bool successUpgrade = CheckBuy(priceUpgrade * (FindUL + 1));
            if (successUpgrade)
            {

                FindUL += 1;
                this.slots[4].have.text = (60 + FindUL * 2).ToString() + " %";
                slots[4].price.text = (priceUpgrade * (FindUL + 1)).ToString();
                if (FindUL == 20)
                {
                    slots[4].price.text = "---";
                }
                PlayerPrefs.SetInt("LoadDatas4", FindUL);
                this.LoadDatas[4] = FindUL;
            }
        }
    }
    public void UpgradeReflect()
    {
       
        // Going from level 0 to 1 shows 24 %, one percent less for each level.
        int FindUL = PlayerPrefs.GetInt("LoadDatas5");
        if (FindUL < 20)
        {
            bool successUpgrade = CheckBuy(priceUpgrade * (FindUL + 1));
            if (successUpgrade)
            {

                FindUL += 1;
                this.slots[5].have.text = (25 - FindUL).ToString() + " %";
                slots[5].price.text = (priceUpgrade * (FindUL + 1)).ToString();
                if (FindUL == 20)
                {
                    slots[5].price.text = "---";
                }
                PlayerPrefs.SetInt("LoadDatas5", FindUL);
                this.LoadDatas[5] = FindUL;
            }
        }
    }
    public void UpgradeArmor()
    {
       
        // Going from level 0 to 1 shows 110.
        int FindUL = PlayerPrefs.GetInt("LoadDatas6");
        if (FindUL < 20)
        {
            bool successUpgrade = CheckBuy(priceUpgrade * (FindUL + 1));
            if (successUpgrade)
            {

                FindUL += 1;
                this.slots[6].have.text = (100 + FindUL * 10).ToString();
                slots[6].price.text = (priceUpgrade * (FindUL + 1)).ToString();

                if (FindUL == 20)
                {
                    slots[6].price.text = "---";
                }
                PlayerPrefs.SetInt("LoadDatas6", FindUL);
                this.LoadDatas[6] = FindUL;
            }
        }
    }
    public void UpgradeAirStrikeDistance()
    {
      
        // The level is stored under key 13 but shown in slot 8. Going from 0 to 1 shows 7.1
        // metres.
        int FindUL = PlayerPrefs.GetInt("LoadDatas13");
        Debug.Log("" + FindUL);
        if (FindUL < 20)
        {
            bool successUpgrade = CheckBuy(priceUpgrade * (FindUL + 1));
            if (successUpgrade)
            {

                FindUL += 1;
                this.slots[8].have.text = (7f + FindUL / 10f).ToString() + Localization.getLocalizedString("Meter");
                slots[8].price.text = (priceUpgrade * (FindUL + 1)).ToString();

                if (FindUL == 20)
                {
                    slots[8].price.text = "---";
                }
                PlayerPrefs.SetInt("LoadDatas13", FindUL);
                this.LoadDatas[13] = FindUL;
            }
        }
    }
    public void UpgradeAirStrikeTime()
    {
       
        // The level is stored under key 14 and shown in slot 9. Going from 0 to 1 shows 29
        // seconds.
        int FindUL = PlayerPrefs.GetInt("LoadDatas14");
        if (FindUL < 20)
        {
            bool successUpgrade = CheckBuy(priceUpgrade * (FindUL + 1));
            if (successUpgrade)
            {

                FindUL += 1;
                this.slots[9].have.text = (30 - FindUL).ToString() + Localization.getLocalizedString("Seconds");
                slots[9].price.text = (priceUpgrade * (FindUL + 1)).ToString();

                if (FindUL == 20)
                {
                    slots[9].price.text = "---";
                }
                PlayerPrefs.SetInt("LoadDatas14", FindUL);
                this.LoadDatas[14] = FindUL;
            }
        }
    }
    public void UpgradeFugasDistance()
    {
       
        // The level is stored under key 15 and shown in slot 10. Going from 1 to 2 shows 2.1
        // metres.
        int FindUL = PlayerPrefs.GetInt("LoadDatas15");
        if (FindUL < 20)
        {
            bool successUpgrade = CheckBuy(priceUpgrade * (FindUL + 1));
            if (successUpgrade)
            {

                FindUL += 1;
                this.slots[10].have.text = (2f + FindUL / 20f).ToString() + Localization.getLocalizedString("Meter");
                slots[10].price.text = (priceUpgrade * (FindUL + 1)).ToString();

                if (FindUL == 20)
                {
                    slots[10].price.text = "---";
                }
                PlayerPrefs.SetInt("LoadDatas15", FindUL);
                this.LoadDatas[15] = FindUL;
            }
        }
    }
    public void UpgradeReflectPlayer()
    {
       
        // The level is stored under key 16 and shown in slot 11. Going from 0 to 1 shows 99 %.
        int FindUL = PlayerPrefs.GetInt("LoadDatas16");
        if (FindUL < 20)
        {
            bool successUpgrade = CheckBuy(priceUpgrade * (FindUL + 1));
            if (successUpgrade)
            {

                FindUL += 1;
                this.slots[11].have.text = (100 - FindUL).ToString() + " %";
                slots[11].price.text = (priceUpgrade * (FindUL + 1)).ToString();

                if (FindUL == 20)
                {
                    slots[11].price.text = "---";
                }
                PlayerPrefs.SetInt("LoadDatas16", FindUL);
                this.LoadDatas[16] = FindUL;
            }
        }
    }
    public void UpgradeTankTimeDelay()
    {
       
        // The level is stored under key 17 and shown in slot 12. Going from 0 to 1 shows 39
        // seconds.
        int FindUL = PlayerPrefs.GetInt("LoadDatas17");
        if (FindUL < 20)
        {
            bool successUpgrade = CheckBuy(priceUpgrade * (FindUL + 1));
            if (successUpgrade)
            {

                FindUL += 1;
                this.slots[12].have.text = (40 - FindUL).ToString() + Localization.getLocalizedString("Seconds");
                slots[12].price.text = (priceUpgrade * (FindUL + 1)).ToString();

                if (FindUL == 20)
                {
                    slots[12].price.text = "---";
                }
                PlayerPrefs.SetInt("LoadDatas17", FindUL);
                this.LoadDatas[17] = FindUL;
            }
        }
    }
    public void UpgradeKatushaTime()
    {
      
        // The level is stored under key 23 and shown in slot 17. Going from 0 to 1 shows 59
        // seconds.
        int FindUL = PlayerPrefs.GetInt("LoadDatas23");
        if (FindUL < 20)
        {
            bool successUpgrade = CheckBuy(priceUpgrade * (FindUL + 1));
            if (successUpgrade)
            {

                FindUL += 1;
                this.slots[17].have.text = (60 - FindUL).ToString() + Localization.getLocalizedString("Seconds");

                slots[17].price.text = (priceUpgrade * (FindUL + 1)).ToString();

                if (FindUL == 20)
                {
                    slots[17].price.text = "---";
                }
                PlayerPrefs.SetInt("LoadDatas23", FindUL);
                this.LoadDatas[23] = FindUL;
            }
        }
    }
    public void UpgradeKatushaDmg()
    {
       
        // The level is stored under key 24 and shown in slot 18. Going from 0 to 1 shows 155.
        int FindUL = PlayerPrefs.GetInt("LoadDatas24");
        if (FindUL < 20)
        {
            bool successUpgrade = CheckBuy(priceUpgrade * (FindUL + 1));
            if (successUpgrade)
            {

                FindUL += 1;
                this.slots[18].have.text = (150 + FindUL * 5).ToString();

                slots[18].price.text = (priceUpgrade * (FindUL + 1)).ToString();

                if (FindUL == 20)
                {
                    slots[18].price.text = "---";
                }
                PlayerPrefs.SetInt("LoadDatas24", FindUL);
                this.LoadDatas[24] = FindUL;
            }
        }
    }
    /// <summary>
    /// Reads the key 8 balance from PlayerPrefs, not from the array. A price equal to the balance
    /// succeeds and leaves 0. A failed check changes nothing in storage and only tints the label.
    /// </summary>
    private bool CheckBuy(int price)
    {
        int gold_own = PlayerPrefs.GetInt("LoadDatas8");
        if (gold_own >= price)
        {
            gold_own -= price;
            PlayerPrefs.SetInt("LoadDatas8", gold_own);
            this.Succes(false);
            this.UpdateMoney();
            return true;
        }
        else
        {
            this.Error(false);
            return false;
        }
    }
    /// <summary>
    /// This is the key 19 version of CheckBuy and is public. The true flag makes Succes and Error
    /// tint the second money label.
    /// </summary>
    public bool CheckBuyGold(int price)
    {
        int gold_own = PlayerPrefs.GetInt("LoadDatas19");
        if (gold_own >= price)
        {
            gold_own -= price;
            PlayerPrefs.SetInt("LoadDatas19", gold_own);
            this.Succes(true);
            this.UpdateMoney();
            return true;
        }
        else
        {
            this.Error(true);
            return false;
        }
    }
    /// <summary>
    /// The tint is applied only while the shop is visible. ReColorMoney is scheduled either way and
    /// resets both labels 1.5 seconds later.
    /// </summary>
    private void Succes(bool g)
    {
        if (this.shopAnim.gameObject.activeSelf)
        {
            if (g)
            {
                this.haveMoney2.color = new Color(0.33f, 0.5f, 0.33f,1);
            }
            else if (!g)
            {
                this.haveMoney1.color = new Color(0.33f, 0.5f, 0.33f,1);
            }
        }
        Invoke("ReColorMoney", 1.5f);
    }
    private void Error(bool g)
    {
        if (this.shopAnim.gameObject.activeSelf)
        {
            if (g)
            {
                this.haveMoney2.color = new Color(0.8f, 0.3f, 0.3f,1);
            }
            else if (!g)
            {
                this.haveMoney1.color = new Color(0.8f, 0.3f, 0.3f,1);
            }
        }
        Invoke("ReColorMoney", 1.5f);
    }
    private void ReColorMoney()
    {
        haveMoney1.color = new Color(0.3f, 0.3f, 0.3f,1);
        haveMoney2.color = haveMoney1.color;
    }
    /// <summary>
    /// Handler for the sound toggle: off writes 1 to LoadDatas12 and sets the volume to 0. Awake
    /// reads this key to restore the toggle.
    /// </summary>
    public void SoundControll(bool c)
    {
        if (!c)
        {
            PlayerPrefs.SetInt("LoadDatas12", 1);
            AudioListener.volume = 0;
        }
        else
        {
            PlayerPrefs.SetInt("LoadDatas12", 0);
            AudioListener.volume = 1;
        }
    }
    /// <summary>
    /// Opens the store page of the app.
    /// </summary>
    public void RateApp()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Lanrinor.OneWarrior");
    }
    /// <summary>
    /// Opening the info panel goes through myGPS.ShowQPanel when the quest panel is active.
    /// ShowShop and ShowSettings take the same step before opening.
    /// </summary>
    public void InfoPanel()
    {
        if (infoPanelGo.activeSelf)
        {
            infoPanelGo.SetActive(false);
        }
        else
        {
            this.infoPanelGo.SetActive(true);
            if (questPanel.activeSelf)
            {
                myGPS.ShowQPanel();
            }

        }
    }
    /// <summary>
    /// Activates only page n. If n is out of range, every page is hidden. Page 4 turns off the
    /// shop's background Image, and every other page turns it back on.
    /// </summary>
    public void ShowItems(int n)
    {
        for (int a = 0; a < itemsShop.Length; a++)
        {
            if (a != n)
            {
                itemsShop[a].SetActive(false);
            }
            if (a == n)
            {
                itemsShop[a].SetActive(true);
            }
        }
        if (n == 4)
        {
            if (shopAnim.gameObject.GetComponent<Image>().enabled)
            {
                shopAnim.gameObject.GetComponent<Image>().enabled = false;
            }
        }
        else if (!shopAnim.gameObject.GetComponent<Image>().enabled)
        {
            shopAnim.gameObject.GetComponent<Image>().enabled = true;
        }
    }
    /// <summary>
    /// Opening first closes settings. Because settings is then active, ShowSettings takes its
    /// closing branch and does not call back here. Closing starts the OnOff animation and
    /// deactivates the shop through HideShop 0.4 seconds later.
    /// </summary>
    public void ShowShop()
    {
        if (shopAnim.gameObject.activeSelf == false)
        {
            if (!shopAnim.gameObject.GetComponent<Image>().enabled)
            {
                shopAnim.gameObject.GetComponent<Image>().enabled = true;
            }
            if (questPanel.activeSelf)
            {
                myGPS.ShowQPanel();
            }
            if (settingsAnim.gameObject.activeSelf)
            {
                this.ShowSettings();
            }
            this.shopAnim.gameObject.SetActive(true);
            itemsShop[0].SetActive(true);
            this.shopAnim.SetBool("OnOff", true);
        }
        else
        {
            this.shopAnim.SetBool("OnOff", false);
            Invoke("HideShop", 0.4f);
        }

    }
    /// <summary>
    /// Calling ShowShop while the shop is active runs its closing branch, so the two panels never
    /// open together.
    /// </summary>
    public void ShowSettings()
    {
        if (settingsAnim.gameObject.activeSelf == false)
        {
            if (shopAnim.gameObject.activeSelf)
            {
                this.ShowShop();
            }
            if (questPanel.activeSelf)
            {
                this.myGPS.ShowQPanel();
            }
            this.settingsAnim.gameObject.SetActive(true);
            this.settingsAnim.SetBool("OnOff", true);
        }
        else
        {
            this.settingsAnim.SetBool("OnOff", false);
            Invoke("HideSettings", 0.4f);
        }

    }
    /// <summary>
    /// A FirstRun value of 1 or less, which includes a missing key and the value written by
    /// clearLearning, starts the tutorial at stage 0. Otherwise settings is closed, existing
    /// DeathTank objects are hidden and the spawner creates a tank.
    /// </summary>
    public void StartPlay()
    {
        int n = PlayerPrefs.GetInt("FirstRun");
        if (infoPanelGo.activeSelf)
        {
            this.infoPanelGo.SetActive(false);
        }
        if (n <= 1)
        {
            mainMenu.SetActive(false);
            gameMenu.SetActive(true);
            firstRun.SetActive(true);
            this.firstRun.GetComponent<Learning>().Stage(0);
        }
        else
        {
            mainMenu.SetActive(false);
            gameMenu.SetActive(true);
            if (settingsAnim.gameObject.activeSelf)
            {
                this.settingsAnim.SetBool("OnOff", false);
                Invoke("HideSettings", 0.4f);
            }
            this.ClearMap();
            this.mySpawner.InitTank();
        }
    }
    private void ClearMap()
    {
        // FindObjectsOfType returns only active objects, so inactive tanks keep their current
        // SetHide state.
        DeathTank[] getTank = FindObjectsOfType(typeof(DeathTank)) as DeathTank[];
        foreach (DeathTank tank in getTank)
        {
            tank.SetHide = true;
        }
    }
    /// <summary>
    /// Runs 0.4 seconds after the closing animation starts. It hides every page and the reward menu
    /// so the next opening starts clean.
    /// </summary>
    private void HideShop()
    {
        foreach (GameObject item in itemsShop)
        {
            item.SetActive(false);
        }
        rewardMenu.SetActive(false);
        this.shopAnim.gameObject.SetActive(false);
    }
    private void HideUpgrades()
    {

    }
    private void HideSettings()
    {
        this.settingsAnim.gameObject.SetActive(false);
    }

    #region Menu
    /// <summary>
    /// Opens a mailto link with a fixed subject and an empty body.
    /// </summary>
    public void mailMe()
    {
        string mail = "support@studio.example";
        string subject = "About: One man is The Man";
        string body = string.Empty;

        Application.OpenURL("mailto:" + mail + "?subject=" + subject + "&body=" + body);
    }
    public void downloadLumberJack()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Lanrinor.Lesoryb");
    }
    public void downloadPostman()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Lanrinor.Runner");
    }
    public void downloadFlappy()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Lanrinor.FlappyParrot");
    }
    /// <summary>
    /// Writes 1, which StartPlay treats as a first run, so the tutorial plays again on the next
    /// start.
    /// </summary>
    public void clearLearning()
    {
        PlayerPrefs.SetInt("FirstRun", 1);
    }
    /// <summary>
    /// Adds count to the key 19 balance without any charge, then refreshes both labels.
    /// </summary>
    public void AddGoldBars(int count)
    {
        PlayerPrefs.SetInt("LoadDatas19", PlayerPrefs.GetInt("LoadDatas19") + count);
        this.UpdateMoney();
    }
    #endregion
    #region Codes
    public void LoadCodes()
    {
        // Passes the current text of the input field to the coroutine below.
        StartCoroutine(ChectCodeOnServers(myInputCodes.text));
    }
    /// <summary>
    /// Downloads a list of codes, and the position of a matching code chooses the reward. Each
    /// mismatch before a match overwrites the message, and a match or an already-used code stops
    /// the loop. The message is cleared after 2 seconds.
    /// </summary>
    private IEnumerator ChectCodeOnServers(string code)
    {
        WWW getCodesFromServers = new WWW("http://codes.example/CodesOmg.php");
        yield return getCodesFromServers;
        // A response such as "a:b:c" gives three codes, at indices 0, 1 and 2.
        string[] codesFrServ = getCodesFromServers.text.Split(':');
        // On a download error the list becomes empty, so the loop is skipped and the connection
        // message stays until it is cleared.
        if (!string.IsNullOrEmpty(getCodesFromServers.error))
        {
            codesFrServ = new string[0];
            this.codeBonusInfo.text = "Connection error!";
        }
        for (int i = 0; i < codesFrServ.Length; i++)
        {
            if (code == codesFrServ[i])
            {
                if (PlayerPrefs.GetInt("Codes" + i) < 1)
                {
                    GetBonus(i);
                    this.codeBonusInfo.text = "Correct Code!";
                    Debug.Log("Code " + i + " Correct");
                    break;
                }
                else
                {
                    this.codeBonusInfo.text = "Code already been used!";
                    Debug.Log("Code " + i + " already been used");
                    break;
                }
            }
            else
            {
                this.codeBonusInfo.text = "Not Correct Code!";
                Debug.Log("Code " + i + " Encorrect");
            }
        }
        yield return new WaitForSeconds(2);
        this.codeBonusInfo.text = string.Empty;
    }
    /// <summary>
    /// The code is marked as used first, so a second redeem with the same index hits the "already
    /// been used" branch. Index 0 adds 21 player levels and 111 to the key 19 balance. Indices 1–3
    /// add 10, 100 or 1000. Any other index shows "Error!" but still marks the code as used.
    /// </summary>
    private void GetBonus(int n)
    {
        PlayerPrefs.SetInt("Codes" + n, 1);
        int gold_own = PlayerPrefs.GetInt("LoadDatas19");
        PlayerPrefs.SetInt("LoadDatas19", gold_own);
        switch (n)
        {
            case 0:
                int level = PlayerPrefs.GetInt("PlayerLevel");
                level += 21;
                PlayerPrefs.SetInt("PlayerLevel", level);
                gold_own += 111;
                break;
            case 1: gold_own += 10; break;
            case 2: gold_own += 100; break;
            case 3: gold_own += 1000; break;
            default: codeBonusInfo.text = "Error!"; break;
        }
        PlayerPrefs.SetInt("LoadDatas19", gold_own);
        this.UpdateMoney();
    }
    #endregion
}
