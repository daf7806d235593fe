using UnityEngine;
using UnityEngine.UI;


public class QuestSystem : MonoBehaviour
{
    public Quest[] treeQuests;
     [SerializeField]
    private int[] questPay;

    /// <summary>
    /// Picks a quest number in 1..11, because Random.Range excludes 12. Each match with an active
    /// quest rerolls once.
    /// </summary>
    public int AddQuest(int[] questActive)
    {
        int n = Random.Range(1, 12);

        foreach (int q in questActive)
        {

            if (n == q)
            {
                n = Random.Range(1, 12);
                continue;

            }
        }

        return n;
    }

    public string GetQuestInfo(int q)
    {
        string s = Localization.getLocalizedString("Quest"+q.ToString());
        
        return s;
    }

    /// <summary>
    /// Quest numbers from AddQuest reach 11, so questPay needs at least 12 entries.
    /// </summary>
    public int HowManyGoldTake(int q)
    {
        int i;
        i = questPay[q];
        return i;
    }
}
