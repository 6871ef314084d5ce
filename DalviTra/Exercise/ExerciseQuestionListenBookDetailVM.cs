/*
 * Loads the catalog and questions of one exercise book and lets the user put a chosen question
 * into the editor as a shape. Show sets the book, and the SelectedBook setter asks the server for
 * that book's catalog. The first catalog entry is then selected, and the SelectedCataLogs setter
 * asks for that entry's questions. Each returned question passes through DealQuestion, which
 * derives its size, converts its hot-area locations, removes AI-flagged areas and numbers it from
 * 1. The command gives a question to ExerciseQShapeManager and adds the resulting shape to the
 * editor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight.Command;

namespace DalviTra
{
    public class ExerciseQuestionListenBookDetailVM : BaseVM
    {
        private static ExerciseQuestionListenBookDetailVM instance;
        /// <summary>
        /// Returns the last instance built, or builds one; the constructor also stores itself, so
        /// an instance created elsewhere, for example by a view, replaces a lazily created one.
        /// </summary>
        public static ExerciseQuestionListenBookDetailVM Instance => instance = instance ?? new ExerciseQuestionListenBookDetailVM();
        /// <summary>
        /// Read again on every request, so each request carries the subject currently selected in
        /// the editor rather than the one selected when the book was opened.
        /// </summary>
        private int _subjectId => ShapesEditParams.PrepareEditorVM.SelectShapeSubjectTypeId;

        private string _statusText;
        private ExerciseBookModel _selectedBook;
        private bool isShowLodingPic;
        private bool _isShowEmpty;
        private ObservableCollection<BookCatalogModel> _catalogsDataItem;
        private BookCatalogModel _selectedCataLogs;
        private ObservableCollection<ExerciseQModel> _questionDataItem;
        private RelayCommand<ExerciseQModel> _selectExerciseQuestionCommand;

        private ObservableCollection<ExerciseBookPageModel> pageList = new ObservableCollection<ExerciseBookPageModel>();
        private ObservableCollection<ExerciseQModel> questionList = new ObservableCollection<ExerciseQModel>();

        public ExerciseQuestionListenBookDetailVM()
        {
            instance = this;
        }


        #region 属性
        public string StatusText
        {
            get => _statusText;
            set
            {
                _statusText = value;
                RaisePropertyChanged(nameof(StatusText));
            }
        }
        /// <summary>
        /// A non-null book starts the catalog request before the change notification is raised;
        /// assigning null only clears the reference and leaves catalogs and questions as they are.
        /// </summary>
        public ExerciseBookModel SelectedBook
        {
            get => _selectedBook;
            set
            {
                _selectedBook = value;
                if (value != null)
                {
                    RequirePageList(value);
                }
                RaisePropertyChanged(nameof(SelectedBook));
            }
        }
        public bool IsShowLodingPic
        {
            get => isShowLodingPic;
            set { Set(ref isShowLodingPic, value); }
        }
        public bool IsShowEmpty
        {
            get => _isShowEmpty;
            set
            {
                _isShowEmpty = value;
                RaisePropertyChanged(nameof(IsShowEmpty));
            }
        }
        public ObservableCollection<ExerciseBookPageModel> PageList
        {
            get => pageList;
            set { Set(ref pageList, value); }
        }
        public ObservableCollection<ExerciseQModel> QuestionList
        {
            get => questionList;
            set { Set(ref questionList, value); }
        }
        public ObservableCollection<BookCatalogModel> CataLogsDataItem
        {
            get => _catalogsDataItem;
            set
            {
                _catalogsDataItem = value;
                RaisePropertyChanged(nameof(CataLogsDataItem));
            }
        }
        /// <summary>
        /// Every assignment requests questions, even when the same entry is assigned again; a null
        /// entry is ignored by RequireQuestion but is still stored and announced.
        /// </summary>
        public BookCatalogModel SelectedCataLogs
        {
            get => _selectedCataLogs;
            set
            {
                _selectedCataLogs = value;
                RequireQuestion(value);
                RaisePropertyChanged(nameof(SelectedCataLogs));
            }
        }
        public ObservableCollection<ExerciseQModel> QuestionDataItem
        {
            get => _questionDataItem;
            set
            {
                _questionDataItem = value;
                RaisePropertyChanged(nameof(QuestionDataItem));
            }
        }
        #endregion

        #region relayCommand命令
        /// <summary>
        /// Created on first read and cached. The progress callback marks the question as
        /// downloading and copies current and total. The completion callback clears that flag even
        /// when no shape arrives, and only a non-null shape, whose extension style is used as
        /// ExerciseQExtStyle with its pen option turned off, is added to the editor.
        /// </summary>
        public RelayCommand<ExerciseQModel> SelectExerciseQuestionCommand => _selectExerciseQuestionCommand ?? (_selectExerciseQuestionCommand = new RelayCommand<ExerciseQModel>(data =>
        {
             ExerciseQShapeManager.ExerciseQShape(data, (shape) =>
            {
                data.IsDownloading = false;
                if (shape != null)
                {
                    (shape.extensionStyle as ExerciseQExtStyle).IfUsePen = false;
                    ShapesEditParams.PrepareEditorVM.AddNewShape(shape);
                }
            }, (current, total) =>
            {
                data.IsDownloading = true;
                data.DownloadTotal = total;
                data.DownloadCurrent = current;
            });
        }));
        #endregion
        #region 获取分类
        /// <summary>
        /// Shows the loading indicator and posts the book id with the subject id. A missing list in
        /// the reply is treated as empty, and the list is reordered by
        /// DataSortHelper.ReSetCatalogSequence before display. On error only the indicator is
        /// hidden, so the catalog stays null when it was cleared by Show.
        /// </summary>
        private void RequirePageList(ExerciseBookModel book)
        {
            IsShowLodingPic = true;
            HttpHelper.Post(HttpParam.GetBookCatalogByBookId(book.id, _subjectId), (result, response) =>
            {
                var lists = response.GetListData<BookCatalogModel>() ?? new List<BookCatalogModel>();
                CataLogsDataItem = new ObservableCollection<BookCatalogModel>(DataSortHelper.ReSetCatalogSequence(lists));
                if (CataLogsDataItem.Count != 0)
                {
                    // Goes through the SelectedCataLogs setter, so the question request for the
                    // first entry is started from here.
                    SelectedCataLogs = CataLogsDataItem[0];
                }
                else
                {
                    // With no catalog entries, the previous book's questions and status text are
                    // cleared so that they do not remain on screen under the new book.
                    QuestionDataItem?.Clear();
                    StatusText = string.Empty;
                    IsShowEmpty = true;
                }

                IsShowLodingPic = false;
            }, err =>
            {
                IsShowLodingPic = false;
            }, false, true);
        }
        #endregion

        #region 获取资料
        /// <summary>
        /// Hides the empty state before posting the catalog id, a fixed 1 and the subject id; the
        /// loading indicator is not changed by this request.
        /// </summary>
        private void RequireQuestion(BookCatalogModel catalog)
        {
            if (catalog == null)
            {
                return;
            }
            IsShowEmpty = false;
            HttpHelper.Post(HttpParam.GetBookPageImgQuestionsByCatalog(catalog.id,1, _subjectId), (result, response) =>
            {
                var quesList = response.GetListData<ExerciseQModel>() ?? new List<ExerciseQModel>();
                // Every model is processed before the collection is built, so bound views only see
                // the derived sizes, areas and names. The index passed is the model's position
                // found by IndexOf.
                foreach (var model in quesList)
                {
                    DealQuestion(model, quesList.IndexOf(model));
                }
                QuestionDataItem = new ObservableCollection<ExerciseQModel>(quesList);
                if (QuestionDataItem.Count == 0)
                {
                    StatusText = string.Empty;
                    IsShowEmpty = true;
                    return;
                }
                StatusText = $"当前为您搜到相关结果{QuestionDataItem.Count}个";

            }, err =>
            {
                // On error the previous question list and status text are left unchanged; only the
                // empty state is shown.
                IsShowEmpty = true;
            }, false, true);
        }
        #endregion
        /// <summary>
        /// Marks the picker's selected shape button to move on to the next view. The catalog is
        /// reloaded only when the book differs by id from the current one, so reopening the same
        /// book keeps its catalog and questions. Clearing the catalog first keeps the old one from
        /// showing while the new request runs.
        /// </summary>
        public void Show(ExerciseBookModel book)
        {
            ShapesEditParams.SolutionShapePickDialogVM.SelectedShapeButton.IsNextView = true;
            if (SelectedBook == null || SelectedBook.id != book.id)
            {
                CataLogsDataItem = null;
                SelectedBook = book;
            }
        }
        /// <summary>
        /// 获取的题目数据处理
        /// </summary>
        /// <param name="questionModel"></param>
        /// <param name="index"></param>
        private void DealQuestion(ExerciseQModel questionModel, int index)
        {
            // The remote image URL is used directly as the local image path.
            questionModel.image_local_path = questionModel.image_url;
            List<QLocationModel> allPages;
            // absolute_location holds the list of page rectangles the question covers. A parse
            // failure is written to the console and thrown again, so it leaves the reply callback
            // before QuestionDataItem is replaced.
            try
            {
                allPages = fastJSON.JSON.ToObject<List<QLocationModel>>(questionModel.absolute_location);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
            // Width comes from the first page only, while height adds up every page. Example:
            // pages with y from 100 to 300 and from 50 to 150 give a height of 200 + 100 = 300,
            // and a first page with x1 = 20, x2 = 520 gives a width of 500.
            if (allPages.Count > 0)
            {
                questionModel.width = Math.Abs(allPages[0].x2 - allPages[0].x1);
                questionModel.height = 0;
                foreach (var page in allPages)
                {
                    questionModel.height += Math.Abs(page.y2 - page.y1);
                }
            }

            if (questionModel.sub_questions == null)
            {
                questionModel.sub_questions = new List<ExerciseSubQModel>();
            }
            foreach (var subQuestion in questionModel.sub_questions)
            {
                if (subQuestion.question_areas != null)
                {
                    var removeClick = new List<ExerciseQClickModel>();
                    foreach (var area in subQuestion.question_areas)
                    {
                        // Areas flagged with if_ai 1 are collected and removed after the loop,
                        // because removing from question_areas inside the foreach would throw
                        // InvalidOperationException.
                        if (area.if_ai == 1)
                        {
                            //AI作图记录
                            removeClick.Add(area);

                        }
                        else
                        {
                            //热区转换
                            var absLoc = fastJSON.JSON.ToObject<QLocationModel>(area.absolute_location);
                            // The relative location is parsed as doubles and turned into a
                            // QLocationModel by GetQLocationModel.
                            var relLoc = fastJSON.JSON.ToObject<QlocationModelDouble>(area.relative_location).GetQLocationModel();
                            foreach (var page in allPages)
                            {
                                // Only the first page whose page_id matches the area's page is
                                // used; when none matches, the area's left, right, top and bottom
                                // keep their previous values.
                                if (page.page_id == absLoc.page_id)
                                {
                                    // The order of the absolute coordinates decides which relative
                                    // value becomes left and which becomes right. Example:
                                    // absolute x1 = 400, x2 = 100 makes left the relative x2 and
                                    // right the relative x1.
                                    if (absLoc.x1 < absLoc.x2)
                                    {
                                        area.left = relLoc.x1;
                                        area.right = relLoc.x2;
                                    }
                                    else
                                    {
                                        area.left = relLoc.x2;
                                        area.right = relLoc.x1;
                                    }

                                    if (absLoc.y1 < absLoc.y2)
                                    {
                                        area.top = relLoc.y1;
                                        area.bottom = relLoc.y2;
                                    }
                                    else
                                    {
                                        area.top = relLoc.y2;
                                        area.bottom = relLoc.y1;
                                    }
                                    break;
                                }
                            }

                            // Only the x1 and y1 of the connection point location are used, as the
                            // area's point.
                            if (!string.IsNullOrEmpty(area.connection_point_location))
                            {
                                var conLoc = fastJSON.JSON.ToObject<QLocationModel>(area.connection_point_location);
                                area.point_x = conLoc.x1;
                                area.point_y = conLoc.y1;
                            }
                        }
                    }
                    //去除AI作图点击
                    foreach (var click in removeClick)
                    {
                        subQuestion.question_areas.Remove(click);
                    }
                }
            }
            // Gives a 1-based display number, so the model at index 0 is named "1".
            questionModel.name = (index + 1).ToString();
        }
    }
}
