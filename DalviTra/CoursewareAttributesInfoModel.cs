/*
 * Holds a tree of bindable nodes for choosing courseware attributes. The root holds school
 * sections, each section holds classifications, and a classification holds teaching books and a
 * catalog list. A book holds grade volumes, a volume holds catalogs, and catalogs nest through
 * their own child lists with no depth limit. Every property setter stores the value and then
 * raises change notification under the property's own name, even when the value is unchanged. On
 * sections, classifications, books and catalogs, setting If_select also recomputes IsShowArrow
 * from the node's child list as it stands at that moment, so a list should be assigned before
 * If_select for the arrow to reflect it.
 */
namespace DalviTra
{
    /// <summary>
    /// Root of the tree; it keeps no selection state of its own, only the list of school sections.
    /// </summary>
    public class CoursewareAttributesInfoModel : BaseModel
    {
        private System.Collections.ObjectModel.ObservableCollection<SchoolsectionInfoModel> school_section_list;
        public System.Collections.ObjectModel.ObservableCollection<SchoolsectionInfoModel> School_section_list
        {
            get
            {
                return this.school_section_list;
            }
            set
            {
                this.school_section_list = value;
                // Replacing the collection notifies bindings through this event; items added to or
                // removed from the existing collection are reported by ObservableCollection itself
                // instead.
                this.RaisePropertyChanged("School_section_list");
            }
        }
    }

    /// <summary>
    /// First level below the root: a school section with its classifications, a selection flag and
    /// an arrow flag derived from that flag.
    /// </summary>
    public class SchoolsectionInfoModel : BaseModel
    {

        private System.Collections.ObjectModel.ObservableCollection<ClassificationInfoModel> classification_list;
        public System.Collections.ObjectModel.ObservableCollection<ClassificationInfoModel> Classification_list
        {
            get
            {
                return this.classification_list;
            }
            set
            {
                this.classification_list = value;
                this.RaisePropertyChanged("Classification_list");
            }
        }


        private int id;
        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        /// <summary>
        /// Selection flag held as an int; only the exact value 1 counts as selected, so 2 or -1
        /// behave like 0.
        /// </summary>
        private int if_select;
        public int If_select
        {
            get
            {
                return this.if_select;
            }
            set
            {
                this.if_select = value;
                if (value.Equals(1))
                {
                    // The null-conditional Count yields null for a missing list, and null > 0 is
                    // false, so a null list and an empty list both hide the arrow; a section with
                    // 3 classifications and If_select = 1 shows it.
                    if (this.Classification_list?.Count > 0) {
                        this.IsShowArrow = true;
                    }
                    else {
                        this.IsShowArrow = false;
                    }
                }
                else {
                    this.IsShowArrow = false;
                }
                // IsShowArrow has already raised its own notification by this point, so listeners
                // see the arrow change before the If_select change.
                this.RaisePropertyChanged("If_select");
            }
        }



