/*
 * Lets the user pick affected areas and returns them as one semicolon-separated string. The
 * constructor fills a checked list with either the Hunan sub-regions or the national regions. Only
 * the national list also shows a radio group that switches to typing province names freely. On OK,
 * GetCheckedAreas builds the string, expanding each national region into its provinces, and stores
 * it for getCheckAreas. SelectInto wraps the whole round trip for a text box.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar.Metro;


namespace Module.Faits.View
{
    public partial class FormAffectAreaSelect : MetroForm
    {
        string[] areaHunan = { "湘西北","洞庭湖","湘西南","湘中","湘东南" };
        string[] areaChina = { "东北","华北","华东","华中","华南","西南","西北","黄淮","江淮","江南","江汉" };

        string _selectedArea = "";
        /// <summary>
        /// 1 loads areaHunan; any other value loads areaChina, but only 0 also expands regions into
        /// provinces in GetCheckedAreas.
        /// </summary>
        int _areaType;      // 0 china 1 hunan
        public FormAffectAreaSelect(int areaType)
        {
            InitializeComponent();

            _areaType = areaType;
            lstArea.Items.Clear();

            if(_areaType == 1)
            {
                foreach ( string area in areaHunan )
                {
                    lstArea.Items.Add(area);
                }
                // Returning early keeps grpRadi hidden for Hunan, so radArea stays checked from
                // the designer and the list is the only input mode.
                return;
            }

            foreach(string area in areaChina)
            {
                lstArea.Items.Add(area);
            }
            grpRadi.Visible = true;
        }

        // 根据选择获取相应的区域列表
        private string GetAreaByRegion(string region)
        {
            string areas = "";

            // Unknown names fall to default and yield an empty string. The 江南, 黄淮, 江淮 and 江汉
            // entries put the region name itself before their provinces.
            switch(region)
            {
                case "东北":
                    areas = "黑龙江;吉林;辽宁";
                    break;
                case "华东":
                    areas = "上海;江苏;浙江;安徽;福建;江西;山东;台湾";
                    break;
                case "华北":
                    areas = "北京;天津;山西;河北;内蒙古";
                    break;
                case "华中":
                    areas = "河南;湖北;湖南";
                    break;
                case "华南":
                    areas = "广东;广西;海南;香港;澳门";
                    break;
                case "西南":
                    areas = "四川;贵州;云南;重庆;西藏";
                    break;
                case "西北":
                    areas = "陕西;甘肃;青海;宁夏;新疆";
                    break;
                case "江南":
                    areas = "江南;上海;江苏;浙江;安徽;江西;湖南";
                    break;
                case "黄淮":
                    areas = "黄淮;山东;河南;安徽;江苏";
                    break;
                case "江淮":
                    areas = "江淮;安徽;江苏;河南";
                    break;
                case "江汉":
                    areas = "江汉;湖北";
                    break;
                default:
                    break;
            }

            return areas;
        }

        // 返回选择的区域，用;分隔的字符串
        private string GetCheckedAreas()
        {
            string result = "";

            if (radArea.Checked)
            {
                for(int i=0; i< lstArea.Items.Count; ++i)
                {
                    if (lstArea.GetItemChecked(i))
                    {
                        string str = lstArea.GetItemText(lstArea.Items[i]);

                        // For the national type, checking 东北 and 华中 yields "黑龙江;吉林;辽宁;河南;湖北;湖南";
                        // for Hunan the checked names are joined as they are.
                        if (_areaType == 0)
                        {
                            str = GetAreaByRegion(str);
                        }

                        // The separator goes in only after the first piece, so the result never
                        // starts with a semicolon.
                        if (result == "")
                        {
                            result = str;
                        }
                        else
                        {
                            result += ";" + str;
                        }
                    }
                }
            }
            else
            {
                // Text mode returns the typed text unchanged, with no splitting or trimming.
                result = txtProvinces.Text;
            }

            return result;
        }

        #region 对外接口
        public string getCheckAreas()
        {
            return _selectedArea;
        }

        // 个例窗口的"选择"按钮：确定后把选择的区域写入 box
        public static void SelectInto(TextBox box, int areaType)
        {
            FormAffectAreaSelect form = new FormAffectAreaSelect(areaType);
            // butOK's DialogResult is OK, so ShowDialog returns OK after butOK_Click has stored
            // the selection; on Cancel the box is left untouched. The form is disposed here
            // because closing a modal dialog does not dispose it.
            if (form.ShowDialog() == DialogResult.OK)
            {
                box.Text = form.getCheckAreas();
            }
            form.Dispose();
        }
        #endregion

        #region 处理界面事件
        private void butOK_Click(object sender, EventArgs e)
        {
            _selectedArea = GetCheckedAreas();
            this.Close();
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Each item is set to the box's new state, so unchecking the box also clears every item.
        /// </summary>
        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            for (int i=0; i<lstArea.Items.Count; ++i)
            {
                lstArea.SetItemChecked(i, chkSelectAll.Checked);
            }
        }

        /// <summary>
        /// Both radio buttons share this handler, and each raises it when it is unchecked as well
        /// as when it is checked. Returning for the unchecked one lets only the newly checked
        /// button decide. grpList and grpText occupy the same bounds, so exactly one of them is
        /// shown.
        /// </summary>
        private void radArea_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rad = (RadioButton)sender;
            if (!rad.Checked)
            {
                return;
            }

            if (rad.Name == "radArea")
            {
                grpList.Visible = true;
                grpText.Visible = false;
            }
            else
            {
                grpList.Visible = false;
                grpText.Visible = true;
            }
        }
        #endregion
    }
}
