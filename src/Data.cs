// Bonus tables indexed by level 0..10: zodiac bonuses (percent; Constellation2 in seconds) and talents (percent).
public static class Data
{
    /// <summary>
    /// Four rows, indexed [row][level], each rising by a fixed step: row 3 at level 4 gives 24.
    /// </summary>
    public static int[][] Constellation =
    {
        new[] { 0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50 },
        new[] { 0, 4, 8, 12, 16, 20, 24, 28, 32, 36, 40 },
        new[] { 0, 3, 6, 9, 12, 15, 18, 21, 24, 27, 30 },
        new[] { 0, 6, 12, 18, 24, 30, 36, 42, 48, 54, 60 }
    };

    /// <summary>
    /// One row; it jumps from 0 to 5 at level 1, then adds 1 a level and 2 at the last, reaching
    /// 15.
    /// </summary>
    public static int[][] Constellation2 =
    {
        new[] { 0, 5, 6, 7, 8, 9, 10, 11, 12, 13, 15 }
    };

    /// <summary>
    /// Eight rows, as many as GameManager.levelTalentDef holds.
    /// </summary>
    public static int[][] TalentDef =
    {
        new[] { 0, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20 },
        new[] { 0, 3, 6, 9, 12, 15, 18, 21, 24, 27, 30 },
        new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 },
        new[] { 0, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20 },
        new[] { 0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50 },
        new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 },
        new[] { 0, 3, 6, 9, 12, 15, 18, 21, 24, 27, 30 },
        new[] { 0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50 }
    };
}
