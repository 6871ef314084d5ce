/*
 * Disposable answer-key grid view, filled from a string list and read back as a 2-D string array.
 */
using System;
using System.Collections.Generic;

namespace Module.Faits.View
{
    /// <summary>
    /// 标准答案卡(阅卷)
    /// </summary>
    public interface IAnswerCard : IDisposable
    {
        object Content { get; }
        void FillGrid(List<string> list, bool half, int flag = 1);
        string[,] getAnswer();
    }
}
