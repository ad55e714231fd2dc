/// <summary>
/// 伤害属性类型
/// 
/// </summary>
public enum 伤害_属性类型
{
    /// <summary>
    /// The tests pass this on every hit to 输出.输出_伤害.
    /// </summary>
    物理,
}
