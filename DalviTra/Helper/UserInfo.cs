/*
 * Holds the logged-in user, loaded lazily from the "User" setting, and a cached count of the
 * user's coins fetched from the server in hundredths and read back as whole coins.
 */
using System;

namespace DalviTra
{
    /// <summary>
    /// 当前用户
    /// </summary>
    public class UserModel
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// 学期: 1 上学期, 2 下学期
        /// </summary>
        public int term { get; set; }
        public int subject_id { get; set; }
    }

    /// <summary>
    /// 登录用户信息(设置中的"User")
    /// </summary>
    public static class UserInfo
    {
        private static UserModel user;

        public static UserModel User
        {
            // A null result is not cached, so each read asks ConfigParam again until a user is
            // found; assigning null makes the next read load the setting again.
            get { return user ?? (user = ConfigParam.Get<UserModel>("User")); }
            set { user = value; }
        }

        public static bool IfLogin => User != null;
    }

    /// <summary>
    /// 用户园丁币
    /// </summary>
    public static class UserInfoManager
    {
        /// <summary>
        /// 园丁币(百分之一个)
        /// </summary>
        private static int goldCount;

        /// <summary>
        /// 园丁币(个)
        /// </summary>
        public static int GetGoldCount()
        {
            // Integer division drops the fraction: 250 hundredths gives 2.
            return goldCount / 100;
        }

        /// <summary>
        /// 从服务器更新园丁币
        /// </summary>
        public static void RefreshGoldCount()
        {
            if (!UserInfo.IfLogin)
                return;
            HttpHelper.Post(HttpParam.GetGoldCount(), (msg, res) =>
            {
                // Runs on the calling thread's context; on failure only the console is written and
                // the old count stays.
                goldCount = Convert.ToInt32(res.GetData<GoldCountModel>().gold_count);
            }, err => Console.WriteLine($"RefreshGoldCount 错误:{err}"));
        }
    }

    public class GoldCountModel
    {
        public int gold_count { get; set; }
    }
}
