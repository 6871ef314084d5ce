/*
 * Disposable answer-sheet grid view: header set from a string list, answers read and written as
 * 2-D string arrays, a read-only switch, row clearing, start time, season, legend, and cell
 * colours from a score array.
 */
using System;
using System.Collections.Generic;

namespace Module.Faits.View
{
    /// <summary>
    /// 答题卡(预报竞赛和培训考试)
    /// </summary>
    public interface ITestCard : IDisposable
    {
        object Content { get; }
        void updateTableHeader(List<string> list);
        string[,] GetAnswer();
        void SetAnswer(string[,] answer);
        void SetGridReadOnly(bool Readonly);
        void ClearGridRows();
        void setBeginTime(string stime);
        void setSeason(string season);
        void SetLegendVisible(bool visible);
        void SetGridCellBkColor(int[,] scores);
    }
}
