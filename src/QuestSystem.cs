using UnityEngine;
using UnityEngine.UI;


public class QuestSystem : MonoBehaviour
{
    public Quest[] treeQuests;
     [SerializeField]
    private int[] questPay;

    /// <summary>
    /// Picks a quest number in 1..11, because Random.Range excludes 12. A match with an active
    /// quest rerolls and checks every active quest again.
    /// </summary>
    public int AddQuest(int[] questActive)
    {
        int n = Random.Range(1, 12);

        for (int i = 0; i < questActive.Length; i++)
        {

            if (n == questActive[i])
            {
                n = Random.Range(1, 12);
                i = -1;
                continue;

            }
        }

        return n;
    }

    public string GetQuestInfo(int q)
    {
        return Localization.getLocalizedString("Quest"+q.ToString());
    }

    /// <summary>
    /// Quest numbers from AddQuest reach 11, so questPay needs at least 12 entries.
    /// </summary>
    public int HowManyGoldTake(int q)
    {
        return questPay[q];
    }
}
