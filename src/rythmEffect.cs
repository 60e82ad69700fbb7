/// <summary>
/// Enumerates five effect kinds, Move through Dash, valued from zero in order.
/// </summary>
public enum rythmEffect
{
    Move,
    Shoot,
    Shield,
    Rocket,
    Dash,
    
}