        private string name;
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }
        /// <summary>
        /// Set by the If_select setter but also publicly settable; a direct assignment holds until
        /// If_select is next assigned.
        /// </summary>
        private bool _isShowArrow;
        public bool IsShowArrow
        {
            get
            {
                return this._isShowArrow;
            }
            set
            {
                this._isShowArrow = value;
                this.RaisePropertyChanged("IsShowArrow");
            }
        }
    }

    /// <summary>
    /// Second level: a classification holding two lists, books and catalogs; only the book list
    /// drives the arrow.
    /// </summary>
    public class ClassificationInfoModel : BaseModel
    {

        private System.Collections.ObjectModel.ObservableCollection<TeachingBookInfoModel> book_list;
        public System.Collections.ObjectModel.ObservableCollection<TeachingBookInfoModel> Book_list
        {
            get
            {
                return this.book_list;
            }
            set
            {
                this.book_list = value;
                this.RaisePropertyChanged("Book_list");
            }
        }

        /// <summary>
        /// Catalog list kept alongside the books; changing it or its items never touches
        /// IsShowArrow.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<CatalogInfoModel> catalog_list;
        public System.Collections.ObjectModel.ObservableCollection<CatalogInfoModel> Catalog_list
        {
            get
            {
                return this.catalog_list;
            }
            set
            {
                this.catalog_list = value;
                this.RaisePropertyChanged("Catalog_list");
            }
        }

        private int id;
        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        private int if_select;
        public int If_select
        {
            get
            {
                return this.if_select;
            }
            set
            {
                this.if_select = value;
                if (value.Equals(1))
                {
                    // The arrow depends on Book_list alone: a selected classification with 5
                    // catalogs but no books keeps the arrow hidden.
                    if (this.Book_list?.Count > 0) {
                        this.IsShowArrow = true;
                    }
                    else {
                        this.IsShowArrow = false;
                    }
                }
                else {
                    this.IsShowArrow = false;
                }
                this.RaisePropertyChanged("If_select");
            }
        }



        private string name;
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }
        private bool _isShowArrow;
        public bool IsShowArrow
        {
            get
            {
                return this._isShowArrow;
            }
            set
            {
                this._isShowArrow = value;
                this.RaisePropertyChanged("IsShowArrow");
            }
        }
    }

    /// <summary>
    /// Third level: a teaching book whose children are grade volumes.
    /// </summary>
    public class TeachingBookInfoModel : BaseModel
    {

        private System.Collections.ObjectModel.ObservableCollection<GradeVolumeModel> grade_volume_list;
        public System.Collections.ObjectModel.ObservableCollection<GradeVolumeModel> Grade_volume_list
        {
            get
            {
                return this.grade_volume_list;
            }
            set
            {
                this.grade_volume_list = value;
                this.RaisePropertyChanged("Grade_volume_list");
            }
        }

        private int id;
        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        private int if_select;
        public int If_select
        {
            get
            {
                return this.if_select;
            }
            set
            {
                this.if_select = value;
                if (value.Equals(1))
                {
                    // Same rule as the other levels, applied to Grade_volume_list: a selected book
                    // with at least one volume shows the arrow.
                    if (this.Grade_volume_list?.Count > 0) {
                        this.IsShowArrow = true;
                    }
                    else {
                        this.IsShowArrow = false;
                    }
                }
                else {
                    this.IsShowArrow = false;
                }
                this.RaisePropertyChanged("If_select");
            }
        }


        private string name;
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }
        private bool _isShowArrow;
        public bool IsShowArrow
        {
            get
            {
                return this._isShowArrow;
            }
            set
            {
                this._isShowArrow = value;
                this.RaisePropertyChanged("IsShowArrow");
            }
        }
    }

    /// <summary>
    /// Fourth level: a grade volume holding catalogs; unlike the other levels, its If_select setter
    /// does not derive the arrow.
    /// </summary>
    public class GradeVolumeModel : BaseModel
    {
        private System.Collections.ObjectModel.ObservableCollection<CatalogInfoModel> catalog_list;
        public System.Collections.ObjectModel.ObservableCollection<CatalogInfoModel> Catalog_list
        {
            get
            {
                return this.catalog_list;
            }
            set
            {
                this.catalog_list = value;
                this.RaisePropertyChanged("Catalog_list");
            }
        }

        private int id;
        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        private int if_select;
        public int If_select
        {
            get
            {
                return this.if_select;
            }
            set
            {
                // Only stores and notifies; here IsShowArrow changes only when it is set directly,
                // whatever the catalog count.
                this.if_select = value;
                this.RaisePropertyChanged("If_select");
            }
        }


        private string name;
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }
        private bool _isShowArrow;
        public bool IsShowArrow
        {
            get
            {
                return this._isShowArrow;
            }
            set
            {
                this._isShowArrow = value;
                this.RaisePropertyChanged("IsShowArrow");
            }
        }
    }

    /// <summary>
    /// Catalog entry that may contain further catalog entries, forming a tree of any depth under a
    /// classification or a grade volume.
    /// </summary>
    public class CatalogInfoModel : BaseModel
    {

        /// <summary>
        /// Children of the same type; an entry with a null or empty list is a leaf.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<CatalogInfoModel> child_list;
        public System.Collections.ObjectModel.ObservableCollection<CatalogInfoModel> Child_list
        {
            get
            {
                return this.child_list;
            }
            set
            {
                this.child_list = value;
                this.RaisePropertyChanged("Child_list");
            }
        }

        private int id;
        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        private int if_select;
        public int If_select
        {
            get
            {
                return this.if_select;
            }
            set
            {
                this.if_select = value;
                if (value.Equals(1))
                {
                    // A selected entry shows the arrow only while it has children, so leaves stay
                    // arrowless; each node looks at its own Child_list only, not at deeper levels.
                    if (this.Child_list?.Count > 0) {
                        this.IsShowArrow = true;
                    }
                    else {
                        this.IsShowArrow = false;
                    }
                }
                else {
                    this.IsShowArrow = false;
                }
                this.RaisePropertyChanged("If_select");
            }
        }


        private string name;
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }
        private bool _isShowArrow;
        public bool IsShowArrow
        {
            get
            {
                return this._isShowArrow;
            }
            set
            {
                this._isShowArrow = value;
                this.RaisePropertyChanged("IsShowArrow");
            }
        }
    }
}
