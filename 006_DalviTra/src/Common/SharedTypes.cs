using System;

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

    /// <summary>
    /// 不参与JSON序列化的属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class JsonIgnoreAttribute : Attribute
    {
    }
}
