/*
 * Training exam view with a testing flag, an event for enabling other windows, test-number
 * switching, test path lookup, operate lock and answer saving.
 */
namespace Module.Faits.View
{
    /// <summary>
    /// 培训出题和评分
    /// </summary>
    public interface IExamitatinCase
    {
        object Content { get; }
        bool IsTesting { get; set; }
        event EnableOperateOtherWindows EnableOtherWindows;
        void ChangeTestNumber(string testid);
        string GetTestingPath();
        void SetCanOperate(bool enable);
        void SaveAnswerToFile();
    }
}
