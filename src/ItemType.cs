/// <summary>
/// The kind of an item: eat marks the items whose pickup is announced as eaten.
/// </summary>
public enum ItemType
{
    Item,
    Weapon,
    Effect,
    eat
}
