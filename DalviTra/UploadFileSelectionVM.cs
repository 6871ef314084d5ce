/*
 * Keeps the working list of courseware rows for the file-selection step of an upload, filled from
 * local disk or from cloud storage, and passes them on inside a MultiCoursewareUploadModel.
 * Incoming messages either load a model for editing, where GetUploadData copies its CoursewareList
 * into the bound ObservableCollection, or reset everything for a fresh multi upload. The local and
 * cloud commands add rows through UploadLocalFileSelectMethod and AddCourseWare after a 100 MB
 * check. They keep the IsComputerSubjectUpload, IsCloudSubjectUpload and
 * IsEnableBasicInformationButton flags on UploadData in step with the list. When
 * UploadData.IsNewAdd is false, a single picked file overwrites the first row instead of adding
 * one. NextStepToBasicInfoCommand copies the list back into UploadData.CoursewareList and sends
 * the model on by message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DalviTra.Bos;
using System.IO;
using fastJSON;
using GalaSoft.MvvmLight.Command;
using System.Text.RegularExpressions;

namespace DalviTra
{
    public class UploadFileSelectionVM : BaseVM,IShowVM
    {
        /// <summary>
        /// Backing field for the lazily created shared instance returned by Instance.
        /// </summary>
        private static UploadFileSelectionVM _instance;
        /// <summary>
        /// The model being built or edited. GetUploadData replaces it, and
        /// NextStepToBasicInfoCommand sends it to the next step.
        /// </summary>
        private MultiCoursewareUploadModel _uploadData;
        private Visibility isShow;
        private ObservableCollection<CoursewareMegagameMulitModel> _coursewareMegagameMulitList;
        private CoursewareAttributesInfoModel coursewareAttributesSource;
        /// <summary>
        /// Starts at -1 in the constructor. The delete command sets it to the index of the row it
        /// removes, and it keeps that value afterwards.
        /// </summary>
        private int filterSelectedIndex;
        private RelayCommand<CoursewareMegagameMulitModel> deleteSelectedFileCommand;
        private RelayCommand nextStepToBasicInfoCommand;
        private RelayCommand uploadDetailsCommand;
        private RelayCommand uploadLocalFileSelectCommand;
        private RelayCommand keepUploadLocalFileSelectCommand;
        private RelayCommand uploadCloudFileSelectCommand;
        private RelayCommand showUserUploadAgreementCommand;

        /// <summary>
        /// Holds the paths from the most recent local pick. Each local command overwrites it, and
        /// null means the dialog returned nothing.
        /// </summary>
        public string[] _localFilePath { get; set; }
        /// <summary>
        /// Created on first access without locking. The constructor is public, so an object made
        /// with new is a separate instance from this one and does not share its state.
        /// </summary>
        public static UploadFileSelectionVM Instance => _instance ?? (_instance = new UploadFileSelectionVM());
        /// <summary>
        /// Raises change notification only when the whole model is replaced. Flag changes on the
        /// model itself are not announced from here.
        /// </summary>
        public MultiCoursewareUploadModel UploadData { get { return _uploadData; } set { _uploadData = value; RaisePropertyChanged("UploadData"); } }

        /// <summary>
        /// Drives the view's visibility. It starts Collapsed and is switched by Show and Hide.
        /// </summary>
        public Visibility IsShow
        {
            get { return isShow; }
            set
            {
                isShow = value;
                RaisePropertyChanged("IsShow");
            }
        }

        /// <summary>
        /// The rows bound to the list view. Commands add, overwrite and remove rows here, and
        /// UploadData.CoursewareList only receives a copy when NextStepToBasicInfoCommand runs.
        /// </summary>
        public ObservableCollection<CoursewareMegagameMulitModel> CoursewareMegagameMulitList { get => _coursewareMegagameMulitList; set { _coursewareMegagameMulitList = value; RaisePropertyChanged("CoursewareMegagameMulitList"); } }

        /// <summary>
        /// Template attributes passed through CommonUtils.Clone into every new row, local or cloud.
        /// Nothing in this class assigns it.
        /// </summary>
        public CoursewareAttributesInfoModel CoursewareAttributesSource
        {
            get { return coursewareAttributesSource; }
            set
            {
                coursewareAttributesSource = value;
                RaisePropertyChanged("CoursewareAttributesSource");
            }
        }

        /// <summary>
        /// Exposed for binding. Inside this class it is written only by the constructor and the
        /// delete command.
        /// </summary>
        public int FilterSelectedIndex
        {
            get { return filterSelectedIndex; }
            set
            {
                filterSelectedIndex = value;
                RaisePropertyChanged("FilterSelectedIndex");
            }
        }


        /// <summary>
        /// Asks for confirmation first, and only a Cancel result stops the removal. The row is
        /// found by IndexOf and removed at that index. For example, with rows A, B and C, deleting
        /// B gives index 1 and leaves A and C.
        /// </summary>
        public RelayCommand<CoursewareMegagameMulitModel> DeleteSelectedFileCommand => deleteSelectedFileCommand ?? (deleteSelectedFileCommand = new RelayCommand<CoursewareMegagameMulitModel>((model) =>
                                                                                                                                                                                                {
                                                                                                                                                                                                    DialogManager.Show("是否删除课件？", "是，不需要这个课件", "否，继续填写", true, (select) =>
                                                                                                                                                                                                    {
                                                                                                                                                                                                        if (select == ClickResult.Cancel)
                                                                                                                                                                                                            return;
                                                                                                                                                                                                        // The passed row must be in the list, because the
                                                                                                                                                                                                        // index found here is used directly to pick the row
                                                                                                                                                                                                        // to remove.
                                                                                                                                                                                                        FilterSelectedIndex = CoursewareMegagameMulitList.IndexOf(model);
                                                                                                                                                                                                        CoursewareMegagameMulitList.Remove(CoursewareMegagameMulitList[FilterSelectedIndex]);
                                                                                                                                                                                                        // When the last row is gone, the model goes back to
                                                                                                                                                                                                        // having no source chosen and the basic-info button
                                                                                                                                                                                                        // is disabled. A further local or cloud pick can
                                                                                                                                                                                                        // then start fresh.
                                                                                                                                                                                                        if (CoursewareMegagameMulitList.Count == 0)
                                                                                                                                                                                                        {
                                                                                                                                                                                                            UploadData.IsComputerSubjectUpload = false;
                                                                                                                                                                                                            UploadData.IsCloudSubjectUpload = false;
                                                                                                                                                                                                            UploadData.IsEnableBasicInformationButton = false;
                                                                                                                                                                                                        }
                                                                                                                                                                                                        // Sent after every confirmed deletion, whether or
                                                                                                                                                                                                        // not the list became empty, so listeners can update
                                                                                                                                                                                                        // the shown count.
                                                                                                                                                                                                        MessengerHelper.Send(UploadFileVmDataEvents.RefreshDisplayCount);
                                                                                                                                                                                                    }); 
                                                                                                                                                                                                }));
        /// <summary>
        /// Copies the working list into a new List, so later adds and removes in the view do not
        /// change what was sent. The row objects themselves are shared. If the working list is
        /// null, CoursewareList keeps its previous value.
        /// </summary>
        public RelayCommand NextStepToBasicInfoCommand => nextStepToBasicInfoCommand ?? (nextStepToBasicInfoCommand = new RelayCommand(() =>
                                                                                                                                            {
                                                                                                                                                if (CoursewareMegagameMulitList != null)
                                                                                                                                                    UploadData.CoursewareList = new List<CoursewareMegagameMulitModel>(CoursewareMegagameMulitList);
                                                                                                                                                // The model is sent before the count refresh.
                                                                                                                                                // Receivers of GoToBaseInfo therefore see the
                                                                                                                                                // updated CoursewareList.
                                                                                                                                                MessengerHelper.Send(UploadFileEvents.GoToBaseInfo, UploadData);
                                                                                                                                                MessengerHelper.Send(UploadFileVmDataEvents.RefreshDisplayCount);
                                                                                                                                            }));
        /// <summary>
        /// Opens the upload details view through its shared instance and does nothing else.
        /// </summary>
        public RelayCommand UploadDetailsCommand => uploadDetailsCommand ?? (uploadDetailsCommand = new RelayCommand(() =>
                                                                                                                            {
                                                                                                                                UploadTopDetailVM.Instance.Show();
                                                                                                                            }));

        /// <summary>
        /// Picks one or more local files, depending on UploadData.IsNewAdd, and turns them into
        /// rows. The work is posted with BeginInvoke instead of running inline in the command.
        /// </summary>
        public RelayCommand UploadLocalFileSelectCommand => uploadLocalFileSelectCommand ?? (uploadLocalFileSelectCommand = new RelayCommand(() =>
                                                                                                                                                        {
                                                                                                                                                            DispatcherHelper.Dispatcher.BeginInvoke((Action)delegate
                                                                                                                                                            {
                                                                                                                                                                // In new-add mode several files can be picked.
                                                                                                                                                                // Otherwise a single file is picked, and an empty
                                                                                                                                                                // result becomes null, so the rest of the block is
                                                                                                                                                                // skipped.
                                                                                                                                                                if (UploadData.IsNewAdd)
                                                                                                                                                                    _localFilePath = FileManager.ImportMulitiFileByType(FileManager.LocalFileType.选择课件);
                                                                                                                                                                else
                                                                                                                                                                {
                                                                                                                                                                    var path = FileManager.ImportFileByType(FileManager.LocalFileType.选择课件, false);
                                                                                                                                                                    // Wrapping the single path in a one-element array
                                                                                                                                                                    // lets the shared loop below handle both modes.
                                                                                                                                                                    _localFilePath = string.IsNullOrEmpty(path) ? null : new[] { path };
                                                                                                                                                                }
                                                                                                                                                                if (_localFilePath != null)
                                                                                                                                                                {
                                                                                                                                                                    // A new list is started if none exists yet, or if
                                                                                                                                                                    // cloud rows were chosen in new-add mode. Switching
                                                                                                                                                                    // from cloud to local in that mode therefore drops
                                                                                                                                                                    // the cloud rows.
                                                                                                                                                                    if (CoursewareMegagameMulitList == null || (UploadData.IsCloudSubjectUpload && UploadData.IsNewAdd))
                                                                                                                                                                        CoursewareMegagameMulitList = new ObservableCollection<CoursewareMegagameMulitModel>();
                                                                                                                                                                    // Only the number picked in this dialog is checked
                                                                                                                                                                    // here. Picking 7 files adds none of them and shows
                                                                                                                                                                    // the tip, while picking 6 accepts all six.
                                                                                                                                                                    if (_localFilePath.Count() > 6)
                                                                                                                                                                    {
                                                                                                                                                                        TipManager.Tips("上传课件数量超过限制，最多上传6个课件哦");
                                                                                                                                                                        // If nothing was added before, the cloud flag and
                                                                                                                                                                        // the basic-info button are cleared so the view
                                                                                                                                                                        // shows no source chosen.
                                                                                                                                                                        if (CoursewareMegagameMulitList.Count == 0)
                                                                                                                                                                        {
                                                                                                                                                                            UploadData.IsEnableBasicInformationButton = false;
                                                                                                                                                                            UploadData.IsCloudSubjectUpload = false;
                                                                                                                                                                        }
                                                                                                                                                                    }
                                                                                                                                                                    else
                                                                                                                                                                    {
                                                                                                                                                                        // Blank entries in the picked array are skipped.
                                                                                                                                                                        foreach (var item in _localFilePath)
                                                                                                                                                                        {
                                                                                                                                                                            if (!string.IsNullOrEmpty(item))
                                                                                                                                                                            {
                                                                                                                                                                                if (UploadData.IsNewAdd)
                                                                                                                                                                                {
                                                                                                                                                                                    // A path already in the list is skipped.
                                                                                                                                                                                    // string.Equals is an exact, case-sensitive
                                                                                                                                                                                    // comparison, so the same file written with
                                                                                                                                                                                    // different letter case counts as new.
                                                                                                                                                                                    if (CoursewareMegagameMulitList.Count(r => r.filePath.Equals(item)) <= 0)
                                                                                                                                                                                        UploadLocalFileSelectMethod(item);
                                                                                                                                                                                }
                                                                                                                                                                                else
                                                                                                                                                                                {
                                                                                                                                                                                    // && binds tighter than ||, so this reads as
                                                                                                                                                                                    // CoursewareList != null && the working list is
                                                                                                                                                                                    // non-empty. When it holds, the picked file
                                                                                                                                                                                    // overwrites the first row in place. Otherwise (no
                                                                                                                                                                                    // stored list, or its loaded row was deleted) a new
                                                                                                                                                                                    // row is added instead.
                                                                                                                                                                                    if (UploadData.CoursewareList != null && UploadData.CoursewareList.Count > 0 && CoursewareMegagameMulitList.Count > 0 || (UploadData.CoursewareList != null && UploadData.CoursewareList.Count == 0 && CoursewareMegagameMulitList.Count > 0))
                                                                                                                                                                                        UploadLocalFileSelectMethod(item, false);
                                                                                                                                                                                    else
                                                                                                                                                                                        UploadLocalFileSelectMethod(item);
                                                                                                                                                                                }
                                                                                                                                                                            }
                                                                                                                                                                        }
                                                                                                                                                                        // These flags are set after the loop even when every
                                                                                                                                                                        // file was turned away by the size check. The size
                                                                                                                                                                        // dialog's callback resets them if the list is still
                                                                                                                                                                        // empty when it runs. The button also requires
                                                                                                                                                                        // AgreementConsent.
                                                                                                                                                                        UploadData.IsComputerSubjectUpload = true;
                                                                                                                                                                        UploadData.IsCloudSubjectUpload = false;
                                                                                                                                                                        UploadData.IsEnableBasicInformationButton = UploadData.AgreementConsent;
                                                                                                                                                                    }
                                                                                                                                                                }
                                                                                                                                                            });
                                                                                                                                                        }));

        /// <summary>
        /// Adds more local files to the existing rows, always with multi-select and regardless of
        /// IsNewAdd. It dereferences CoursewareMegagameMulitList without a null check, so the list
        /// must already exist. The upload flags are not changed here.
        /// </summary>
        public RelayCommand KeepUploadLocalFileSelectCommand => keepUploadLocalFileSelectCommand ?? (keepUploadLocalFileSelectCommand = new RelayCommand(() =>
                                                                                                                                                                {
                                                                                                                                                                    // Posted with BeginInvoke, like the first local
                                                                                                                                                                    // pick.
                                                                                                                                                                    DispatcherHelper.Dispatcher.BeginInvoke((Action)delegate
                                                                                                                                                                    {
                                                                                                                                                                        _localFilePath = FileManager.ImportMulitiFileByType(FileManager.LocalFileType.选择课件);
                                                                                                                                                                        if (_localFilePath != null)
                                                                                                                                                                        {
                                                                                                                                                                            // The limit counts the existing rows plus everything
                                                                                                                                                                            // picked, before duplicates are removed. With 5 rows
                                                                                                                                                                            // and 2 picked, of which one is already listed, 7 >
                                                                                                                                                                            // 6 rejects both files.
                                                                                                                                                                            if (_localFilePath.Count() + CoursewareMegagameMulitList.Count > 6)
                                                                                                                                                                                TipManager.Tips("上传课件数量超过限制，最多上传6个课件哦");
                                                                                                                                                                            else
                                                                                                                                                                            {
                                                                                                                                                                                foreach (var item in _localFilePath)
                                                                                                                                                                                {
                                                                                                                                                                                    // A path already in the list is skipped. Each new
                                                                                                                                                                                    // file is added through UploadLocalFileSelectMethod,
                                                                                                                                                                                    // which applies the 100 MB check.
                                                                                                                                                                                    if (CoursewareMegagameMulitList.Count(r => r.filePath.Equals(item)) <= 0)
                                                                                                                                                                                        UploadLocalFileSelectMethod(item);
                                                                                                                                                                                }
                                                                                                                                                                            }
                                                                                                                                                                        }
                                                                                                                                                                    });
                                                                                                                                                                }));

        /// <summary>
        /// In new-add mode the multi-select cloud dialog is used. Otherwise a single cloud file
        /// replaces the first row.
        /// </summary>
        public RelayCommand UploadCloudFileSelectCommand => uploadCloudFileSelectCommand ?? (uploadCloudFileSelectCommand = new RelayCommand(() =>
                                                                                                                                                    {
                                                                                                                                                        if (UploadData.IsNewAdd)
                                                                                                                                                            CloudMultiSelect();
                                                                                                                                                        else
                                                                                                                                                            CloudOneSelect();
                                                                                                                                                    }));
        /// <summary>
        /// Opens the user upload agreement dialog through its shared instance.
        /// </summary>
        public RelayCommand ShowUserUploadAgreementCommand => showUserUploadAgreementCommand ?? (showUserUploadAgreementCommand = new RelayCommand(() =>
                                                                                                                                                    {
                                                                                                                                                        UserAgreementDialogVM.Instance.Show();
                                                                                                                                                    }));
        /// <summary>
        /// Only the two message ids passed to Register are handled in ProcessEvent. UploadData
        /// starts as an empty model so the commands can read its flags before any data arrives.
        /// </summary>
        public UploadFileSelectionVM()
        {
            _uploadData = new MultiCoursewareUploadModel();
            isShow = Visibility.Collapsed;
            filterSelectedIndex = -1;
            Register(new List<object>() { UploadFileVmDataEvents.ShowMulitUploadListView, UploadFileVmDataEvents.Input_消息_获得可编辑的课件数据 });
        }
        /// <summary>
        /// The base handler runs first. Messages whose msgId is not an UploadFileVmDataEvents value
        /// are ignored here.
        /// </summary>
        public override void ProcessEvent(MsgBase msg)
        {
            base.ProcessEvent(msg);
            if (msg.msgId is UploadFileVmDataEvents type)
            {
                switch (type)
                {
                    case UploadFileVmDataEvents.Input_消息_获得可编辑的课件数据:
                        // Relies on msg.data being a non-null MultiCoursewareUploadModel, because
                        // the as cast gives null for any other value and GetUploadData reads the
                        // model straight away.
                        GetUploadData(msg.data as MultiCoursewareUploadModel);
                        break;
                    case UploadFileVmDataEvents.ShowMulitUploadListView:
                        // The reset only happens once a working list exists. Before any rows were
                        // ever loaded or picked, this message leaves UploadData unchanged.
                        if (CoursewareMegagameMulitList != null)
                        {
                            // Clears the model's stored list as well as the working list, and puts
                            // the operation type back to 新增 with the excellent, source and reward
                            // settings reset. Each new upload then starts empty.
                            UploadData.CoursewareList?.Clear();
                            UploadData.CurrentOperationType = OperationType.新增;
                            UploadData.IsExcellentCourseware = false;
                            UploadData.IsCloudSubjectUpload = false;
                            UploadData.IsComputerSubjectUpload = false;
                            UploadData.RewardCount = 0;
                            UploadData.IsEnableBasicInformationButton = false;
                            CoursewareMegagameMulitList.Clear();
                        }
                        break;
                        
                }
            }
        }
       

        /// <summary>
        /// Takes over the incoming model as UploadData and copies its CoursewareList into a new
        /// bound collection. If CoursewareList is null, the previous working rows and the model's
        /// flags are left as they are.
        /// </summary>
        private void GetUploadData(MultiCoursewareUploadModel data)
        {
            UploadData = data;
            if (UploadData.CoursewareList != null)
            {
                // A new ObservableCollection is built from the stored list, so adding or removing
                // rows does not change UploadData.CoursewareList until the next step copies it
                // back.
                CoursewareMegagameMulitList = new ObservableCollection<CoursewareMegagameMulitModel>(UploadData.CoursewareList);
                // An empty stored list clears both source flags and disables the button. One or
                // more rows enable the button regardless of AgreementConsent.
                if (CoursewareMegagameMulitList.Count == 0)
                {
                    UploadData.IsComputerSubjectUpload = false;
                    UploadData.IsCloudSubjectUpload = false;
                    UploadData.IsEnableBasicInformationButton = false;
                }
                else
                {
                    UploadData.IsEnableBasicInformationButton = true;
                }
            }
        }

        /// <summary>
        /// With isNewAdd true it appends a new local row (type 1) for path. With false it
        /// overwrites the name, size, path and type of the first row and leaves its other fields,
        /// including cloud_courseware_id and courseware_url, as they are.
        /// </summary>
        private void UploadLocalFileSelectMethod(string path, bool isNewAdd = true)
        {
            var fi = new FileInfo(path);
            // fi.Length / 1024 is a long division done before the decimal cast, so the kilobyte
            // count is truncated: 1,535 bytes gives 1 and 2,048 bytes gives 2.
            int filesize = Convert.ToInt32(Math.Round((decimal)(fi.Length / 1024), MidpointRounding.AwayFromZero));
            // The limit is checked on the bytes, so a file is rejected as soon as it is over
            // 100 MB (104,857,600 bytes); 100.5 MB is rejected.
            if (fi.Length > 100 * 1024 * 1024)
            {
                // Nothing is added. When the confirmation closes and the list is still empty, both
                // source flags and the button are cleared.
                DialogManager.ShowConfirm("所选文件超出100M限制，请重新选择！", (d) =>
                {
                    if (CoursewareMegagameMulitList.Count == 0)
                    {
                        UploadData.IsComputerSubjectUpload = false;
                        UploadData.IsCloudSubjectUpload = false;
                        UploadData.IsEnableBasicInformationButton = false;
                    }
                });
            }
            else
            {
                // A new row gets a fresh FileId, the file name without its extension and its own
                // ObservableCollection of SubmitQualityTypeSource. That collection holds the same
                // item objects as the source.
                if (isNewAdd)
                {
                    var model=new CoursewareMegagameMulitModel()
                    {
                        type=1,
                        FileId = Guid.NewGuid(),courseware_file_name = Path.GetFileNameWithoutExtension(path),
                        SubmitQualityTypeByMulitSource = new ObservableCollection<SubmitQualitySubjectTypeModel>(UploadData.SubmitQualityTypeSource),
                        CoursewareAttributesByMulitSource = CommonUtils.Clone<CoursewareAttributesInfoModel>(CoursewareAttributesSource),
                        filePath = path
                    };
                    // courseware_type is 0 for excellent courseware and 1 otherwise. AddCourseWare
                    // uses the same mapping for cloud rows.
                    model.courseware_type = UploadData.IsExcellentCourseware ? 0 : 1;
                    model.size = filesize;
                    // Defaults to the entry whose ValueId is 5 in UploadCourseWareVM's list. It
                    // stays null if that list is null or has no such entry.
                    model.SubmitDetailGradenerMulitSelected = UploadCourseWareVM.Instance.SubmitDetailGradenerComboxMulitSource?.FirstOrDefault(r => r.ValueId == 5);
                    model.IsExcellentCourseware = UploadData.IsExcellentCourseware;
                    // Only set when a user is logged in. Excellent courseware picks the quality
                    // subject that matches the user's subject_id, and other courseware picks
                    // SubjectType 2. SubmitQualityTypeSource must be non-null here.
                    if (UserInfo.User != null)
                        model.SubmitQualitySubjectByMulitSelected = UploadData.IsExcellentCourseware
                            ? UploadData.SubmitQualityTypeSource.FirstOrDefault(r => r.SubjectType == UserInfo.User.subject_id)
                            : UploadData.SubmitQualityTypeSource.FirstOrDefault(r => r.SubjectType == 2);
                    CoursewareMegagameMulitList.Add(model);
                }
                else
                {
                    // Edit mode keeps a single row. If the list is empty, nothing happens here,
                    // and the local command's caller only takes this branch when the list has
                    // rows.
                    var coursewareMegagameUploadModel = CoursewareMegagameMulitList.FirstOrDefault();
                    if (coursewareMegagameUploadModel != null)
                    {
                        coursewareMegagameUploadModel.type = 1;
                        coursewareMegagameUploadModel.courseware_file_name = Path.GetFileNameWithoutExtension(path);
                        coursewareMegagameUploadModel.size = filesize;
                        coursewareMegagameUploadModel.filePath= path;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the cloud multi-select dialog with the current rows and DirectContribution. In its
        /// callback the rows are synced to the returned selection: new items are added, and cloud
        /// rows whose id is not selected are removed. A null selection changes nothing.
        /// </summary>
        private void CloudMultiSelect()
        {
            UploadCloudMultiSelectionVM.Instance.Show(CoursewareMegagameMulitList, UploadData.DirectContribution, (selection) =>
            {
                if (selection != null)
                {
                    // A new list replaces the rows when none exists or when local files were
                    // chosen, so switching from local to cloud drops the local rows.
                    if (CoursewareMegagameMulitList == null || UploadData.IsComputerSubjectUpload)
                        CoursewareMegagameMulitList = new ObservableCollection<CoursewareMegagameMulitModel>();
                    // The source flags and button are set before any item is checked, so they stay
                    // this way even if every item fails the size check.
                    UploadData.IsComputerSubjectUpload = false;
                    UploadData.IsCloudSubjectUpload = true;
                    UploadData.IsEnableBasicInformationButton = UploadData.AgreementConsent;
                    UploadCloudMultiSelectionVM.Instance.IsShow = false;
                    foreach (var item in selection)
                    {
                        // Items whose sid, read as a long, already matches a row's
                        // cloud_courseware_id are skipped, so re-opening the dialog does not
                        // duplicate rows.
                        if (CoursewareMegagameMulitList.Count(r => r.cloud_courseware_id == Convert.ToInt64(item.sid)) <= 0)
                        {
                            // The size is checked against 100 * 1024, the same kilobyte limit used
                            // for local files.
                            var length = item.file_size;
                            // The same 100 MB limit as the local check. file_size is compared
                            // and stored like the local size, which is in kilobytes.
                            if (length > 100 * 1024)
                            {
                                // The oversized item is skipped. When the dialog closes and no
                                // rows remain, the flags and button are cleared.
                                DialogManager.ShowConfirm("所选文件超出100M限制，请重新选择！", (d) =>
                                {
                                    if (CoursewareMegagameMulitList.Count == 0)
                                    {
                                        UploadData.IsComputerSubjectUpload = false;
                                        UploadData.IsCloudSubjectUpload = false;
                                        UploadData.IsEnableBasicInformationButton = false;
                                    }
                                });
                            }
                            else
                            {
                                // Items within the limit become new cloud rows through
                                // AddCourseWare.
                                AddCourseWare(item, length);
                            }
                        }
                    }
                }
                // Rows no longer in the selection are removed. For example, with rows for ids 10
                // and 11 and a selection of 11 and 12, row 12 is added above and row 10 removed
                // here. A non-empty selection that was all rejected leaves no rows.
                if (selection != null && CoursewareMegagameMulitList.Count > 0)
                {
                    // The loop walks a JSON round-trip copy because removing from the collection
                    // it is enumerating would end the foreach with an exception. The copy's rows
                    // are only used to read their ids.
                    var newTempCoursewareMegagameMulitList = new ObservableCollection<CoursewareMegagameMulitModel>(JSON.ToObject<List<CoursewareMegagameMulitModel>>(JSON.ToJSON(CoursewareMegagameMulitList.ToList())));
                    foreach (var itemclone in newTempCoursewareMegagameMulitList)
                    {
                        // Matching here compares sid with the row id turned into a string.
                        if (selection.FirstOrDefault(r => r.sid == itemclone.cloud_courseware_id.ToString()) == null)
                        {
                            // The row to remove is looked up again in the real collection by id,
                            // since the copy holds different objects.
                            var newitem = CoursewareMegagameMulitList.FirstOrDefault(o => o.cloud_courseware_id == itemclone.cloud_courseware_id);
                            CoursewareMegagameMulitList.Remove(newitem);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Opens the single cloud file dialog and puts the chosen file into the first row, creating
        /// it first if the list is empty. A null result or an oversized file leaves the rows and
        /// flags unchanged.
        /// </summary>
        private void CloudOneSelect()
        {
            QualityUploadCloudPathSelectionVM.Instance.Show((model) =>
                {
                    if (model != null)
                    {
                        // The same kilobyte limit as the other checks, 100 * 1024.
                        var length =model.file_size;
                        if (length > 100 * 1024)
                        {
                            // Unlike the other size dialogs, closing this one leaves the flags as
                            // they are.
                            DialogManager.ShowConfirm("所选文件超出100M限制，请重新选择！", (d) =>
                            {

                            });
                        }
                        else
                        {
                            // A row is created when the working list is empty (nothing loaded, or
                            // the loaded row deleted). If CoursewareList is null, nothing is added
                            // and an existing first row is overwritten. The working list must be
                            // non-null for the next line.
                            if (UploadData.CoursewareList != null && CoursewareMegagameMulitList.Count == 0)
                                AddCourseWare(model, length);
                            // Whether it was just created or already present, the first row is
                            // filled in from the picked file and the model's id and version_id.
                            var coursewareMegagameUploadModel = CoursewareMegagameMulitList.FirstOrDefault();
                            if (coursewareMegagameUploadModel != null)
                            {
                                // Copying Id and Version_id ties the row to the record being
                                // edited.
                                coursewareMegagameUploadModel.id = UploadData.Id;
                                coursewareMegagameUploadModel.version_id = UploadData.Version_id;
                                // The row is given the cloud file's sid as a long.
                                coursewareMegagameUploadModel.cloud_courseware_id = Convert.ToInt64(model.sid);
                                // The match is case-insensitive and removes ".qj" only at the end
                                // of the name. "a.QJ" becomes "a", and "x.qjy.qj" becomes "x.qjy".
                                // Regex.Escape keeps the dot literal.
                                coursewareMegagameUploadModel.courseware_file_name = ReplaceNoCase(model.FileName, ".qj", "");
                                // The stored URL is emptied.
                                coursewareMegagameUploadModel.courseware_url = string.Empty;
                                UploadData.IsComputerSubjectUpload = false;
                                UploadData.IsCloudSubjectUpload = true;
                                QualityUploadCloudPathSelectionVM.Instance.IsShow = false;
                                // Type 2 marks a cloud row, as in AddCourseWare, and the size is
                                // stored in the dialog's kilobyte units.
                                coursewareMegagameUploadModel.type = 2;
                                coursewareMegagameUploadModel.size = model.file_size;
                                // The button is enabled here without checking AgreementConsent,
                                // unlike the multi-select path.
                                UploadData.IsEnableBasicInformationButton = true;
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Appends a cloud row (type 2) for item with its sid as cloud_courseware_id. It uses the
        /// same defaults as a new local row but has no filePath. The name is item.FileName
        /// unchanged, and CloudOneSelect later overwrites it with a trimmed name.
        /// </summary>
        private void AddCourseWare(PresentitionGroupItemModel item,int filesize)
        {
            // SubmitQualityTypeByMulitSource gets its own collection object, holding the same item
            // objects as the source, so each row's selection list can change on its own.
            var model = new CoursewareMegagameMulitModel()
            {
                FileId = Guid.NewGuid(),
                courseware_file_name = item.FileName,
                SubmitQualityTypeByMulitSource = new ObservableCollection<SubmitQualitySubjectTypeModel>(UploadData.SubmitQualityTypeSource),
                CoursewareAttributesByMulitSource = CommonUtils.Clone<CoursewareAttributesInfoModel>(CoursewareAttributesSource),
                type = 2,
                size = filesize,
                cloud_courseware_id = Convert.ToInt64(item.sid)
            };
            // courseware_type follows the model: 0 for excellent courseware, otherwise 1.
            model.courseware_type = UploadData.IsExcellentCourseware ? 0 : 1;
            // Same default detail grade as local rows: the ValueId 5 entry, or null when that list
            // is missing or has no match.
            model.SubmitDetailGradenerMulitSelected = UploadCourseWareVM.Instance.SubmitDetailGradenerComboxMulitSource?.FirstOrDefault(r => r.ValueId == 5);
            model.IsExcellentCourseware = UploadData.IsExcellentCourseware;
            // Only set when a user is logged in: the user's subject_id for excellent courseware,
            // otherwise SubjectType 2.
            if (UserInfo.User != null)
                model.SubmitQualitySubjectByMulitSelected = UploadData.IsExcellentCourseware
                    ? UploadData.SubmitQualityTypeSource.FirstOrDefault(r => r.SubjectType == UserInfo.User.subject_id)
                    : UploadData.SubmitQualityTypeSource.FirstOrDefault(r => r.SubjectType == 2);
            // No size or count check happens here. The callers check the size first.
            CoursewareMegagameMulitList.Add(model);
        }

        /// <summary>
        /// newValue is a regex replacement string, so a "$" in it would be read as a group
        /// reference. The only caller passes an empty string.
        /// </summary>
        private string ReplaceNoCase(string text, string oldValue, string newValue)
        {
            // Null or empty text is returned unchanged. oldValue is replaced only at the end of text.
            return string.IsNullOrEmpty(text) ? text : Regex.Replace(text, Regex.Escape(oldValue) + "$", newValue, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Collapses the view by setting IsShow.
        /// </summary>
        public void Hide()
        {
            IsShow = Visibility.Collapsed;
        }

        /// <summary>
        /// Makes the view visible by setting IsShow. The rows and flags are left as they are.
        /// </summary>
        public void Show()
        {
            IsShow = Visibility.Visible;
        }

        /// <summary>
        /// Does nothing. The content argument is ignored.
        /// </summary>
        public void Refresh(string content)
        {
            
        }

    }
}
