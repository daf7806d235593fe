/*
 * Locks or unlocks a map's start button by comparing the saved PlayerLevel with the map index, and
 * sets the matching localized label.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayControll : MonoBehaviour {
	
	[SerializeField]
    private Button thisButton;
    [SerializeField]
    private Text thisText;
    
    void Start()
    {
        thisText.text = Localization.getLocalizedString("TouchToStartButton");
    }
    
    public void ReloadData(int mapN)
    {
        int playerLevels = PlayerPrefs.GetInt("PlayerLevel");
        // A missing PlayerLevel key reads as 0, so only map 0 starts unlocked.
        if (playerLevels>=mapN)
        {
            thisButton.interactable = true;
            thisText.text = Localization.getLocalizedString("TouchToStartButton");
        }
        else 
        {
            thisButton.interactable = false;
            // The label shows mapN + 1. For mapN 2 with PlayerLevel 1, the button is disabled and
            // reads the OpenOnLevel text followed by 3.
            thisText.text = Localization.getLocalizedString("OpenOnLevel")+(mapN+1).ToString();
        }
    }
}
