/// <summary>
/// A map child that places its content when MapManager puts the map's children.
/// </summary>
public interface IPutable
{
    void PutOn(MapManager map);
}
