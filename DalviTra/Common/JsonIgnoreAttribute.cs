using System;

namespace DalviTra
{
    /// <summary>
    /// 不参与JSON序列化的属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class JsonIgnoreAttribute : Attribute
    {
    }
}
