/// <summary>
/// LevelGenerator's stages, in the order they are reached.
/// </summary>
public enum MapGenerateState
{
    Start, Creating, RenderMap, AfterRenderMap, Spawning, End
}
