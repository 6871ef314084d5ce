namespace Module.Faits.Model
{
    /// <summary>
    /// 竞赛类型(随机竞赛=1, 选时段竞赛=2, 选类型竞赛=3)
    /// </summary>
    public enum TestType
    {
        random = 1,
        period = 2,
        type = 3
    }
}
