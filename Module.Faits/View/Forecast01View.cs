/*
 * Shows a yes/no answer grid for three kinds of severe convective weather, with one row per time
 * label, and reads, writes and colours its cells. The constructor builds the columns once.
 * updateTableHeader then builds the rows and fills every cell with "X" through SetAnswer, so it
 * must run before answers are set or read. GetAnswer and SetAnswer exchange a rows-by-three string
 * array in grid order. SetGridCellBkColor marks each cell by score and shows the legend image,
 * which updateTableHeader hides again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Module.Faits.View
{
    public partial class Forecast01View : UserControl, ITestCard
    {
        /// <summary>
        /// Stored from the constructor. A tabType of 1 selects a read-only text grid; any other
        /// value selects an editable grid of drop-down cells.
        /// </summary>
        private int _tabType = 0;
        /// <summary>
        /// These are the only choices offered by each drop-down cell. label1 explains that O marks
        /// a station having that weather type and X marks one that does not.
        /// </summary>
        private string[] _selectItem = new[] { "X", "O" };
        public Forecast01View(int tabType)
        {
            InitializeComponent();
            _tabType = tabType;
            // Only columns are built here. Rows appear when updateTableHeader runs, so until then
            // the grid is empty and GetAnswer returns a 0-by-3 array.
            InitGridViewCtrl(tabType);
        }

        // 初始化界面表格
        private void InitGridViewCtrl(int tabType)
        {
            grdAnswer.Rows.Clear();
            grdAnswer.Columns.Clear();

            if (tabType == 1)
            {
                grdAnswer.Columns.Add("Col", "强冰雹");
                grdAnswer.Columns.Add("Col", "雷暴大风");
                grdAnswer.Columns.Add("Col", "短时强降水");
                grdAnswer.ReadOnly = true; // 只读属性
            }
            else
            {
                // Each column gets its own combo column object, but all three share the same
                // _selectItem array as their item list.
                DataGridViewComboBoxColumn col1 = new DataGridViewComboBoxColumn();
                col1.ValueType = typeof(string);
                col1.DataSource = _selectItem;
                col1.FlatStyle = FlatStyle.Flat;
                DataGridViewComboBoxColumn col2 = new DataGridViewComboBoxColumn();
                col2.ValueType = typeof(string);
                col2.DataSource = _selectItem;
                col2.FlatStyle = FlatStyle.Flat;
                DataGridViewComboBoxColumn col3 = new DataGridViewComboBoxColumn();
                col3.ValueType = typeof(string);
                col3.DataSource = _selectItem;
                col3.FlatStyle = FlatStyle.Flat;

                grdAnswer.Columns.Add(col1);
                grdAnswer.Columns.Add(col2);
                grdAnswer.Columns.Add(col3);

                // Names are set only after the combo columns are added. In the read-only branch,
                // all three columns carry the name Col instead.
                grdAnswer.Columns[0].Name = "强冰雹";
                grdAnswer.Columns[1].Name = "雷暴大风";
                grdAnswer.Columns[2].Name = "短时强降水";
            }

            // Width and sort mode are set per column. The alignment and auto-size settings inside
            // the loop apply to the whole grid and are repeated on each pass.
            for (int i = 0; i < grdAnswer.ColumnCount; i++)
            {
                grdAnswer.Columns[i].Width = 90;
                grdAnswer.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                grdAnswer.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.grdAnswer.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.None;
                grdAnswer.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            grdAnswer.AllowUserToResizeRows = false; // 不允许单元表宽度、高度修改
            grdAnswer.RowHeadersWidth = 140;
        }

        public void setBeginTime(string stime)
        {
            labBeginTime.Text = stime;
        }

        public void setSeason(string season)
        {
            labSeason.Text = season;
        }

        // 将时次列表显示到界面表格的左侧作为客户端的表头信息
        public void updateTableHeader(List<string> list)
        {
            int n = list.Count;
            int m = grdAnswer.ColumnCount;

            grdAnswer.Rows.Clear(); // 注意顺序，要先清空rows再添加times
            // Example: a list of 4 time labels gives 4 rows, each header set to its label, and all
            // 12 cells set to "X" on a light grey background.
            grdAnswer.Rows.Add(n);
            string[,] gridAnswer = new string[n, m];
            for (int row = 0; row < n; row++)
            {
                grdAnswer.Rows[row].HeaderCell.Value = list[row];

                for (int col = 0; col < m; col++)
                {
                    grdAnswer.Rows[row].Cells[col].Style.BackColor = Color.FromArgb(240, 240, 240);
                    gridAnswer[row, col] = "X";
                }
            }
            // The array built above always matches the grid's shape, so SetAnswer's size check
            // passes. The legend is hidden because the new rows carry no score colours.
            SetAnswer(gridAnswer);
            labLegend.Visible = false;
        }

        public void SetGridReadOnly(bool Readonly)
        {
            grdAnswer.ReadOnly = Readonly;
        }

        public void ClearGridRows()
        {
            grdAnswer.Rows.Clear();
        }

        /// <summary>
        /// Reads every cell in grid order into a rows-by-columns array. A cell with no value comes
        /// back as an empty string rather than null.
        /// </summary>
        public string[,] GetAnswer()
        {
            int rowNum = grdAnswer.RowCount;
            int colNum = grdAnswer.ColumnCount;
            string[,] answer = new string[rowNum, colNum];
            for (int row = 0; row < rowNum; row++)
            {
                for (int col = 0; col < colNum; col++)
                {
                    if (grdAnswer.Rows[row].Cells[col].Value == null)
                        answer[row, col] = "";
                    else
                        answer[row, col] = grdAnswer.Rows[row].Cells[col].Value.ToString();
                }
            }
            return answer;
        }

        public void SetAnswer(string[,] answer)
        {
            int rowNum = grdAnswer.RowCount;
            int colNum = grdAnswer.ColumnCount;
            // An array of any other shape is ignored without a message, and the grid stays
            // unchanged.
            if (rowNum != answer.GetLength(0) || colNum != answer.GetLength(1))
            {
                return;
            }
            for (int row = 0; row < rowNum; row++)
            {
                for (int col = 0; col < colNum; col++)
                {
                    try
                    {
                        // An empty string leaves the cell's current value in place, so writing
                        // back a GetAnswer result never clears a cell. An exception while setting
                        // one cell is swallowed, and the loop moves on.
                        if (answer[row, col] != "")
                        {
                            // 从表格中获取对应的ComboBox控件
                            grdAnswer.Rows[row].Cells[col].Value = answer[row, col];
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// These are ITestCard members: the control itself is the content, and the title is always
        /// empty.
        /// </summary>
        public object Content
        {
            get { return this; }
        }

        public string Title
        {
            get { return ""; }
        }


        public void SetLegendVisible(bool visible)
        {
            labLegend.Visible = visible;
        }

        public void SetGridCellBkColor(int[,] scores)
        {
            int rowNum = grdAnswer.Rows.Count;
            int colNum = grdAnswer.Columns.Count;
            for (int row = 0; row < rowNum; row++)
            {
                for (int col = 0; col < colNum; col++)
                {
                    // Only a score of exactly 10 is drawn green; every other score, partial ones
                    // included, is drawn red. scores must cover at least the grid's rows and columns.
                    if (scores[row, col] == 10)
                        grdAnswer.Rows[row].Cells[col].Style.BackColor = Color.FromArgb(0,180,0);
                    else
                        grdAnswer.Rows[row].Cells[col].Style.BackColor = Color.FromArgb(253, 133, 133);
                }
            }
            // The legend image is shown only once colours are applied. SetLegendVisible or a later
            // updateTableHeader call hides it.
            labLegend.Visible = true;
        }
    }
}
