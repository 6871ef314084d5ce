/*
 * Shows a grid of rainfall and temperature entries for eight three-hour periods, with two rows per
 * time label, and reads, writes and colours its cells. The constructor builds the eight columns.
 * updateTableHeader adds a rainfall row and a temperature row for every label, and the other
 * methods rely on that even row count. GetAnswer and SetAnswer flatten each pair of rows into one
 * array row of sixteen entries, rainfall first. SetGridCellBkColor reads scores in the same layout
 * and maps them to colours through the parallel values, rs, gs and bs tables before showing the
 * legend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Module.Faits.View
{
    public partial class Forecast03View : UserControl, ITestCard
    {
        /// <summary>
        /// Each score listed here has its own rainfall colour. The entry at the same index in rs,
        /// gs and bs gives that colour's red, green and blue parts, so all four arrays must keep 13
        /// entries in the same order.
        /// </summary>
        private int[] values = new[] { 15, 13, 12, 11, 10, 9, 8, 7, 6, 5, 3, 2, 0 };
        private int[] rs = new[] { 0, 0, 80, 134, 187, 48, 40, 32, 24, 16, 8, 0, 253 };
        private int[] gs = new[] { 180, 240, 255, 255, 255, 60, 93, 125, 157, 189, 222, 253, 133 };
        private int[] bs = new[] { 0, 0, 80, 134, 187, 253, 253, 253, 253, 253, 253, 253, 133 };
        public Forecast03View(int tabType)
        {
            InitializeComponent();
            // tabType is used only inside InitGridViewCtrl and is not kept in a field.
            InitGridViewCtrl(tabType);
        }

        // 初始化界面表格
        private void InitGridViewCtrl(int tabType)
        {
            grdAnswer.Rows.Clear();
            grdAnswer.Columns.Clear();

            // 8个时次从左到右依次为：08~11，11~14，14~17，17~20，20~23，23~02，02~05，05~08
                grdAnswer.Columns.Add("Col", "08-11时");
                grdAnswer.Columns.Add("Col", "11-14时");
                grdAnswer.Columns.Add("Col", "14-17时");
                grdAnswer.Columns.Add("Col", "17-20时");
                grdAnswer.Columns.Add("Col", "20-23时");
                grdAnswer.Columns.Add("Col", "23-02时");
                grdAnswer.Columns.Add("Col", "02-05时");
                grdAnswer.Columns.Add("Col", "05-08时");

            // Width and sort mode are set per column. The alignment lines set grid-wide styles and
            // are repeated on each pass.
            for (int i = 0; i < grdAnswer.ColumnCount; i++)
            {
                grdAnswer.Columns[i].Width = 70;
                grdAnswer.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                grdAnswer.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                grdAnswer.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                grdAnswer.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            grdAnswer.AllowUserToResizeRows = false; // 不允许单元表宽度、高度修改
            grdAnswer.RowHeadersWidth = 150;
            // For any value other than 1, the cells stay editable text cells holding free values.
            // label2 gives the units as mm for rainfall and ℃ for temperature.
            if (tabType == 1)
                grdAnswer.ReadOnly = true; // 只读属性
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
            int rowCount = list.Count();
            // Example: three time labels give six rows. Rows 0, 2 and 4 carry the label plus 雨量,
            // and rows 1, 3 and 5 carry the label plus 气温. Cells are left empty, and the legend's
            // visibility is not changed here.
            int rows = rowCount * 2;
            grdAnswer.Rows.Clear(); // 注意顺序，要先清空rows再添加times
            grdAnswer.Rows.Add(rows);
            for (int i = 0; i < rowCount; i++)
            {
                int j = i + i;
                grdAnswer.Rows[j].HeaderCell.Value = list[i]+" 雨量";
                grdAnswer.Rows[j + 1].HeaderCell.Value = list[i] + " 气温";
            }
        }

        public void SetGridReadOnly(bool Readonly)
        {
            grdAnswer.ReadOnly = Readonly;
        }

        public void ClearGridRows()
        {
            grdAnswer.Rows.Clear();
        }

        public string[,] GetAnswer()
        {
            int rowNum = grdAnswer.RowCount;
            int colNum = grdAnswer.ColumnCount;
            // Row 2i goes to answer[i, 0..7] and row 2i+1 goes to answer[i, 8..15], so six rows
            // give a 3-by-16 result. Null cells become empty strings.
            int newRowNun = rowNum / 2;
            string[,] answer = new string[newRowNun, colNum+colNum];
            for (int i = 0; i < newRowNun; i++)
            {
                int j = i + i;
                for (int col = 0; col < colNum; col++)
                {
                    if (grdAnswer.Rows[j].Cells[col].Value == null)
                        answer[i, col] = "";
                    else
                        answer[i, col] = grdAnswer.Rows[j].Cells[col].Value.ToString();
                    if (grdAnswer.Rows[j+1].Cells[col].Value == null)
                        answer[i, col+colNum] = "";
                    else
                        answer[i, col+ colNum] = grdAnswer.Rows[j + 1].Cells[col].Value.ToString();
                }
            }
            return answer;
        }

        public void SetAnswer(string[,] answer)
        {
            int rowNum = grdAnswer.RowCount;
            int colNum = grdAnswer.ColumnCount;
            // Only the element count is compared. A 3-by-16 array has 48 entries, which matches 6
            // rows times 8 columns; any other count leaves the grid unchanged.
            if (answer.Length != rowNum * colNum)
            {
                return;
            }
            int newRowNum = rowNum / 2;
            for (int row = 0; row < newRowNum; row++)
            {
                for (int col = 0; col < colNum; col++)
                {
                    try
                    {
                        // An empty string keeps the cell's existing value. A failure on one cell
                        // is swallowed, so the remaining cells are still written.
                        if (answer[row, col] != "")
                        {
                            grdAnswer.Rows[row + row].Cells[col].Value = answer[row, col];
                        }
                        if (answer[row, col+colNum] != "")
                        {
                            grdAnswer.Rows[row + row + 1].Cells[col].Value = answer[row, col + colNum];
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public void SetGridCellBkColor(int[,] scores)
        {
            // Only rowNum/2 row pairs are coloured, so scores needs at least that many rows and
            // twice colNum columns.
            int rowNum = grdAnswer.Rows.Count;
            int n= rowNum / 2;
            int colNum = grdAnswer.Columns.Count;
            for (int row = 0; row < n; row++)
            {
                for (int col = 0; col < colNum; col++)
                {
                    int i = 0;
                    // A linear search of values; a score found at index i uses colour i. For
                    // example, 12 sits at index 2 and gives (80, 255, 80). A score absent from the
                    // table leaves i at 13, which is stepped back to 12, the last colour.
                    for (i = 0; i < 13; i++)
                    {
                        if (scores[row,col] == values[i])
                        {
                            break;
                        }
                    }
                    if (i == 13)
                    { --i; }
                    // Rainfall rows are the even rows (row*2). Their temperature rows below reuse
                    // the table: a score of 10 takes index 0, the colour rainfall uses for 15.
                    grdAnswer.Rows[row*2].Cells[col].Style.BackColor = Color.FromArgb(rs[i],gs[i],bs[i]);
                    // Temperature has four outcomes: 10 green, 6 and 3 in their table colours,
                    // anything else red. scores uses the layout GetAnswer returns.
                    if (scores[row, col+ colNum] == 10)
                        grdAnswer.Rows[row * 2+1].Cells[col].Style.BackColor = Color.FromArgb(rs[0], gs[0], bs[0]);
                    else if (scores[row, col + colNum] == 6)
                        grdAnswer.Rows[row * 2 + 1].Cells[col].Style.BackColor = Color.FromArgb(rs[8], gs[8], bs[8]);
                    else if (scores[row, col + colNum] == 3)
                        grdAnswer.Rows[row * 2 + 1].Cells[col].Style.BackColor = Color.FromArgb(rs[10], gs[10], bs[10]);
                    else
                        grdAnswer.Rows[row * 2 + 1].Cells[col].Style.BackColor = Color.FromArgb(rs[12], gs[12], bs[12]);
                }
            }
            // The legend is shown after colouring. updateTableHeader does not hide it; only
            // SetLegendVisible does.
            labLegend.Visible = true;
        }

        public void SetLegendVisible(bool visible)
        {
            labLegend.Visible = visible;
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
    }
}
