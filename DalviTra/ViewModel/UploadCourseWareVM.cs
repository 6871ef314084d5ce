/*
 * Drives the courseware upload dialog as a small wizard over four singleton step view-models: file
 * selection, information entry, uploading and upload failed. Show prepares the courseware data,
 * sends it to listeners on the messenger and opens the file-selection step. After that, the dialog
 * is moved on only by messenger events handled in ProcessEvent, and Step makes exactly one of the
 * four steps visible. The completion callback is kept between Show and the UploadCompleted event.
 * Hiding the dialog tells listeners to show the list view again and to clear the upload data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalviTra
{
    /// <summary>
    /// 上传课件弹窗: 在文件选择、填写信息、上传中、上传失败几步之间切换
    /// </summary>
    public class UploadCourseWareVM : HomeAlertVM
    {
        /// <summary>
        /// Created lazily on first read of Instance and kept for the life of the process.
        /// </summary>
        private static UploadCourseWareVM _instance;

        public static UploadCourseWareVM Instance => _instance ?? (_instance = new UploadCourseWareVM());

        /// <summary>
        /// 园丁币定价选项
        /// </summary>
        public ObservableCollection<DetailsOfGradenerCoinComBoxModel> SubmitDetailGradenerComboxMulitSource { get; } =
            new ObservableCollection<DetailsOfGradenerCoinComBoxModel>(Enumerable.Range(0, 11).Select(v => new DetailsOfGradenerCoinComBoxModel { ValueId = v, Name = v + " 园丁币" }));

        /// <summary>
        /// These return the steps' own singletons, so state held by a step survives between dialog
        /// openings; Step hides and shows these same objects.
        /// </summary>
        public UploadFileSelectionVM FileSelection => UploadFileSelectionVM.Instance;
        public FillCourseWareInformationVM FillInformation => FillCourseWareInformationVM.Instance;
        public FileUploadingVM FileUploading => FileUploadingVM.Instance;
        public FileUploadFailedVM FileUploadFailed => FileUploadFailedVM.Instance;

        /// <summary>
        /// Kept from the latest Show call and replaced by the next one; the EjectTeacherHomeForm
        /// path stores null, so that upload runs with no callback.
        /// </summary>
        private Action<MultiCoursewareUploadModel> completed;

        public UploadCourseWareVM()
        {
            // The message ids that ProcessEvent switches on.
            Register(new List<object> { HomeEvents.EjectTeacherHomeForm, UploadFileEvents.GoToBaseInfo, UploadFileEvents.Switch, UploadFileEvents.Uploading,
                UploadFileEvents.UploadFailed, UploadFileEvents.UploadCompleted, UploadFileVmDataEvents.InitUploadData });
        }

        /// <summary>
        /// 打开上传; editData 为 null 时新增, 否则修改这份数据
        /// </summary>
        public void Show(bool isExcellentCourseware, MultiCoursewareUploadModel editData, Action<MultiCoursewareUploadModel> completed)
        {
            // The callback is stored before the data is broadcast, so an UploadCompleted that
            // arrives later reaches the right caller.
            this.completed = completed;
            var data = editData ?? new MultiCoursewareUploadModel();
            // Whether this is an add or an edit is decided only by editData being null, and it is
            // set on the model the steps will edit.
            data.IsNewAdd = editData == null;
            data.CurrentOperationType = editData == null ? OperationType.新增 : OperationType.更新;
            data.IsExcellentCourseware = isExcellentCourseware;
            // The subject list is rebuilt on every call, so an edited model loses any list it
            // already carried.
            data.SubmitQualityTypeSource = new ObservableCollection<SubmitQualitySubjectTypeModel>
            {
                new SubmitQualitySubjectTypeModel { SubjectType = 1, Name = "数学" },
                new SubmitQualitySubjectTypeModel { SubjectType = 2, Name = "英语" },
                new SubmitQualitySubjectTypeModel { SubjectType = 3, Name = "语文" }
            };
            // Listeners receive the model before any step is shown, so the first step already sees
            // the data.
            MessengerHelper.Send(UploadFileVmDataEvents.Input_消息_获得可编辑的课件数据, data);
            // Every opening starts at file selection, for edits as well as new uploads.
            Step("FileSelection");
            Show();
        }

        public override void Hide()
        {
            base.Hide();
            // The list view and clear-data messages are sent on every Hide, which includes the
            // Hide that follows a completed upload.
            MessengerHelper.Send(UploadFileVmDataEvents.ShowMulitUploadListView);
            MessengerHelper.Send(UploadFileVmDataEvents.ClearUploadData);
        }

        public override void ProcessEvent(MsgBase msg)
        {
            base.ProcessEvent(msg);
            switch (msg.msgId)
            {
                case HomeEvents.EjectTeacherHomeForm:
                    // This opens a new excellent-courseware upload only when the message data is
                    // exactly the string "isExcellentCourseware"; other data on this event is
                    // ignored.
                    if ("isExcellentCourseware".Equals(msg.data))
                        Show(true, null, null);
                    break;
                case UploadFileEvents.GoToBaseInfo:
                    // The data is forwarded to the information step before the step becomes
                    // visible.
                    MessengerHelper.Send(UploadFileEvents.FillInformation, msg.data);
                    Step("FillInformation");
                    break;
                case UploadFileEvents.Switch:
                // Both events carry the step name as a string. Any other data becomes null, and
                // Step then hides all four steps.
                case UploadFileEvents.Uploading:
                    Step(msg.data as string);
                    break;
                case UploadFileEvents.UploadFailed:
                    // The failure payload must be a Dictionary<string, object> whose first key
                    // names the step to show. An empty dictionary makes First throw.
                    Step(((Dictionary<string, object>)msg.data).Keys.First());
                    break;
                case UploadFileEvents.UploadCompleted:
                    TipManager.Tips("课件上传成功!");
                    // The callback runs before Hide, so it receives the model before the
                    // ClearUploadData message goes out.
                    completed?.Invoke(msg.data as MultiCoursewareUploadModel);
                    Hide();
                    break;
                case UploadFileVmDataEvents.InitUploadData:
                    // This re-broadcasts new data to the steps without changing the visible step.
                    MessengerHelper.Send(UploadFileVmDataEvents.Input_消息_获得可编辑的课件数据, msg.data);
                    break;
            }
        }

        /// <summary>
        /// 显示名为 name 的一步, 其余隐藏
        /// </summary>
        private void Step(string name)
        {
            // The map is rebuilt on each call. A name that is not among the four keys hides every
            // step.
            var steps = new Dictionary<string, IShowVM>
            {
                { "FileSelection", FileSelection }, { "FillInformation", FillInformation },
                { "FileUploading", FileUploading }, { "FileUploadFailed", FileUploadFailed }
            };
            foreach (var step in steps)
            {
                if (step.Key == name)
                    step.Value.Show();
                else
                    step.Value.Hide();
            }
        }
    }
}
