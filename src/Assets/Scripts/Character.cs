/*
 * Records the one CharacterType whose items this character may take; CanTake is true only for a
 * non-null Item whose characterType equals it.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    [Header("Item types this character CAN take")]
    public CharacterType AllowedCharacterItemType;

    public bool CanTake(Item item)
    {
        if (item == null)
            return false;

        if (item.characterType == AllowedCharacterItemType)
            return true;

        return false;
    }
}
