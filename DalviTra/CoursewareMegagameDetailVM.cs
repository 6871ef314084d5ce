/*
 * Backs a courseware detail view: it loads one courseware's details, its evaluation template and a
 * page of comments over HTTP, and exposes bindable flags and commands for collecting, downloading
 * and commenting. Show is the entry point. Setting QualityCoursewareId starts the detail and
 * template requests, and setting PageNo while IsShow is true starts the comment request, so the
 * order of steps inside Show decides what gets fetched. Each response fills a model property and
 * raises one of DetailLoaded, TemplateLoaded or CommentsLoaded, and hiding the view clears all of
 * them. Downloading goes either through the payment dialog or straight to the download-URL
 * request, and both paths end in DownLoadCompleted.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DalviTra;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DalviTra
{
    public class CoursewareMegagameDetailVM : Singleton<CoursewareMegagameDetailVM>
    {
        //关闭回调
        Action BackAction;

        public CoursewareMegagameDetailVM()
        {
            // Written to the field rather than the property, so no change notification is raised
            // during construction; collecting starts enabled.
            _isCollectionEnabled = true;
            PageSize = 3;
            // Default file icon resource; the pack URI requires the DalviTra.Resource assembly to
            // be loaded.
            imageSource = new BitmapImage(new Uri("pack://application:,,,/DalviTra.Resource;component/Resource/Image/Home/icon/file/file.png", UriKind.Absolute));

            // Registers the login event id that ProcessEvent below compares against.
            Register(new List<object>() {
                LoginEvents.UserInfoSetSuccess
            });

        }

        public override void ProcessEvent(MsgBase msg)
        {
            base.ProcessEvent(msg);

            // After user info is set on login, the detail view is hidden, which also clears the
            // loaded flags through IsShow's setter.
            if (msg.msgId.Equals(LoginEvents.UserInfoSetSuccess))
            {
                IsShow = false;
            }
        }

        bool isShow;
        public bool IsShow
        {
            get { return isShow; }
            set
            {
                isShow = value;
                // Hiding resets all four load flags, so the next Show starts with the title hidden
                // and no image strip, and template and comments count as not loaded until their
                // requests return. Setting true changes nothing else.
                if (!value)
                {
                    DetailLoaded = false;
                    ImageListShow = false;
                    TemplateLoaded = false;
                    CommentsLoaded = false;
                }

                this.RaisePropertyChanged("IsShow");
            }
        }

        QualityCoursewareInfoModel _qualityCoursewareInfo;
        public QualityCoursewareInfoModel QualityCoursewareInfo
        {
            get { return _qualityCoursewareInfo; }
            set
            {
                _qualityCoursewareInfo = value;
                // This setter only turns the image strip on and selects the first image URL. An
                // empty or missing image_list leaves ImageListShow as it was, which is false after
                // a hide.
                if (value != null && value.image_list != null && value.image_list.Count != 0)
                {
                    ImageListShow = true;
                    SelectedImage = value.image_list[0].image_url;
                }
                if (value != null)
                {
                    // The comment box placeholder depends on buyBool: buyers get an input prompt,
                    // and others are told to download first. This matches the check at the start
                    // of SubmitCommentInfo.
                    if (value.buyBool)
                    {
                        CommentWaterRemark = "输入对课件的评价";
                    }
                    else
                    {
                        CommentWaterRemark = "下载使用该课件,才能进行评价!";
                    }
                }

                this.RaisePropertyChanged("QualityCoursewareInfo");
            }
        }

        bool _isOpenPopUp;
        public bool IsOpenPopUp
        {
            get { return _isOpenPopUp; }
            set
            {
                _isOpenPopUp = value;

                this.RaisePropertyChanged("IsOpenPopUp");
            }
        }

        bool _imageListShow;
        public bool ImageListShow
        {
            get { return _imageListShow; }
            set
            {
                _imageListShow = value;

                this.RaisePropertyChanged("ImageListShow");
            }
        }

        string _selectedImage;
        public string SelectedImage
        {
            get { return _selectedImage; }
            set
            {
                _selectedImage = value;

                this.RaisePropertyChanged("SelectedImage");
            }
        }

        QualityCoursewareCommentTemplateModel _commentTemplate;
        public QualityCoursewareCommentTemplateModel CommentTemplate
        {
            get { return _commentTemplate; }
            set
            {
                _commentTemplate = value;

                this.RaisePropertyChanged("CommentTemplate");
            }
        }

        string _commtentContent;
        public string CommtentContent
        {
            get { return _commtentContent; }
            set
            {
                _commtentContent = value;

                this.RaisePropertyChanged("CommtentContent");
            }
        }

        ObservableCollection<QualityCoursewareCommentListModel> _commentList;
        public ObservableCollection<QualityCoursewareCommentListModel> CommentList
        {
            get { return _commentList; }
            set
            {
                _commentList = value;

                // CommentShow follows the list. A null or empty list hides the comment area, so
                // the empty collection set in Show hides it until GetCommentList returns rows.
                if (value != null && value.Count != 0)
                {
                    CommentShow = true;
                }
                else
                {
                    CommentShow = false;
                }

                this.RaisePropertyChanged("CommentList");
            }
        }

        bool _commentShow;
        public bool CommentShow
        {
            get { return _commentShow; }
            set
            {
                _commentShow = value;

                this.RaisePropertyChanged("CommentShow");
            }
        }

        int _pageNo;
        public int PageNo
        {
            get { return _pageNo; }
            set
            {
                _pageNo = value;

                // Each assignment refetches the comment page, but only while the view is shown.
                // Assigning the same page number again still refetches.
                if (IsShow)
                {
                    GetCommentList();
                }

                this.RaisePropertyChanged("PageNo");
            }
        }

        int _total_count = 0;
        /// <summary>
        /// Filled from the response paginator, not from the row count, so it covers all comments
        /// across pages.
        /// </summary>
        public int total_count
        {
            get { return _total_count; }
            set
            {
                _total_count = value;

                this.RaisePropertyChanged("total_count");
            }
        }

        /// <summary>
        /// Busy flag for the collect request. SubmitCoursewareCollection clears it before posting
        /// and both callbacks restore it, so clicks made while a request is pending are ignored.
        /// </summary>
        bool _isCollectionEnabled;
        public bool IsCollectionEnabled
        {
            get { return _isCollectionEnabled; }
            set
            {
                _isCollectionEnabled = value;

                this.RaisePropertyChanged("IsCollectionEnabled");
            }
        }

        string _commentWaterRemark;
        public string CommentWaterRemark
        {
            get { return _commentWaterRemark; }
            set
            {
                _commentWaterRemark = value;

                this.RaisePropertyChanged("CommentWaterRemark");
            }
        }

        RelayCommand _goBackCommand;
        public RelayCommand GoBackCommand
        {
            get
            {
                return _goBackCommand ?? (_goBackCommand = new RelayCommand(() =>
                {

                    IsShow = false;
                    BackAction?.Invoke();
                }));
            }
        }

        RelayCommand _openPopupCommand;
        public RelayCommand OpenPopupCommand
        {
            get
            {
                return _openPopupCommand ?? (_openPopupCommand = new RelayCommand(() =>
                {
                    // The popup can open only when there are comment detail rows; otherwise the
                    // command forces it closed instead of toggling it.
                    if (QualityCoursewareInfo.comment_detail_list == null || QualityCoursewareInfo.comment_detail_list.Count == 0)
                    {
                        IsOpenPopUp = false;
                    }
                    else
                    {
                        IsOpenPopUp = !IsOpenPopUp;
                    }
                }));
            }
        }

        RelayCommand _collectionCommand;
        public RelayCommand CollectionCommand
        {
            get
            {
                return _collectionCommand ?? (_collectionCommand = new RelayCommand(() =>
                {
                    SubmitCoursewareCollection();
                }));
            }
        }

        RelayCommand _downLoadCommand;
        public RelayCommand DownLoadCommand
        {
            get
            {
                return _downLoadCommand ?? (_downLoadCommand = new RelayCommand(() =>
                {

                    // An if_already_buy of 0 opens the payment dialog with DownLoadCompleted as
                    // its result callback; any other value skips payment and requests the URL
                    // directly.
                    if (QualityCoursewareInfo.if_already_buy == 0)
                    {
                        SubmitPayAndDownloadDialogVM.Instance.Show(QualityCoursewareId, QualityCoursewareInfo.courseware_name, QualityCoursewareInfo.price, DownLoadCompleted);
                    }
                    else
                    {
                        SubmitPayAndGetDownloadUrl();
                    }
                }));
            }
        }

        /// <summary>
        /// Common end of both download paths. A non-empty URL marks the local model as bought, so
        /// the next DownLoadCommand skips the dialog, switches the placeholder to the buyer prompt
        /// and starts the download under the name plus ".qj". A null or empty URL closes the dialog
        /// and shows a not-found tip.
        /// </summary>
        private void DownLoadCompleted(string downLoadUrl)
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
                return _submitCommentCommand ?? (_submitCommentCommand = new RelayCommand(() =>
                {
                    SubmitCommentInfo();
                }));
            }
        }

        int _qualityCoursewareId;
        public int QualityCoursewareId
        {
            get { return _qualityCoursewareId; }
            set
            {
                // Every assignment, even of the same id, requests the details again and asks for
                // the template. The template comes from the server only once per instance, because
                // GetCommentTemplate returns early when it is already cached.
                _qualityCoursewareId = value;
                GetQualityCoursewareInfo();
                GetCommentTemplate();
            }
        }

        /// <summary>
        /// Number of comments per page sent with each comment request; the constructor also sets it
        /// to 3.
        /// </summary>
        public int PageSize = 3;

        bool _detailLoaded;
        public bool DetailLoaded
        {
            get { return _detailLoaded; }
            set
            {
                _detailLoaded = value;

                if (value)
                {
                    ShowTitle = Visibility.Visible;
                }
                else
                {
                    // Hidden rather than Collapsed keeps the title's layout space while the
                    // details load.
                    ShowTitle = Visibility.Hidden;
                }
                this.RaisePropertyChanged("DetailLoaded");
            }
        }

        Visibility _ShowTitle;
        public Visibility ShowTitle
        {
            get { return _ShowTitle; }
            set
            {
                _ShowTitle = value;

                this.RaisePropertyChanged("ShowTitle");
            }
        }


        bool _templateLoaded;
        public bool TemplateLoaded
        {
            get { return _templateLoaded; }
            set
            {
                _templateLoaded = value;

                this.RaisePropertyChanged("TemplateLoaded");
            }
        }


        bool _commentsLoaded;
        public bool CommentsLoaded
        {
            get { return _commentsLoaded; }
            set
            {
                _commentsLoaded = value;

                this.RaisePropertyChanged("CommentsLoaded");
            }
        }

        ImageSource imageSource;
        /// <summary>
        /// The model and comment list are replaced first so no data from the previous courseware
        /// stays visible. The id setter then starts the detail and template requests, and IsShow
        /// must be true before PageNo is assigned so that the first comment page loads.
        /// </summary>
        public void Show(int qualityCoursewareId, Action backAction = null)
        {
            BackAction = backAction;

            QualityCoursewareInfo = new QualityCoursewareInfoModel();
            CommentList = new ObservableCollection<QualityCoursewareCommentListModel>();
            // Reopening the same courseware keeps any star ranks already picked, while opening a
            // different one zeroes them when a template is cached.
            if (QualityCoursewareId != qualityCoursewareId && CommentTemplate != null)
            {
                foreach (CommentTemplate item in CommentTemplate.template_list)
                {
                    item.Rank = 0;
                }
            }
            QualityCoursewareId = qualityCoursewareId;
            IsShow = true;
            PageNo = 0;
            CommtentContent = string.Empty;
        }

        /// <summary>
        /// 获取优质课件详情
        /// </summary>
        public void GetQualityCoursewareInfo()
        {
            // An id of 0 means no courseware, and nothing is requested.
            if (QualityCoursewareId == 0)
            {
                return;
            }
            HttpHelper.Post(HttpParam.GetQualityCoursewareInfo(QualityCoursewareId),
                (result, response) =>
                {
                    QualityCoursewareInfo = response.GetData<QualityCoursewareInfoModel>();
                    // Set after the model, so bindings already see the new details when the title
                    // becomes visible.
                    DetailLoaded = true;
                },
                errorStr =>
                {
                    TipManager.Tips(errorStr);
                }
            );
        }

        /// <summary>
        /// 获取评价模板
        /// </summary>
        public void GetCommentTemplate()
        {
            // A cached template is reused across coursewares. Only the loaded flag is raised
            // again, because hiding cleared it.
            if (CommentTemplate != null)
            {
                TemplateLoaded = true;
                return;
            }

            HttpHelper.Post(HttpParam.GetCommentTemplate(),
                (result, response) =>
                {
                    CommentTemplate = response.GetData<QualityCoursewareCommentTemplateModel>();
                    TemplateLoaded = true;
                },

                errorStr =>
                {
                    TipManager.Tips(errorStr);
                }
            );
        }

        /// <summary>
        /// 获取评论列表
        /// </summary>
        public void GetCommentList()
        {
            if (QualityCoursewareId == 0)
            {
                return;
            }
            HttpHelper.Post(HttpParam.GetCommentList(QualityCoursewareId, PageNo, PageSize),
                (result, response) =>
                {
                    // The whole collection is replaced for each page rather than appended to, so
                    // only the current page is shown; the setter recomputes CommentShow.
                    CommentList = new ObservableCollection<QualityCoursewareCommentListModel>(response.GetListData<QualityCoursewareCommentListModel>());
                    total_count = Convert.ToInt32(response.paginator["total_count"]);
                    CommentsLoaded = true;
                },
                errorStr =>
                {
                    TipManager.Tips(errorStr);
                }
            );
        }

        /// <summary>
        /// 收藏课件
        /// </summary>
        public void SubmitCoursewareCollection()
        {
            if (!IsCollectionEnabled)
            {
                return;
            }

            IsCollectionEnabled = false;
            // The id is copied before posting. collectType 1 asks to collect a courseware not yet
            // collected, and 0 asks to remove an existing collection.
            int qualityCoursewareId = QualityCoursewareId;
            int collectType;
            if (QualityCoursewareInfo.if_already_collection == 0)
            {
                collectType = 1;
            }
            else
            {
                collectType = 0;
            }
            HttpHelper.Post(HttpParam.SubmitCoursewareCollection(qualityCoursewareId, collectType),
                (result, response) =>
                {
                    // On success the local flag is flipped rather than read back from the server;
                    // on failure it stays unchanged.
                    QualityCoursewareInfo.if_already_collection = QualityCoursewareInfo.if_already_collection == 0 ? 1 : 0;
                    IsCollectionEnabled = true;
                },
                errorStr =>
                {
                    IsCollectionEnabled = true;
                    TipManager.Tips(errorStr);
                }
            );
        }

        /// <summary>
        /// 提交评论
        /// </summary>
        public void SubmitCommentInfo()
        {
            // Checks run in order: buyer, then non-empty text, then at least one rated dimension.
            // The first one that fails shows its tip and stops the submit.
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

            List<CommentListDetail> list = new List<CommentListDetail>();
            bool ifRank = false;
            int star = 0;
            // Each template dimension becomes one detail row with its current rank, unrated ones
            // included with score 0, while the ranks are summed and any non-zero rank is noted.
            foreach (CommentTemplate item in CommentTemplate.template_list)
            {
                CommentListDetail model = new CommentListDetail();
                model.id = item.id;
                model.title = item.title;
                model.score = item.Rank;
                list.Add(model);
                star += item.Rank;
                if (!ifRank)
                {
                    if (item.Rank != 0)
                    {
                        ifRank = true;
                    }
                }
            }

            if (!ifRank)
            {
                TipManager.Tips("请选择评价维度,至少选择一个维度的星级!");
                return;
            }

            // Integer average over all dimensions, unrated ones included. Ranks 5, 4 and 0 give 9
            // / 3 = 3, and ranks 4, 0 and 0 give 4 / 3 = 1.
            int score = star / CommentTemplate.template_list.Count;

            HttpHelper.Post(HttpParam.SubmitCommentInfo(QualityCoursewareId, CommtentContent, list, score),
                (result, response) =>
                {
                    // The tip shows reward / 100 with integer division, so 250 shows as 2 coins and 50
                    // shows nothing extra.
                    int reward = Convert.ToInt32(((Dictionary<string, object>)response.data)["reward"]);
                    string rewardText = string.Empty;
                    if (reward != 0)
                    {
                        rewardText = $" 获得 {reward / 100} 个园丁币!";
                    }
                    // After success the text and every rank are cleared, the gold count is
                    // refreshed, and the current comment page and the details are requested again,
                    // so the new comment appears.
                    CommtentContent = string.Empty;
                    foreach (CommentTemplate item in CommentTemplate.template_list)
                    {
                        item.Rank = 0;
                    }
                    UserInfoManager.RefreshGoldCount();
                    GetCommentList();
                    GetQualityCoursewareInfo();
                    TipManager.Tips("评价成功!" + rewardText);
                },
                errorStr =>
                {
                    TipManager.Tips(errorStr);
                }
            );
        }

        /// <summary>
        /// 提交支付并获取课件下载地址
        /// </summary>
        public void SubmitPayAndGetDownloadUrl()
        {
            HttpHelper.Post(HttpParam.SubmitPayAndGetDownloadUrl(QualityCoursewareId),
                (result, response) =>
                {
                    QualityCoursewareDownLoadUrlModel downLoadUrlModel = response.GetData<QualityCoursewareDownLoadUrlModel>();

                    // A response with a non-zero code goes to DownLoadCompleted as null, which
                    // shows the not-found tip; the model read above is then unused.
                    if (response.code == 0)
                    {
                        DownLoadCompleted(downLoadUrlModel.download_url);
                    }
                    else
                    {
                        DownLoadCompleted(null);
                    }
                },
                errorStr =>
                {
                    TipManager.Tips(errorStr);
                }
            );
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        /// <param name="data"></param>
        private void DownLoadFile(OnlineCoursewareResourceModel data)
        {
            // Nothing is sent for an empty URL.
            if (string.IsNullOrEmpty(data.courseware_url))
            {
                return;
            }

            // The download button's position travels with the event as its last argument.
            Point outPoint = CoursewareMegagameDetail.Instance.GetDownloadButtonPoint();

            // The callback bumps the local download counter. Then, only when
            // SensorsInfoManager.SensorsHelp exists, it reports the download with the courseware's
            // attributes and its buy and collection state as booleans.
            Send(HomeEvents.DownLoadCourseware, data, (obj) =>
            {
                QualityCoursewareInfo.download_num++;

                //发送神策
                if (SensorsInfoManager.SensorsHelp == null)
                {
                    return;
                }
                SensorsInfoManager.SensorsHelp.SendEvent(
                    SensorsInfoManager.GetQualityDownloadInfo(
                        QualityCoursewareInfo.subject.ToString(),
                        QualityCoursewareInfo.school_section,
                        data.id.ToString(),
                        data.courseware_name,
                        (QualityCoursewareInfo.if_already_buy > 0),
                        (QualityCoursewareInfo.if_already_collection > 0),
                        data.catalog_id.ToString(),
                        "",
                        QualityCoursewareInfo.classification_id.ToString(),
                        "",
                        QualityCoursewareInfo.price,
                        QualityCoursewareInfo.size,
                        QualityCoursewareInfo.attribute_title
                        ));
            }, outPoint);
        }
    }
}
