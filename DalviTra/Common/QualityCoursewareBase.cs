/*
 * Shared view-model bases and contracts for the quality courseware pages: an overridable page
 * base, a lazily created singleton, and interfaces for home alerts and upload steps.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 优质课件框架内的子页面VM
    /// </summary>
    public class QualityCoursewarePage : BaseVM
    {
        public virtual void LoadData()
        {
        }

        public virtual void Show()
        {
        }
    }

    /// <summary>
    /// 单例VM
    /// </summary>
    public class Singleton<T> : BaseVM where T : class, new()
    {
        /// <summary>
        /// One field per closed type T, since each generic instantiation has its own static fields.
        /// </summary>
        private static T _instance;

        /// <summary>
        /// Creates T with new T() on the first read and returns that same object on later reads.
        /// </summary>
        public static T Instance => _instance ?? (_instance = new T());
    }

    /// <summary>
    /// 主页弹窗: IsShow 为 true 时主页显示它的视图
    /// </summary>
    public interface IHomeAlert
    {
        bool IsShow { get; set; }

        /// <summary>
        /// Must store whatever is assigned, because HomeAlertLayer subscribes with +=, which reads
        /// this property, combines the handler and writes the result back.
        /// </summary>
        IsShowChangedDelegate IsShowChangedEvent { get; set; }
    }

    /// <summary>
    /// 带弹窗的主页标签
    /// </summary>
    public interface IHomeTabItemNeedAlert
    {
        List<IHomeAlert> GetHomeAlertVMs();

        UserControl GetHomeAlertView(IHomeAlert sender);
    }

    /// <summary>
    /// 上传课件的步骤页
    /// </summary>
    public interface IShowVM
    {
        Visibility IsShow { get; set; }

        void Show();

        void Hide();

        void Refresh(string content);
    }
}
