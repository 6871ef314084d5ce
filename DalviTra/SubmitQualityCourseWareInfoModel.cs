/*
 * Holds the fields of a courseware submission. Each property with a backing field raises a change
 * notification under its own name on every set, while the plain auto-properties raise none.
 * Editing Title or Content also asks the shared submit dialog view model to re-evaluate its upload
 * button. Setting a file name also fills a shortened display copy.
 */
namespace DalviTra
{
    /// <summary>
    /// No setter compares old and new values, so notifications fire even when a value is set to
    /// what it already holds.
    /// </summary>
    public class SubmitQualityCourseWareInfoModel : BaseModel
    {
        private int catalog_id;

        public int Catalog_id
        {
            get { return catalog_id; }
            set
            {
                catalog_id = value;
                RaisePropertyChanged("Catalog_id");
            }
        }

        private int classification_id;

        public int Classification_id
        {
            get { return classification_id; }
            set
            {
                classification_id = value;
                RaisePropertyChanged("Classification_id");
            }
        }

        /// <summary>
        /// 分类名,班级分享时会用到
        /// </summary>
        public string Classification_Name { get; set; }

        private long cloud_courseware_id;

        public long Cloud_courseware_id
        {
            get { return cloud_courseware_id; }
            set
            {
                cloud_courseware_id = value;
                RaisePropertyChanged("Cloud_courseware_id");
            }
        }

        private string content;

        public string Content
        {
            get { return content; }
            set
            {
                content = value;
                // Called before the notification on the dialog's shared instance, so this model
                // depends on that dialog existing; Title does the same.
                SubmitQualityCoursewareDialogVM.Instance.SetIsEnableUploadCoursewareButtonVisible();
                RaisePropertyChanged("Content");
            }
        }

        private string courseware_file_name = null;

        public string Courseware_file_name
        {
            get { return courseware_file_name; }
            set
            {
                courseware_file_name = value;
                // A null name leaves Courseware_file_name_str at its previous value. Otherwise it
                // becomes GetSubString(value, 20).
                if (value != null)
                {
                    Courseware_file_name_str = StringHelper.GetSubString(value, 20);
                }

                RaisePropertyChanged("Courseware_file_name");
            }
        }

        private string courseware_file_name_str = null;

        public string Courseware_file_name_str
        {
            get { return courseware_file_name_str; }
            set
            {
                courseware_file_name_str = value;
                RaisePropertyChanged("Courseware_file_name_str");
            }
        }

        private string courseware_url = null;

        public string Courseware_url
        {
            get { return courseware_url; }
            set
            {
                courseware_url = value;
                RaisePropertyChanged("Courseware_url");
            }
        }

        private int id = 0;

        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                RaisePropertyChanged("Id");
            }
        }

        /// <summary>
        /// page_no, page_size, File_size, File_type, subject_id and Classification_Name raise no
        /// change notification when set.
        /// </summary>
        public int page_no { get; set; }

        public int page_size { get; set; }

        /// <summary>
        /// 课件文件大小
        /// </summary>
        public int File_size { get; set; }

        /// <summary>
        /// 课件文件类型
        /// </summary>
        public int File_type { get; set; }

        private int price;

        public int Price
        {
            get { return price; }
            set
            {
                price = value;
                RaisePropertyChanged("Price");
            }
        }

        private int school_section;

        public int School_section
        {
            get { return school_section; }
            set
            {
                school_section = value;
                RaisePropertyChanged("School_section");
            }
        }

        private int subject;

        public int Subject
        {
            get { return subject; }
            set
            {
                subject = value;
                RaisePropertyChanged("Subject");
            }
        }

        /// <summary>
        /// Separate from Subject: setting either one does not change the other.
        /// </summary>
        public int subject_id { get; set; }

        private string title;

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                SubmitQualityCoursewareDialogVM.Instance.SetIsEnableUploadCoursewareButtonVisible();
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Type starts at 1 and Id at 0 until they are set.
        /// </summary>
        private int type = 1;

        public int Type
        {
            get { return type; }
            set
            {
                type = value;
                RaisePropertyChanged("Type");
            }
        }
    }
}
