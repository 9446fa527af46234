using System;

namespace Allelor.Core.Ioc
{
    /// <summary>
    /// 由宿主创建并注入的组件
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AllelorComponentAttribute : Attribute
    {
    }

    /// <summary>
    /// 由宿主设为同类型组件实例的属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AllelorInjectAttribute : Attribute
    {
    }
}
