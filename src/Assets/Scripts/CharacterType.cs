// Which character may take an item (Item.characterType, Character.AllowedCharacterItemType).
public enum CharacterType
{
    Player1,
    Player2
}
