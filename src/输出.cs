/*
 * Static helpers that pass effects to units. 输出_伤害 packs a hit into an object array and sends it
 * by SendMessage to 事件响应_伤害 on the target. 输出_状态 raises a unit's hurt timer. 输出_音效 creates a
 * temporary AudioSource object for each sound and limits how many copies of one clip play at once.
 */
using UnityEngine;


/// <summary>
/// 处理命令 【泛性】
/// 
/// </summary>
public class 输出
{
    /// <summary>
    /// 伤害信息输出
    /// </summary>
    /// <param name="攻击目标"></param>
    /// <param name="攻击者"></param>
    /// <param name="伤害值"></param>
    /// <param name="击退"></param>
    /// <param name="方向"></param>
    /// <param name="伤害类型_属性类型"></param>
    /// <param name="伤害类型_弹药类型"></param>
    public static void 输出_伤害(GameObject 攻击目标, GameObject 攻击者, float 伤害值, float 击退, Vector2 方向, 伤害_属性类型 伤害类型_属性类型, 伤害_弹药类型 伤害类型_弹药类型)
    {
        // Slots 0–6 hold the target, attacker, damage, knockback, direction and the two type
        // values; the last three are null. The receiver reads by index, so the order must match.
        object[] A空_输出 = new object[10] { 攻击目标, 攻击者, 伤害值, 击退, 方向, 伤害类型_属性类型, 伤害类型_弹药类型,null,null,null };
        // SendMessage calls the method by name on the components of the target object.
        攻击目标.SendMessage("事件响应_伤害", A空_输出);
    }

    /// <summary>
    /// 状态信息输出
    /// </summary>
    /// <param name="目标"></param>
    /// <param name="状态"></param>
    public static void 输出_状态(Data_单位主属性 目标, string 状态, float 状态时间)
    {
        if (目标 != null)
        {
            if (状态 == "受伤") 
            {
                // The timer is only ever raised: a remaining 0.3 is kept when 0.1 arrives.
                if (目标.状态_受伤 < 状态时间) 
                {
                    目标.状态_受伤 = 状态时间;
                }
            }
        }
    }

    /// <summary>
    /// 音效播放
    /// </summary>
    /// <param name="声音">播放的声音</param>
    public static void 输出_音效(AudioClip 声音)
    {
        if (声音 != null)
        {
            // Earlier sound objects are collected before the new one is tagged, so the count
            // includes only sounds already playing.
            GameObject[] A空_音效队列 = GameObject.FindGameObjectsWithTag("音效");
            GameObject GBJ_音效预制 = new GameObject();
            GBJ_音效预制.tag = "音效";
            AudioSource ASC_音效 = GBJ_音效预制.AddComponent<AudioSource>();

            // Volume is half the 设置_音效 setting, which defaults to 1.
            ASC_音效.volume = 0.5f * PlayerPrefs.GetFloat("设置_音效", 1);

            ASC_音效.clip = 声音;
            ASC_音效.Play();

            int I计数 = 0;
            for (int i = 0; i < A空_音效队列.Length; i++)
            {
                if (A空_音效队列[i].GetComponent<AudioSource>().clip == 声音)
                {
                    I计数++;

                    if (I计数 >= 8)
                    {
                        break;
                    }
                }
            }

            // When eight or more earlier objects already carry this clip, the new one is destroyed
            // at once. Otherwise it is removed after the clip's length.
            if (I计数 >= 8)
            {
                GameObject.Destroy(GBJ_音效预制);
            }
            else
            {
                GameObject.Destroy(GBJ_音效预制, ASC_音效.clip.length);
            }
        }
    }
}
