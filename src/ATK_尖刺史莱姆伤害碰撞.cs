/*
 * Deals contact damage for one unit, enabling the trigger collider only while the attack cooldown
 * is full. When a living, detectable unit of another side touches it, it resets the cooldown,
 * plays a sound, deals base damage times a 0.8 to 1.2 roll and marks the victim 受伤 for 0.1.
 */
using UnityEngine;
using DragonBones;
using UnityEngine.UI;

public class ATK_尖刺史莱姆伤害碰撞 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    public AI_尖刺史莱姆 Data_AI;
    public Collider2D Data_Collid;


    private void Start()
    {

    }

    private void FixedUpdate()
    {
        if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
        {
            Data_Collid.enabled = true;
        }
        else
        {
            Data_Collid.enabled = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Data_单位主属性 Data;
        Data = collision.GetComponent<Data_单位主属性>();

        if (Data != null)
        {
            if (判断_目标判断(Data) == true)
            {
                float 倍数 = UnityEngine.Random.Range(0.8f, 1.2f);

                Data_主属性.攻击_间隔 = 0;

                // When the victim's top lies below this unit during walk, this unit gets a 移动_Y移动
                // of 4 or 5 (integer Random.Range excludes 6), and the cooldown restarts at 0.25
                // instead of 0.
                if (Data.transform.position.y + Data.判断_身高 < gameObject.transform.position.y && Data_主属性.动画_当前动画 == "walk")
                {
                    Data_主属性.移动_Y移动 = UnityEngine.Random.Range(4, 6);
                    Data_主属性.攻击_间隔 = 0.25F;
                }


                输出.输出_音效(Data_AI.音效_攻击[UnityEngine.Random.Range(0, Data_AI.音效_攻击.Count)]);
                输出.输出_伤害(Data.gameObject, Data_主属性.gameObject,
                    Data_主属性.攻击_伤害 * 倍数, Data_主属性.攻击_击退, (Data.transform.position - this.transform.position).normalized,
                    伤害_属性类型.物理, 伤害_弹药类型.近战);
                输出.输出_状态(Data, "受伤", 0.1f);


            }
        }
    }

    /// <summary>
    /// Rejects dead, same-side and undetectable units.
    /// </summary>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        //生命值
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }

        //阵营
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }

        //隐形
        if (data.无法检测_真实 == true || data.无法检测_隐形 == true || data.无法检测_近战 == true)
        {
            return false;
        }

        return true;
    }
}
