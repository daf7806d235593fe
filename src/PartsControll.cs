/*
 * Forwards a hit on one enemy tank part to its TankAI, tagged with the Inspector-set part index.
 * Assign SetTankAI before SetState.
 */
using UnityEngine;

public class PartsControll : MonoBehaviour
{
    private TankAI myTank;
    [SerializeField]
    private int part;

    public TankAI SetTankAI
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
        myTank.GetPartDmg(part,dmg);
    }

}
