/*
 * Plain data holder for a quest's number, price and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestInformation : MonoBehaviour
{
    public int n;
    public int price;
    public string text;
    
}
