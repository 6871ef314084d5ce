/*
 * Forecast contest view with a testing flag, window-enabling event, test path, operate lock, and
 * answer saving that returns a bool.
 */
namespace Module.Faits.View
{
    /// <summary>
    /// 预报竞赛
    /// </summary>
    public interface IForecastContest
    {
        object Content { get; }
        bool IsTesting { get; set; }
        event EnableOperateOtherWindows EnableOtherWindows;
        string GetTestingPath();
        void SetCanOperate(bool canOperate);
        bool SaveAnswerToFile();
    }
}
