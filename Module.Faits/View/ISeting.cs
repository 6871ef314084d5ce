namespace Module.Faits.View
{
    /// <summary>
    /// 竞赛编号修改后通知主窗口
    /// </summary>
    public delegate void UpdateTestNumber(string testid);

    /// <summary>
    /// 系统维护和管理
    /// </summary>
    public interface ISeting
    {
        object Content { get; }
        event UpdateTestNumber updateTestNumber;
    }
}
