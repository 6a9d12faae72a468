using UnityEngine;

/// <summary>
/// type is checked by Offerng. Permission to pick up comes from the Item component's CharacterType
/// instead.
/// </summary>
public class Pickable : MonoBehaviour
{
    public OfferingType type;
    private Item item;
    public void TryPickup(Interactor interactor)
    {
        var inventory = interactor.GetComponent<Inventory>();
        // Without an Item on this object or a Character on the interactor, pickup is always
        // refused.
        if(inventory != null && CanBePickedBy(interactor.character))
        {
            inventory.Pickup(this);
        }
    }
    private void Awake()
    {
        item = GetComponent<Item>();
    }
    public bool CanBePickedBy(Character character)
    {
        // If the item has an Item component
        // And the character can take this type of item
        // Then return true

        if (item == null || character == null)
            return false;

        if (character.CanTake(item))
            return true;


        return false;
    }
}
