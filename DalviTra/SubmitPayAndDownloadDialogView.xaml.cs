/*
 * Dialog view whose only code-behind work is loading its XAML and binding to the shared
 * SubmitPayAndDownloadDialogVM.Instance.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    public partial class SubmitPayAndDownloadDialogView 
    {
        #region constructor
        public SubmitPayAndDownloadDialogView()
        {
            InitializeComponent();
            DataContext = SubmitPayAndDownloadDialogVM.Instance;
        }
        #endregion
    }
}
