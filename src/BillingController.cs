/*
 * Pays a one-time reward for each share slot and opens a share intent with localized text. Awake
 * shows "x0" on the payGoldCount label of every slot already claimed. Share adds 5 to the
 * PlayerPrefs counter LoadDatas19, shows the new total in goldText and flags the slot's Shared key
 * so it never pays again.
 */
using UnityEngine;

using UnityEngine.UI;

public class BillingController : MonoBehaviour 
{
    public const string GoldBarOne = "gold_40";
    public const string GoldBarTwo = "gold_100";
    public const string GoldBarThree = "gold_600";

    [SerializeField]
    Text goldText;

    [SerializeField]
    GPS myGPS;

    [SerializeField]
    Text[] payGoldCount;

    string curentShareText;
    string curentShareTop;
    
    void Awake()
    {
        for(int i = 0; i < payGoldCount.Length; i++)
        {
            // A slot counts as claimed once its Shared key holds 1 or more, and a key never saved
            // reads as 0.
            if(PlayerPrefs.GetInt("Shared" + i.ToString()) >= 1)
            { 
                payGoldCount[i].text = "x0";
            }
        }
    }
    
    void Start()
    {
        curentShareText = Localization.getLocalizedString("ShareText") + " https://play.google.com/store/apps/details?id=com.Lanrinor.OneWarrior " + Localization.getLocalizedString("ShareText2");
        curentShareTop = "One man is the Man";
    }

    /// <summary>
    /// n indexes payGoldCount. Slots 0 to 2 pass fixed package hints and slot 3 passes none. Any
    /// other value opens no intent but is still flagged as shared.
    /// </summary>
    public void Share(int n)
    {
        if (PlayerPrefs.GetInt("Shared" + n.ToString()) < 1)
		{
			int coin = PlayerPrefs.GetInt ("LoadDatas19");
			coin += 5;
			goldText.text = coin.ToString ();
			PlayerPrefs.SetInt ("LoadDatas19", coin);
			PlayerPrefs.SetInt ("Shared" + n.ToString (), 1);
			payGoldCount [n].text = "x0";
		}
		switch (n) 
		{
		case(0):
			AndroidSocialGate.StartShareIntent (curentShareTop, curentShareText, "twi"); 
			break;
		case(1):
			AndroidSocialGate.StartShareIntent (curentShareTop, curentShareText, "facebook.katana"); 
			break;
		case(2):
			AndroidSocialGate.StartShareIntent (curentShareTop, curentShareText, "com.google.android.apps.plus");
			break;
		case(3):
			AndroidSocialGate.StartShareIntent (curentShareTop, curentShareText, string.Empty);
			break;
		}
        PlayerPrefs.SetInt("Shared" + n.ToString(), 1);
    }
}
