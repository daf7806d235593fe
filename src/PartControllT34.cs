/*
 * Forwards a hit on one T34 part to its tank, tagged with the Inspector-set part index. Assign
 * SetTankAI before SetState.
 */
using UnityEngine;

public class PartControllT34 : MonoBehaviour
{
    private T34 myTank;
    [SerializeField]
    private int part;

    public T34 SetTankAI
    {
        set
        {
            myTank = value;
        }
    }

    public void SetState()
    {
        myTank.GetPartDmg(part);
    }

    public void SetState(int dmg)
    {
        myTank.GetPartDmg(part, dmg);
    }

}
