/*
 * Holds two Text references, price and have, for one slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotData : MonoBehaviour
{
    public Text price;
    public Text have;
    
	
}
