/*
 * Keeps the player's level and experience in PlayerPrefs and animates an experience bar.
 * GetPlayerInfo turns kill counts into experience, and Update raises the level once experience
 * reaches 100 times the level, carrying the rest over. UpdateGUI loads the values and must run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Leveler : MonoBehaviour
{
    int level;
    float exp;
    float expAdd;
    float expNext;
    float expTemp;
    float expNeed;
    float timer;
    [SerializeField] Image expImg;
    [SerializeField] Text killTop;
    [SerializeField] Text killBody;
    [SerializeField] Text killStrike;
    [SerializeField] Text curentLevel;
    [SerializeField] Text nextLevel;
    [SerializeField] Text expNeeded;
    public bool goCalculate;
    public void UpdateGUI()
    {
        level = PlayerPrefs.GetInt("PlayerLevel");
        exp = PlayerPrefs.GetFloat("PlayerExp");
        curentLevel.text = level.ToString();
        nextLevel.text = (level + 1).ToString();
        expNext = exp;
        expTemp = exp;
        // At level 3 the next level needs 300. At level 0 it needs 0, so the first Update raises
        // the level to 1.
        expNeed = 100 * level;
    }
    void Update()
    {
        if(exp >= expNeed)
        {
            level++;
            PlayerPrefs.SetInt("PlayerLevel", level);
            exp -= expNeed;
            PlayerPrefs.SetFloat("PlayerExp", exp);
            UpdateGUI();
        }
        timer += Time.deltaTime * 0.1f;
        // The lerp factor grows by 0.1 per second, so the bar eases toward expTemp and reaches it
        // within about ten seconds.
        expNext = Mathf.Lerp(expNext, expTemp, timer);
        expImg.fillAmount = expNext / expNeed;
        expNeeded.text = (expNeed - expNext).ToString("#");
        if(expNext >= expNeed)
        {
            timer = 0;
            expNext = 0f;
            expTemp -= expNeed;
            UpdateGUI();
        }
    }

    public int GetPlayerInfo(int kT, int kB, int kS)
    {
        killTop.text = kT.ToString();
        killBody.text = kB.ToString();
        killStrike.text = kS.ToString();
        // For 3, 2 and 1 kills this gives 12 + 4 + 5 = 21 experience.
        expAdd = kT * 4 + kB * 2 + kS * 5;
        expNext = exp;
        exp += expAdd;
        expTemp = exp;
        PlayerPrefs.SetFloat("PlayerExp", exp);
        return (int)expAdd;
    }
    void OnEnable()
    {
        Invoke("delayCals", 1f);
        timer = 0;
    }

    void delayCals()
    {
        goCalculate = true;
    }

    void OnDisable()
    {
        goCalculate = false;
    }
}
