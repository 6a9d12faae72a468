using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// insertedItems lines up by index with requiredItems. null marks a slot that is still empty.
/// </summary>
public class QuestItemContainer : MonoBehaviour
{
    [Header("Seznam itemů, které se mají vložit")]
    public List<string> requiredItems = new List<string>(); // ["Axe","Torch","Key"]

    [Header("Aktuálně vložené správné itemy")]
    public List<string> insertedItems = new List<string>();

    public UnityEvent OnAllItemsInserted;

    private void Start()
    {
        // naplníme list null hodnotami při startu hry
        insertedItems = new List<string>();
        // One null slot per required item keeps both lists the same length.
        foreach (string item in requiredItems)
            insertedItems.Add(null);
    }

    // Hráč se pokusí vložit item
    public bool TryInsertItem(string itemName)
    {
        // IndexOf returns only the first match, so only the first slot for a given name is ever
        // checked.
        int index = requiredItems.IndexOf(itemName);

        // Kontrola 1: Je item vůbec v seznamu povolených?
        if (index == -1)
        {
            Debug.Log("Item '" + itemName + "' sem nepatří. Odmítnuto.");
            return false;
        }

        // Kontrola 2: Už je item vložen?
        if (insertedItems[index] != null)
        {
            Debug.Log("Item '" + itemName + "' už byl odevzdán.");
            return false;
        }

        // Vloží se
        insertedItems[index] = itemName;
        Debug.Log($"Item '{itemName}' vložen na pozici {index}.");

        // Kontrola Win Conditionu
        if (AllItemsInserted())
        {
            Debug.Log("Všechny questové itemy byly vloženy!");
            OnAllItemsInserted?.Invoke();
        }
        return true;
    }

    // Quest hotov, pokud nejsou žádné prázdné null sloty
    private bool AllItemsInserted()
    {
        foreach (string item in insertedItems)
        {
            if (item == null)
                return false;
        }
        return true;
    }
}
