//得分倍数：普通10，消除一个方块没得分
public enum ToolTypes
{
    normal = 10,
    delOne = 0,
    /// <summary>
    /// delSame and delLine follow on as 1 and 2.
    /// </summary>
    delSame,
    delLine
}

//怪物动画：1 被打
public class monsterMove
{
    public const int hit = 1;
}
