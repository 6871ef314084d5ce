using System;
using System.Collections.Generic;

namespace Module.Faits.Model
{
    /// <summary>
    /// 个例预报评分. Scores one answer card against its key, cell by cell. type is the card type
    /// both callers pass (ModuleExamitation its _testType, ModuleScoreSort the card type):
    /// 0 the 1h severe convection card (Forecast01View, itemCount columns of O/X),
    /// 1 the 3h card (Forecast03View, 2 x itemCount columns: rainfall in mm, then temperature),
    /// 2 the 24h card (Forecast24View: wind force, direction, tmin, tmax, grade, disaster types).
    /// The marks are the values the card's SetGridCellBkColor colours.
    /// </summary>
    public class CaseTestScore
    {
        private int _stationCount;
        private int _itemCount;

        // 24h 卡的风向，与 Forecast24View._fx 同序
        private string[] _fx = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
        // 24h 卡的降雨（雪）量级：雨和雪各自的级别，下标即级别
        private string[] _rainGrade = { "无雨雪", "小雨", "中雨", "大雨", "暴雨", "大暴雨以上" };
        private string[] _snowGrade = { "无雨雪", "小雪", "中雪", "大雪", "暴雪" };

        // 3h rainfall marks by [forecast class error, Grapes class error] (classes in RainClass).
        // Exact: 10, and more the further Grapes was off (a correction of the model, 11-15).
        // One class off: 5 where Grapes was right, up to 9 where Grapes was four classes off.
        // Two classes off: 2, or 3 where Grapes was further off. Three or more: 0.
        private int[,] _rainMarks = {
            { 10, 11, 12, 13, 15 },
            {  5,  6,  7,  8,  9 },
            {  2,  2,  2,  3,  3 },
            {  0,  0,  0,  0,  0 } };

        public CaseTestScore(int stationCount, int itemCount)
        {
            _stationCount = stationCount;
            _itemCount = itemCount;
        }

        /// <summary>
        /// answer, key and grapes are stationCount rows by the card's columns (2 x itemCount for
        /// type 1). cellMarks gets the mark of each cell. A cell whose key is empty or not a valid
        /// value is not scored (mark 0, not counted). The score is the mean mark of the scored
        /// cells times 10, so a card with every cell at 10 scores 100.
        /// </summary>
        public float CalulateScore(int type, string[,] answer, string[,] key, out int[,] cellMarks, string[,] grapes)
        {
            int cols = _itemCount;
            if (type == 1)
            {
                cols += cols;
            }
            cellMarks = new int[_stationCount, cols];

            int sum = 0;
            int count = 0;
            for (int row = 0; row < _stationCount; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    string a = GetCell(answer, row, col);
                    string k = GetCell(key, row, col);
                    int mark;
                    if (type == 0)
                    {
                        mark = ConvectionMark(a, k);
                    }
                    else if (type == 1)
                    {
                        mark = col < _itemCount ? RainMark(a, k, GetCell(grapes, row, col)) : TemperatureMark(a, k, 6, 3);
                    }
                    else
                    {
                        mark = Forecast24Mark(col, a, k);
                    }

                    if (mark < 0)
                    {
                        continue;
                    }
                    cellMarks[row, col] = mark;
                    sum += mark;
                    count++;
                }
            }

            if (count == 0)
            {
                return 0;
            }
            return sum * 10.0f / count;
        }

        // 空值、越界都当作 ""
        private string GetCell(string[,] grid, int row, int col)
        {
            if (grid == null || row >= grid.GetLength(0) || col >= grid.GetLength(1) || grid[row, col] == null)
            {
                return "";
            }
            return grid[row, col].Trim();
        }

        // A number as the cards write it; 999 and above is the module's "no entry" (9999 in the
        // answer files, blanked by ModuleScoreSort.GetAnswer at 999).
        private bool GetValue(string s, out float v)
        {
            return float.TryParse(s, out v) && v < 999;
        }

        // 1h 强对流: O means the weather occurs, anything else (X, empty) that it does not.
        // Hit or correct "no": 10, otherwise 0.
        private int ConvectionMark(string a, string k)
        {
            if (k == "")
            {
                return -1;
            }
            bool ao = a.ToUpper() == "O";
            bool ko = k.ToUpper() == "O";
            return ao == ko ? 10 : 0;
        }

