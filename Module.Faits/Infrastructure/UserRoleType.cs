/*
 * The constants equal the indexes of 考官 and 管理员 in LoginView._Roles.
 */
namespace Infrastructure
{
    /// <summary>
    /// 用户角色: 与MainWindow._userRole比较
    /// </summary>
    public static class UserRoleType
    {
        public const int Examiner = 2;
        public const int Administrator = 3;
    }
}

namespace Infrastructure.Controls
{
}
