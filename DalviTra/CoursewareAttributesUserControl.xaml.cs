/*
 * Lets the user pick a courseware position by walking down a tree of school sections,
 * classifications, optional books and grade volumes, catalogs and nested catalog children, with
 * each node's choice kept in its If_select flag. A new SubjectSource is copied into
 * CoursewareAttributesSource, whose setter clears the lower levels, rebuilds the bound lists and
 * open child columns from the flags, then rebuilds the path text; only after that is
 * SelectedValueChanged raised. ButtonBase_OnClick takes a RadioButton, picks the level from its
 * Tag's type, clears the flags and lists beneath that level, and rebuilds the path text. Catalog
 * children appear as ListBox columns in NewListBox, counted by newStackCount. Each column's index
 * string is its Tag, which is later used to drop the columns to the right of a clicked one.
 */
using GalaSoft.MvvmLight.Ioc;
using DalviTra.Bos;
using DalviTra.Common;
using DalviTra.Courware;
using DalviTra.Manage;
using ResourceManager.DalviTra.Manager;
using fastJSON;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace DalviTra
{
    /// <summary>
    /// CoursewareAttributesUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class CoursewareAttributesUserControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Scratch buffer for AppendSelectedChildNames. The caller reads it right after the call
        /// returns.
        /// </summary>
        private string _childPathText = string.Empty;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name. Every bindable property here calls it after
        /// storing its new value.
        /// </summary>
        public void RaisePropertyChanged(string pname)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(pname));
        }
        /// <summary>
        /// Write-only switch: true opens ComboxbuttonPopup, while false is ignored and leaves the
        /// popup as it is.
        /// </summary>
        public bool IsCheckPopup
        {
            set
            {
                if (value)
                {
                    this.ComboxbuttonPopup.IsOpen = true;
                }
            }
        }
        private string _nodesTextStrand;
        /// <summary>
        /// Setting the full path text also passes it with a limit of 60 to
        /// StringHelper.GetSubString and stores the result in NodesTextStrandIntercept, so each
        /// assignment raises change notifications for both properties.
        /// </summary>
        public string NodesTextStrand
        {
            set
            {
                _nodesTextStrand = value;
                NodesTextStrandIntercept = StringHelper.GetSubString(value, 60);
                RaisePropertyChanged("NodesTextStrand");
            }
            get
            {
                return _nodesTextStrand;
            }
        }
        private string _nodesTextStrandIntercept;
        public string NodesTextStrandIntercept
        {
            set
            {
                _nodesTextStrandIntercept = value;
                RaisePropertyChanged("NodesTextStrandIntercept");
            }
            get
            {
                return _nodesTextStrandIntercept;
            }
        }
        CoursewareAttributesInfoModel coursewareAttributesSource;
        /// <summary>
        /// A non-null model resets _isShowSubdirectories, nulls every list and selection from
        /// classifications down and clears the child columns. It then reselects from the model's
        /// flags and rebuilds the path text. This order matters because the reselection adds
        /// columns onto a NewListBox that has just been emptied. Schoolsectionlist and
        /// SchoolsectionlistSelected are not cleared by the reset. A null model is only stored and
        /// announced.
        /// </summary>
        public CoursewareAttributesInfoModel CoursewareAttributesSource
        {
            set
            {
                coursewareAttributesSource = value;
                if (value != null)
                {
                    this._isShowSubdirectories = false;
                    ClearAllClassificationData(null);
                    SetPopUpOPenDataSelected(value);
                    GetSelectedNodeText(value);
                }
                RaisePropertyChanged("CoursewareAttributesSource");
            }
            get
            {

                return coursewareAttributesSource;
            }
        }
        #region 依赖属性
        public bool IsAutoShowPopup
        {
            get { return (bool)GetValue(IsAutoShowPopupProperty); }
            set { SetValue(IsAutoShowPopupProperty, value); }
        }

        public CoursewareAttributesInfoModel SubjectSource
        {
            get { return (CoursewareAttributesInfoModel)GetValue(SubjectSourceProperty); }
            set { SetValue(SubjectSourceProperty, value); }
        }
        #endregion
        #region 依赖属性的静态构造函数
        /// <summary>
        /// Defaults to false. Each change goes to OnDataChanged, which forwards the value to
        /// IsCheckPopup.
        /// </summary>
        public static readonly DependencyProperty IsAutoShowPopupProperty = DependencyProperty.Register("IsAutoShowPopup", typeof(bool), typeof(CoursewareAttributesUserControl), new FrameworkPropertyMetadata(false, OnDataChanged));

        /// <summary>
        /// Defaults to null. Each change runs OnSourceDataChanged, which pushes the model into
        /// CoursewareAttributesSource.
        /// </summary>
        public static readonly DependencyProperty SubjectSourceProperty = DependencyProperty.Register("SubjectSource", typeof(CoursewareAttributesInfoModel), typeof(CoursewareAttributesUserControl), new FrameworkPropertyMetadata(null, OnSourceDataChanged));
        #endregion

        /// <summary>
        /// 属性值发生变化
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnSourceDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null new value returns at once, so clearing SubjectSource keeps the previous
            // CoursewareAttributesSource and raises no event. Otherwise the source is applied
            // first, so SelectedValueChanged handlers already see the rebuilt lists and path text.
            // The comparison below is by reference, and the event args carry null first and the
            // new model second.
            var currentUI = d as CoursewareAttributesUserControl;
            if (e.NewValue == null)
            {
                return;
            }
            var newVal = (CoursewareAttributesInfoModel)e.NewValue;
            currentUI.CoursewareAttributesSource = newVal;
            // 当新赋值与旧值发生变化时
            if (e.NewValue != e.OldValue)
            {
                // 事件触发
                if (currentUI.SelectedValueChanged != null)
                {
                    NotificationEventArgs<CoursewareAttributesInfoModel> args = new NotificationEventArgs<CoursewareAttributesInfoModel>(null, e.NewValue as CoursewareAttributesInfoModel);

                    currentUI.SelectedValueChanged(currentUI, args);
                }
            }
        }
        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            // Because the property is registered as bool, the value here is a bool; true opens the
            // popup through IsCheckPopup.
            var currentUI = d as CoursewareAttributesUserControl;
            if (e.NewValue == null)
            {
                return;
            }
            currentUI.IsCheckPopup = (bool)e.NewValue;
        }
        #region 学科学段
        ObservableCollection<SchoolsectionInfoModel> schoolsectionlist;
        public ObservableCollection<SchoolsectionInfoModel> Schoolsectionlist
        {
            set
            {
                schoolsectionlist = value;
                RaisePropertyChanged("Schoolsectionlist");
            }
            get
            {
                return schoolsectionlist;
            }
        }
        SchoolsectionInfoModel schoolsectionlistSelected;
        /// <summary>
        /// Picking a section also shows its classifications. Setting null leaves Classificationlist
        /// as it is.
        /// </summary>
        public SchoolsectionInfoModel SchoolsectionlistSelected
        {
            set
            {
                schoolsectionlistSelected = value;
                if (value != null)
                {
                    Classificationlist = value.Classification_list;
                }
                RaisePropertyChanged("SchoolsectionlistSelected");
            }
            get
            {
                return schoolsectionlistSelected;
            }
        }
        #endregion
        #region 教材分类
        ObservableCollection<ClassificationInfoModel> classificationlist;
        public ObservableCollection<ClassificationInfoModel> Classificationlist
        {
            set
            {
                classificationlist = value;
                RaisePropertyChanged("Classificationlist");
            }
            get
            {
                return classificationlist;
            }
        }
        ClassificationInfoModel classificationlistSelected;
        /// <summary>
        /// A classification with a non-null Book_list leads on to books; otherwise its Catalog_list
        /// is shown directly. The list not chosen is left unchanged, and null changes neither list.
        /// </summary>
        public ClassificationInfoModel ClassificationlistSelected
        {
            set
            {
                classificationlistSelected = value;
                if (value != null)
                {

                    if (value.Book_list != null)
                    {
                        TeachingBookInfolist = value.Book_list;//获取教材
                    }
                    else
                    {
                        CatalogInfolist = value.Catalog_list;//获取目录
                    }
                }
                RaisePropertyChanged("ClassificationlistSelected");
            }
            get
            {
                return classificationlistSelected;
            }
        }
        #endregion
        #region 教材
        ObservableCollection<TeachingBookInfoModel> teachingBookInfolist;
        /// <summary>
        /// 教材
        /// </summary>
        public ObservableCollection<TeachingBookInfoModel> TeachingBookInfolist
        {
            set
            {
                teachingBookInfolist = value;
                RaisePropertyChanged("TeachingBookInfolist");
            }
            get
            {
                return teachingBookInfolist;
            }
        }
        TeachingBookInfoModel teachingBookInfoSelected;
        /// <summary>
        /// Picking a book shows its grade volumes. Null leaves GradeVolumeInfolist unchanged.
        /// </summary>
        public TeachingBookInfoModel TeachingBookInfoSelected
        {
            set
            {
                teachingBookInfoSelected = value;
                if (value != null)
                {
                    GradeVolumeInfolist = value.Grade_volume_list;
                }
                RaisePropertyChanged("TeachingBookInfoSelected");
            }
            get
            {
                return teachingBookInfoSelected;
            }
        }
        #endregion
        #region 年级册
        private ObservableCollection<GradeVolumeModel> gradeVolumeInfolist;
        /// <summary>
        /// 年级册
        /// </summary>
        public ObservableCollection<GradeVolumeModel> GradeVolumeInfolist
        {
            set
            {
                gradeVolumeInfolist = value;
                RaisePropertyChanged("GradeVolumeInfolist");
            }
            get
            {
                return gradeVolumeInfolist;
            }
        }
        /// <summary>
        /// 选中年级
        /// </summary>
        GradeVolumeModel gradeVolumeInfoSelected;
        /// <summary>
        /// Picking a volume shows its catalogs. Null leaves CatalogInfolist unchanged.
        /// </summary>
        public GradeVolumeModel GradeVolumeInfoSelected
        {
            set
            {
                gradeVolumeInfoSelected = value;
                if (value != null)
                {
                    CatalogInfolist = value.Catalog_list;
                }
                RaisePropertyChanged("GradeVolumeInfoSelected");
            }
            get
            {
                return gradeVolumeInfoSelected;
            }
        }
        #endregion
        #region 目录

        ObservableCollection<CatalogInfoModel> catalogInfolist;
        public ObservableCollection<CatalogInfoModel> CatalogInfolist
        {
            set
            {
                catalogInfolist = value;
                RaisePropertyChanged("CatalogInfolist");
            }
            get
            {
                return catalogInfolist;
            }
        }

        CatalogInfoModel catalogInfoSelected;
        public CatalogInfoModel CatalogInfoSelected
        {
            set
            {
                catalogInfoSelected = value;
                // While _isShowSubdirectories is false (the CoursewareAttributesSource setter
                // resets it to false), any catalog assigned here has its arrow cleared.
                if (_isShowSubdirectories == false && catalogInfoSelected != null)
                {
                    catalogInfoSelected.IsShowArrow = false;//隐藏子目录的箭头
                }
                RaisePropertyChanged("CatalogInfoSelected");
            }
            get
            {
                return catalogInfoSelected;
            }
        }
        #endregion
        /// <summary>
        /// 值变化通知事件
        /// </summary>
        public event EventHandler<NotificationEventArgs<CoursewareAttributesInfoModel>> SelectedValueChanged;
        /// <summary>
        /// Number of child ListBox columns now in NewListBox. It is also the Tag string given to
        /// the next column, so columns are tagged "0", "1", and so on from left to right. It is
        /// reset to 0 whenever the columns are rebuilt from the first one.
        /// </summary>
        int newStackCount = 0;
        /// <summary>
        /// True when an automatically selected single catalog has children. The CatalogInfoSelected
        /// setter reads it.
        /// </summary>
        bool _isShowSubdirectories = false;
        public CoursewareAttributesUserControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each Tag type is tested by its own if. After them all, the path text is rebuilt from the
        /// current If_select flags of CoursewareAttributesSource.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs args)
        {
            RadioButton button = sender as RadioButton;
            if (button.Tag is SchoolsectionInfoModel)
            {
                SchoolsectionlistSelected = (SchoolsectionInfoModel)button.Tag;
                // Clearing runs after the selection, so the newly shown classifications lose their
                // flags and arrows and everything below them is emptied.
                ClearCurrentNodeBehindSelected(SchoolsectionlistSelected);
            }
            if (button.Tag is ClassificationInfoModel)
            {
                ClassificationlistSelected = (ClassificationInfoModel)button.Tag;
                // If the chosen classification leads to exactly one catalog, that catalog is
                // selected and flagged without a further click, and _isShowSubdirectories records
                // whether it has children.
                if (CatalogInfolist != null && CatalogInfolist.Count == 1)
                {
                    CatalogInfoSelected = CatalogInfolist.FirstOrDefault();
                    if (CatalogInfoSelected != null)
                    {
                        CatalogInfoSelected.If_select = 1;
                        _isShowSubdirectories = CatalogInfoSelected.Child_list != null && CatalogInfoSelected.Child_list.Count > 0;
                    }
                    if (_isShowSubdirectories)
                    {
                        // GroupName "list5" does not parse as a number, and newStackCount is reset
                        // to 0, so ButtonCataLog takes its rebuild-from-column-0 branch and opens
                        // this catalog's children as column "0".
                        RadioButton temp = new RadioButton();
                        temp.Tag = CatalogInfoSelected;
                        temp.GroupName = "list5";
                        newStackCount = 0;
                        ButtonCataLog(temp);
                        ClassificationlistSelected.IsShowArrow = true;
                    }
                    else
                    {
                        ClassificationlistSelected.IsShowArrow = false;//隐藏箭头
                        this.NewListBox.Children.Clear();
                        this.Comboxbutton.IsChecked = false;
                    }
                    // Only the chosen classification can keep an arrow; every other classification
                    // in Classificationlist has its arrow cleared.
                    foreach (ClassificationInfoModel item in Classificationlist.Where(r => r.Id != ClassificationlistSelected.Id))
                    {
                        item.IsShowArrow = false;
                    }
                }
                // For a catalog-based classification, ClearAllBookData leaves NewListBox alone
                // when the catalog list is non-empty, so the column opened above survives. For a
                // book-based one, the book branch clears the columns and nulls the volume and
                // catalog state.
                ClearCurrentNodeBehindSelected(ClassificationlistSelected);
            }
            if (button.Tag is TeachingBookInfoModel)
            {
                TeachingBookInfoSelected = (TeachingBookInfoModel)button.Tag;
                // Resets every grade volume of the book and the direct children of their catalogs,
                // then empties the catalog list and the child columns.
                ClearCurrentNodeBehindSelected(TeachingBookInfoSelected);
            }
            if (button.Tag is GradeVolumeModel)
            {
                GradeVolumeInfoSelected = (GradeVolumeModel)button.Tag;
                // Same single-catalog auto-open as for classifications, but against the volume's
                // catalogs. ClearCurrentNodeBehindSelected does nothing for a volume, so any
                // column opened here is kept.
                if (CatalogInfolist != null && CatalogInfolist.Count == 1)
                {
                    CatalogInfoSelected = CatalogInfolist.FirstOrDefault();
                    if (CatalogInfoSelected != null)
                    {
                        CatalogInfoSelected.If_select = 1;
                        _isShowSubdirectories = CatalogInfoSelected.Child_list != null && CatalogInfoSelected.Child_list.Count > 0;
                    }
                    if (_isShowSubdirectories)
                    {
                        RadioButton temp = new RadioButton();
                        temp.Tag = CatalogInfoSelected;
                        temp.GroupName = "list5";
                        newStackCount = 0;
                        ButtonCataLog(temp);
                        GradeVolumeInfoSelected.IsShowArrow = true;
                    }
                    else
                    {
                        GradeVolumeInfoSelected.IsShowArrow = false;//隐藏箭头
                        this.NewListBox.Children.Clear();
                        this.Comboxbutton.IsChecked = false;
                    }
                    foreach (GradeVolumeModel item in GradeVolumeInfolist.Where(r => r.Id != GradeVolumeInfoSelected.Id))
                    {
                        item.IsShowArrow = false;
                    }
                }
                ClearCurrentNodeBehindSelected(GradeVolumeInfoSelected);
            }
            if (button.Tag is CatalogInfoModel)
            {
                // ButtonCataLog decides from the button's GroupName whether the click came from
                // the catalog list or from a child column.
                ButtonCataLog(button);
            }
            GetSelectedNodeText(CoursewareAttributesSource);
        }

        /// <summary>
        /// This appends the names of data's flagged descendants to _childPathText, with " &gt; " after any
        /// name that has children. Example: "Unit 1" with a flagged leaf child "Lesson 2" gives
        /// "Unit 1 &gt; Lesson 2". isnew is true only for the top call; it restarts _childPathText instead of
        /// appending to it.
        /// </summary>
        private void AppendSelectedChildNames(CatalogInfoModel data, bool isnew)
        {
            try
            {
                if (isnew)
                {
                    if (data.Child_list != null && data.Child_list.Count > 0)
                    {
                        // With isnew set and children present, the name ends in " > " even if no
                        // child turns out to be flagged. For example, "Unit 1" with unflagged
                        // children gives "Unit 1 > ".
                        _childPathText = data.Name + " > ";
                    }
                    else
                    {
                        _childPathText = data.Name;
                    }
                }
                // A child counts as flagged when If_select is non-zero, not only when it is 1, and
                // every flagged child is appended in order. Two flagged leaf siblings "A" and "B"
                // add "AB" with nothing between them.
                foreach (CatalogInfoModel item in data.Child_list ?? new ObservableCollection<CatalogInfoModel>())
                {
                    if (item.If_select != 0)
                    {
                        if (item.Child_list != null && item.Child_list.Count > 0)
                        {
                            _childPathText += item.Name + " > ";
                            // The recursive call appends to the same buffer, so each deeper
                            // flagged level extends the text after its parent's " > ".
                            AppendSelectedChildNames(item, false);
                        }
                        else
                        {
                            _childPathText += (item.Name);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception leaves _childPathText empty, so this level adds nothing to the path text.
                _childPathText = string.Empty;
            }
        }
        /// <summary>
        /// 菜单项选中事件
        /// </summary>
        /// <param name="button"></param>
        private void ButtonCataLog(RadioButton button)
        {
            // A Tag that is not a CatalogInfoModel does nothing.
            if (button.Tag is CatalogInfoModel)
            {
                var catalog = (CatalogInfoModel)button.Tag;
                // A non-zero newStackCount means at least one child column is already open, and a
                // numeric GroupName means the click was in one of them. Otherwise (the first open, a
                // caller that reset it, or a click in list5) the else branch runs instead and
                // rebuilds the columns from column 0.
                if (newStackCount > 0 && int.TryParse(button.GroupName, out int column))
                {
                    // GroupName was already shown to be numeric by the condition above, so
                    // clickedColumn is the index of the clicked column.
                    if (!string.IsNullOrEmpty(button.GroupName))
                    {
                        int clickedColumn = -1;
                        int.TryParse(button.GroupName, out clickedColumn);
                        if (clickedColumn != -1)
                        {
                            // Columns to the right are dropped only when the clicked column is not
                            // the last one. With columns 0, 1 and 2 open (newStackCount 3), a
                            // click in column 0 keeps only column 0 and sets newStackCount to 1,
                            // while a click in column 2 keeps all three.
                            if (clickedColumn < newStackCount - 1)
                            {
                                // UIFindHelper.FindChildList collects ListBox elements under
                                // NewListBox. Each column's Tag string is parsed back to its index
                                // to filter them.
                                List<ListBox> panels = UIFindHelper.FindChildList<ListBox>(NewListBox, null, true);
                                panels = panels.FindAll(f => int.Parse(f.Tag.ToString()) <= int.Parse(button.GroupName));
                                // The kept columns are re-added in the order the helper returned
                                // them.
                                NewListBox.Children.Clear();
                                foreach (var item in panels)
                                {
                                    NewListBox.Children.Add(item);
                                }
                                newStackCount = Convert.ToInt32(button.GroupName) + 1;
                            }
                        }
                    }

                    // A leaf catalog opens no new column and unchecks Comboxbutton; any trimming
                    // done above stays in effect.
                    if (catalog.Child_list == null || catalog.Child_list.Count == 0)
                    {
                        Comboxbutton.IsChecked = false;
                        return;
                    }
                    // The children's flags are reset before the copy below, so the new column
                    // starts with nothing chosen.
                    foreach (CatalogInfoModel item in catalog.Child_list)
                    {
                        item.If_select = 0;
                    }
                    ListBox listBox = new ListBox
                    {
                        Tag=newStackCount.ToString(),
                        Style = FindResource("ComboxList") as Style,
                    };
                    // The child list is replaced by objects deserialized from a fastJSON round
                    // trip of the old ones. catalog.Child_list and the new column therefore hold
                    // fresh instances, and the old child objects are no longer in either.
                    catalog.Child_list = new ObservableCollection<CatalogInfoModel>(JSON.ToObject<List<CatalogInfoModel>>(JSON.ToJSON(catalog.Child_list.ToList())));
                    listBox.ItemsSource = catalog.Child_list;
                    NewListBox.Children.Add(listBox);
                    // Continuing the example, a click in column 0 on a catalog with children adds
                    // a column tagged "1" and leaves newStackCount at 2.
                    newStackCount++;
                }
                else
                {
                    // Rebuild from scratch: all columns are removed, the clicked catalog becomes
                    // CatalogInfoSelected, and its children become column "0".
                    newStackCount = 0;
                    NewListBox.Children.Clear();
                    CatalogInfoSelected = (CatalogInfoModel)button.Tag;
                    if (CatalogInfoSelected.Child_list == null || CatalogInfoSelected.Child_list.Count == 0)
                    {
                        Comboxbutton.IsChecked = false;
                        return;
                    }
                    foreach (CatalogInfoModel item in CatalogInfoSelected.Child_list)
                    {
                        item.If_select = 0;
                    }
                    ListBox listBox = new ListBox
                    {
                        Tag = newStackCount.ToString(),
                        Style = FindResource("ComboxList") as Style,
                    };

                    // Same JSON round trip as above, so CatalogInfoSelected.Child_list and the new
                    // column share one fresh set of objects.
                    CatalogInfoSelected.Child_list = new ObservableCollection<CatalogInfoModel>(JSON.ToObject<List<CatalogInfoModel>>(JSON.ToJSON(CatalogInfoSelected.Child_list.ToList())));
                    listBox.ItemsSource = CatalogInfoSelected.Child_list;
                    NewListBox.Children.Add(listBox);
                    newStackCount++;

                }
            }
        }

        private void Comboxbutton_Click(object sender, RoutedEventArgs e)
            {
            // A click loads the sections from CoursewareAttributesSource (which may be null) and
            // blanks every lower level only while no section is chosen. Once a section is
            // selected, the click changes nothing here.
            if (SchoolsectionlistSelected == null)
            {
                Schoolsectionlist = CoursewareAttributesSource?.School_section_list;
                Classificationlist = null;
                ClassificationlistSelected = null;
                TeachingBookInfolist = null;
                TeachingBookInfoSelected = null;
                GradeVolumeInfolist = null;
                GradeVolumeInfoSelected = null;
                CatalogInfoSelected = null;
                CatalogInfolist = null;
            }
        }
        //绑定目录操作
        /// <summary>
        /// 目录赋值
        /// </summary>
        /// <param name="source"></param>
        void SetPopUpOPenDataSelected(CoursewareAttributesInfoModel source)
        {
            // Restores the popup from the If_select == 1 flags of source. A section already
            // selected is kept; otherwise the first flagged section is selected, and its setter
            // also loads that section's classifications.
            if (source==null|| source.School_section_list==null)
            {
                return;
            }
            Schoolsectionlist = source.School_section_list;//目录
            if(SchoolsectionlistSelected==null)
            SchoolsectionlistSelected = source.School_section_list?.FirstOrDefault(r => r.If_select == 1);
            // Every flagged section, classification, book and volume is visited, so with several
            // flags the last one visited sets the lists and selections. Only the catalog loops
            // stop at the first flagged catalog.
            foreach (var section in Schoolsectionlist)
            {
                if (1.Equals(section.If_select))
                {
                    section.IsShowArrow = true;
                    Classificationlist = section.Classification_list;
                    foreach (var classification in Classificationlist)
                    {
                        if(1.Equals(classification.If_select))
                        {
                            // A non-null Book_list means the book path: section, classification,
                            // book, volume, catalog. Otherwise the catalogs hang directly off the
                            // classification.
                            if (classification.Book_list != null)
                            {
                                //*****三层目录
                                classification.IsShowArrow = true;
                                ClassificationlistSelected = classification;
                                TeachingBookInfolist = classification.Book_list;
                                foreach (var book in TeachingBookInfolist)
                                {
                                    if (1.Equals(book.If_select))
                                    {
                                        GradeVolumeInfolist = book.Grade_volume_list;
                                        book.IsShowArrow = true;
                                        TeachingBookInfoSelected = book;
                                        foreach (var volume in GradeVolumeInfolist)
                                        {
                                            if (1.Equals(volume.If_select))
                                            {
                                                CatalogInfolist = volume.Catalog_list;
                                                volume.IsShowArrow = true;
                                                GradeVolumeInfoSelected = volume;
                                                foreach (var catalog in CatalogInfolist)
                                                {
                                                    if (1.Equals(catalog.If_select))
                                                    {
                                                        // A flagged catalog with children is selected, and
                                                        // its chain of flagged children is reopened as
                                                        // columns starting from column 0. A leaf catalog
                                                        // clears the volume's arrow instead.
                                                        if (catalog.Child_list != null && catalog.Child_list.Count > 0)
                                                        {
                                                            catalog.IsShowArrow = true;
                                                            CatalogInfoSelected = catalog;
                                                            newStackCount = 0;
                                                            SetChildCheck(catalog.Child_list);
                                                        }
                                                        else
                                                        {
                                                            volume.IsShowArrow = false;
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                CatalogInfolist = classification.Catalog_list;//目录
                                classification.IsShowArrow = true;
                                foreach (var catalog in CatalogInfolist)
                                {
                                    if (1.Equals(catalog.If_select))
                                    {
                                        // As on the book path, except that a flagged leaf catalog
                                        // clears the classification's arrow.
                                        if (catalog.Child_list != null && catalog.Child_list.Count > 0)
                                        {
                                            catalog.IsShowArrow = true;
                                            CatalogInfoSelected = catalog;
                                            newStackCount = 0;
                                            SetChildCheck(catalog.Child_list);
                                        }
                                        else
                                        {
                                            classification.IsShowArrow = false;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    
                    }
                }
            }
        }
        /// <summary>
        /// 目录子集赋值
        /// </summary>
        /// <param name="childlist"></param>
        void SetChildCheck(ObservableCollection<CatalogInfoModel> childlist)
        {
            // Adds childlist as the next column, tagged with the current newStackCount. It then
            // follows the first child with If_select == 1 that has children and recurses on that
            // child's list. Example: a catalog whose flagged child A has a flagged leaf child A1
            // yields columns "0" and "1", leaving newStackCount at 2 when the walk stops at A1.
            ListBox listBox = new ListBox
            {
                Tag = newStackCount.ToString(),
                Style = FindResource("ComboxList") as Style,
                ItemsSource = childlist,
            };
            NewListBox.Children.Add(listBox);
            newStackCount++;
            var selectedChild = childlist != null ? childlist.FirstOrDefault(r => r.If_select == 1) : null;
            // The recursive call finds the same flagged child again and passes its Child_list. A
            // null or empty childlist still adds a column and then stops.
            if (selectedChild != null && selectedChild.Child_list != null && selectedChild.Child_list.Count > 0 && selectedChild.If_select == 1)
            {
                selectedChild.IsShowArrow = true;
                SetChildCheck(childlist.FirstOrDefault(r => r.If_select == 1).Child_list);
            }
        }
        void GetSelectedNodeText(CoursewareAttributesInfoModel source)
        {
            // This builds the path text from the If_select == 1 flags at each level of source, and
            // takes the first flagged item per level. source must not be null, because its list is
            // read directly.
            StringBuilder builder = new StringBuilder();
            // Each name found is followed by " > ", so a miss at the next level keeps that
            // trailing separator unless one of the trims below runs. A flagged section with no
            // flagged classification gives "Section > ".
            var section = source.School_section_list?.FirstOrDefault(r => r != null && 1.Equals(r.If_select));
            if (section != null)
            {
                builder.Append(section.Name);
                builder.Append(" > ");
                var classification = section.Classification_list?.FirstOrDefault(r => r != null && 1.Equals(r.If_select));
                if (classification != null)
                {
                    builder.Append(classification.Name);
                    builder.Append(" > ");
                    // Only a non-empty Book_list takes the book path; a null or empty one goes to
                    // the catalog path.
                    if (classification.Book_list != null&&classification.Book_list.Count>0)
                    {
                        var book = classification.Book_list?.FirstOrDefault(r => r != null && 1.Equals(r.If_select));
                        if (book != null)
                        {
                            builder.Append(book.Name);
                            builder.Append(" > ");
                            var volume = book.Grade_volume_list?.FirstOrDefault(r => r != null && 1.Equals(r.If_select));
                            if (volume != null)
                            {
                                builder.Append(volume.Name);
                                builder.Append(" > ");
                                var catalog = volume.Catalog_list?.FirstOrDefault(r => r != null && 1.Equals(r.If_select));
                                if (catalog != null)
                                {
                                    // In this path the text continues with the catalog and its
                                    // flagged child. The child's subtree is rendered by
                                    // AppendSelectedChildNames into _childPathText.
                                    builder.Append(catalog.Name);
                                    var child = catalog.Child_list?.FirstOrDefault(r => r != null && 1.Equals(r.If_select));
                                    if (child != null)
                                    {
                                        builder.Append(" > ");
                                        AppendSelectedChildNames(child, true);
                                        builder.Append(_childPathText);
                                    }
                                }
                                else
                                {
                                    // Dropping the last two characters removes "> " but keeps the
                                    // space before it, so "A > B > C > D > " becomes "A > B > C >
                                    // D ".
                                    builder = new StringBuilder(builder.ToString().Substring(0, builder.Length - 2));
                                }
                            }
                            else
                            {
                                builder = new StringBuilder(builder.ToString().Substring(0, builder.Length - 2));
                            }
                        }
                    }
                    else
                    {

                        var catalog = classification.Catalog_list?.FirstOrDefault(r => r != null && 1.Equals(r.If_select));
                        if (catalog != null)
                        {
                            builder.Append(catalog.Name);
                            var child = catalog.Child_list?.FirstOrDefault(r => r != null && 1.Equals(r.If_select));
                            if (child != null)
                            {
                                builder.Append(" > ");
                                AppendSelectedChildNames(child, true);
                                builder.Append(_childPathText);
                            }
                        }
                        else
                        {
                            builder = new StringBuilder(builder.ToString().Substring(0, builder.Length - 2));
                        }
                    }
                 
                }
            }
            // Assigning here also refreshes NodesTextStrandIntercept through the setter.
            NodesTextStrand = builder.ToString();
        }

        #region Helpers
        /// <summary>
        /// Returns only the immediate visual parent of obj, one level up, or null when obj has
        /// none.
        /// </summary>
        DependencyObject GetListBoxItem(DependencyObject obj)
        {
            //获取ListBoxItem根级
            return VisualTreeHelper.GetParent(obj);
        }
        /// <summary>
        /// 清除当前选中节点以后的所有操作记录
        /// </summary>
        /// <param name="obj"></param>
        void ClearCurrentNodeBehindSelected(object obj)
        {

            //移除当前选中的节点后面所有数据
            if (obj is SchoolsectionInfoModel)
            {
                // A section resets the flags and arrows under its classifications and empties the
                // book, volume and catalog lists and the columns.
                SchoolsectionInfoModel node = (SchoolsectionInfoModel)obj;
                ClearAllClassificationData(node.Classification_list);
                return;
            }
            //移除当前选中的节点后面所有数据  最后一个
            if (obj is ClassificationInfoModel)
            {
                // A classification passes ClearAllBookData either its books or, when Book_list is
                // null, its catalogs; that method tells the two apart by collection type.
                ClassificationInfoModel node = (ClassificationInfoModel)obj;
                if (node.Book_list != null)
                {
                    ClearAllBookData(node.Book_list);
                }
                else
                {
                    ClearAllBookData(node.Catalog_list);
                }
                return;
            }
            //移除当前选中的节点后面所有数据
            if (obj is TeachingBookInfoModel)
            {
                TeachingBookInfoModel node = (TeachingBookInfoModel)obj;
                ClearAllGradeData(node.Grade_volume_list);
                return;
            }
            // Volume and catalog clicks clear nothing here, since their callers manage the columns
            // themselves.
            if (obj is GradeVolumeModel)
            {
                return;
            }
            if (obj is CatalogInfoModel)
            {
                return;
            }
            // Any other object, including null, only removes all child columns.
            NewListBox.Children.Clear();
        }

        /// <summary>
        /// 清除分类以下所有数据
        /// </summary>
        /// <param name="list"></param>
        void ClearAllClassificationData(ObservableCollection<ClassificationInfoModel> list)
        {
            // With classifications, it resets each one's flag and arrow plus everything under its
            // books, then empties book, volume and catalog state, keeping Classificationlist and
            // its selection. With null or an empty list, as the CoursewareAttributesSource setter
            // passes, the classifications are emptied too.
            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    item.If_select = 0;
                    item.IsShowArrow = false;
                    if (item.Book_list != null && item.Book_list.Count > 0)
                    {
                        ClearAllBookData(item.Book_list);
                    }
                }
                TeachingBookInfolist = null;
                TeachingBookInfoSelected = null;
                GradeVolumeInfolist = null;
                GradeVolumeInfoSelected = null;
                CatalogInfoSelected = null;
                CatalogInfolist = null;
                NewListBox.Children.Clear();
            }
            else
            {
                Classificationlist = null;
                ClassificationlistSelected = null;
                TeachingBookInfolist = null;
                TeachingBookInfoSelected = null;
                GradeVolumeInfolist = null;
                GradeVolumeInfoSelected = null;
                CatalogInfoSelected = null;
                CatalogInfolist = null;
                NewListBox.Children.Clear();
            }
        }
        /// <summary>
        /// 清除教材以下所有数据
        /// </summary>
        /// <param name="obj"></param>
        void ClearAllBookData(object obj)
        {
            // Accepts either a book or a catalog collection. For books it resets flags and arrows
            // down through the grade volumes, then clears volume and catalog state, and an empty
            // book list also nulls the book list. Anything that is not a book collection falls to
            // the catalog branch, where null or empty clears catalog state and columns.
            if (obj is ObservableCollection<TeachingBookInfoModel>)
            {
                ObservableCollection<TeachingBookInfoModel> bookmodel = obj as ObservableCollection<TeachingBookInfoModel>;
                if (bookmodel.Count > 0)
                {
                    foreach (var item in bookmodel)
                    {
                        item.If_select = 0;
                        item.IsShowArrow = false;
                        if (item.Grade_volume_list != null && item.Grade_volume_list.Count > 0)
                        {
                            ClearAllGradeData(item.Grade_volume_list);
                        }
                    }
                    GradeVolumeInfolist = null;
                    GradeVolumeInfoSelected = null;
                    CatalogInfoSelected = null;
                    CatalogInfolist = null;
                    NewListBox.Children.Clear();
                }
                else
                {
                    TeachingBookInfolist = null;
                    TeachingBookInfoSelected = null;
                    GradeVolumeInfolist = null;
                    GradeVolumeInfoSelected = null;
                    CatalogInfoSelected = null;
                    CatalogInfolist = null;
                    NewListBox.Children.Clear();
                }
            }
            else
            {
                ObservableCollection<CatalogInfoModel> catalogmodel = obj as ObservableCollection<CatalogInfoModel>;
                if (catalogmodel != null && catalogmodel.Count > 0)
                {
                    // For catalogs, only their direct children are reset. The catalogs' own flags,
                    // CatalogInfolist and the child columns stay, while book and volume state is
                    // nulled.
                    foreach (var item in catalogmodel)
                    {
                        ClearChildData(item.Child_list);
                    }
                    TeachingBookInfolist = null;
                    TeachingBookInfoSelected = null;
                    GradeVolumeInfolist = null;
                    GradeVolumeInfoSelected = null;
                }
                else
                {
                    CatalogInfoSelected = null;
                    CatalogInfolist = null;
                    NewListBox.Children.Clear();
                }
            }
        }
        /// <summary>
        /// 清除年级以下所有数据
        /// </summary>
        /// <param name="grade"></param>
        void ClearAllGradeData(ObservableCollection<GradeVolumeModel> grade)
        {
            // Resets each volume's flag and arrow and its catalogs' children, then ends with
            // catalog state and columns cleared. A null or empty list also nulls the volume list
            // and selection.
            if (grade != null && grade.Count > 0)
            {
                foreach (var item in grade)
                {
                    item.If_select = 0;
                    item.IsShowArrow = false;
                    ClearAllCatalogData(item.Catalog_list);
                }
                CatalogInfoSelected = null;
                CatalogInfolist = null;
                NewListBox.Children.Clear();
            }
            else
            {
                GradeVolumeInfolist = null;
                GradeVolumeInfoSelected = null;
                CatalogInfoSelected = null;
                CatalogInfolist = null;
                NewListBox.Children.Clear();
            }
        }
        /// <summary>
        /// 清除目录以下所有数据
        /// </summary>
        /// <param name="catalog"></param>
        void ClearAllCatalogData(ObservableCollection<CatalogInfoModel> catalog)
        {
            // A non-empty list resets each catalog's direct children and clears the columns, but
            // keeps CatalogInfolist and CatalogInfoSelected. A null or empty list clears those as
            // well.
            if (catalog != null && catalog.Count > 0)
            {
                foreach (var item in catalog)
                {
                    ClearChildData(item.Child_list);
                }
               
                NewListBox.Children.Clear();
            }
            else
            {
                CatalogInfoSelected = null;
                CatalogInfolist = null;
                NewListBox.Children.Clear();
            }
        }
        /// <summary>
        /// 清楚目录集合子集
        /// </summary>
        /// <param name="child"></param>
        void ClearChildData(ObservableCollection<CatalogInfoModel> child)
        {
            // Resets one level only: grandchildren keep their If_select and IsShowArrow values. A
            // null or empty list is skipped.
            if (child != null && child.Count > 0)
            {
                foreach (var item in child)
                {
                    item.If_select = 0;
                    item.IsShowArrow = false;
                }
            }
        }

        #endregion
    }
}
