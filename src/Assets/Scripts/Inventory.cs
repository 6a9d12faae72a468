/*
 * Holds one Pickable at holdSpot: Pickup parents the item there and deactivates its Interactable
 * so the Interactor stops targeting it, PutDown drops it at the holder's position plus Direction
 * and reactivates it, and ConsumeItem destroys it.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public Transform holdSpot;

    public Pickable itemHolding;

    public Vector3 Direction { get; set; }

    public bool IsHoldingSomething()
    {
        return itemHolding != null;
    }

    public void PutDown()
    {
        // Unity's bool conversion also treats a destroyed item as absent here.
        if (itemHolding)
        {
            itemHolding.transform.position = transform.position + Direction;
            itemHolding.transform.parent = null;

            var interactable = itemHolding.GetComponent<Interactable>();
            if (interactable != null)
                interactable.active = true;

            itemHolding = null;
        }
    }
    public void Pickup(Pickable pickable)
    {
        // A second pickup while holding is ignored; the new item stays where it is.
        if (itemHolding == null)
        {
            itemHolding = pickable;
            itemHolding.transform.position = holdSpot.position;
            itemHolding.transform.parent = holdSpot;

            var interactable = pickable.GetComponent<Interactable>();
            if (interactable != null)
                interactable.active = false;
        }
    }

    public void ConsumeItem() {
        Debug.Log("Should consume");
        if (itemHolding != null) { 
            Destroy(itemHolding.gameObject);
            itemHolding = null;

        }

    }
    public bool IsEmpty() {
        return itemHolding == null;

    }
}
