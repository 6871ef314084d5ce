/*
 * Drives the step where the user fills in details for each chosen courseware file and then submits
 * them. A FillInformation message puts the passed MultiCoursewareUploadModel in UploadData and
 * copies its CoursewareList into the observable list the view binds to. SetIsEnableUploadButton
 * enables the next button only when every item is complete and the agreement is accepted.
 * UploadCoursewareData requires each item to resolve to a catalog id. UploadFile then puts type 1
 * files, fills section, classification, subject and file type, and SubmitCoursewareBatch posts the
 * list and reports completion or failure through messages.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;

namespace DalviTra
{
    /// <summary>
    /// 填写课件信息视图模型
    /// </summary>
    public class FillCourseWareInformationVM : BaseVM, IShowVM
    {
        private static FillCourseWareInformationVM _instance;

        /// <summary>
        /// 响应用户业务单例
        /// </summary>
        public static FillCourseWareInformationVM Instance => _instance ?? (_instance = new FillCourseWareInformationVM());

        /// <summary>
        /// The initial border brush is parsed once from a hex colour string; the setter can replace
        /// it.
        /// </summary>
        private SolidColorBrush _borderColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2DE9B1"));

        /// <summary>
        /// 边框颜色
        /// </summary>
        public SolidColorBrush BorderColor
        {
            get => _borderColor;
            set
            {
                _borderColor = value;
                RaisePropertyChanged("BorderColor");
            }
        }

        /// <summary>
        /// GetUploadData replaces this object as a whole, while the ClearUploadData handler resets
        /// its fields in place.
        /// </summary>
        private MultiCoursewareUploadModel _uploadData = new MultiCoursewareUploadModel();

        /// <summary>
        /// 上传的数据
        /// </summary>
        public MultiCoursewareUploadModel UploadData
        {
            get => _uploadData;
            set
            {
                _uploadData = value;
                RaisePropertyChanged("UploadData");
            }
        }

        private Visibility isShow = Visibility.Collapsed;

        /// <summary>
        /// 窗体是否显示
        /// </summary>
        public Visibility IsShow
        {
            get => isShow;
            set
            {
                isShow = value;
                RaisePropertyChanged("IsShow");
            }
        }

        /// <summary>
        /// Only the delete handler writes this value, as the index of the item being removed, and
        /// then uses it to index the list.
        /// </summary>
        private int filterSelectedIndex = 0;

        /// <summary>
        /// 当前选中课件属性的Id
        /// </summary>
        public int FilterSelectedIndex
        {
            get => filterSelectedIndex;
            set
            {
                filterSelectedIndex = value;
                RaisePropertyChanged("FilterSelectedIndex");
            }
        }

        private CoursewareMegagameMulitModel _coursewareMegagameMulitSelected;

        /// <summary>
        /// 当前选中课件
        /// </summary>
        public CoursewareMegagameMulitModel CoursewareMegagameMulitSelected
        {
            get => _coursewareMegagameMulitSelected;
            set
            {
                _coursewareMegagameMulitSelected = value;
                RaisePropertyChanged("CoursewareMegagameMulitSelected");
            }
        }

        /// <summary>
        /// 当前课件的列表
        /// </summary>
        private ObservableCollection<CoursewareMegagameMulitModel> _coursewareMegagameMulitList = new ObservableCollection<CoursewareMegagameMulitModel>();

        /// <summary>
        /// Code in this class clears, fills and removes items in place rather than replacing the
        /// collection, so the bound view keeps the same instance.
        /// </summary>
        public ObservableCollection<CoursewareMegagameMulitModel> CoursewareMegagameMulitList
        {
            get => _coursewareMegagameMulitList;
            set
            {
                _coursewareMegagameMulitList = value;
                RaisePropertyChanged("CoursewareMegagameMulitList");
            }
        }

        private RelayCommand keepGoOnUpload;

        /// <summary>
        /// 继续上传
        /// </summary>
        public RelayCommand KeepGoOnUpload
        {
            get
            {
                return keepGoOnUpload ?? (keepGoOnUpload = new RelayCommand(
                    () =>
                    {
                        // Every item is collapsed and its popup closed before the flow switches
                        // back to file selection and the current UploadData is handed over with
                        // InitUploadData.
                        foreach (var item in CoursewareMegagameMulitList)
                        {
                            item.CurrentSelected = false;
                            item.IfShowPopup = false;
                        }
                        MessengerHelper.Send(UploadFileEvents.Switch,"FileSelection");
                        MessengerHelper.Send(UploadFileVmDataEvents.InitUploadData,UploadData);
                    }
                    ));
            }
        }

        private RelayCommand nextStepToUploadEndCommand;

        /// <summary>
        /// 下一步 上传尾页视图
        /// </summary>
        public RelayCommand NextStepToUploadEndCommand
        {
            get
            {
                // This is the same method the retry command in FileUploadFailedVM calls.
                return nextStepToUploadEndCommand ?? (nextStepToUploadEndCommand = new RelayCommand(
                    UploadCoursewareData
                    ));
            }
        }

        private RelayCommand<CoursewareMegagameMulitModel> fillCoursewareInformationCommand;

        /// <summary>
        /// 展开课件信息
        /// </summary>
        public RelayCommand<CoursewareMegagameMulitModel> FillCoursewareInformationCommand
        {
            get
            {
                return fillCoursewareInformationCommand ?? (fillCoursewareInformationCommand = new RelayCommand<CoursewareMegagameMulitModel>(
                    //点击
                     (model) =>
                     {
                         // The clicked item is toggled; ChangeCurrentTypeSelect then gives that
                         // state to each item with the same FileId and clears all others.
                         model.CurrentSelected = !model.CurrentSelected;
                         ChangeCurrentTypeSelect(model, model.CurrentSelected);
                     }
                    ));
            }
        }

        private RelayCommand showUserUploadAgreementCommand;

        /// <summary>
        /// 显示课件上传协议
        /// </summary>
        public RelayCommand ShowUserUploadAgreementCommand
        {
            get
            {
                return showUserUploadAgreementCommand ?? (showUserUploadAgreementCommand = new RelayCommand(
                    () =>
                    {
                        UserAgreementDialogVM.Instance.Show();
                    }
                    ));
            }
        }

        private RelayCommand<CoursewareMegagameMulitModel> deleteCurrentSelectedFileCommand;

        /// <summary>
        /// 删除当前选中文件
        /// </summary>
        public RelayCommand<CoursewareMegagameMulitModel> DeleteCurrentSelectedFileCommand
        {
            get
            {
                return deleteCurrentSelectedFileCommand ?? (deleteCurrentSelectedFileCommand = new RelayCommand<CoursewareMegagameMulitModel>(
                    (model) =>
                    {
                        // The handler returns only on Cancel; any other result deletes the item.
                        DialogManager.Show("是否删除课件？", "是，不需要这个课件", "否，继续填写", true,
                     select =>
                     {
                         if (select == ClickResult.Cancel)
                         {
                             return;
                         }
                         // The model must be in the list; otherwise IndexOf returns -1 and the
                         // indexer on the next line throws.
                         FilterSelectedIndex = CoursewareMegagameMulitList.IndexOf(model);
                         CoursewareMegagameMulitList.Remove(CoursewareMegagameMulitList[FilterSelectedIndex]);
                         // UploadData gets a new list copied from the view list, so both hold the
                         // same remaining items.
                         UploadData.CoursewareList = new List<CoursewareMegagameMulitModel>(CoursewareMegagameMulitList);
                         // This class registers for this message, so its own ProcessEvent
                         // recomputes whether the next button is enabled.
                         MessengerHelper.Send(UploadFileVmDataEvents.DeleteCoursewareData);
                     }
                     );

                    }

                    ));
            }
        }

        /// <summary>
        /// These are the three message ids that ProcessEvent switches on.
        /// </summary>
        public FillCourseWareInformationVM() => Register(new List<object> { UploadFileEvents.FillInformation, UploadFileVmDataEvents.ClearUploadData, UploadFileVmDataEvents.DeleteCoursewareData }); //要接收的消息

        public override void ProcessEvent(MsgBase msg)
        {
            base.ProcessEvent(msg);
            switch (msg.msgId)
            {
                case UploadFileEvents.FillInformation:
                    {
                        // The as cast yields null when data is not a MultiCoursewareUploadModel,
                        // and GetUploadData would then throw on reading CoursewareList.
                        GetUploadData(msg.data as MultiCoursewareUploadModel);
                        SetIsEnableUploadButton();
                        break;
                    }
                case UploadFileVmDataEvents.ClearUploadData:
                    {
                        // The setter accepts null, so the reset is skipped entirely if the list
                        // was replaced with null.
                        if (CoursewareMegagameMulitList == null)
                        {
                            return;
                        }
                        // The model's list and the view list are separate collections holding the
                        // same items, so both are cleared; the model's list may be null, hence the
                        // null-conditional call.
                        UploadData.CoursewareList?.Clear();
                        UploadData.IsExcellentCourseware = false;
                        UploadData.IsCloudSubjectUpload = false;
                        UploadData.IsComputerSubjectUpload = false;
                        UploadData.RewardCount = 0;
                        CoursewareMegagameMulitList.Clear();
                        break;
                    }
                case UploadFileVmDataEvents.DeleteCoursewareData:
                    {
                        SetIsEnableUploadButton();
                        break;
                    }
            }
        }

        /// <summary>
        /// 上传当前课件数据
        /// </summary>
        public void UploadCoursewareData()
        {
            // Items are checked in order, and the loop stops at the first item whose catalog id
            // resolves to 0. Example: with three items where only the second resolves to 0, the
            // first gets catalog_id, the second is expanded with its popup, the third is not
            // checked, and nothing is uploaded.
            bool allUnitsChosen = true;
            foreach (var item in CoursewareMegagameMulitList)
            {
                int cataId = 0;
                GetCataId(item, out cataId);
                if (cataId == 0)
                {
                    foreach (var temp in CoursewareMegagameMulitList)
                    {
                        temp.CurrentSelected = false;
                    }
                    TipManager.Tips("课件属性需要选择到具体单元！");
                    allUnitsChosen = false;
                    item.CurrentSelected = true;
                    item.IfShowPopup = false;
                    // The popup flag passes through false before true, so the value changes even
                    // when it was already true.
                    item.IfShowPopup = true;
                    break;
                }
                else
                {
                    item.catalog_id = cataId;
                }
            }
            if (allUnitsChosen)
            {
                // The uploading message goes out before any file is put.
                MessengerHelper.Send(UploadFileEvents.Uploading, "FileUploading");
                UploadFile();
            }
        }

        /// <summary>
        /// Selection is matched by FileId rather than by reference.
        /// </summary>
        private void ChangeCurrentTypeSelect(CoursewareMegagameMulitModel selected, bool currentCheck)
        {
            foreach (var item in CoursewareMegagameMulitList)
            {
                if (item.FileId == selected.FileId)
                {
                    item.CurrentSelected = currentCheck;
                }
                else
                {
                    item.CurrentSelected = false;
                }
            }
        }

        /// <summary>
        /// 检测“下一步”按钮是否可点击
        /// </summary>
        private void SetIsEnableUploadButton()
        {
            // The flag becomes true only when the running count of complete items reaches the list
            // size. Example: 3 items with 2 complete end at count 2, so it stays false. An empty
            // list never enters the loop, so it also stays false.
            bool isEnableUploadButton = false;
            int nCount = default(int);
            foreach (var item in CoursewareMegagameMulitList)
            {
                if (item.CurrentContentCompleted)
                {
                    Interlocked.Increment(ref nCount);
                }
                if (nCount == CoursewareMegagameMulitList.Count)
                {
                    isEnableUploadButton = true;
                }
            }
            // 是否同意上传协议
            if (!UploadData.AgreementConsent)
            {
                isEnableUploadButton = false;
            }

            UploadData.IsEnableUploadCoursewareButton = isEnableUploadButton;
        }

        /// <summary>
        /// 获取上传的数据
        /// </summary>
        /// <param name="data"></param>
        private void GetUploadData(MultiCoursewareUploadModel data)
        {
            // The passed model becomes UploadData, and its list items are added to the view list
            // as the same object references, so edits made in the view reach
            // UploadData.CoursewareList.
            UploadData = data;
            CoursewareMegagameMulitList.Clear();
            if (UploadData.CoursewareList != null)
            {
                foreach (var item in UploadData.CoursewareList)
                {
                    CoursewareMegagameMulitList.Add(item);
                }
                // The count is checked inside the delayed callback because the list can change
                // during the 2000 delay; when it runs, the first item is expanded.
                TimerHelper.Deley(2000, () =>
                {
                    if (CoursewareMegagameMulitList.Count > 0)
                    {
                        var selectInfo = CoursewareMegagameMulitList.FirstOrDefault();
                        if (selectInfo != null)
                            selectInfo.CurrentSelected = true;
                    }
                }
                         );
            }
        }

        /// <summary>
        /// 文件上传
        /// </summary>
        /// <returns></returns>
        private void UploadFile()
        {
            // Type 1 items are uploaded to cloud storage first. The batch is submitted once the
            // success counter reaches the number of type 1 items. If no item is type 1, it is
            // submitted at once.
            try
            {
                // hasLocalFile records whether any type 1 item exists, which decides whether the
                // batch is submitted from the put callbacks or at the end of this method.
                bool hasLocalFile = false;
                int uploadedCount = 0;
                foreach (var item in CoursewareMegagameMulitList)
                {
                    if (item.type.Equals(1))
                    {
                        hasLocalFile = true;
                        var fileExtension = System.IO.Path.GetExtension(item.filePath);
                        // Each put uses a fresh GUID name that keeps the source extension; for
                        // example, a.pptx becomes a GUID followed by .pptx.
                        var name = Guid.NewGuid().ToString() + fileExtension;
                        BosHelper.Put(item.filePath, (res, url) =>
                        {
                            if (!res)
                            {
                                // A failed put sends UploadFailed without incrementing the
                                // counter, so that upload can never trigger the batch submit.
                                var dic = new Dictionary<string, object> { { "FileUploadFailed", null } };
                                MessengerHelper.Send(UploadFileEvents.UploadFailed, dic);
                                return;
                            }
                            // An empty returned URL leaves any existing courseware_url in place.
                            if (!string.IsNullOrEmpty(url))
                                item.courseware_url = url;
                            if (!string.IsNullOrEmpty(item.courseware_url))
                            {
                                // The file type is chosen by a case-insensitive suffix: .ppt gives
                                // 8, .pptx gives 12 and anything else gives 7. A name ending in
                                // .pptx does not end in .ppt, so x.PPTX reaches the second branch
                                // and gets 12.
                                if (item.courseware_url.EndsWith(".ppt", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    item.file_type = 8;
                                }
                                else if (item.courseware_url.EndsWith(".pptx", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    item.file_type = 12;
                                }
                                else
                                {
                                    item.file_type = 7;
                                }
                            }
                            // uploadedCount is shared by all callbacks through the closure and is
                            // incremented atomically; the value the increment returns is compared,
                            // so only the last upload submits the batch.
                            if (Interlocked.Increment(ref uploadedCount) == CoursewareMegagameMulitList.Count(r => r.type.Equals(1)))
                            {
                                SubmitCoursewareBatch(CoursewareMegagameMulitList);
                            }
                        },
                        name,
                        "ktb/usercourse/"
                        );
                    }
                    // Section, classification and subject are filled in the same pass that starts
                    // each put. If no section is selected, the method returns: later items are not
                    // processed and the submit below is skipped, while puts already started still
                    // run their callbacks.
                    var section = item.CoursewareAttributesSource.School_section_list.FirstOrDefault(r => r.If_select == 1);
                    if (section != null)
                    {
                        item.school_section = section.Id;
                        var classification = section.Classification_list.FirstOrDefault(o => o.If_select == 1);

                        if (classification != null)
                            item.classification_id = section.Classification_list.FirstOrDefault(o => o.If_select == 1).Id;
                    }
                    else
                    {
                        TipManager.Tips("未选择课件属性或者课件属性选择不完整！");
                        return;
                    }
                    // Items that are not type 1 are not put, and they get file type 7 here.
                    if (!item.type.Equals(1))
                    {
                        item.file_type = 7;
                    }
                    // SubmitQualitySubjectByMulitSelected must be set; a null here throws and is
                    // caught below.
                    item.subject_id = item.SubmitQualitySubjectByMulitSelected.SubjectType;
                }
                if (!hasLocalFile)
                {
                    SubmitCoursewareBatch(CoursewareMegagameMulitList);
                }
            }
            catch (Exception e)
            {
                // An exception is only written to the console; no failure message is sent and no
                // view changes.
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Walks the selected section, then the selected classification, then either the selected
        /// book and grade volume down to their catalogs or the classification's own catalogs. Each
        /// GetChildCatalogId call resets and overwrites cataId, so the last selected path visited
        /// decides the result. Example: two selected grade volumes giving 15 and then 0 end with 0.
        /// </summary>
        private void GetCataId(CoursewareMegagameMulitModel data, out int cataId)
        {
            try
            {
                cataId = 0;
                foreach (var item in data.CoursewareAttributesSource.School_section_list)
                {
                    if (item.If_select == 0)
                        continue;
                    foreach (var classification in item.Classification_list)
                    {
                        if (classification.If_select == 0)
                            continue;
                        // When Book_list is present, the classification's own Catalog_list is
                        // skipped by the continue below.
                        if (classification.Book_list != null)
                        {
                            foreach (var book in classification.Book_list)
                            {
                                if (book.If_select == 0)
                                    continue;
                                foreach (var grade in book.Grade_volume_list)
                                {
                                    if (grade.If_select == 0)
                                        continue;
                                    GetChildCatalogId(grade.Catalog_list, out cataId);
                                }
                            }
                            continue;
                        }
                        GetChildCatalogId(classification.Catalog_list, out cataId);
                    }
                }
            }
            catch (Exception e)
            {
                // On any exception the result is 0, so UploadCoursewareData treats the item as
                // having no unit chosen.
                Console.WriteLine(e);
                cataId = 0;
            }
        }

        /// <summary>
        /// The first selected catalog without children gives its own id. Otherwise the first
        /// selected child gives its id, or the deepest selected descendant found by ChildNodeId,
        /// and a null child met before any selected one gives the parent's id. Example: selected
        /// catalog 10 with children 11 unselected and 12 selected with no children yields 12.
        /// </summary>
        private void GetChildCatalogId(ObservableCollection<CatalogInfoModel> catadata, out int cataId)
        {
            cataId = 0;
            foreach (var cata in catadata)
            {
                if (cata.If_select == 0)
                    continue;
                // Child_list is read without a null check here, so every selected catalog must
                // have a non-null list.
                if (cata.Child_list.Count > 0)
                {
                    foreach (var child in cata.Child_list)
                    {
                        if (child != null && child.If_select == 1)
                        {
                            if (child.Child_list.Count > 0)
                            {
                                cataId = ChildNodeId(child.Child_list);
                            }
                            else
                            {
                                cataId = child.Id;
                            }
                            return;
                        }
                        else if (child == null)//没有子节点
                        {
                            cataId = cata.Id;
                            return;
                        }
                    }
                }
                else
                {
                    cataId = cata.Id;
                    break;
                }
            }
        }

        /// <summary>
        /// Recurses through the first selected node at each level and returns the id of the deepest
        /// selected node on that path; 0 is returned for a null or empty list. Example: if node 12
        /// is selected and its only child 20 is unselected, the recursion finds nothing selected
        /// and returns 0.
        /// </summary>
        private int ChildNodeId(ObservableCollection<CatalogInfoModel> childs)
        {
            int cataId = 0;
            if (childs != null && childs.Count > 0)
            {
                foreach (var child in childs)
                {
                    if (child != null && child.If_select == 1)
                    {
                        if (child.Child_list != null && child.Child_list.Count > 0)
                        {
                            cataId = ChildNodeId(child.Child_list);
                            break;
                        }
                        else
                        {
                            cataId = child.Id;
                            break;
                        }
                    }
                }
            }

            return cataId;
        }

        /// <summary>
        /// On success it sends RefreshMainVM and then UploadCompleted with the current UploadData.
        /// On error it sends UploadFailed with the same dictionary a failed put uses.
        /// </summary>
        private void SubmitCoursewareBatch(ObservableCollection<CoursewareMegagameMulitModel> list)
        {
            HttpHelper.Post(HttpParam.SubmitCoursewareInfoBatch(list),
                        (string result, ResponseModel response) =>
                        {
                            MessengerHelper.Send(QualityCoursewareEvents.RefreshMainVM);
                            MessengerHelper.Send(UploadFileEvents.UploadCompleted, UploadData);
                        },
                        err =>
                        {
                            var dic = new Dictionary<string, object> { { "FileUploadFailed", null } };
                            MessengerHelper.Send(UploadFileEvents.UploadFailed, dic);
                            Console.WriteLine(err);
                        },
                        false,
                        true);
        }

        private void GetCoursewareAttributeData(int qualityCoursewareId, int subjectType)
        {
        }

        /// <summary>
        /// 设置不可见
        /// </summary>
        public void Hide()
        {
            IsShow = Visibility.Collapsed;
        }

        /// <summary>
        /// 设置可见
        /// </summary>
        public void Show()
        {
            IsShow = Visibility.Visible;
        }

        public void Refresh(string content)
        {
        }
    }
}
