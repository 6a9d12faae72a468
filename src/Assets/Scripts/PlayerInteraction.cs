using UnityEngine;

public class PlayerInteraction : MonoBehaviour
{
    public QuestItemContainer questContainer;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    /// <summary>
    /// Moves the other object's held item into questContainer, matched by the item's GameObject
    /// name.
    /// </summary>
    public void OnInteract(Collider2D other)
    {
        // We check if they have an Inventory
        // and if we have a QuestItemContainer
        Inventory otherInventory = other.GetComponent<Inventory>();

        if (otherInventory != null && questContainer != null)
        {
            // Check if has item
            if (otherInventory.IsEmpty())
                return;

            // Try to insert item into our quest container
            if (questContainer.TryInsertItem(otherInventory.itemHolding.name))
                // Destroy item from the other player
                otherInventory.ConsumeItem();
        }
    }
}
