using System;

namespace Module.Faits.View
{
    /// <summary>
    /// 个例检索和显示
    /// </summary>
    public interface ICaseSearch
    {
        object Content { get; }
        /// <summary>
        /// 考试时锁定到考试个例的路径和时间, 考完后放开
        /// </summary>
        void SetCanOperate(bool enable, string path, DateTime caseTime);
    }
}
