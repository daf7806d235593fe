/*
 * Holds one ranked row's score text, name text, avatar image and rank, and drives its animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadInfo : MonoBehaviour
{
    [SerializeField] Text score;
    [SerializeField] Text playerName;
    [SerializeField] RawImage avatar;
    [SerializeField] Animator myAnimatror;
    int rank;
    #region SETGET
    public int SetRank
    {
        set
        {
            rank = value;
        }
        get
        {
            return rank;
        }
    }
    public Text GetScoreText
    {
        get
        {
            return score;
        }
    }
    public Text GetNameText
    {
        get
        {
            return playerName;
        }
    }
    public RawImage GetPlayerPhoto
    {
        get
        {
            return avatar;
        }
    }
    #endregion

    public void SetAnimation(int n)
    {
        // Any n above 2, such as 5, sets Pos to 2. Lower values, negative ones included, pass
        // through unchanged.
        if(n > 2)
        {
            n = 2;
        }
        myAnimatror.SetInteger("Pos", n);
    }
}
