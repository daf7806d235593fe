/*
 * Runs a daily reward panel that destroys itself after seven seconds. Start stores today's day,
 * month and two-digit year in times[0..2]. LoadedDate then reads the saved day counter, lets
 * CheckGamesAtStart compare today with the last saved date in times[3..5], and writes the counter
 * back. On a later date the counter grows by one, day*1000 is added to LoadDatas8, a coin sound is
 * scheduled three seconds ahead and today's date is saved. FixedUpdate meanwhile slides the panel
 * toward an x of -90 per counted day.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardSystem : MonoBehaviour
{
    private int day;
    public int[] times = new int[6];
    public bool nDay;
    [SerializeField]
    private RectTransform Panel;
    private UnityEngine.UI.Text[] rewards;
    private float curPos;
    private float nextPos;
    [SerializeField]
    private AudioSource coin;

    void Start()
    {
        Destroy(gameObject, 7); // Передаем время, через которое наша панель уничтожится
        times[0] = System.DateTime.Now.Day; times[1] = System.DateTime.Now.Month; times[2] = System.DateTime.Now.Year % 100;
        LoadedDate();
    }

    public void LoadedDate()
    {
        day = PlayerPrefs.GetInt("Day");
        day = CheckGamesAtStart(day);
        PlayerPrefs.SetInt("Day", day);
    }


    void FixedUpdate()
    {
        Vector2 pos = Panel.anchoredPosition;
        // Lerp with a factor of deltaTime*2 closes a fixed share of the remaining gap each step,
        // so the panel eases in and slows near its target.
        pos.x = Mathf.Lerp(pos.x, nextPos, Time.deltaTime * 2f);
        Panel.anchoredPosition = pos;
    }


    void LoadTime()
    {
        for (int i = 3; i < 6; i++)
        {
            times[i] = PlayerPrefs.GetInt("Chronometr" + i);
        }
    }


    void SaveTime()
    {
       times[3] = times[0];
       times[4] = times[1];
       times[5] = times[2];
        for (int i = 3; i < 6; i++)
        {
            PlayerPrefs.SetInt("Chronometr" + i, times[i]);
        }
    }


    public int CheckGamesAtStart(int day)
    {

        LoadTime();

        if (times[5]>50)
        {
            times[5] = 0;
        }
        // Year, then month, then day are compared, so a later year counts as a new date even when
        // its month number is smaller.
        if (times[2]>times[5])
        {
            nDay = true;
        }
        else if (times[2]==times[5])
        {
            if (times[1]>times[4])
            {
                nDay = true;
            }
            else if (times[1]==times[4])
            {
                if (times[0]>times[3])
                {
                    nDay = true;
                }
            }
        }
        else
        {
            nDay = false;
        }

        if (nDay)
        {
            day += 1;
            Invoke("PlaySound", 3);
            int count = PlayerPrefs.GetInt("LoadDatas8");
            // The reward grows with the counter: on the third counted day, 3000 is added to
            // LoadDatas8.
            PlayerPrefs.SetInt("LoadDatas8", count + (day*1000));
            SaveTime();
           
            // The target x is -90 per counted day, so day 2 gives -180.
            nextPos = (day * -90f);
            return day;
        }
        else
        {
            nextPos = (day * -90f);
            return day;
        }

    }

    public int GetDay()
    {
        return day;
    }
    void PlaySound()
    {
        if (coin!=null)
        coin.Play();
    }

}
