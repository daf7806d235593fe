using UnityEngine;

/// <summary>
/// Game-service side of the game: connects, posts the score and keeps the three quest slots
/// (0 is a free slot), saved as "Quests0".."Quests2".
/// </summary>
public class GPS : MonoBehaviour
{
    public int[] activeQuests = new int[3];

    [SerializeField] QuestSystem questSystem;
    [SerializeField] GameObject questPanel;
    [SerializeField] Menu myMenu;

    public void ConnectGPS()
    {
        SA_Singleton<UM_GameServiceManager>.instance.Connect();
    }

    public void PostScore(int kills, float time)
    {
        SA_Singleton<UM_GameServiceManager>.instance.SubmitScore("Kills", kills);
    }

    public void CompliteQuest(int slot, int quest)
    {
        int gold = questSystem.HowManyGoldTake(quest);
        myMenu.AddGoldBars(gold);
        activeQuests[slot] = 0;
        PlayerPrefs.SetInt("Quests" + slot, 0);
        Debug.Log("Quest " + quest + " complete: +" + gold + " gold");
    }

    /// <summary>
    /// Opens or closes the quest panel. Opening gives each free slot a new quest.
    /// </summary>
    public void ShowQPanel()
    {
        questPanel.SetActive(!questPanel.activeSelf);
        if (!questPanel.activeSelf)
        {
            return;
        }
        for (int i = 0; i < activeQuests.Length; i++)
        {
            if (activeQuests[i] == 0)
            {
                activeQuests[i] = questSystem.AddQuest(activeQuests);
                PlayerPrefs.SetInt("Quests" + i, activeQuests[i]);
            }
            questSystem.treeQuests[i].questText.text = questSystem.GetQuestInfo(activeQuests[i]);
            questSystem.treeQuests[i].coutGold.text = "x" + questSystem.HowManyGoldTake(activeQuests[i]);
        }
    }
}
