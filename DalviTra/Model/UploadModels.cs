/*
 * Holds the state of one courseware upload and the cloud file data used to choose files for it.
 * MultiCoursewareUploadModel is shared by the file choice, information and upload steps; only its
 * consent, source and button-enable flags notify bindings, while the other fields are plain
 * properties. The file and folder interfaces describe cloud entries, and
 * WebUserPresentationListModel carries one folder's files and subfolders.
 * PresentitionGroupItemModel is the tree node built from either kind, with expand and select flags
 * for the view.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DalviTra
{
    /// <summary>
    /// 一次课件上传的数据(文件选择、填写信息、上传三步共用)
    /// </summary>
    public class MultiCoursewareUploadModel : BaseModel
    {
        /// <summary>
        /// Both collections start empty, so the steps can add to them without a null check unless
        /// they are replaced.
        /// </summary>
        public List<CoursewareMegagameMulitModel> CoursewareList { get; set; } = new List<CoursewareMegagameMulitModel>();
        public ObservableCollection<SubmitQualitySubjectTypeModel> SubmitQualityTypeSource { get; set; } = new ObservableCollection<SubmitQualitySubjectTypeModel>();
        public OperationType CurrentOperationType { get; set; }
        /// <summary>
        /// 直接投稿(云端多选时传给选择框)
        /// </summary>
        public bool DirectContribution { get; set; }
        public int Id { get; set; }
        public int Version_id { get; set; }
        public int RewardCount { get; set; }
        /// <summary>
        /// Starts true, marking a fresh upload until a caller sets it otherwise.
        /// </summary>
        public bool IsNewAdd { get; set; } = true;
        public bool IsExcellentCourseware { get; set; }

        private bool agreementConsent;
        /// <summary>
        /// Unlike the plain properties above, these flags use Set so the checkboxes and buttons
        /// bound to them follow changes.
        /// </summary>
        public bool AgreementConsent { get => agreementConsent; set => Set(ref agreementConsent, value); }

        private bool isCloudSubjectUpload;
        public bool IsCloudSubjectUpload { get => isCloudSubjectUpload; set => Set(ref isCloudSubjectUpload, value); }

        private bool isComputerSubjectUpload;
        public bool IsComputerSubjectUpload { get => isComputerSubjectUpload; set => Set(ref isComputerSubjectUpload, value); }

        private bool isEnableBasicInformationButton;
        public bool IsEnableBasicInformationButton { get => isEnableBasicInformationButton; set => Set(ref isEnableBasicInformationButton, value); }

        private bool isEnableUploadCoursewareButton;
        public bool IsEnableUploadCoursewareButton { get => isEnableUploadCoursewareButton; set => Set(ref isEnableUploadCoursewareButton, value); }
    }

    /// <summary>
    /// 课件学科
    /// </summary>
    public class SubmitQualitySubjectTypeModel : BaseModel
    {
        public int SubjectType { get; set; }
        public string Name { get; set; }

        private bool isSelected;
        public bool IsSelected { get => isSelected; set => Set(ref isSelected, value); }
    }

    /// <summary>
    /// 园丁币定价选项(价格 = ValueId * 100)
    /// </summary>
    public class DetailsOfGradenerCoinComBoxModel
    {
        public int ValueId { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 云端课件文件
    /// </summary>
    public interface ICoursewareFile
    {
        int group_id { get; }
        string sid { get; }
        /// <summary>
        /// NameText lets callers read a display name without knowing which field an implementation
        /// stores it in.
        /// </summary>
        string NameText { get; }
        int size { get; }
    }

    /// <summary>
    /// 云端课件文件夹
    /// </summary>
    public interface ICoursewareFolder
    {
        int id { get; }
        int parent_id { get; }
        string group_name { get; }
    }

    public class CoursewareFileModel : ICoursewareFile
    {
        public int group_id { get; set; }
        public string sid { get; set; }
        public string name { get; set; }
        public int size { get; set; }
        /// <summary>
        /// Maps the name field onto the interface's NameText.
        /// </summary>
        public string NameText => name;
    }

    public class CoursewareFolderModel : ICoursewareFolder
    {
        public int id { get; set; }
        public int parent_id { get; set; }
        public string group_name { get; set; }
    }

    /// <summary>
    /// 云端一个文件夹的内容
    /// </summary>
    public class WebUserPresentationListModel
    {
        /// <summary>
        /// Both lists start empty, so a fresh instance (the fallback UploadCloudMultiSelectionVM
        /// uses for an empty response) projects to no items.
        /// </summary>
        public List<CoursewareFileModel> course_ware_list { get; set; } = new List<CoursewareFileModel>();
        public List<CoursewareFolderModel> folder_list { get; set; } = new List<CoursewareFolderModel>();
    }

    /// <summary>
    /// 云端课件树的节点(文件夹或文件)
    /// </summary>
    public class PresentitionGroupItemModel : BaseModel
    {
        public int id { get; set; }
        public int parent_id { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// True for folders, which are opened by id; files are identified by sid, the key the
        /// multi-select dialog tracks them by.
        /// </summary>
        public bool IfGroup { get; set; }
        public string sid { get; set; }
        public int file_size { get; set; }
        /// <summary>
        /// Child nodes for tree views; the flat folder browser leaves it empty.
        /// </summary>
        public ObservableCollection<PresentitionGroupItemModel> groupList { get; set; } = new ObservableCollection<PresentitionGroupItemModel>();

        private bool isExpanded;
        public bool IsExpanded { get => isExpanded; set => Set(ref isExpanded, value); }

        private bool isSelect;
        /// <summary>
        /// Notifying, so a toggle from the select command shows immediately in the list.
        /// </summary>
        public bool IsSelect { get => isSelect; set => Set(ref isSelect, value); }
    }
}
