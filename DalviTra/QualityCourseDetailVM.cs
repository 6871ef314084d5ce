/*
 * Backs the quality courseware detail page as one lazily created instance. It opens when a
 * HomeEvents.QualityCourseware message carries a courseware id, then loads the detail, the rating
 * template and one page of comments through HttpHelper.Post. Setting QualityCoursewareId starts
 * the detail and template requests, and setting PageNo while shown starts the comment request, so
 * Show assigns them in that order. Favouriting, rating and downloading run through commands; an
 * unbought courseware goes through SubmitPayAndDownloadDialogVM, which calls DownLoadCompleted
 * back with a URL. The *Loaded flags track each section and are all cleared when the page is
 * hidden.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DalviTraTools;
using DalviTraTools.Log;
using SensorsAnalytics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DalviTra
{
    public class QualityCourseDetailVM : HomeMenuBaseVM
    {
        static QualityCourseDetailVM _instance;
        /// <summary>
        /// Created on first read and reused afterwards, so page state carries over between openings
        /// and Show must reset it.
        /// </summary>
        public static QualityCourseDetailVM Instance => _instance == null ? _instance = new QualityCourseDetailVM() : _instance;

        /// <summary>
        /// Caller-supplied action run by GoBackCommand after the page is hidden; each Show(int,
        /// Action) replaces it.
        /// </summary>
        System.Action BackAction;

        QualityCoursewareInfoModel _qualityCoursewareInfo;
        public QualityCoursewareInfoModel QualityCoursewareInfo
        {
            get { return _qualityCoursewareInfo; }
            // Picks the first image as the preview only when the list is non-empty; an empty or
            // missing list leaves ImageListShow and SelectedImage as they were. The comment box
            // placeholder depends on buyBool, so it is refreshed each time a non-null model
            // arrives.
            set
            {
                _qualityCoursewareInfo = value;
                if (value != null && value.image_list != null && value.image_list.Count != 0)
                {
                    ImageListShow = true;
                    SelectedImage = value.image_list[0].image_url;
                }

                if (value!=null)
                {
                    if (value.buyBool)
                    {
                        CommentWaterRemark = "输入对课件的评价";
                    }
                    else
                    {
                        CommentWaterRemark = "下载使用该课件,才能进行评价!";
                    }
                }

                RaisePropertyChanged("QualityCoursewareInfo");
            }
        }

        bool _isOpenPopUp;
        public bool IsOpenPopUp
        {
            get { return _isOpenPopUp; }
            set { _isOpenPopUp = value; RaisePropertyChanged("IsOpenPopUp"); }
        }

        bool _imageListShow;
        public bool ImageListShow
        {
            get { return _imageListShow; }
            set { _imageListShow = value; RaisePropertyChanged("ImageListShow"); }
        }

        string _selectedImage;
        public string SelectedImage
        {
            get { return _selectedImage; }
            set { _selectedImage = value; RaisePropertyChanged("SelectedImage"); }
        }

        QualityCoursewareCommentTemplateModel _commentTemplate;
        public QualityCoursewareCommentTemplateModel CommentTemplate
        {
            get { return _commentTemplate; }
            set { _commentTemplate = value; RaisePropertyChanged("CommentTemplate"); }
        }

        string _commtentContent;
        public string CommtentContent
        {
            get { return _commtentContent; }
            set { _commtentContent = value; RaisePropertyChanged("CommtentContent"); }
        }

        ObservableCollection<QualityCoursewareCommentListModel> _commentList;
        public ObservableCollection<QualityCoursewareCommentListModel> CommentList
        {
            get { return _commentList; }
            set
            {
                // CommentShow follows the list: it is true only for a non-empty list, and false
                // for null or empty.
                _commentList = value;
                if (value != null && value.Count != 0)
                {
                    CommentShow = true;
                }
                else
                {
                    CommentShow = false;
                }
                RaisePropertyChanged("CommentList");
            }
        }

        bool _commentShow;
        public bool CommentShow
        {
            get { return _commentShow; }
            set { _commentShow = value; RaisePropertyChanged("CommentShow"); }
        }

        int _pageNo;
        public int PageNo
        {
            get { return _pageNo; }
            // Changing the page fetches that page at once, but only while the page is shown, so
            // assignments made while hidden send no request.
            set
            {
                _pageNo = value;
                if (IsShow)
                {
                    GetCommentList();
                }
                RaisePropertyChanged("PageNo");
            }
        }

        int _total_count;
        public int total_count
        {
            get { return _total_count; }
            set { _total_count = value; RaisePropertyChanged("total_count"); }
        }

        bool _isCollectionEnabled;
        /// <summary>
        /// False while a favourite request is pending; SubmitCoursewareCollection checks it and
        /// both of its callbacks restore it.
        /// </summary>
        public bool IsCollectionEnabled
        {
            get { return _isCollectionEnabled; }
            set { _isCollectionEnabled = value; RaisePropertyChanged("IsCollectionEnabled"); }
        }

        string _commentWaterRemark;
        public string CommentWaterRemark
        {
            get { return _commentWaterRemark; }
            set { _commentWaterRemark = value; RaisePropertyChanged("CommentWaterRemark"); }
        }

        RelayCommand _goBackCommand;
        public RelayCommand GoBackCommand
        {
            // Hides first, which clears the loaded flags, then hands control to the caller's back
            // action if one was given.
            get { return _goBackCommand ?? (_goBackCommand = new RelayCommand(() =>
            {
                IsShow = false;
                BackAction?.Invoke();

            }, false)); }
        }

        RelayCommand _openPopupCommand;
        public RelayCommand OpenPopupCommand
        {
            get
            {
                // Toggles the rating-detail popup, but forces it closed when the courseware has no
                // per-dimension comment details.
                return _openPopupCommand ?? (_openPopupCommand = new RelayCommand(() =>
                {
                    if (QualityCoursewareInfo.comment_detail_list==null || QualityCoursewareInfo.comment_detail_list.Count==0)
                    {
                        IsOpenPopUp = false;

                        return;
                    }
                    IsOpenPopUp = !IsOpenPopUp;
                }, false));
            }
        }

        RelayCommand _collectionCommand;
        public RelayCommand CollectionCommand { get { return _collectionCommand ?? (_collectionCommand = new RelayCommand(() => {
            SubmitCoursewareCollection();

        }, false)); } }


        RelayCommand _downLoadCommand;
        public RelayCommand DownLoadCommand
        {
            get
            {
                return _downLoadCommand ?? (_downLoadCommand = new RelayCommand(() =>
                {
                    // An if_already_buy of 0 means not yet bought, so the pay dialog is shown and
                    // will call DownLoadCompleted; otherwise the URL is requested directly with no
                    // dialog.
                    if (QualityCoursewareInfo.if_already_buy == 0)
                    {
                        SubmitPayAndDownloadDialogVM.Instance.Show(QualityCoursewareId, QualityCoursewareInfo.courseware_name, QualityCoursewareInfo.price, DownLoadCompleted);

                    }
                    else
                    {
                        SubmitPayAndGetDownloadUrl();
                    }

                }, false));
            }
        }


        /// <summary>
        /// Shared completion path for the pay dialog and the direct request. A non-empty URL marks
        /// the courseware bought locally, so the next DownLoadCommand skips the dialog and the
        /// comment placeholder switches to the rating prompt; the file is then queued under the
        /// courseware id with a .qj suffix added to its name. A null or empty URL only hides the
        /// dialog and shows a not-found tip.
        /// </summary>
        void DownLoadCompleted(string downLoadUrl)
        {

            if (!string.IsNullOrEmpty(downLoadUrl))
            {
                CommentWaterRemark = "输入对课件的评价";
                SubmitPayAndDownloadDialogVM.Instance.Hide();
                QualityCoursewareInfo.if_already_buy = 1;
                QualityCoursewareInfo.download_url = downLoadUrl;
                OnlineCoursewareResourceModel model = new OnlineCoursewareResourceModel();
                model.id = QualityCoursewareId;
                model.courseware_url = QualityCoursewareInfo.download_url;
                model.courseware_name = QualityCoursewareInfo.courseware_name + ".qj";
                DownLoadFile(model);
            }
            else
            {

                SubmitPayAndDownloadDialogVM.Instance.Hide();
                TipManager.Tips("没有找到下载文件,请联系管理员!");
            }


        }

        RelayCommand _submitCommentCommand;
        public RelayCommand SubmitCommentCommand
        {
            get
            {
                return _submitCommentCommand ?? (_submitCommentCommand = new RelayCommand(() => {

                    SubmitCommentInfo();

                }, false));
            }
        }



        int _qualityCoursewareId;
        /// <summary>
        /// 当前优质课件Id
        /// </summary>
        public int QualityCoursewareId
        {
            get { return _qualityCoursewareId; }
            set
            {
                // Assigning an id starts the detail request and the template request. An id of 0
                // skips the detail request but not the template one.
                _qualityCoursewareId = value;
                GetQualityCoursewareInfo();
                GetCommentTemplate();
            }

        }
        /// <summary>
        /// Comments per page, sent with each list request; the constructor sets it to 3 again.
        /// </summary>
        public int PageSize = 3;

        bool _detailLoaded;
        public bool DetailLoaded
        {
            get
            {

                return _detailLoaded;
            }
            set
            {

                _detailLoaded = value;
                // The title is set to Hidden rather than Collapsed while not loaded, so it keeps
                // its layout space.
                if (value)
                {
                    ShowTitle = Visibility.Visible;
                }
                else
                {
                    ShowTitle = Visibility.Hidden;
                }
                RaisePropertyChanged("DetailLoaded");
            }
        }

        private Visibility _ShowTitle;

        public Visibility ShowTitle
        {
            get
            {
                return _ShowTitle;
            }
            set
            {
                _ShowTitle = value;
                RaisePropertyChanged("ShowTitle");
            }
        }



        bool _templateLoaded;
        public bool TemplateLoaded
        {
            get
            {

                return _templateLoaded;
            }
            set
            {

                _templateLoaded = value;
                RaisePropertyChanged("TemplateLoaded");
            }
        }

        bool _commentsLoaded;
        public bool CommentsLoaded
        {
            get
            {

                return _commentsLoaded;
            }
            set
            {

                _commentsLoaded = value;
                RaisePropertyChanged("CommentsLoaded");
            }
        }

        public QualityCourseDetailVM()
        {
            // Starts with favouriting allowed and subscribes to loginEvent2, which hides the page,
            // and QualityCourseware, which opens it.
            IsCollectionEnabled = true;
            PageSize = 3;
            Register(new List<object>() { LoginEvents.loginEvent2, HomeEvents.QualityCourseware });
        }

        public override void ProcessEvent(MsgBase msg)
        {
            base.ProcessEvent(msg);
            if (msg.msgId.Equals(LoginEvents.loginEvent2))
            {
                IsShow = false;
            }
            else if (msg.msgId.Equals(HomeEvents.QualityCourseware))
            {
                // The message data must be a boxed int courseware id. The back action answers the
                // sender's callback with null when the user leaves the page.
                Show((int)msg.data, () =>
                {
                    msg.callBack?.Invoke(null);
                });

            }
        }

        #region 显示

        /// <summary>
        /// 显示调用
        /// </summary> 
        /// <param name="qualityCoursewareId">优质课件Id</param>
        /// <param name="backAction"></param>
        public void Show(int qualityCoursewareId, Action backAction = null)
        {
            base.Show();
            BackAction = backAction;

            // Empty models replace the previous courseware's data, so old details and comments are
            // not shown while the new requests run.
            QualityCoursewareInfo = new QualityCoursewareInfoModel();
            CommentList = new ObservableCollection<QualityCoursewareCommentListModel>();
            // The template is kept across coursewares, so star ranks chosen earlier are cleared
            // here.
            if (CommentTemplate!=null)
            {
                foreach (var item in CommentTemplate.template_list)
                {
                    item.Rank = 0;
                }
            }
            
            // Order matters. The id must be set before PageNo so that the comment request made by
            // the PageNo setter uses this courseware, and IsShow must be true before PageNo or no
            // request is made. Assigning PageNo 0 always fetches, even when it was already 0.
            QualityCoursewareId = qualityCoursewareId;
            IsShow = true;
            PageNo = 0;
            CommtentContent = string.Empty;
        }

        /// <summary>
        /// Shows the page and marks every section loaded without sending any request, so it
        /// displays whatever data is already held.
        /// </summary>
        public override void Show(bool ifRecord = true)
        {
            base.Show(ifRecord);
            IsShow = true;
            DetailLoaded = true;
            ImageListShow = true;
            TemplateLoaded = true;
            CommentsLoaded = true;
        }

        public bool IsShow
        {
            // Wraps the base IfShow flag. Hiding also clears the four loaded flags and the image
            // list flag, so the next opening starts unloaded.
            get => IfShow;
            set
            {


                IfShow = value;
                if (value==false)
                {
                    DetailLoaded = false;
                    ImageListShow = false;
                    TemplateLoaded = false;
                    CommentsLoaded = false;
                }
               

                RaisePropertyChanged("IsShow");
            }
        }
        #endregion

        /// <summary>
        /// 获取课件详情
        /// </summary>
        public void GetQualityCoursewareInfo()
        {
            // Id 0 means no courseware is selected, so nothing is requested.
            if (QualityCoursewareId == 0)
            {
                return;
            }
            HttpHelper.Post(HttpParam.GetQualityCoursewareInfo(QualityCoursewareId),
                (result, response) =>
                {
                    // Replacing the model runs its setter, which refreshes the preview image and
                    // the comment placeholder.
                    QualityCoursewareInfo = response.GetData<QualityCoursewareInfoModel>();
                    DetailLoaded = true;

                }, (errorStr) =>
                {
                    TipManager.Tips(errorStr);
                });
        }

        /// <summary>
        /// 获取评论模版
        /// </summary>
        public void GetCommentTemplate()
        {
            // The template is fetched once per instance and reused for every courseware after
            // that.
            if (CommentTemplate!=null)
            {
                TemplateLoaded = true;
                return;
            }
            HttpHelper.Post(HttpParam.GetCommentTemplate(),
                (result, response) =>
                {
                    CommentTemplate = response.GetData<QualityCoursewareCommentTemplateModel>();
                    TemplateLoaded = true;

                }, (errorStr) =>
                {
                    TipManager.Tips(errorStr);
                });
        }

        /// <summary>
        /// 获取评论列表
        /// </summary>
        public void GetCommentList()
        {
            if(QualityCoursewareId == 0)
            {
                return;
            }
            

            HttpHelper.Post(HttpParam.GetCommentList(QualityCoursewareId, PageNo, PageSize),
            (result, response) =>
            {

                // The whole list is replaced rather than appended, so only the current page is
                // held.
                CommentList = new ObservableCollection<QualityCoursewareCommentListModel>(response.GetListData<QualityCoursewareCommentListModel>());
                total_count = Convert.ToInt32(response.paginator["total_count"]);
                CommentsLoaded = true;
            }, (errorStr) =>
            {
                TipManager.Tips(errorStr);
            });
        }

        /// <summary>
        /// 课件-收藏、取消收藏
        /// </summary>
        public void SubmitCoursewareCollection()
        {
            // The flag blocks a second request while one is pending. Either callback turns it back
            // on.
            if (!IsCollectionEnabled)
            {
                return;
            }
            IsCollectionEnabled = false;
            int quality_courseware_id = QualityCoursewareId;
            // Type 1 asks to add the favourite when the courseware is not yet favourited, and 0
            // asks to remove it. The id is captured before the request is sent.
            int type = QualityCoursewareInfo.if_already_collection == 0 ? 1 : 0;
            

            HttpHelper.Post(HttpParam.SubmitCoursewareCollection(quality_courseware_id, type),
            (result, response) =>
            {
                // The local flag is toggled only after the server accepts the change.
                QualityCoursewareInfo.if_already_collection = QualityCoursewareInfo.if_already_collection == 0 ? 1 : 0;
                IsCollectionEnabled = true;
            }, (errorStr) =>
            {
                IsCollectionEnabled = true;
                TipManager.Tips(errorStr);
            });
        }


        /// <summary>
        /// 提交评论
        /// </summary>
        public void SubmitCommentInfo()
        {
            // Rating requires buyBool, and empty text is refused as well, both before any request
            // is sent.
            if (!QualityCoursewareInfo.buyBool)
            {
                TipManager.Tips("下载课件后,才能进行评价!");
                return;
            }
            if (string.IsNullOrEmpty(CommtentContent))
            {
                TipManager.Tips("评论内容不能为空");
                return;
            }
            List<CommentListDetail> commentListDetails = new List<CommentListDetail>();
            // Builds one detail per template dimension with its star rank. Unrated dimensions are
            // sent with score 0 and still count toward the average.
            bool hasRank = false;
            int allStart = 0;
            foreach (var item in CommentTemplate.template_list)
            {
               CommentListDetail model = new CommentListDetail();
                model.id = item.id;
                model.title = item.title;
                model.score = item.Rank;
                commentListDetails.Add(model);
                allStart += item.Rank;
                if (!hasRank && item.Rank!=0)
                {
                    hasRank = true;
                }
            }

            if (!hasRank)
            {
                TipManager.Tips("请选择评价维度,至少选择一个维度的星级!");
                return;
            }

            // Integer average over all dimensions, unrated ones included: ranks 5, 4 and 0 give 9
            // / 3 = 3, and ranks 5, 0 and 0 give 1. An empty list never reaches this division,
            // because hasRank stays false and the method returns first.
            int score = allStart / CommentTemplate.template_list.Count;



            HttpHelper.Post(HttpParam.SubmitCommentInfo(QualityCoursewareId, CommtentContent, commentListDetails,score),
            (result, response) =>
            {
                // The reward is divided by 100 with integer division for display, so 250 shows 2;
                // a reward of 0 adds no text.
                int reward = Convert.ToInt32(response.data["reward"]);
                string description = string.Empty;
                if (reward!=0)
                {
                    description = $" 获得 {reward/100} 个园丁币!";
                }


                // On success the input and all ranks are cleared, the coin count is refreshed, and
                // both the comment list and the detail are reloaded so the new rating shows.
                CommtentContent = string.Empty;
                foreach (var item in CommentTemplate.template_list)
                {
                    item.Rank = 0;
                }
                //更新我的园丁币
                UserInfoManager.RefreshGoldCount();
                GetCommentList();
                GetQualityCoursewareInfo();
                TipManager.Tips("评价成功!"+ description);
            }, (errorStr) =>
            {
                TipManager.Tips(errorStr);
            });
        }

        /// <summary>
        /// 支付并获取下载链接
        /// </summary>
        public void SubmitPayAndGetDownloadUrl()
        {
             

            // Direct path for a courseware already bought. A response code of 0 passes the URL on;
            // any other code passes null, so DownLoadCompleted shows its not-found tip.
            HttpHelper.Post(HttpParam.SubmitPayAndGetDownloadUrl(QualityCoursewareId),
            (result, response) =>
            {
                QualityCoursewareDownLoadUrlModel qualityCoursewareDownLoadUrlModel = response.GetData<QualityCoursewareDownLoadUrlModel>();

                if (response.code==0)
                {
                    DownLoadCompleted(qualityCoursewareDownLoadUrlModel.download_url);
                }
                else
                {
                    DownLoadCompleted(null);
                }

            }, (errorStr) =>
            {
                TipManager.Tips(errorStr);
            });
        }


        void DownLoadFile(OnlineCoursewareResourceModel data)
        {
            // With no URL there is nothing to download, and no event is sent.
            if (string.IsNullOrEmpty(data.courseware_url))
            {
                return;
            }
            // Screen point of the download button in the view, sent along with the download event.
            System.Windows.Point point = QualityCourseDetail.Instance.GetDownloadButtonPoint();

            // The download is handed off through HomeEvents.HomeShowResourceControlDownLoad. When
            // its callback runs, the local download count goes up by one and, if an analytics
            // helper exists, a download event is reported.
            Send(HomeEvents.HomeShowResourceControlDownLoad, data,(obj)=> {
                QualityCoursewareInfo.download_num++;

                SensorsHelp sensorsHelp = SensorsInfoManager.SensorsHelp;
                if (sensorsHelp == null)
                {
                    return;
                }
                sensorsHelp.SendEvent( SensorsInfoManager.GetQualityDownloadInfo(QualityCoursewareInfo.subject.ToString(),QualityCoursewareInfo.school_section, data.id.ToString(), data.courseware_name, QualityCoursewareInfo.if_already_buy > 0, QualityCoursewareInfo.if_already_collection>0, data.catalog_id.ToString(), "", QualityCoursewareInfo.classification_id.ToString(),"", QualityCoursewareInfo.price, QualityCoursewareInfo.size, QualityCoursewareInfo.attribute_title));

            },point);
        }

        System.Windows.Media.ImageSource imageSource = new BitmapImage(new Uri("pack://application:,,,/DalviTra.Resource;component/Resource/Image/Home/icon/file/file.png", UriKind.Absolute));
    }
}
