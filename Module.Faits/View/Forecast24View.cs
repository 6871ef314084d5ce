/*
 * Shows a forecast answer grid in one of two layouts fixed by the constructor's tab type. Type 0
 * builds drop-down columns for wind force, wind direction and precipitation grade, plus a button
 * column that opens a disaster-type picker. Type 1 builds six plain text columns and makes the
 * grid read-only. Callers first create rows through updateTableHeader; GetAnswer and SetAnswer
 * then copy cell values to and from a rows-by-columns string array that leaves out the button
 * column. SetGridCellBkColor paints cells by score and reveals the legend.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Module.Faits.View
{
    public class Forecast24View : UserControl, ITestCard
    {
        //0:24时效预报
        //1:08时指导产品
        private int _tabType;

        private IContainer components;
        private DataGridView grdAnswer;
        private Label labBeginTime;
        /// <summary>
        /// Added by InitializeComponent as a placeholder; InitGridViewCtrl clears all columns, so
        /// it never appears in the built grid.
        /// </summary>
        private DataGridViewComboBoxColumn Column1;
        private Label labSeason;
        private Label labWarning;
        private Label labLegend;

        /// <summary>
        /// Item list for the wind-direction drop-down in tab type 0; values placed in that column
        /// should match one of these strings.
        /// </summary>
        private string[] _fx = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
        /// <summary>
        /// Wind-force choices offered by the first drop-down column, kept as strings because the
        /// column's ValueType is string.
        /// </summary>
        private string[] _fs = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" };
        /// <summary>
        /// Precipitation-grade choices bound to the grade drop-down at column index 4 in tab type
        /// 0.
        /// </summary>
        private string[] _grade = { "无雨雪", "雨夹雪", "小雨", "小雪", "中雨", "中雪", "大雨", "暴雨", "大雪", "大暴雨以上", "暴雪" };

        /// <summary>
        /// InitializeComponent must run before InitGridViewCtrl, which uses grdAnswer; in tab type
        /// 1 labWarning stays empty.
        /// </summary>
        public Forecast24View(int tabType)
        {
            InitializeComponent();
            _tabType = tabType;
            InitGridViewCtrl(tabType);

            if (tabType == 0)
            {
                labWarning.Text = @"灾害性天气类型包括：暴雨（24小时降雨量≥50mm）；大雪（24小时降水量≥5mm纯雪）；高温（≥37℃）；寒潮（24小时最低气温下降≥8℃，且最低气温≤4℃）；大风（平均风力≥6级或瞬时风力≥8级）；雾（能见度≤1000m）；沙尘暴（能见度≤1000m）";
            }
        }
        /// <summary>
        /// Rebuilds the columns from scratch. Later code relies on fixed positions: wind force 0,
        /// direction 1, tmin 2, tmax 3, grade 4, "type" 5, and in type 0 the button at 6.
        /// </summary>
        private void InitGridViewCtrl(int tabType)
        {
            //清除datagridview中之前的行和列
            grdAnswer.Rows.Clear();
            grdAnswer.Columns.Clear();


            if (tabType == 1)
            {
                grdAnswer.Columns.Add("fs", "08-08最大风力(级)");
                grdAnswer.Columns.Add("fx", "08-08最大风力时风向");
                grdAnswer.Columns.Add("tmin", "最低气温");
                grdAnswer.Columns.Add("tmax", "最高气温");
                grdAnswer.Columns.Add("grade", "降雨（雪）量级");
                // The name "type" is looked up by updateTableHeader to lock these cells.
                grdAnswer.Columns.Add("type", "灾害性天气类型");
                grdAnswer.ReadOnly = true;
            }
            else
            {
                DataGridViewComboBoxColumn fs = new DataGridViewComboBoxColumn();
                fs.ValueType = typeof(string);
                fs.DataSource = _fs;
                fs.FlatStyle = FlatStyle.Flat;
                DataGridViewComboBoxColumn fx = new DataGridViewComboBoxColumn();
                fx.ValueType = typeof(string);
                fx.DataSource = _fx;
                fx.FlatStyle = FlatStyle.Flat;
                DataGridViewComboBoxColumn grade = new DataGridViewComboBoxColumn();
                grade.ValueType = typeof(string);
                grade.DataSource = _grade;
                grade.FlatStyle = FlatStyle.Flat;

                grdAnswer.Columns.Add(fs);
                grdAnswer.Columns.Add(fx);
                grdAnswer.Columns.Add("tmin", "最低气温");
                grdAnswer.Columns.Add("tmax", "最高气温");
                grdAnswer.Columns.Add(grade);
                grdAnswer.Columns.Add("type", "灾害性天气类型");

                DataGridViewButtonColumn column = new DataGridViewButtonColumn();
                // With this false, each button shows its own cell Value, which updateTableHeader
                // sets per row.
                column.UseColumnTextForButtonValue = false;
                column.Name = "选择类型";
                grdAnswer.Columns.Add(column);

                // The drop-down columns were created without names, so they are named afterwards
                // by position.
                grdAnswer.Columns[0].Name = "08-08最大风力(级)";
                grdAnswer.Columns[1].Name = "08-08最大风力时风向";

                grdAnswer.Columns[4].Name = "降雨（雪）量级";
            }


            // Gives every column width 80 and turns off sorting, so rows keep the order of the
            // header list.
            for (int i = 0; i < grdAnswer.ColumnCount; i++)
            {

                grdAnswer.Columns[i].Width = 80;
                grdAnswer.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                grdAnswer.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                grdAnswer.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                grdAnswer.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            if (tabType == 0)
            {
                // In tab type 0, ColumnCount - 2 is index 5, the "type" column that receives the
                // dialog's text.
                grdAnswer.Columns[grdAnswer.ColumnCount - 2].Width = 90;
            }

            grdAnswer.Columns[1].Width = 90; //最大风力风向
            grdAnswer.AllowUserToResizeRows = false;
            grdAnswer.RowHeadersWidth = 110;
        }
        public void setBeginTime(string stime)
        {
            labBeginTime.Text = stime;
        }
        public void setSeason(string season)
        {
            labSeason.Text = season;
        }
        /// <summary>
        /// Replaces all rows with one per label, e.g. three labels give three rows headed by them.
        /// Each cell is painted grey. In type 0 each button gets its caption. "type" cells are
        /// locked, so in type 0 they are filled only through the picker dialog.
        /// </summary>
        public void updateTableHeader(List<string> list)
        {
            int nCount = list.Count;
            grdAnswer.Rows.Clear();

            grdAnswer.Rows.Add(nCount);

            for (int i = 0; i < nCount; i++)
            {
                grdAnswer.Rows[i].HeaderCell.Value = list[i];

                if (_tabType == 0)
                {
                    if (grdAnswer.Rows[i].Cells[6] is

                        DataGridViewButtonCell buttonCell)
                    {
                        buttonCell.Value = "选择类型";
                    }
                }
                for (int j = 0; j < grdAnswer.ColumnCount; j++)
                {
                    grdAnswer.Rows[i].Cells[j].Style.BackColor = Color.FromArgb(217, 217, 217);
                }
                grdAnswer.Rows[i].Cells["type"].ReadOnly = true;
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
        #region ITestCard成员

        /// <summary>
        /// Returns the control itself, so a host can add it straight into its layout.
        /// </summary>
        public object Content
        {
            get { return this; }
        }
        public string Title
        {
            get { return ""; }
        }
        /// <summary>
        /// Copies every cell to a string array, with null values becoming "". In type 0 the button
        /// column is dropped, so three rows give a 3-by-6 array in both modes.
        /// </summary>
        public string[,] GetAnswer()
        {
            int rowCount = grdAnswer.RowCount;
            int colCount = grdAnswer.ColumnCount;
            if (_tabType == 0) // "选择类型"按钮这列不算！
                colCount = colCount - 1;

            string[,] result = new string[rowCount, colCount];
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    if (grdAnswer.Rows[i].Cells[j].Value == null)
                        result[i, j] = "";
                    else
                        result[i, j] = grdAnswer.Rows[i].Cells[j].Value.ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns without changes unless the array shape equals the grid's counted shape, so rows
        /// must already exist from updateTableHeader.
        /// </summary>
        public void SetAnswer(string[,] answer)
        {
            int rowCount = grdAnswer.RowCount;
            int colCount = grdAnswer.ColumnCount;
            if (_tabType == 0) // "选择类型"按钮这列不算！
                colCount = colCount - 1;

            if (rowCount != answer.GetLength(0) || colCount != answer.GetLength(1))
                return;
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    try
                    {
                        // Empty strings are skipped, leaving the existing cell value in place.
                        if (answer[i, j] != "")
                        {
                            if (grdAnswer.Rows[i].Cells[j] is DataGridViewComboBoxCell)
                            {
                                (grdAnswer.Rows[i].Cells[j] as DataGridViewComboBoxCell).Value = answer[i, j];
                            }
                            else
                            {
                                grdAnswer.Rows[i].Cells[j].Value = answer[i, j];
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing cell is reported in a message box and the loop moves on to the
                        // next cell.
                        MessageBox.Show(e.Message);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Every part of the pattern is optional, so "-3.5" and "12" match, an empty string or "."
        /// also matches, and "1a" does not.
        /// </summary>
        private static bool IsNumeric(string value)
        {
            return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
        }

        /// <summary>
        /// Only active in tab type 0. RowIndex &gt; -1 ignores header clicks, and the dialog's
        /// result is written to the cell just left of the button, the "type" column.
        /// </summary>
        private void grdAnswer_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (_tabType == 1)
                return;

            if (grdAnswer.Columns[e.ColumnIndex] is DataGridViewButtonColumn)
            {
                if (e.RowIndex > -1
                    && grdAnswer.CurrentCell is DataGridViewButtonCell)
                {
                    DisasterTypeForm disasterTypeForm = new DisasterTypeForm();
                    if (disasterTypeForm.ShowDialog() == DialogResult.OK)
                    {
                        grdAnswer.Rows[e.RowIndex].Cells[e.ColumnIndex - 1].Value =
                        disasterTypeForm.getCheckTypes();
                    }
                    // Disposed explicitly because a form shown with ShowDialog is not disposed
                    // when it closes.
                    disasterTypeForm.Dispose();
                }
            }
        }

        /// <summary>
        /// Each cell's colour is chosen by an exact match on its score, so 9 or 7 falls to the red
        /// branch. The colours overwrite the grey set by updateTableHeader, and in tab type 1 the
        /// uncoloured last column is "type".
        /// </summary>
        public void SetGridCellBkColor(int[,] scores)
        {
            int rows = grdAnswer.Rows.Count;
            // The last column is never coloured, so scores needs at least rows × (ColumnCount - 1)
            // entries. In tab type 0 that last column is the button column.
            int cols = grdAnswer.Columns.Count - 1;

            // 10绿，8蓝，6浅蓝，其余红
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    if (scores[row, col] == 10)
                    {
                        grdAnswer.Rows[row].Cells[col].Style.BackColor = Color.FromArgb(0, 180, 0);
                    }
                    else if (scores[row, col] == 8)
                    {
                        grdAnswer.Rows[row].Cells[col].Style.BackColor = Color.FromArgb(48, 60, 253);
                    }
                    else if (scores[row, col] == 6)
                    {
                        grdAnswer.Rows[row].Cells[col].Style.BackColor = Color.FromArgb(8, 222, 253);
                    }
                    else
                    {
                        grdAnswer.Rows[row].Cells[col].Style.BackColor = Color.FromArgb(253, 133, 133);
                    }
                }
            }

            labLegend.Visible = true;
        }

        /// <summary>
        /// Lets a caller hide the legend again after SetGridCellBkColor has shown it.
        /// </summary>
        public void SetLegendVisible(bool visible)
        {
            labLegend.Visible = visible;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and labels, fixes their positions, and wires CellContentClick to the
        /// picker handler.
        /// </summary>
        private void InitializeComponent()
        {
            grdAnswer = new DataGridView();
            Column1 = new DataGridViewComboBoxColumn();
            labBeginTime = new Label();
            labSeason = new Label();
            labWarning = new Label();
            labLegend = new Label();
            ((ISupportInitialize)grdAnswer).BeginInit();
            SuspendLayout();
            // 
            // grdAnswer
            // 
            grdAnswer.AllowUserToAddRows = false;
            grdAnswer.AllowUserToDeleteRows = false;
            grdAnswer.AllowUserToResizeColumns = false;
            grdAnswer.AllowUserToResizeRows = false;
            grdAnswer.BackgroundColor = SystemColors.Control;
            grdAnswer.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grdAnswer.Columns.AddRange(new DataGridViewColumn[] { Column1 });
            grdAnswer.Location = new Point(3, 25);
            grdAnswer.MultiSelect = false;
            grdAnswer.Name = "grdAnswer";
            grdAnswer.RowTemplate.Height = 25;
            grdAnswer.Size = new Size(726, 180);
            grdAnswer.TabIndex = 1;
            grdAnswer.CellContentClick += new DataGridViewCellEventHandler(grdAnswer_CellContentClick);
            // 
            // Column1
            // 
            Column1.HeaderText = "Column1";
            Column1.Name = "Column1";
            // 
            // labBeginTime
            // 
            labBeginTime.AutoSize = true;
            labBeginTime.Location = new Point(200, 5);
            labBeginTime.Name = "labBeginTime";
            labBeginTime.Size = new Size(0, 15);
            labBeginTime.TabIndex = 2;
            // 
            // labSeason
            // 
            labSeason.AutoSize = true;
            labSeason.ForeColor = Color.Black;
            labSeason.Location = new Point(530, 6);
            labSeason.Name = "labSeason";
            labSeason.Size = new Size(37, 15);
            labSeason.TabIndex = 2;
            labSeason.Text = "季节";
            labSeason.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labWarning
            // 
            labWarning.Location = new Point(5, 210);
            labWarning.Name = "labWarning";
            labWarning.Size = new Size(724, 71);
            labWarning.TabIndex = 3;
            // 
            // labLegend
            // 
            labLegend.Image = Module.Faits.Properties.Resources.f24;
            labLegend.Location = new Point(11, 265);
            labLegend.Name = "labLegend";
            labLegend.Size = new Size(400, 40);
            labLegend.TabIndex = 4;
            labLegend.Visible = false;
            // 
            // Forecast24View
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(labLegend);
            Controls.Add(labWarning);
            Controls.Add(labSeason);
            Controls.Add(labBeginTime);
            Controls.Add(grdAnswer);
            Name = "Forecast24View";
            Size = new Size(732, 306);
            ((ISupportInitialize)grdAnswer).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
