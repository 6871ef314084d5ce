/*
 * Grading and ranking view whose test number can be switched.
 */
namespace Module.Faits.View
{
    /// <summary>
    /// 阅卷和统分排名
    /// </summary>
    public interface IScoreSort
    {
        object Content { get; }
        void ChangeTestNumber(string testid);
    }
}
