/// <summary>
/// 伤害弹药类型
/// 
/// </summary>
public enum 伤害_弹药类型
{
    /// <summary>
    /// The tests use 近战 for direct hits and 射击 for a spike.
    /// </summary>
    近战,
    射击,
}
