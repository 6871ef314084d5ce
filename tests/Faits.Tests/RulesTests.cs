/*
 * Tests three helpers that work without any UI: reading and writing set.ini keys, DES string
 * encryption under a key, and the per-cell scoring of the answer cards. Each test uses its own
 * temp file or in-memory arrays, so it needs neither the module folder nor the database and can
 * run alongside the UI tests.
 */
using System;
using System.IO;
using Module.Faits.Login;
using Module.Faits.Model;
using Xunit;

namespace Faits.Tests
{
    public class RulesTests
    {
        [Fact]
        public void IniReaderReadsAndWritesKeysInTheirSections()
        {
            string ini = Path.GetTempFileName();
            // The file holds a comment line, a key whose case differs from the later lookup, and
            // spaces around '=', so the reads show that section and key names match regardless of
            // case and that values come back trimmed.
            File.WriteAllLines(ini, new[] { "; comment", "[Login]", "Unit=预报处", "", "[Faits]", "distance = 1.5" });

            Assert.Equal("预报处", IniReader.ReadIniValue(ini, "login", "unit"));
            Assert.Equal("1.5", IniReader.ReadIniValue(ini, "Faits", "distance"));
            // A key that exists only in another section reads as empty rather than as that
            // section's value.
            Assert.Equal("", IniReader.ReadIniValue(ini, "Login", "distance"));

            // Both the instance and static writers are used. The expected lines show that a new
            // key goes at the end of its section before the blank line, an existing key is
            // rewritten without the spaces, and an unknown section is appended with its key.
            new IniReader(ini).WriteIniValue("Login", "role", "2");
            IniReader.WriteIniValue(ini, "Faits", "distance", "2");
            IniReader.WriteIniValue(ini, "testing", "teststate", "1");

            Assert.Equal(new[] { "; comment", "[Login]", "Unit=预报处", "role=2", "", "[Faits]", "distance=2", "[testing]", "teststate=1" }, File.ReadAllLines(ini));
            File.Delete(ini);
        }

        [Fact]
        public void MissingSettingReadsAsEmptyAndDecryptsToEmpty()
        {
            string ini = Path.Combine(Path.GetTempPath(), "missing-set.ini");
            // Deleting the fixed name first makes sure the file is absent, so the read below
            // exercises the missing-file path.
            File.Delete(ini);

            string value = IniReader.ReadIniValue(ini, "UserBaseInfo", "serverip");

            Assert.Equal("", value);
            Assert.Equal("", Encrypt.DecryptDES(value, "ENCODE_KEY"));
        }

        [Theory]
        [InlineData("ENCODE_KEY")]
        [InlineData("dktanqx")]
        public void EncryptRoundTripsOnlyWithItsKey(string key)
        {
            // The plaintext mixes ASCII and CJK characters so the round trip covers multi-byte
            // text, under each key of the theory.
            string cipher = Encrypt.EncryptDES("127.0.0.1 预报处", key);

            Assert.NotEqual("127.0.0.1 预报处", cipher);
            Assert.Equal("127.0.0.1 预报处", Encrypt.DecryptDES(cipher, key));
            // Only inequality is asserted for a wrong key; the test does not fix what that
            // decryption returns.
            Assert.NotEqual("127.0.0.1 预报处", Encrypt.DecryptDES(cipher, "otherkey"));
        }

        /// <summary>
        /// One scored cell of each card: its mark, and the score (mean mark × 10). type 0 is the
        /// 1h card (3 items), 1 the 3h card (8 periods of rainfall, then 8 of temperature), 2 the
        /// 24h card (wind force, direction, tmin, tmax, grade, disaster types).
        /// </summary>
        [Theory]
        [InlineData(0, 1, "O", "O", null, 10)]
        [InlineData(0, 1, "X", "O", null, 0)]
        [InlineData(0, 1, "", "X", null, 10)]
        [InlineData(1, 0, "0.0", "0.0", "0.0", 10)]
        [InlineData(1, 0, "25", "25", "0.0", 15)]
        [InlineData(1, 0, "5.0", "12", "12", 5)]
        [InlineData(1, 0, "5.0", "12", "0.0", 8)]
        [InlineData(1, 0, "0.0", "12", "12", 0)]
        [InlineData(1, 0, "1.0", "12", null, 2)]
        [InlineData(1, 9, "26.5", "28", null, 6)]
        [InlineData(1, 9, "31", "28", null, 3)]
        [InlineData(1, 9, "", "28", null, 0)]
        [InlineData(2, 0, "5", "3", null, 6)]
        [InlineData(2, 1, "NW", "N", null, 8)]
        [InlineData(2, 1, "S", "N", null, 0)]
        [InlineData(2, 3, "30", "31.5", null, 8)]
        [InlineData(2, 4, "中雪", "中雨", null, 8)]
        [InlineData(2, 4, "大雨", "暴雨", null, 8)]
        [InlineData(2, 5, "暴雨;大风", "暴雨", null, 8)]
        [InlineData(2, 5, "无", "", null, -1)]
        public void ScoringRules_OneCell(int type, int col, string answer, string key, string grapes, int mark)
        {
            // The 3h card has 16 columns because rainfall and temperature each fill 8 periods, so
            // col 9 is the second temperature period.
            int items = type == 0 ? 3 : type == 1 ? 8 : 6;
            int cols = type == 1 ? 16 : items;
            // Builds a one-station card with only column col set and every other cell null; the
            // asserted score is ten times that one mark.
            Func<string, string[,]> card = v =>
            {
                var a = new string[1, cols];
                a[0, col] = v;
                return a;
            };
            int[,] marks;
            // Worked rain rows: answer 25 against key 25 marks 15 when the grapes card held 0.0,
            // but an exact 0.0 against 0.0 marks 10. Answer 5.0 against key 12 marks 8 when grapes
            // had 0.0 and 5 when grapes also had 12.
            float score = new CaseTestScore(1, items).CalulateScore(type, card(answer), card(key), out marks, grapes == null ? null : card(grapes));
            // The row expecting -1 (a 无 answer against an empty key) is turned by Math.Max into
            // the 0 expected in both marks and score.
            Assert.Equal(Math.Max(mark, 0), marks[0, col]);
            Assert.Equal(Math.Max(mark, 0) * 10, score);
        }
    }
}
