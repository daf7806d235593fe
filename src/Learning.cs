/*
 * Runs the first-launch tutorial. Start writes default saved values on the first run. It then
 * removes the tutorial if FirstRun is 2 or more, or otherwise hides every object in
 * objectsToHideAtStart. Stage is called by Update, by TestStages and from outside; it shows each
 * step's text and reveals interface pieces, and Update fills the highlight images of the revealed
 * pieces. ClearDel, which runs after stage 7, and Skip both end the tutorial: they start the tank,
 * save FirstRun as 2 and destroy this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Learning : MonoBehaviour
{
    [SerializeField] Animator myCap;
    int stage;
    [SerializeField] Menu myM;
    public GameObject dialog;
    [SerializeField] GameObject next;
    [SerializeField] GameObject gun;
    [SerializeField] GameObject revardSystem;
    [SerializeField] Text myText;
    [SerializeField] Image leftController;
    [SerializeField] Image rightController;
    [SerializeField] Image shotButton;
    [SerializeField] Image scopeButton;
    [SerializeField] Image lives;
    [SerializeField] Image sideMenu;

    /// <summary>
    /// Indexed up to 15, so it needs at least sixteen entries: slot 15 is shown by stage 0, slots 0
    /// to 5 by stages 1 to 6, and slots 7 to 13 by stage 7.
    /// </summary>
    public GameObject[] objectsToHideAtStart;
    int lang;
    bool readyMove;
    void Start()
    {
        // An unset FirstRun reads as 0. It becomes 1 here and 2 when the tutorial ends.
        if (PlayerPrefs.GetInt("FirstRun") <= 0)
        {
            // Each default is written only when the stored value is zero or less, so existing
            // saves keep their values.
            if (PlayerPrefs.GetInt("LoadDatas0") <= 0)
            {
                PlayerPrefs.SetInt("LoadDatas0", 10);
            }
            if (PlayerPrefs.GetInt("LoadDatas1") <= 0)
            {
                PlayerPrefs.SetInt("LoadDatas1", 10);
            }
            if (PlayerPrefs.GetInt("LoadDatas2") <= 0)
            {
                PlayerPrefs.SetInt("LoadDatas2", 3);
            }
            if (PlayerPrefs.GetInt("LoadDatas8") <= 0)
            {
                PlayerPrefs.SetInt("LoadDatas8", 1000);
            }
            if (PlayerPrefs.GetInt("LoadDatas18") <= 0)
            {
                PlayerPrefs.SetInt("LoadDatas18", 3);
            }
            if (PlayerPrefs.GetInt("LoadDatas22") <= 0)
            {
                PlayerPrefs.SetInt("LoadDatas22", 1);
            }
            
            PlayerPrefs.SetInt("Wheel", 1);
            
            PlayerPrefs.SetInt("FirstRun", 1);
        }
        myM.UpdateInfo();
        // Once the tutorial is finished nothing is hidden; slot 7 is switched on and the tutorial
        // objects are destroyed.
        if (PlayerPrefs.GetInt("FirstRun") >=2)
        {
            
                objectsToHideAtStart[7].SetActive(true);
            
            Destroy(myCap.gameObject);
            Destroy(this);
            Destroy(gameObject);
        }
        else
        {
            foreach (GameObject g in objectsToHideAtStart)
            {
                if (g != null)
                {
                    g.SetActive(false);
                }
            }
        }
    }

    void Update()
    {
        #region readyMove
        if (readyMove)
        {
            // Local Euler angles run from 0 to 360, so a value between 2 and 358 means the gun has
            // turned more than 2 degrees either way: 359 counts as still, 357 as moved.
            if ((gun.transform.localEulerAngles.y > 2f && gun.transform.localEulerAngles.y < 358f) || (gun.transform.localEulerAngles.z > 2f && gun.transform.localEulerAngles.z < 358f))
            {
                Stage(2);
                readyMove = false;
            }
        }
        #endregion
        #region Fill
        
            // Each highlight grows by a third per second while its slot is active, so it is full
            // after three seconds. Destroying the Image makes its field compare equal to null,
            // which stops the block. Both controller images follow slot 0 and are removed when the
            // left one is full.
            if (leftController != null)
            {
                if (objectsToHideAtStart[0].activeSelf)
                {
                    leftController.fillAmount += Time.deltaTime / 3f;
                    rightController.fillAmount += Time.deltaTime / 3f;
                }
                if (leftController.fillAmount >= 1)
                {
                    Destroy(leftController);
                    Destroy(rightController);
                }
            }
            
        
        if (shotButton != null)
        {
            if (objectsToHideAtStart[2].activeSelf)
            {
                shotButton.fillAmount += Time.deltaTime / 3f;
            }
            if (shotButton.fillAmount >= 1)
            {
                Destroy(shotButton);
            }
        }
        
        if(scopeButton != null)
        {
            if (objectsToHideAtStart[3].activeSelf)
            {
                scopeButton.fillAmount += Time.deltaTime / 3f;
            }
            if (scopeButton.fillAmount >= 1)
            {
                Destroy(scopeButton);
            }
        }
        if (lives != null)
        {
            if (objectsToHideAtStart[5].activeSelf)
            {
                lives.fillAmount += Time.deltaTime / 3f;
            }
            if (lives.fillAmount >= 1)
            {
                Destroy(lives);
            }
        }
        if (sideMenu != null)
        {
            if (objectsToHideAtStart[4].activeSelf)
            {
                sideMenu.fillAmount += Time.deltaTime / 3f;
            }
            if (sideMenu.fillAmount >= 1)
            {
                Destroy(sideMenu);
            }
        }
        #endregion
    }

    public void Stage(int s)
    {
        // Every stage first hides the dialog, and SayHello shows it again with the new text.
        dialog.SetActive(false);
        stage = s;
        switch (s)
        {
            case 0:
                myCap.SetInteger("Go", 1);
                // Stage 0 starts the animation with Go = 1 and shows the Learning0 text 1.5
                // seconds later through Say.
                Invoke("Say", 1.5f);
                next.SetActive(true);
                objectsToHideAtStart[15].SetActive(true);
                break;
            case 1:
                next.SetActive(false);
                readyMove = true;
                SayHello(Localization.getLocalizedString("Learning1"));
                objectsToHideAtStart[0].SetActive(true);
                objectsToHideAtStart[1].SetActive(true);
                break;
            case 2:
                SayHello(Localization.getLocalizedString("Learning2"));
                objectsToHideAtStart[2].SetActive(true);
                break;
            case 3:
                SayHello(Localization.getLocalizedString("Learning3"));
                objectsToHideAtStart[3].SetActive(true);
                break;
            case 4:
                SayHello(Localization.getLocalizedString("Learning4"));
                objectsToHideAtStart[4].SetActive(true);
                break;
            case 5:
                next.SetActive(false);
                SayHello(Localization.getLocalizedString("Learning5"));
                next.SetActive(true);
                break;
            case 6:
                next.SetActive(false);
                SayHello(Localization.getLocalizedString("Learning6"));
                objectsToHideAtStart[5].SetActive(true);
                next.SetActive(true);
                break;
            case 7:
                next.SetActive(false);
                SayHello(Localization.getLocalizedString("Learning7"));
                myCap.SetInteger("Go", 3);
                // ClearDel runs four seconds later, after the animation set by Go = 3.
                Invoke("ClearDel", 4f);
                for (int i = 7; i < 14; i++)
                {
                    objectsToHideAtStart[i].SetActive(true);
                }
                break;
        }
    }
    void Say()
    {
        SayHello(Localization.getLocalizedString("Learning0"));
    }

    void ClearDel()
    {
        Destroy(myCap.gameObject);
        objectsToHideAtStart[6].SetActive(true);
        objectsToHideAtStart[7].SetActive(true);
        // Both ways out of the tutorial call InitTank and store FirstRun as 2, so the next Start
        // removes the tutorial right away.
        myM.GetSpawner.InitTank();
        PlayerPrefs.SetInt("FirstRun", 2);
        Destroy(this);
        Destroy(gameObject);
    }

    public void Skip()
    {
        // Skip reveals every slot, including those that stage 7 and ClearDel would have shown.
        foreach(GameObject g in objectsToHideAtStart)
        {
            if (g != null)
            {
                g.SetActive(true);
                
            }
        }
        Destroy(myCap.gameObject);
        myM.GetSpawner.InitTank();
        PlayerPrefs.SetInt("FirstRun", 2);
        Destroy(this);
        Destroy(gameObject);
    }

    void SayHello(string text)
    {
        dialog.SetActive(true);
        myText.text = text;
    }

    /// <summary>
    /// Steps through the stages for testing. From stage 0 it goes to 1, then jumps from 2 to 6,
    /// then goes to 7. Past 7 no case matches, so only the dialog is hidden.
    /// </summary>
    public void TestStages()
    {
        stage++;
        if (stage == 2)
        {
            stage = 6;
        }
        Stage(stage);
    }
}
