/// <summary>
/// Something an enemy can hit, such as the player.
/// </summary>
public interface IHitable
{
    void OnHit(float attack);
}
