/*
 * Tags an object with the CharacterType that Character.CanTake compares against the character's
 * allowed type.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public CharacterType characterType;
}
