/// <summary>
/// A box's look for its opened and closed states.
/// </summary>
public interface IBoxAnim
{
    void ChangeState(bool isOpened);
}