        // 3h rainfall class in mm: 0 none (< 0.1), 1 light (0.1-2.9), 2 moderate (3-9.9),
        // 3 heavy (10-19.9), 4 torrential (>= 20). -1 when not a value.
        private int RainClass(string s)
        {
            float v;
            if (!GetValue(s, out v))
            {
                return -1;
            }
            if (v < 0.1f) return 0;
            if (v < 3.0f) return 1;
            if (v < 10.0f) return 2;
            if (v < 20.0f) return 3;
            return 4;
        }

        // 3h 雨量: _rainMarks by the class errors of the forecast and of Grapes. Without a Grapes
        // value the forecast is marked as if Grapes were right (10, 5, 2, 0).
        private int RainMark(string a, string k, string g)
        {
            int kc = RainClass(k);
            if (kc < 0)
            {
                return -1;
            }
            int ac = RainClass(a);
            if (ac < 0)
            {
                return 0;
            }
            int gc = RainClass(g);
            int df = Math.Min(Math.Abs(ac - kc), 3);
            int dg = gc < 0 ? 0 : Math.Abs(gc - kc);
            return _rainMarks[df, dg];
        }

        // 气温: within 1 degree 10, within 2 the card's second mark, within 3 its third, else 0.
        // 3h card: 10, 6, 3; 24h card: 10, 8, 6.
        private int TemperatureMark(string a, string k, int mark2, int mark3)
        {
            float kv, av;
            if (!GetValue(k, out kv))
            {
                return -1;
            }
            if (!GetValue(a, out av))
            {
                return 0;
            }
            float d = Math.Abs(av - kv);
            if (d <= 1.0f) return 10;
            if (d <= 2.0f) return mark2;
            if (d <= 3.0f) return mark3;
            return 0;
        }

        // 24h card, by column. Each column counts steps from the key; 0 steps 10, 1 step 8,
        // 2 steps 6, more 0 (temperature: within 1, 2, 3 degrees).
        private int Forecast24Mark(int col, string a, string k)
        {
            if (k == "")
            {
                return -1;
            }
            if (col == 2 || col == 3)
            {
                return TemperatureMark(a, k, 8, 6);
            }

            int steps;
            if (col == 0)
            {
                // 风力: levels apart
                float kv, av;
                if (!GetValue(k, out kv)) return -1;
                if (!GetValue(a, out av)) return 0;
                steps = (int)Math.Ceiling(Math.Abs(av - kv));
            }
            else if (col == 1)
            {
                // 风向: 45-degree sectors apart, round the compass
                int ki = Array.IndexOf(_fx, k.ToUpper());
                if (ki < 0) return -1;
                int ai = Array.IndexOf(_fx, a.ToUpper());
                if (ai < 0) return 0;
                steps = Math.Abs(ai - ki);
                steps = Math.Min(steps, 8 - steps);
            }
            else if (col == 4)
            {
                // 量级: levels apart, one more when one is rain and the other snow (雨夹雪 is both)
                int kl, al, kp, ap;
                if (!GetGrade(k, out kl, out kp)) return -1;
                if (!GetGrade(a, out al, out ap)) return 0;
                steps = Math.Abs(al - kl);
                if (kp > 0 && ap > 0 && kp != 3 && ap != 3 && kp != ap)
                {
                    steps++;
                }
            }
            else
            {
                // 灾害性天气类型: types forecast but not observed plus types observed but not
                // forecast; "无" and an empty cell mean none
                HashSet<string> ks = GetTypes(k);
                HashSet<string> sa = GetTypes(a);
                ks.SymmetricExceptWith(sa);
                steps = ks.Count;
            }

            if (steps == 0) return 10;
            if (steps == 1) return 8;
            if (steps == 2) return 6;
            return 0;
        }

        // level in _rainGrade/_snowGrade; phase 0 none, 1 rain, 2 snow, 3 rain and snow
        private bool GetGrade(string s, out int level, out int phase)
        {
            level = 0;
            phase = 0;
            if (s == "雨夹雪")
            {
                level = 1;
                phase = 3;
                return true;
            }
            level = Array.IndexOf(_rainGrade, s);
            if (level >= 0)
            {
                phase = level > 0 ? 1 : 0;
                return true;
            }
            level = Array.IndexOf(_snowGrade, s);
            phase = 2;
            return level >= 0;
        }

        // DisasterTypeForm joins the types with ';'
        private HashSet<string> GetTypes(string s)
        {
            HashSet<string> types = new HashSet<string>(s.Split(new char[] { ';', '；' }, StringSplitOptions.RemoveEmptyEntries));
            types.Remove("无");
            return types;
        }
    }
}
