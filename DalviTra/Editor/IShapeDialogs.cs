/*
 * Contracts for dialogs laid over the shape editor. Dialog view-models show and hide through
 * IsShow and report changes through a delegate. Creation dialogs appear before a shape is placed,
 * and shapes supply edit dialogs together with their views.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    /// <summary>
    /// 对话框IsShow改变时的通知
    /// </summary>
    public delegate void IsShowChangedDelegate();

    /// <summary>
    /// 盖在编辑区上的对话框的ViewModel
    /// </summary>
    public interface IShapeDialogVM
    {
        /// <summary>
        /// Holds the listeners for IsShow changes as one combined delegate, so implementers must
        /// keep the assigned value for += to work.
        /// </summary>
        IsShowChangedDelegate IsShowChangedEvent { get; set; }

        bool IsShow { get; set; }

        void Hide();
    }

    /// <summary>
    /// 创建形状时弹出的对话框（如多边形逐点创建）
    /// </summary>
    public interface IShapeCreateDialogVM : IShapeDialogVM
    {
    }

    /// <summary>
    /// 形状编辑时打开的对话框（如添加引导线）
    /// </summary>
    public interface IShapeOpenDialogVM : IShapeDialogVM
    {
        // 只覆盖中间编辑区
        bool IfOnlyCoverCenterEditor { get; }
    }

    /// <summary>
    /// 拖放或工具条创建形状时先弹出创建对话框
    /// </summary>
    public interface IShapeDropShowCreateDialog
    {
        IShapeCreateDialogVM ShapeCreateDialogVM { get; }

        UserControl ShapeCreateDialogView { get; }

        bool IfOnlyCoverCenterEditor { get; }

        // createPoint、viewPoint都为(0,0)时为工具条创建
        void ShowShapeCreateDialog(ShapeButton shapeButton, Point createPoint, Point viewPoint, Action<IShapeBaseVM> finish = null);
    }

    /// <summary>
    /// 形状提供的编辑对话框
    /// </summary>
    public interface IShapeOpenDialog
    {
        /// <summary>
        /// Each VM returned here pairs with the view that GetShapeOpenDialogView gives for it.
        /// </summary>
        List<IShapeOpenDialogVM> GetShapeOpenDialogVMs();

        UserControl GetShapeOpenDialogView(IShapeOpenDialogVM vm);
    }
}
