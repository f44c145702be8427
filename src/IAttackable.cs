/// <summary>
/// Something the player's bullets and item effects can damage.
/// </summary>
public interface IAttackable
{
    void OnAttacked(float attack, PlayerItem playerItem);
}
