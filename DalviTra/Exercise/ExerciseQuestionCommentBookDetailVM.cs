/*
 * Lists the catalog and questions of one exercise book and lets the user drop a chosen question
 * into the editor. Show(book) sets SelectedBook, whose setter requests the book's catalog. The
 * sorted catalog is stored and its first entry is selected, which starts the question request for
 * that catalog. DealQuestion prepares each returned question's size, click areas and name before
 * QuestionDataItem is replaced. SelectExerciseQuestionCommand downloads a question's shape,
 * reporting progress on the item, and hands the shape to the editor. The single object returned by
 * Instance is where the dialog sends the chosen book.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using fastJSON;
using GalaSoft.MvvmLight.Command;

namespace DalviTra
{
    /// <summary>
    /// 习题评论书籍编辑详情显示
    /// 习题评论书籍编辑详情显示  界面和全功能编辑界面右侧一样
    /// </summary>
    public class ExerciseQuestionCommentBookDetailVM : BaseVM
    {
        /// <summary>
        /// Any object made with new also stores itself here, so Instance returns the most recently
        /// constructed object rather than only the lazily created one.
        /// </summary>
        private static ExerciseQuestionCommentBookDetailVM instance;
        public static ExerciseQuestionCommentBookDetailVM Instance
        {
            get { return instance ?? (instance = new ExerciseQuestionCommentBookDetailVM()); }
        }

        /// <summary>
        /// 当前编辑图形的科目ID
        /// </summary>
        private int _subjectId
        {
            // Read on every access from the editor's selected shape, so each catalog request uses
            // the subject that is current when it is sent.
            get => ShapesEditParams.PrepareEditorVM.SelectShapeSubjectTypeId;
        }

        public ExerciseQuestionCommentBookDetailVM()
        {
            instance = this;
        }

        #region 属性
        private string _statusText;
        /// <summary>
        /// 状态
        /// </summary>
        public string StatusText
        {
            get => _statusText;
            set
            {
                _statusText = value;
                this.RaisePropertyChanged("StatusText");
            }
        }

        private ExerciseBookModel _selectedBook;
        public ExerciseBookModel SelectedBook
        {
            get => _selectedBook;
            set
            {
                _selectedBook = value;
                // A non-null book starts the catalog request before the change is raised.
                // Assigning null leaves the current catalog and questions in place.
                if (value != null) RequirePageList(value);
                this.RaisePropertyChanged("SelectedBook");
            }
        }

        private bool isShowLodingPic;
        /// <summary>
        /// 是否显示正在加载
        /// </summary>
        public bool IsShowLodingPic
        {
            get { return isShowLodingPic; }
            set { Set(ref isShowLodingPic, value); }
        }

        private bool _isShowEmpty;
        /// <summary>
        /// 搜索结果是否为空
        /// </summary>
        public bool IsShowEmpty
        {
            get => _isShowEmpty;
            set
            {
                _isShowEmpty = value;
                this.RaisePropertyChanged("IsShowEmpty");
            }
        }

        private ObservableCollection<ExerciseBookPageModel> pageList = new ObservableCollection<ExerciseBookPageModel>();
        /// <summary>
        /// 页面列表
        /// </summary>
        public ObservableCollection<ExerciseBookPageModel> PageList
        {
            get { return pageList; }
            set { Set(ref pageList, value); }
        }

        private ObservableCollection<ExerciseQModel> questionList = new ObservableCollection<ExerciseQModel>();
        /// <summary>
        /// 习题列表
        /// </summary>
        public ObservableCollection<ExerciseQModel> QuestionList
        {
            get { return questionList; }
            set { Set(ref questionList, value); }
        }

        private ObservableCollection<BookCatalogModel> _catalogsDataItem;
        /// <summary>
        /// 目录列表
        /// </summary>
        public ObservableCollection<BookCatalogModel> CataLogsDataItem
        {
            get => _catalogsDataItem;
            set
            {
                _catalogsDataItem = value;
                this.RaisePropertyChanged("CataLogsDataItem");
            }
        }

        private BookCatalogModel _selectedCataLogs;
        public BookCatalogModel SelectedCataLogs
        {
            get => _selectedCataLogs;
            set
            {
                _selectedCataLogs = value;
                // Runs on every assignment, even of the same catalog, so reselecting a catalog
                // fetches its questions again. A null catalog is ignored inside RequireQuestion.
                RequireQuestion(value);
                this.RaisePropertyChanged("SelectedCataLogs");
            }
        }

        private ObservableCollection<ExerciseQModel> _questionDataItem;
        /// <summary>
        /// 习题
        /// </summary>
        public ObservableCollection<ExerciseQModel> QuestionDataItem
        {
            get => _questionDataItem;
            set
            {
                _questionDataItem = value;
                this.RaisePropertyChanged("QuestionDataItem");
            }
        }

        private RelayCommand<ExerciseQModel> _selectExerciseQuestionCommand;
        /// <summary>
        /// 选中试题
        /// </summary>
        public RelayCommand<ExerciseQModel> SelectExerciseQuestionCommand
        {
            get
            {
                // The progress callback marks the item as downloading and stores current and total
                // counts. The completion callback clears that flag whether or not a shape arrived.
                // A null shape adds nothing to the page.
                return _selectExerciseQuestionCommand ?? (_selectExerciseQuestionCommand = new RelayCommand<ExerciseQModel>(data =>
                {
                    ExerciseQShapeManager.ExerciseQShape(data, shape =>
                    {
                        data.IsDownloading = false;
                        if (shape != null)
                        {
                            //在当前页面中添加一个新的习题
                            ShapesEditParams.PrepareEditorVM.AddNewShape(shape, -1, true, false, false);
                        }

                    }, (current, total) =>
                    {
                        data.IsDownloading = true;
                        data.DownloadTotal = total;
                        data.DownloadCurrent = current;
                    });
                }, false));
            }
        }
        #endregion


        #region  重要方法

        /// <summary>
        /// 获取页面列表
        /// </summary>
        /// <param name="book"></param>
        private void RequirePageList(ExerciseBookModel book)
        {
            IsShowLodingPic = true;
            // The loading indicator covers only the catalog request. The question request started
            // by selecting the first catalog does not touch it, and it is cleared on both success
            // and error.
            HttpHelper.Post(HttpParam.GetBookCatalogByBookId(book.id, subject_id: _subjectId), (result, response) =>
             {
                 // A null list from the response becomes an empty list, so the empty-catalog
                 // branch below handles it.
                 List<BookCatalogModel> list = new List<BookCatalogModel>(response.GetListData<BookCatalogModel>() ?? new List<BookCatalogModel>());
                 CataLogsDataItem = new ObservableCollection<BookCatalogModel>(DataSortHelper.ReSetCatalogSequence(list));
                 //由于需求，自动跳到第一个目录，自动加载第一个目录的习题
                 if (CataLogsDataItem.Count != 0)
                 {
                     // Assigning through the property starts RequireQuestion for this catalog.
                     SelectedCataLogs = CataLogsDataItem[0];
                 }
                 else
                 {
                     // QuestionDataItem is null until a question list has loaded once, so the
                     // clear is null-conditional.
                     QuestionDataItem?.Clear();
                     StatusText = string.Empty;
                     IsShowEmpty = true;
                 }
                 IsShowLodingPic = false;
             },
                err =>
                {
                    IsShowLodingPic = false;
                }, checkGroupCode: false);
        }

        /// <summary>
        /// 获取习题
        /// </summary>
        /// <param name="catalog"></param>
        private void RequireQuestion(BookCatalogModel catalog)
        {
            // Returns before touching IsShowEmpty or sending a request.
            if (catalog == null)
            {
                return;
            }
            // The empty flag is cleared before sending, so a previous empty result does not stay
            // on screen while the new list loads.
            IsShowEmpty = false;
            HttpHelper.Post(HttpParam.GetBookPageImgQuestionsByCatalog(catalog.id, 0, catalog_id: -1), (result, response) =>
            {
                List<ExerciseQModel> list = response.GetListData<ExerciseQModel>() ?? new List<ExerciseQModel>();
                // The index is found with IndexOf, so each question gets its place in the returned
                // order. For example, the third question is named "3" by DealQuestion.
                foreach (var data in list)
                {
                    DealQuestion(data, list.IndexOf(data));
                }

                // A new collection replaces the old one instead of refilling it, and the setter
                // raises the change.
                QuestionDataItem = new ObservableCollection<ExerciseQModel>(list);
                if (QuestionDataItem.Count == 0)
                {
                    StatusText = string.Empty;
                    IsShowEmpty = true;
                }
                else
                {
                    // Only the count is shown. For example, 5 questions produce the text with 5 in
                    // it.
                    StatusText = "当前为您搜到相关结果" + QuestionDataItem.Count + "个";
                }
            },
            err =>
            {
                // On error the empty state is shown, but the previous questions and status text
                // are left as they were.
                IsShowEmpty = true;
            }, checkGroupCode: false);
        }

        /// <summary>
        /// 更改书籍
        /// </summary>
        /// <param name="book"></param>
        public void Show(ExerciseBookModel book)
        {
            //按钮选择到下一步
            ShapesEditParams.SolutionShapePickDialogVM.SelectedShapeButton.IsNextView = true;

            // The book must be non-null because its id is read here. A book with the same id as
            // the current one keeps the loaded catalog and questions without a new request.
            if (SelectedBook == null || SelectedBook.id != book.id)
            {
                // The old catalog list is dropped first, so it is not shown while the new book's
                // catalog loads.
                CataLogsDataItem = null;
                SelectedBook = book;
            }
        }

        //处理item
        private void DealQuestion(ExerciseQModel questionModel, int index)
        {
            // The remote image URL is used directly as the local image path.
            questionModel.image_local_path = questionModel.image_url;
            // Width comes from the first region's horizontal extent. Height is the sum of every
            // region's vertical extent, so a question spread over several regions gets their
            // combined height. For example, regions with x 10–110, y 0–50 and y 20–80 give width
            // 100 and height 50 + 60 = 110.
            List<QLocationModel> pageLocationList = JSON.ToObject<List<QLocationModel>>(questionModel.absolute_location);
            if (pageLocationList.Count > 0)
            {
                questionModel.width = Math.Abs(pageLocationList[0].x2 - pageLocationList[0].x1);
                questionModel.height = 0;
                foreach (var loction in pageLocationList)
                {
                    questionModel.height += Math.Abs(loction.y2 - loction.y1);
                }
            }
            //处理子母题
            if (questionModel.sub_questions == null)
            {
                // An empty list replaces null so the loop below can always run.
                questionModel.sub_questions = new List<ExerciseSubQModel>();
            }
            foreach (var subQModel in questionModel.sub_questions)
            {
                if (subQModel.question_areas != null)
                {
                    // Areas to drop are collected first and removed after the walk, since the
                    // collection cannot be changed while the foreach is enumerating it.
                    List<ExerciseQClickModel> deleteList = new List<ExerciseQClickModel>();
                    foreach (var clickModel in subQModel.question_areas)
                    {
                        // Areas flagged with if_ai equal to 1 are removed and get no coordinates.
                        if (clickModel.if_ai == 1)//智能框//需求修改
                        {
                            deleteList.Add(clickModel);
                            continue;
                        }
                        QLocationModel absolutionLocationModel = JSON.ToObject<QLocationModel>(clickModel.absolute_location);
                        // The relative location is parsed as a double-valued model and converted,
                        // and it supplies the edge values set below.
                        QLocationModel relationLocationModel = JSON.ToObject<QlocationModelDouble>(clickModel.relative_location).GetQLocationModel();
                        foreach (var loction in pageLocationList)
                        {
                            // Edges are set only when the area's page matches a page in the
                            // question's region list. The first match ends the search, and with no
                            // match the edges keep whatever values they already had.
                            if (loction.page_id == absolutionLocationModel.page_id)//这是当前页
                            {
                                // The order of the absolute coordinates decides which relative
                                // value becomes which edge. For example, absolute x1 = 300 and x2
                                // = 100 give left = relative x2 and right = relative x1.
                                if (absolutionLocationModel.x1 < absolutionLocationModel.x2)
                                {
                                    clickModel.left = relationLocationModel.x1;
                                    clickModel.right = relationLocationModel.x2;
                                }
                                else //准备互换
                                {
                                    clickModel.left = relationLocationModel.x2;
                                    clickModel.right = relationLocationModel.x1;
                                }
                                if (absolutionLocationModel.y1 < absolutionLocationModel.y2)
                                {
                                    clickModel.top = relationLocationModel.y1;
                                    clickModel.bottom = relationLocationModel.y2;
                                }
                                else
                                {
                                    clickModel.top = relationLocationModel.y2;
                                    clickModel.bottom = relationLocationModel.y1;
                                }
                                break;
                            }
                        }

                        //分页题，连接点逻辑处理
                        if (!string.IsNullOrEmpty(clickModel.connection_point_location))
                        {
                            // Only the first point of the connection location is used, as the
                            // area's point.
                            QLocationModel absolutionPointModel = JSON.ToObject<QLocationModel>(clickModel.connection_point_location);
                            clickModel.point_x = absolutionPointModel.x1;
                            clickModel.point_y = absolutionPointModel.y1;
                        }
                    }
                    foreach (var delete in deleteList)
                    {
                        subQModel.question_areas.Remove(delete);
                    }
                }
            }

            // Names are 1-based positions, so index 0 becomes "1".
            questionModel.name = (index + 1).ToString();
        }

        #endregion


    }
}  
