namespace DalviTra
{
    /// <summary>
    /// 弹窗显示状态变化
    /// </summary>
    public delegate void IsShowChangedDelegate();

    /// <summary>
    /// 登录消息
    /// </summary>
    public enum LoginEvents
    {
        FinishLogin,
        LoginSuccess,
        UserInfoSetSuccess,
        loginEvent2,
    }
}
