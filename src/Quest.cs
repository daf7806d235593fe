/*
 * Holds the UI references for one quest slot, set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class Quest : MonoBehaviour {


    public Text coutGold;
    public Text questText;
    public Text dontHaveQuest;
    public Animator thisAnimator;
    public GameObject panel;

}
