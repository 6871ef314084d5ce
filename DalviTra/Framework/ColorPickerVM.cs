/*
 * Shared colour picker. Show opens a single reused popup under an anchor element with a
 * twelve-colour palette, and PickCommand closes the popup and passes the chosen colour string to
 * the callback given to the latest Show.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using DalviTraTools.ColorPicker;
using GalaSoft.MvvmLight.Command;

namespace DalviTra
{
    /// <summary>
    /// 取色：在anchor下方弹出色板，选中后回调
    /// </summary>
    public class ColorPickerVM : BaseVM
    {
        private static ColorPickerVM instance;
        public static ColorPickerVM Instance => instance ?? (instance = new ColorPickerVM());

        // 色板
        public static List<string> ColorList { get; } = new List<string>
        {
            "#FF000000", "#FF7F7F7F", "#FFFFFFFF", "#FFFF0000", "#FFFFC000", "#FFFFFF00",
            "#FF92D050", "#FF00B050", "#FF00B0F0", "#FF0070C0", "#FF002060", "#FF7030A0"
        };

        private Popup popup;
        private Action<string> pickedAction;

        RelayCommand<string> pickCommand;
        public RelayCommand<string> PickCommand
        {
            get
            {
                // Needs Show to have run first, since popup is created there.
                return pickCommand ?? (pickCommand = new RelayCommand<string>(color =>
                {
                    popup.IsOpen = false;
                    pickedAction?.Invoke(color);
                }));
            }
        }

        public void Show(FrameworkElement anchor, string current, Action<string> picked)
        {
            // Each call replaces the callback, so only the latest caller receives the pick.
            pickedAction = picked;
            // StaysOpen = false closes the popup on an outside click without calling the callback.
            popup = popup ?? new Popup { StaysOpen = false, Placement = PlacementMode.Bottom, Child = new ColorPickerView { DataContext = this } };
            popup.PlacementTarget = anchor;
            popup.IsOpen = true;
        }
    }
}
