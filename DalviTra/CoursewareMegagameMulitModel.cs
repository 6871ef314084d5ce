/*
 * Holds one courseware entry of a multi-file upload: the snake_case members are the fields sent
 * for submission, and the JsonIgnore members hold selection, popup and display state. Writing the
 * title, content, catalog id or reward selection reruns the completeness check, and each result is
 * broadcast as a message that other code uses to re-evaluate the upload button. Choosing a subject
 * marks it in SubmitQualityTypeByMulitSource, swaps in an empty attribute model and posts a
 * request whose response replaces that model. So the subject list, CurrentOperationType,
 * CurrentVersionId and IsExcellentCourseware need to be set before a subject is chosen.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.ObjectModel;

namespace DalviTra
{
    /// <summary>
    /// One courseware in a multi-file submission. Members marked JsonIgnore hold UI state and are
    /// left out of the serialized payload.
    /// </summary>
    public class CoursewareMegagameMulitModel : BaseModel
    {
        /// <summary>
        /// 文件Id
        /// </summary>
        [JsonIgnore]
        public Guid FileId { get; set; }

        /// <summary>
        /// Serialized with a default of 0. The attribute fetch uses CurrentVersionId instead, so
        /// changing this value does not affect which attributes are loaded.
        /// </summary>
        public int version_id { get; set; } = 0;

        /// <summary>
        /// 当前操作的模式（新增或者更新）
        /// </summary>
        [JsonIgnore]
        public OperationType CurrentOperationType { get; set; }

        /// <summary>
        /// 当前课件的版本id
        /// </summary>
        [JsonIgnore]
        public int CurrentVersionId { get; set; } = 0;

        /// <summary>
        /// 是否是优课
        /// </summary>
        [JsonIgnore]
        public bool IsExcellentCourseware { get; set; } = false;

        /// <summary>
        /// 文件路径
        /// </summary>
        [JsonIgnore]
        public string filePath { get; set; }
        /// <summary>
        /// 学科类型数据源
        /// </summary>
        private ObservableCollection<SubmitQualitySubjectTypeModel> submitQualityTypeByMulitSource;

        /// <summary>
        /// 学科类型数据源
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<SubmitQualitySubjectTypeModel> SubmitQualityTypeByMulitSource
        {
            // Replacing the collection raises a change for the whole list. SubjectTypeSelect loops
            // over it, so it must be non-null before a non-null subject is chosen, or that loop
            // throws.
            get => submitQualityTypeByMulitSource;
            set
            {
                submitQualityTypeByMulitSource = value;
                RaisePropertyChanged("SubmitQualityTypeByMulitSource");
            }
        }

        /// <summary>
        /// Plain serialized value with no change notification, so bindings are not refreshed when
        /// it is written from code.
        /// </summary>
        public int courseware_type { get; set; }

        /// <summary>
        /// 格子弹窗是否显示（默认false）
        /// </summary>
        private bool _ifShowPopup;

        /// <summary>
        /// 格子弹窗是否显示（默认false）
        /// </summary>
        [JsonIgnore]
        public bool IfShowPopup
        {
            get
            {
                return _ifShowPopup;
            }
            set
            {
                // Unlike the other properties, this one goes through Set.
                // FillCourseWareInformationVM writes false and then true to reopen the popup.
                Set(ref _ifShowPopup, value);
            }
        }

        /// <summary>
        /// 课件属性数据源
        /// </summary>
        private CoursewareAttributesInfoModel coursewareAttributesSource;

        /// <summary>
        /// 课件属性数据源
        /// </summary>
        [JsonIgnore]
        public CoursewareAttributesInfoModel CoursewareAttributesSource
        {
            // Written by the subject setter, which sets an empty model, and by the fetch callback,
            // which sets the response. Until the response arrives, readers such as the upload step
            // see the empty model.
            get => coursewareAttributesSource;
            set
            {
                coursewareAttributesSource = value;
                RaisePropertyChanged("CoursewareAttributesSource");
            }
        }

        /// <summary>
        /// 课件属性当前选中学科类型
        /// </summary>
        private SubmitQualitySubjectTypeModel submitQualitySubjectByMulitSelected;

        /// <summary>
        /// 课件属性当前选中学科类型
        /// </summary>
        [JsonIgnore]
        public SubmitQualitySubjectTypeModel SubmitQualitySubjectByMulitSelected
        {
            get => submitQualitySubjectByMulitSelected;
            // Because the value is stored before SubjectTypeSelect and the fetch run,
            // GetCoursewareAttributeData can read SubmitQualitySubjectByMulitSelected and get the
            // new subject.
            set
            {
                submitQualitySubjectByMulitSelected = value;
                // A non-null subject marks it selected in the source list, resets the attributes
                // to an empty model and refetches them. In update mode CurrentVersionId is passed,
                // otherwise 0. A null value is only stored. SubmitQualityTypeByMulitSource must be
                // set first.
                if (value != null)
                {
                    SubjectTypeSelect(value);
                    CoursewareAttributesSource = new CoursewareAttributesInfoModel();
                    GetCoursewareAttributeData(CurrentOperationType == OperationType.更新 ? CurrentVersionId : 0);
                }
                RaisePropertyChanged("SubmitQualitySubjectByMulitSelected");
            }
        }

        /// <summary>
        /// 课件属性当前的数据
        /// </summary>
        private CoursewareAttributesInfoModel coursewareAttributesByMulitSource;

        /// <summary>
        /// 课件属性当前的数据
        /// </summary>
        [JsonIgnore]
        public CoursewareAttributesInfoModel CoursewareAttributesByMulitSource
        {
            get => coursewareAttributesByMulitSource;
            set
            {
                coursewareAttributesByMulitSource = value;
                RaisePropertyChanged("CoursewareAttributesByMulitSource");
            }
        }

        /// <summary>
        /// 当前为已选中状态
        /// </summary>
        private bool _currentSelected;
        [JsonIgnore]
        public bool CurrentSelected
        {
            // Only raises the change. The view model enforces that a single item is expanded.
            get => _currentSelected;
            set
            {
                _currentSelected = value;
                RaisePropertyChanged("CurrentSelected");
            }
        }

        /// <summary>
        /// 懂得币备注多选数据源
        /// </summary>
        private ObservableCollection<DetailsOfGradenerCoinComBoxModel> submitDetailGradenerComboxMulitSource1;

        [JsonIgnore]
        public ObservableCollection<DetailsOfGradenerCoinComBoxModel> SubmitDetailGradenerComboxMulitSource1
        {
            get => submitDetailGradenerComboxMulitSource1;
            set
            {
                submitDetailGradenerComboxMulitSource1 = value;
                RaisePropertyChanged("SubmitDetailGradenerComboxMulitSource1");
            }
        }

        /// <summary>
        /// 懂得币备注多选第一个选择的数据
        /// </summary>
        private int _submitDetailGradenerMulitSelectIndex;

        /// <summary>
        /// 懂得币备注索引
        /// </summary>
        [JsonIgnore]
        public int SubmitDetailGradenerMulitSelectIndex
        {
            get => _submitDetailGradenerMulitSelectIndex;
            set
            {
                _submitDetailGradenerMulitSelectIndex = value;
                RaisePropertyChanged("SubmitDetailGradenerMulitSelectIndex");
            }
        }

        /// <summary>
        /// 懂得币备注多选第二个选择的数据
        /// </summary>
        private DetailsOfGradenerCoinComBoxModel _submitDetailGradenerMulitSelected;

        /// <summary>
        /// 懂得币备注数据
        /// </summary>
        [JsonIgnore]
        public DetailsOfGradenerCoinComBoxModel SubmitDetailGradenerMulitSelected
        {
            get => _submitDetailGradenerMulitSelected;
            set
            {
                // Stored before the null check because GetCurrentContentCompleted reads
                // SubmitDetailGradenerMulitSelected; storing it afterwards would test the previous
                // reward.
                _submitDetailGradenerMulitSelected = value;
                // price is ValueId times 100, for example ValueId 5 gives price 500. A null value
                // leaves price and completeness unchanged.
                if (value != null)
                {
                    price = value.ValueId * 100;
                    GetCurrentContentCompleted();
                }
                RaisePropertyChanged("SubmitDetailGradenerMulitSelected");
            }
        }

        private bool _currentContentCompleted;

        /// <summary>
        /// 课件信息是否填写完整
        /// </summary>
        [JsonIgnore]
        public bool CurrentContentCompleted
        {
            get => _currentContentCompleted;
            set
            {
                _currentContentCompleted = value;
                // Broadcast on every write, even when unchanged, so FillCourseWareInformationVM
                // re-evaluates the upload button whenever title, content, catalog or reward
                // changes.
                MessengerHelper.Send(UploadFileVmDataEvents.DeleteCoursewareData);
                RaisePropertyChanged("CurrentContentCompleted");
            }
        }

        /// <summary>
        /// 目录Id
        /// </summary>
        private int _catalog_id = 0;

        /// <summary>
        /// 目录Id
        /// </summary>
        public int catalog_id
        {
            get
            {
                return _catalog_id;
            }
            // Writing 0 also reruns the check.
            set
            {
                _catalog_id = value;
                // The completeness rule does not read catalog_id, so this call only repeats the
                // broadcast with the same outcome.
                GetCurrentContentCompleted();
                RaisePropertyChanged("catalog_id");
            }
        }

        /// <summary>
        /// Serialized without notification. The upload step fills it from the first selected
        /// classification.
        /// </summary>
        public int classification_id { get; set; }

        /// <summary>
        /// Serialized with a default of 0 and not read here.
        /// </summary>
        public long cloud_courseware_id { get; set; } = 0;

        /// <summary>
        /// 简介
        /// </summary>
        private string _content;

        /// <summary>
        /// 简介
        /// </summary>
        public string content
        {
            get
            {
                return _content;
            }
            set
            {
                // A null or empty content makes the entry incomplete on the next check.
                _content = value;
                GetCurrentContentCompleted();
                RaisePropertyChanged("content");
            }
        }

        private string _courseware_file_name;

        public string courseware_file_name
        {
            get => _courseware_file_name;
            set
            {
                _courseware_file_name = value;
                // Keeps two shortened display copies, with limits 20 and 60 passed to
                // StringHelper.GetSubString. A null name leaves the previous copies in place.
                if (value != null)
                {
                    Courseware_file_name_str = StringHelper.GetSubString(value, 20);
                    Courseware_file_name_basic_str = StringHelper.GetSubString(value, 60);
                }
                RaisePropertyChanged("courseware_file_name");
            }
        }

        private string courseware_file_name_basic_str;

        [JsonIgnore]
        public string Courseware_file_name_basic_str
        {
            get => courseware_file_name_basic_str;
            set
            {
                courseware_file_name_basic_str = value;
                RaisePropertyChanged("Courseware_file_name_basic_str");
            }
        }

        private string courseware_file_name_str;

        [JsonIgnore]
        public string Courseware_file_name_str
        {
            get => courseware_file_name_str;
            set
            {
                courseware_file_name_str = value;
                RaisePropertyChanged("Courseware_file_name_str");
            }
        }

        public string courseware_url { get; set; }

        /// <summary>
        /// 课件id
        /// </summary>
        private int _id;

        /// <summary>
        /// 课件id
        /// </summary>
        public int id
        {
            // Raises a change but does not rerun the completeness check.
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                RaisePropertyChanged("id");
            }
        }

        /// <summary>
        /// page_no and page_size are kept out of the payload even though they are public.
        /// </summary>
        [JsonIgnore]
        public int page_no { get; set; } = 0;

        [JsonIgnore]
        public int page_size { get; set; }

        /// <summary>
        /// Serialized with a default of 0 and not written anywhere in this class.
        /// </summary>
        public int size { get; set; } = 0;

        /// <summary>
        /// Left unset here. The upload step sets it to 7, 8 or 12.
        /// </summary>
        public int file_type { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        private int _price;

        /// <summary>
        /// 价格
        /// </summary>
        public int price
        {
            get => _price;
            // Set by the reward setter as ValueId times 100 and serialized as is. It can also be
            // written directly without affecting completeness.
            set
            {
                _price = value;
                RaisePropertyChanged("price");
            }
        }

        private int _school_section;

        public int school_section
        {
            get => _school_section;
            set
            {
                _school_section = value;
                RaisePropertyChanged("school_section");
            }
        }

        /// <summary>
        /// Plain serialized value. The upload step copies it from the selected subject's
        /// SubjectType.
        /// </summary>
        public int subject_id { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        private string _title;

        /// <summary>
        /// 标题
        /// </summary>
        public string title
        {
            get => _title;
            set
            {
                // Stored first because GetCurrentContentCompleted reads the title property.
                _title = value;
                GetCurrentContentCompleted();
                RaisePropertyChanged("title");
            }
        }

        /// <summary>
        /// 课件单元属性类型
        /// </summary>
        public int type
        {
            get => _type;
            set
            {
                _type = value;
                RaisePropertyChanged("type");
            }
        }
        /// <summary>
        /// The initializer sets 1 before any constructor body runs, even though the field is
        /// declared after the property.
        /// </summary>
        private int _type = 1;

        /// <summary>
        /// 获取当前课件是否上传文件内容是否填写完整
        /// </summary>
        private void GetCurrentContentCompleted()
        {
            // All three must hold. For example, title "Intro", content "Unit 1" and a null reward
            // give false, and choosing any reward then gives true. Whitespace-only text counts as
            // filled because only null and empty are rejected.
            if (!string.IsNullOrEmpty(title) &&
                        !string.IsNullOrEmpty(content) &&
                        SubmitDetailGradenerMulitSelected != null)
            {
                // Every call ends in a setter write, so the broadcast goes out even when the
                // result is the same as before.
                CurrentContentCompleted = true;
            }
            else
            {
                CurrentContentCompleted = false;
            }
        }

        /// <summary>
        /// 课件属性当前选中一项时，其余项均设为未选中状态
        /// </summary>
        /// <param name="selected"></param>
        private void SubjectTypeSelect(SubmitQualitySubjectTypeModel selected)
        {
            // Matching is by SubjectType rather than by reference, so the selected object need not
            // be an element of this list. Every element that shares its SubjectType is marked
            // selected.
            foreach (var subjectType in SubmitQualityTypeByMulitSource)
            {
                if (subjectType.SubjectType == selected.SubjectType)
                {
                    subjectType.IsSelected = true;
                }
                else
                {
                    subjectType.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// 获取课件属性数据
        /// </summary>
        private void GetCoursewareAttributeData(int qualityCoursewareId)
        {
            // The flag is read when the request is made, so changing it after a subject is chosen
            // has no effect until the next selection.
            if (IsExcellentCourseware)
            {
                // The only caller passes a non-null subject, so reading SubjectType here is done
                // only after the value has been stored.
                HttpHelper.Post(HttpParam.GetCoursewareAttributeList(qualityCoursewareId, SubmitQualitySubjectByMulitSelected.SubjectType),
                     (string result, ResponseModel response) =>
                     {
                         // Replaces the empty model that the subject setter installed, raising the
                         // property change for bindings.
                         CoursewareAttributesSource = response.GetData<CoursewareAttributesInfoModel>();
                     },
                     err =>
                     {
                         // On error the message is only written to the console, and
                         // CoursewareAttributesSource stays the empty model set before the
                         // request.
                         Console.WriteLine(err);
                     },
                     false, true);
            }
            else
            {
                // Same request shape as the branch above, but it goes to the contest endpoint for
                // non-excellent courseware.
                HttpHelper.Post(HttpParam.GetCoursewareAttributeListByCoursewareMegagame(qualityCoursewareId, SubmitQualitySubjectByMulitSelected.SubjectType),
                        (string result, ResponseModel response) =>
                        {
                            CoursewareAttributesSource = response.GetData<CoursewareAttributesInfoModel>();
                        },
                         err =>
                         {
                             Console.WriteLine(err);
                         },
                        false, true);
            }
        }
    }
}
