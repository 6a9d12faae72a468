// What kind of offering an item is (Pickable.type) and what an altar accepts (Offerng.acceptingType).
public enum OfferingType
{
    Food,
    Tool
}
