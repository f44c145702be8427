/// <summary>
/// Game flow states; GameStatus publishes each change on the message broker.
/// </summary>
public enum GameState
{
    BeforeGame, InLevel, InLevelPause, Pause, EndLose, Restart, PreLoading, Loading, PostLoading
}
