/*
 * Opens a reward box. Priz starts the open animation and spin, then picks a random reward kind. It
 * scales the amount by s, a random factor and the saved player level, adds it to a PlayerPrefs
 * counter, shows localized text in the GUI panel and asks the Menu to refresh. Update eases the
 * box's yaw toward 359 once opening has started.
 */
using UnityEngine;

using UnityEngine.UI;

public class Box : MonoBehaviour 
{
    public Menu myMenu;

	[SerializeField]
	GameObject Gui;
    [SerializeField]
    GameObject box;
	
	[SerializeField]
	Text myText;


	bool Go;

    [SerializeField]
    Animator myAnim;

    void Update()
    {
        if (Go)
        {
            float o = box.transform.localEulerAngles.y;
            // Lerping by deltaTime closes that fraction of the gap each frame, so the spin slows
            // as it nears 359.
            o = Mathf.Lerp(o, 359, Time.deltaTime);
            box.transform.localEulerAngles = Vector3.up * o;
        }
    }

	public void Priz(int s)
	{
        myAnim.SetBool("Open", true);
        Go = true;
        int k = 0;
        int priz = 0;
        string text = string.Empty;

		// Each point in LoadDatas21 adds two more draws, and those draws fall to the default money
		// case. With 0, m = 8, so cases 0 to 4 each get 1 in 8 and the default gets 3 in 8.
		int m = 8 + PlayerPrefs.GetInt("LoadDatas21")*2;
		int rand = UnityEngine.Random.Range (0, m);
        float r = Random.Range(0.1f, 0.5f);
        // a grows with level: level 19 gives (19 + 1) / 20 = 1.
        float a = (PlayerPrefs.GetInt("PlayerLevel")+1f) / 20f;

		switch (rand) 
		{
		case(0):
                // For s = 10, r = 0.3 and a = 1, k = 0.3 * 1 * 30 = 9, which is then clamped to
                // 1..1000. The clamp keeps the reward at least 1 even when the product truncates
                // to 0.
                k = (int)(r * a * (s * 3f));
                k = Mathf.Clamp(k, 1, s*100);
			    text = Localization.getLocalizedString ("Fugas") + ": " + k.ToString () + Localization.getLocalizedString ("Count");
			    priz = PlayerPrefs.GetInt ("LoadDatas0");
			    priz += k;
			    PlayerPrefs.SetInt ("LoadDatas0", priz);
			    break;
		case(1):
                k = (int)(r * a * (s * 3f));
                k = Mathf.Clamp(k, 1, s*100);
			    text = Localization.getLocalizedString("SubCalliber") + ": " + k.ToString ()+ Localization.getLocalizedString("Count");
			    priz = PlayerPrefs.GetInt ("LoadDatas1");
			    priz += k;
			    PlayerPrefs.SetInt ("LoadDatas1", priz);
			    break;
		case(2):
                k = (int)(r * a * (s * 1f));
                k = Mathf.Clamp(k, 1, s*50);
			    text = Localization.getLocalizedString("AirStrike") + ": " + k.ToString ()+ Localization.getLocalizedString("Count");
			    priz = PlayerPrefs.GetInt ("LoadDatas2");
			    priz += k;
			    PlayerPrefs.SetInt ("LoadDatas2", priz);
			    break;
		case(3):
                k = (int)(r * a * (s * 1f));
                k = Mathf.Clamp(k, 1, s*30);
			    text = Localization.getLocalizedString("Tank") + ": " + k.ToString ()+ Localization.getLocalizedString("Count");
			    priz = PlayerPrefs.GetInt ("LoadDatas18");
			    priz += k;
			    PlayerPrefs.SetInt ("LoadDatas18", priz);
			    break;
		case(4):
			    // One draw in four (rand2 == 3) pays into LoadDatas19, capped at 10. The other
			    // three pay money into LoadDatas8.
			    int rand2 = Random.Range(0,4);
			    if(rand2 == 3)
			    {
                    k = (int)(r * s * a);
                    k = Mathf.Clamp(k, 1, 10);
				    text = Localization.getLocalizedString ("GoldBar") + ": "+ k.ToString() +Localization.getLocalizedString("Count");
				    priz = PlayerPrefs.GetInt ("LoadDatas19");
				    priz += k;
				    PlayerPrefs.SetInt ("LoadDatas19", priz);
			    }
			    else
			    {
                    k = (int)(r * s * 100f * a);
                    k = Mathf.Clamp(k, 1, s*100);
				    text = Localization.getLocalizedString ("Money") + ": " + k.ToString () + " p.";
				    priz = PlayerPrefs.GetInt ("LoadDatas8");
				    priz += k;
				    PlayerPrefs.SetInt ("LoadDatas8", priz);
			    }
			    break;
            default:
                k = (int)(r * s * 100f * a);
                k = Mathf.Clamp(k, 1, s * 40);
                text = Localization.getLocalizedString ("Money") + ": " + k.ToString () + " p.";
                priz = PlayerPrefs.GetInt ("LoadDatas8");
                priz += k;
                PlayerPrefs.SetInt ("LoadDatas8", priz);
                break;
		}
		
		Gui.SetActive (true);
		myText.text = text;

        myMenu.UpdateInfo();
	}
}
