/*
 * A user control that shows an answer-card grid whose columns depend on the card type given to the
 * constructor: 0 gives three severe-weather columns, 1 gives eight three-hour precipitation
 * periods, and any other value gives six surface-weather columns. Rows are filled in one of three
 * ways: as bare labelled rows from a semicolon list, as labels plus values from comma-separated
 * strings, or by binding a DataTable. getAnswer reads the cells back as strings, merging row pairs
 * for precipitation cards. The type is fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

namespace Module.Faits.View
{
    public partial class AnswerView : UserControl, IAnswerCard
    {        
        // 答题卡类型（0为天气现象，1为降水，2为地面天气情况）
        int _type;  
        // 选项内容
        string[] _selectItem = new string[] { "X", "O" };
        // 风向
        string[] _fx = new string[] { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
        // 风力
        string[] _fs = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" }; 
        // 雨雪量
        string[] _grade = new string[] { "无雨雪","雨夹雪","小雨","小雪","中雨","中雪","大雨","暴雨","大雪","大暴雨以上","暴雪" };

        public AnswerView(int type)
        {
            // Must run first, because InitGridViewCtrl adds columns to the grid that
            // InitializeComponent creates.
            InitializeComponent();
            _type = type;
            InitGridViewCtrl();
        }

        public object Content
        {
            get { return this; }
        }

        public string Title
        {
            get { return ""; }
        }

        #region - 初始化 -
        /// <summary>
        /// 初始化表格
        /// </summary>
        private void InitGridViewCtrl()
        {
            int width = 80;
            // 天气现象表
            if (_type == 0)
            {
                grdAnswer.Columns.Add("Col", "强冰雹");
                grdAnswer.Columns.Add("Col", "雷暴大风");
                grdAnswer.Columns.Add("Col", "短时强降水");
                width = 100;
            }
            // 降水表
            else if (_type == 1)
            {
                grdAnswer.Columns.Add("Col", "08-11h");
                grdAnswer.Columns.Add("Col", "11-14h");
                grdAnswer.Columns.Add("Col", "14-17h");
                grdAnswer.Columns.Add("Col", "17-20h");
                grdAnswer.Columns.Add("Col", "20-23h");
                grdAnswer.Columns.Add("Col", "23-02h");
                grdAnswer.Columns.Add("Col", "02-05h");
                grdAnswer.Columns.Add("Col", "05-08h");
                width = 70;
            }
            // 地面天气现象表
            else
            {
                grdAnswer.Columns.Add("Col", "08-08最大风力(级)");
                grdAnswer.Columns.Add("Col", "08-08最大风力时风向");
                grdAnswer.Columns.Add("Col", "最低气温");
                grdAnswer.Columns.Add("Col", "最高气温");
                grdAnswer.Columns.Add("Col", "降雨（雪）量级");
                grdAnswer.Columns.Add("Col", "灾害性天气类型");
                width = 90;
            }
            // Every column gets the same width and no sorting, so clicking a header cannot reorder
            // the rows that getAnswer reads by position.
            for (int i = 0; i < grdAnswer.ColumnCount; i++)
            {
                grdAnswer.Columns[i].Width = width;
                grdAnswer.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                grdAnswer.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                grdAnswer.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                grdAnswer.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            grdAnswer.AllowUserToResizeRows = false;
            // The row headers hold the station labels set by updateTableHeader and FillGrid.
            grdAnswer.RowHeadersWidth = 160;
        }
        #endregion

        #region - 更新数据 -      
        /// <summary>
        /// 重新设置表格
        /// <param name="lists">station;</param>
        /// </summary>
        public void updateTableHeader(string lists)
        {
            // An empty string keeps the current rows.
            if (lists == "") return;

            // 兼容中文分号
            string strs = lists.Replace("；", ";");
            // 清空表格中的行
            this.grdAnswer.Rows.Clear();
            // Trailing semicolons are trimmed first, so "A;B；" becomes "A;B;" and then gives two
            // rows rather than three.
            string[] split = strs.TrimEnd(';').Split(new Char[] { ';' });
            int num = split.Length;
            this.grdAnswer.Rows.Add(num);
            for (int i = 0; i < num; ++i)
            {
                string items = split[i];
                this.grdAnswer.Rows[i].HeaderCell.Value = items;
                for (int j = 0; j < grdAnswer.ColumnCount; j++)
                    this.grdAnswer.Rows[i].Cells[j].Style.BackColor = Color.FromArgb(240, 240, 240);

            }
        }   

        /// <summary>
        /// 更新预报数据
        /// <param name="list">string(N, NE, ... , Gale);int(10, 11, 12);...;</param>
        /// </summary>        
        public void FillGrid(List<string> list, bool half,int flag = 1)
        {
            // Rows are cleared before the count check, so an empty list leaves the grid empty.
            this.grdAnswer.Rows.Clear();
            int Count = System.Linq.Enumerable.Count(list);       //Count能对大小个数进行判断 
            if (Count == 0) return;

            int begin = 0;
            int end = Count;
            int rows = Count;
            // 只显示一半数据时，flag为1显示前一半，否则显示后一半
            if (half)
            {
                // Example: with 5 entries and half set, rows is 2; flag 1 shows entries 0–1, and
                // flag 2 shows entries 2–3, so the fifth entry is never shown.
                rows = Count / 2;
                if (flag == 1)
                {
                    end = rows;
                }
                else
                {
                    begin = rows;
                    end = rows + rows;
                }
            }

            this.grdAnswer.Rows.Add(rows);           
            char[] split = new char[] { ',', '，' };
            for (int n = begin; n < end; n++)
            {
                int row = n;
                // Shifts second-half entries back by rows, so they start at grid row 0.
                if (flag == 2)
                    row -= rows;

                string[] value = list[n].Split(split);
                this.grdAnswer.Rows[row].HeaderCell.Value = value[0];
                // 判断数据与表格大小是否相符
                if (value.Length != grdAnswer.ColumnCount + 1)
                {
                    MessageBox.Show("数据与表格大小不符：" + list[n]);
                    return;
                }
                for (int i = 0; i < grdAnswer.ColumnCount; i++)
                {
                    this.grdAnswer.Rows[row].Cells[i].Style.BackColor = Color.FromArgb(240, 240, 240);
                    this.grdAnswer.Rows[row].Cells[i].Value = value[i + 1];
                }
            }
        }
        #endregion

        // 绑定数据表
        public void SetTable(DataTable tab)
        {
            // Binding replaces the manually filled rows with the table's contents.
            this.grdAnswer.DataSource = tab;
        }

        // 返回表格中的数据
        public string[,] getAnswer()
        {
            // The designer disables AllowUserToAddRows, so this count includes no blank new-entry
            // row.
            int num = this.grdAnswer.Rows.Count;
            int count = this.grdAnswer.Columns.Count;

            if (num == 0)
                return null;

            // 降水预报时，每两行合并为一行返回
            if (_type == 1)
            {
                // Example: 4 rows of 8 columns give a 2×16 array, with row 2n in columns 0–7 and
                // row 2n+1 in columns 8–15; an odd last row is dropped.
                int nn = num / 2;
                string[,] answer = new string[nn, count + count];
                for (int n = 0; n < nn; n++)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (this.grdAnswer.Rows[n * 2].Cells[i].Value == null)
                            answer[n, i] = "";
                        else
                            answer[n, i] = this.grdAnswer.Rows[n * 2].Cells[i].Value.ToString();

                        if (this.grdAnswer.Rows[n * 2 + 1].Cells[i].Value == null)
                            answer[n, i + count] = "";
                        else
                            answer[n, i + count] = this.grdAnswer.Rows[n * 2 + 1].Cells[i].Value.ToString();
                    }
                }
                return answer;
            }
            // 其他预报类型
            else
            {
                string[,] answer = new string[num, count];
                for (int n = 0; n < num; n++)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Empty cells come back as "" rather than null.
                        if (this.grdAnswer.Rows[n].Cells[i].Value == null)
                            answer[n, i] = "";
                        else
                            answer[n, i] = this.grdAnswer.Rows[n].Cells[i].Value.ToString();
                    }
                }
                return answer;
            }   
        }
    }
}
