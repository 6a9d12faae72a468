/*
 * Acts as an offering point: on interaction it checks the interactor's held Pickable, and if its
 * type equals acceptingType the item is destroyed through ConsumeItem and onSuccessfulOffering
 * fires; any other item, or an empty hand, changes nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class Offerng : MonoBehaviour
{
    public OfferingType acceptingType;
    public UnityEvent onSuccessfulOffering;

    bool Offer(Pickable offering)
    {
        return acceptingType == offering.type;
    }

    public void Interact(Interactor interactor) {
        var inventory = interactor.GetComponent<Inventory>();
        if (inventory != null && inventory.IsHoldingSomething()) {
            var offering = inventory.itemHolding;
            if (Offer(offering)) { 
                inventory.ConsumeItem();
                onSuccessfulOffering.Invoke();
            }
        }

    }
}
