/// <summary>
/// Enumerates four power types, valued from zero in declaration order.
/// </summary>
public enum PowerType
{
    MultiShot,
    Magnet,
    RhythmPerfect,
    HealthUp
}
