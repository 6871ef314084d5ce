/*
 * Drives a dialog for choosing a cloud courseware file, showing folders and files as a tree whose
 * levels load on demand. Show stores the confirm callback, resets the tree to a single root folder
 * with id 0, requests that folder's contents and makes the dialog visible. Clicking a folder
 * requests its contents over HTTP, turns folders and files into tree items, and grafts them under
 * the node whose id matches the requested folder. Confirming passes the selected item to the
 * stored callback, but only when it is a file. Each visibility change notifies the optional
 * IsShowChangedEvent handler and broadcasts a show or hide message tagged
 * "QualityUploadCloudPathSelection".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using GalaSoft.MvvmLight.Command;
using PPT_Maker;
using DalviTra;
using DalviTraDB.CoursewareDB;
using DalviTraModel.CommonModel;

namespace DalviTra
{
    public class QualityUploadCloudPathSelectionVM : BaseVM, IHomeAlert
    {
        /// <summary>
        /// Backing field for the lazily created shared instance returned by Instance.
        /// </summary>
        private static QualityUploadCloudPathSelectionVM _instance;

        /// <summary>
        /// Starts as an empty model rather than null, so ConfirmClick can read IfGroup before any
        /// item has been selected.
        /// </summary>
        private PresentitionGroupItemModel selectPresententionGroupItem = new PresentitionGroupItemModel();
        private ObservableCollection<PresentitionGroupItemModel> presentationGroupItems = new ObservableCollection<PresentitionGroupItemModel>();
        private ObservableCollection<PresentitionGroupItemModel> presentationGroupItemsnew = new ObservableCollection<PresentitionGroupItemModel>();
        private bool isCanBack = true;

        public static QualityUploadCloudPathSelectionVM Instance
        {
            get { return _instance ?? (_instance = new QualityUploadCloudPathSelectionVM()); }
        }

        public IsShowChangedDelegate IsShowChangedEvent { get; set; }

        /// <summary>
        /// Set by Show and invoked by ConfirmClick with the chosen file item.
        /// </summary>
        private Action<PresentitionGroupItemModel> ConfirmAction;

        private RelayCommand cancelClick;

        private RelayCommand confirmClick;

        private RelayCommand<object> clickTreeItemCommand;

        private bool isShow;
        /// <summary>
        /// Holds the most recently loaded level. RecombinationSubjectListData builds it and AddData
        /// attaches it to the tree, so each load replaces it.
        /// </summary>
        private ObservableCollection<PresentitionGroupItemModel> _presentList;
        private AutoResetEvent resetEvent = new AutoResetEvent(false);

        public RelayCommand CancelClick
        {
            get
            {
                return cancelClick
                    ?? (cancelClick = new RelayCommand(
                                          () =>
                                          {
                                              // Only hides the dialog; ConfirmAction and the tree
                                              // stay as they are until the next Show.
                                              IsShow = false;
                                          }));
            }
        }

        public RelayCommand ConfirmClick
        {
            get
            {
                return confirmClick
                    ?? (confirmClick = new RelayCommand(
                                          () =>
                                          {
                                              // Folder items cannot be confirmed: a tip asks for a
                                              // file and the callback is not called. Confirming a
                                              // file does not hide the dialog here.
                                              if (SelectPresententionGroupItem.IfGroup)
                                              {
                                                  TipManager.Tips("请选择文件！");
                                                  return;
                                              }
                                              ConfirmAction(SelectPresententionGroupItem);
                                          }));
            }
        }

        public RelayCommand<object> ClickTreeItemCommand
        {
            get
            {
                return clickTreeItemCommand
                    ?? (clickTreeItemCommand = new RelayCommand<object>(
                                          (obj) =>
                                          {
                                              // The clicked item is selected whether it is a
                                              // folder or a file.
                                              var model = (PresentitionGroupItemModel)obj;
                                              SelectPresententionGroupItem = model;
                                              if (SelectPresententionGroupItem.IfGroup)
                                              {
                                                  // Every click on a folder requests its contents
                                                  // again, even if they were loaded before. The
                                                  // callback raises groupList on the clicked model so
                                                  // the view rebinds its children after AddData has
                                                  // replaced them.
                                                  GetAllCoursewareFileData(SelectPresententionGroupItem.id, (ifSuccess, presentitions) =>
                                                  {
                                                      model.RaisePropertyChanged("groupList");
                                                  });
                                              }
                                              // Expansion toggles on each click, so clicking an
                                              // open folder collapses it while its contents are
                                              // still requested again.
                                              model.IsExpanded = !model.IsExpanded;
                                          }));
            }
        }

        public PresentitionGroupItemModel SelectPresententionGroupItem
        {
            get { return selectPresententionGroupItem; }
            set { Set(ref selectPresententionGroupItem, value); }
        }

        public ObservableCollection<PresentitionGroupItemModel> PresentationGroupItems
        {
            get { return presentationGroupItems; }
            set { Set(ref presentationGroupItems, value); }
        }

        public ObservableCollection<PresentitionGroupItemModel> PresentationGroupItemsNew
        {
            get { return presentationGroupItemsnew; }
            set { Set(ref presentationGroupItemsnew, value); }
        }

        public bool IsCanBack
        {
            get { return isCanBack; }
            set
            {
                // Raises a change only when the value really differs, unlike IsShow.
                if (isCanBack == value)
                    return;
                isCanBack = value;
                RaisePropertyChanged("IsCanBack");
            }
        } 

        public bool IsShow
        {
            get { return isShow; }
            set
            {
                // The event and the messenger broadcast run on every assignment, even when the
                // value is unchanged.
                Set(ref isShow, value);
                if (IsShowChangedEvent != null)
                    IsShowChangedEvent();
                if (isShow)
                    MessengerHelper.Send(CommonEvents.ShowNOTInHomeAlert, "QualityUploadCloudPathSelection");
                else
                    MessengerHelper.Send(CommonEvents.HideNOTInHomeAlert, "QualityUploadCloudPathSelection");
            }
        }

        private void GetAllCoursewareFileData(int groupId, Action<bool, ObservableCollection<PresentitionGroupItemModel>> finish)
        {

            GetCloudSubjectList( groupId, finish);
        }

        private void GetCloudSubjectList(int groupId, Action<bool, ObservableCollection<PresentitionGroupItemModel>> finish)
        {
            // When the user is logged out, finish gets (false, null) at once and the tree is left
            // untouched.
            if (!UserInfo.IfLogin)
            {
                Console.WriteLine("用户已退出,无法获取云端课件列表");
                if (finish != null)
                    finish(false, null);
                return;
            }
            HttpHelper.Post(HttpParam.GetCoursewareFolderList(groupId), (str, res) =>
            {
                var coursewareFileList = new List<ICoursewareFile>();
                var coursewareFolderList = new List<ICoursewareFolder>();
                //接收课件列表
                var data = res.GetData<WebUserPresentationListModel>();
                // If the response has no data, both lists stay empty. The requested folder's
                // children are then replaced with an empty list, and finish still reports success.
                if (data != null)
                {
                    foreach (var coursew in data.course_ware_list)
                    {
                        coursewareFileList.Add(coursew);
                    }
                    foreach (var coursewfolder in data.folder_list)
                    {
                        coursewareFolderList.Add(coursewfolder);
                    }
                }
                RecombinationSubjectListData(coursewareFolderList, coursewareFileList, groupId);
                
                if (finish != null)
                    finish(true, PresentationGroupItems);
            }, res =>
            {
                // On a failed request, finish reports false and the tree is not changed.
                if (finish != null)
                    finish(false, null);
            });
        }

        private void RecombinationSubjectListData(List<ICoursewareFolder> folderList, List<ICoursewareFile> fileList, int groupId)
        {
            // Folders are added before files, so within a level folders are listed first.
            _presentList = new ObservableCollection<PresentitionGroupItemModel>();
            if (folderList != null)
                foreach (var group in folderList)
                {
                    var folderItem = new PresentitionGroupItemModel
                    {
                        id = group.id,
                        parent_id = group.parent_id,
                        IsExpanded = false,
                        IsSelect = false,
                        FileName = group.group_name,
                        IfGroup = true
                    };
                    _presentList.Add(folderItem);
                }
            if (fileList != null)
                foreach (var cour in fileList)
                {
                    // A file item takes its containing folder's id (group_id) as its id. The sid
                    // field tells files apart.
                    var fileItem = new PresentitionGroupItemModel
                    {
                        id = cour.group_id,

                        sid = cour.sid,
                        FileName = cour.NameText,
                        IfGroup = false,
                        file_size = cour.size
                    };
                    _presentList.Add(fileItem);
                }
            // A loaded list is grafted under the folder it was requested for (groupId) only when
            // the tree already has items; on an empty tree the loaded list itself becomes the top
            // level.
            var _presentationGroupItems = PresentationGroupItems;
            if (_presentationGroupItems != null && _presentationGroupItems.Count > 0)
            {
                AddData(_presentationGroupItems, groupId);
            }
            else
            {
                _presentationGroupItems = _presentList;
            }
            // Assigning back matters on the empty-tree path, where the loaded list replaces the
            // collection.
            PresentationGroupItems = _presentationGroupItems;
        }

        /// <summary>
        /// Depth-first search for the item whose id equals the requested folder's id (groupId);
        /// that item's children are replaced by the freshly loaded list. The break ends only the
        /// current level, so a parent's loop still goes on through later siblings.
        /// </summary>
        private void AddData(ObservableCollection<PresentitionGroupItemModel> list, int groupId)
        {
            // Example: the root has id 0, and its children are folders 5 and 7; loading groupId 7
            // checks 0, recurses into the root's children, descends into 5's children, then
            // matches 7 and replaces its children.
            foreach (var item in list)
            {
                if (item.id == groupId)
                {
                    item.groupList = _presentList;
                    break;
                }
                else
                {
                    AddData(item.groupList, groupId);
                }
            }
        }

        public void Show(Action<PresentitionGroupItemModel> action)
        {
            ConfirmAction = action;
            // Clear keeps the same collection instance the view is bound to. The root is added
            // after the request is started. A response that arrives while the tree is still empty
            // becomes the top level instead of being placed under the root.
            PresentationGroupItems.Clear();
            var _presentlistTitle = new PresentitionGroupItemModel
            {
                id = 0,
                parent_id = -1000,
                IsExpanded = true,
                IsSelect = true,
                IfGroup = true,
                FileName = "我的课件"
            };
            // Selecting the root, which is a folder, means an immediate confirm only shows the
            // choose-a-file tip.
            SelectPresententionGroupItem = _presentlistTitle;
            // Root id 0 is the folder requested, so the loaded list is grafted under this root.
            GetAllCoursewareFileData(_presentlistTitle.id, (ifSuccess, presentitions) =>
            {
                if (ifSuccess && PresentationGroupItems != null)
                {
                    // Raises groupList on the root so the view shows the children just attached to
                    // it.
                    if (PresentationGroupItems.FirstOrDefault(r => r.id == 0) != null)
                        PresentationGroupItems.FirstOrDefault(r => r.id == 0)?.RaisePropertyChanged("groupList");

                }
            });
            PresentationGroupItems.Add(_presentlistTitle);

            // Setting IsShow also sends the ShowNOTInHomeAlert message.
            IsShow = true;
        }

        public void Hide()
        {
            // Same effect as CancelClick: the callback and the tree are kept.
            IsShow = false;
        }
    }
}
