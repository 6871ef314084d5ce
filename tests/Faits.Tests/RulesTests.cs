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
            File.WriteAllLines(ini, new[] { "; comment", "[Login]", "Unit=预报处", "", "[Faits]", "distance = 1.5" });

            Assert.Equal("预报处", IniReader.ReadIniValue(ini, "login", "unit"));
            Assert.Equal("1.5", IniReader.ReadIniValue(ini, "Faits", "distance"));
            Assert.Equal("", IniReader.ReadIniValue(ini, "Login", "distance"));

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
            string cipher = Encrypt.EncryptDES("127.0.0.1 预报处", key);

            Assert.NotEqual("127.0.0.1 预报处", cipher);
            Assert.Equal("127.0.0.1 预报处", Encrypt.DecryptDES(cipher, key));
            Assert.NotEqual("127.0.0.1 预报处", Encrypt.DecryptDES(cipher, "otherkey"));
        }
    }
}
