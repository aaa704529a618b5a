/// <summary>
/// Events of a zombie's attack animation.
/// </summary>
public interface IZombieAnimEvents
{
    void AttackEvent();
}
