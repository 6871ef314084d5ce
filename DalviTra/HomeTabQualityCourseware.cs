/*
 * Plugs the quality-courseware tab into the home screen through a MEF export under the
 * "IHomeTabItem" contract. Composing the tab pushes its tab type into two view-model singletons.
 * Each read of TabView builds a fresh view, and RefreshShow hands off to the list view-model.
 * Alerts come in two halves: GetHomeAlertVMs lists the singleton alert view-models, and
 * GetHomeAlertView maps any of them back to its own dialog view.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace DalviTra
{
    [Export("IHomeTabItem", typeof(IHomeTabItem))]
    public class HomeTabQualityCourseware : IHomeTabItem, IHomeTabItemNeedAlert
    {
        /// <summary>
        /// Both view-model singletons receive this tab's type once, when the tab is composed. The
        /// courseware downloads the detail pages ask for are taken from then on.
        /// </summary>
        public HomeTabQualityCourseware()
        {
            QualityCoursewareVM.Instance.TabType = TabType;
            QualityCourseDetailVM.Instance.TabType = TabType;
            CoursewareDownloader.Register();
        }
        /// <summary>
        /// Fixed at QualityVideo; the constructor copies this same value into both view-models.
        /// </summary>
        public HomeTabType TabType
        {
            get
            {
                return HomeTabType.QualityVideo;
            }
        }

        /// <summary>
        /// Builds a new view on every read, so a caller that reads it twice gets two separate
        /// controls.
        /// </summary>
        public UserControl TabView
        {
            get { return new QualityCoursewareView(); }
        }
        public bool IsShowing { get; set; }
        public void RefreshShow()
        {
            QualityCoursewareVM.Instance.Show();
        }

        /// <summary>
        /// The list is new on each call, but its eight entries are shared singleton instances, so
        /// the same objects come back every time.
        /// </summary>
        public List<IHomeAlert> GetHomeAlertVMs()
        {
            return new List<IHomeAlert>() {
                CoursewareMegagameWebVM.Instance,
                SubmitQualityCoursewareDialogVM.Instance,
                SubmitPayAndDownloadDialogVM.Instance,
                UploadCourseWareVM.Instance,
                QualityUploadCloudPathSelectionVM.Instance,
                UploadCloudMultiSelectionVM.Instance,
                UploadTopDetailVM.Instance,
                UserAgreementDialogVM.Instance
            };
        }

        /// <summary>
        /// Picks the view by the sender's runtime type, testing in list order; a sender not among
        /// the eight types gets null.
        /// </summary>
        public UserControl GetHomeAlertView(IHomeAlert sender)
        {
            if (sender is CoursewareMegagameWebVM)
            {
                return new CoursewareMegagameWebView();
            }
            if (sender is SubmitQualityCoursewareDialogVM)
            {
                return new SubmitQualityCourseDialogView();
            }
            if (sender is SubmitPayAndDownloadDialogVM) {
                return new SubmitPayAndDownloadDialogView();
            } 
            if (sender is UploadCourseWareVM)
            {
                return new UploadCourseWareView();
            }
            if (sender is QualityUploadCloudPathSelectionVM) {
                return new QualityUploadCloudPathSelection();
            }
            if (sender is UploadCloudMultiSelectionVM)
            {
                return new UploadCloudMultiSelection();
            }
            if (sender is UploadTopDetailVM)
            {
                return new UploadTopDetailDialog();
            }
            if (sender is UserAgreementDialogVM)
            {
                return new UserAgreementDialog();
            }
            return null;
        }
    }
}
