/// <summary>
/// A map child told each time the player enters its map.
/// </summary>
public interface IAfterEnter
{
    void AfterEnter(MapManager map);
}
