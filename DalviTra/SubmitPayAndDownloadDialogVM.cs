/*
 * Drives the pay-and-download dialog as one lazily created instance. Show stores the courseware
 * id, the price and a completion callback, then compares the user's coins with the price to offer
 * either a download button or a link to the upload page. The download path requests the URL,
 * refreshes the coin count and passes the URL to the stored callback, which in the detail page
 * hides this dialog.
 */
using GalaSoft.MvvmLight.Command;
using System;

namespace DalviTra
{
    public class SubmitPayAndDownloadDialogVM: BaseVM, IHomeAlert
    {
        static SubmitPayAndDownloadDialogVM _instance;
        public static SubmitPayAndDownloadDialogVM Instance => _instance == null ? _instance = new SubmitPayAndDownloadDialogVM() : _instance;

        string _titleName;
        public string TitleName
        {
            get { return _titleName; }
            set { _titleName = value; RaisePropertyChanged("TitleName"); }
        }

        int _payPrice;
        public int PayPrice
        {
            get { return _payPrice; }
            // The price is in hundredths of a coin, and the display string drops the remainder by
            // integer division, so 350 shows 3.
            set { _payPrice = value; PayPriceStr = (value/ 100).ToString("0"); RaisePropertyChanged("PayPrice"); }
        }

        string _payPriceStr;
        public string PayPriceStr
        {
            get { return _payPriceStr; }
            set { _payPriceStr = value; RaisePropertyChanged("PayPriceStr"); }
        }


        int _myCoin;
        public int MyCoin
        {
            get { return _myCoin; }
            // MyCoin uses the same hundredths scale as PayPrice, which is why Show multiplies the
            // coin count by 100 before comparing.
            set { _myCoin = value; MyCoinStr = (value/ 100).ToString("0"); RaisePropertyChanged("MyCoin"); }
        }

        public string MyCoinStr
        {
            get => _myCoinStr;
            set
            {
                _myCoinStr = value;
                RaisePropertyChanged("MyCoinStr");
            }
        }



        RelayCommand _closeCommand;
        string _myCoinStr;

        public RelayCommand CloseCommand
        {
            get { return _closeCommand ?? (_closeCommand = new RelayCommand(() => { Hide(); }, false)); }
        }

        RelayCommand<string> _submitCommand;
        public RelayCommand<string> SubmitCommand
        {
            get
            {
                // The command parameter picks the action. DownLoad pays and fetches the URL;
                // NavigateTo hides the dialog and opens the upload page with no courseware; any
                // other value does nothing.
                return _submitCommand ?? (_submitCommand = new RelayCommand<string>((data) => {

                    switch (data)
                    {
                        case "DownLoad":
                            SubmitPayAndGetDownloadUrl();
                            break;
                        case "NavigateTo":

                            IsShow = false;
                            UploadCourseWareVM.Instance.Show(true, null, null);
                            break;
                        default:
                            break;
                    }

                }, false));
            }
        }



        /// <summary>
        /// 窗口显示
        /// </summary>
        /// <param name="qualityCoursewareId">优课Id</param>
        /// <param name="titleName">标题名称</param>
        /// <param name="payPrice">优课价格</param>
        /// <param name="downLoadCompleted">下载完成</param>
        public void Show(int qualityCoursewareId,string titleName,int payPrice, Action<string> downLoadCompleted)
        {
            // Callback used by SubmitPayAndGetDownloadUrl; each Show replaces the previous one.
            DownLoadCompleted = downLoadCompleted;
            QualityCoursewareId = qualityCoursewareId;
            TitleName = titleName;
            PayPrice = payPrice;
            MyCoin = UserInfoManager.GetGoldCount() * 100;

            // Enough coins shows the download button, otherwise the navigate option. With 5 coins
            // MyCoin is 500, so a price of 350 allows the download and 600 does not; equal values
            // allow it.
            if (MyCoin- PayPrice>=0)
            {
                ShowDownLoad = true;
                ShowNavigate = false;
            }
            else
            {
                ShowDownLoad = false;
                ShowNavigate = true;
            }
           
          IsShow = true;

        }
        public void Hide()
        {
            IsShow = false;
        }

        bool isShow;
        public bool IsShow
        {
            get { return isShow; }
            // Raises IsShowChangedEvent from IHomeAlert after every assignment, even when the
            // value does not change.
            set { isShow = value; RaisePropertyChanged("IsShow"); IsShowChangedEvent?.Invoke(); }
        }

        bool _showDownLoad;
        public bool ShowDownLoad
        {
            get { return _showDownLoad; }
            set { _showDownLoad = value; RaisePropertyChanged("ShowDownLoad"); }
        }

        bool _showNavigate;
        public bool ShowNavigate
        {
            get { return _showNavigate; }
            set { _showNavigate = value; RaisePropertyChanged("ShowNavigate"); }
        }


        public Action<string> DownLoadCompleted { get; set; }

        public int QualityCoursewareId { get; set; }

        public IsShowChangedDelegate IsShowChangedEvent
        {
            get; set;
        }

        /// <summary>
        /// 支付并获取下载链接
        /// </summary>
        public void SubmitPayAndGetDownloadUrl()
        {


            // On success the coin count is refreshed and the URL goes to the stored callback; the
            // dialog stays open until that callback hides it. On failure only a tip is shown and
            // the dialog stays open.
            HttpHelper.Post(HttpParam.SubmitPayAndGetDownloadUrl(QualityCoursewareId),
            (result, response) =>
            {
                QualityCoursewareDownLoadUrlModel qualityCoursewareDownLoadUrlModel = response.GetData<QualityCoursewareDownLoadUrlModel>();

                UserInfoManager.RefreshGoldCount();
                DownLoadCompleted?.Invoke(qualityCoursewareDownLoadUrlModel.download_url);

            }, (errorStr) =>
            {
                TipManager.Tips(errorStr);
            });
        }
    }
}
