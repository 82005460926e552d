/// <summary>
/// Four states in order: non, then grade1 to grade3.
/// </summary>
public enum LevelStatus
{
    non,
    grade1,
    grade2,
    grade3
}
