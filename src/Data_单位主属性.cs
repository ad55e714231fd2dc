/*
 * Holds one unit's state. On Start the unit registers in the game manager's unit list. Every frame
 * it rebuilds the derived 状态_ values from the base 属性_ and 抗性_ values, applies active effects on
 * top, and blends the resulting tint onto the armature's child meshes. FixedUpdate moves the unit
 * by its knockback vector. Incoming hits arrive as an object array in 事件响应_伤害, which applies
 * resistance, knockback and armour, shows a floating number and lowers health.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 单位数据
/// 
/// </summary>
public class Data_单位主属性 : MonoBehaviour
{
    [Header("组件")]
    public UnityArmatureComponent Data_Arm;

    [Header("抗性")]
    public float 抗性_生命值上限;
    public float 抗性_生命值;
    public float 抗性_护甲;
    public float 抗性_击退抵抗 = 1;

    [Header("移动")]
    public Vector2 移动_移动力;
    public Vector2 移动_击退力;
    public float 移动_Y移动;
    public bool 移动_站在地上;
    public float 移动_重力 = 20f;
    public bool 移动_重力影响 = true;
    public float 移动_速度;
    public int 移动_当前方向 = 1;
    public int 移动_前进方向 = 1;

    [Header("攻击")]
    public float 攻击_伤害;
    public float 攻击_击退;
    public float 攻击_范围;
    public float 攻击_间隔上限;
    public float 攻击_间隔;

    [Header("动画")]
    public string 动画_当前动画;
    public string 动画_播放动画;

    [Header("属性")]
    public string 属性_名字;
    public float 属性_尺寸 = 1;
    public float 属性_全局动画 = 1;
    public float 属性_攻击动画 = 1;
    public float 属性_移动动画 = 1;
    public float 属性_伤害抗性 = 1;

    [Header("判断")]
    public Data_单位主属性 判断_当前目标;
    public List<Data_单位主属性> 判断_当前目标集 = new List<Data_单位主属性>();
    public float 判断_初始身高;
    public float 判断_初始身长;
    public float 判断_身高;
    public float 判断_身长;
    public bool 判断_中心点判断;
    public int 判断_阵营;

    [Header("无法检测")]
    public bool 无法检测_真实;
    public bool 无法检测_隐形;
    public bool 无法检测_近战;
    public bool 无法检测_远程;
    public bool 无法检测_爆炸;
    public bool 无法检测_子弹;

    [Header("状态")]
    public bool 状态_初始化 = false;
    public float 状态_全局动画 = 1f;
    public float 状态_攻击动画 = 1f;
    public float 状态_移动动画 = 1f;
    public bool 状态_无法击退 = false;
    public bool 状态_无法攻击 = false;
    public bool 状态_无法移动 = false;
    public float 状态_护甲 = 0;
    public float 状态_修正_攻击伤害 = 1;
    public float 状态_附加_攻击伤害 = 0;
    public float 状态_修正_伤害抗性 = 1;
    public float 状态_治疗计时 = 0;
    public float 状态_中毒计时 = 0;
    public float 状态_受伤 = 0;
    public bool 状态_惩戒鸟攻击 = false;
    public bool 状态_巨型陆龟缩壳 = false;


    [Header("颜色")]
    public Color 颜色_当前颜色 = new Color(1, 1, 1);
    /// <summary>
    /// Four tint slots are averaged equally in 更新_颜色更新. The hurt flash writes slot 0, and the 惩戒鸟
    /// mark writes slots 2 and 3.
    /// </summary>
    public Color[] 颜色_显示颜色 = new Color[4] { new Color(1, 1, 1), new Color(1, 1, 1), new Color(1, 1, 1), new Color(1, 1, 1) };
    public float 颜色_显示透明度 = 1;
    #region 初始化，更新，物理及逻辑更新

    void Start()
    {
        Manager_游戏管理器.GetManager.单位集_总单位集.Add(this);
    }

    void Update()
    {
        更新_状态更新();
        更新_颜色更新();
    }

    private void FixedUpdate()
    {
        if (移动_击退力 != Vector2.zero)
        {
            if (移动_击退力.y != 0)
            {
                // Tests the point the unit would reach this step. If ground is there, only the
                // vertical part of the knockback is cancelled, so the horizontal push still
                // applies.
                Collider2D[] A空_检测_开路 = Physics2D.OverlapPointAll((Vector2)transform.position + 移动_击退力 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
                if (A空_检测_开路.Length != 0)
                {
                    for (int i = 0; i < A空_检测_开路.Length; i++)
                    {
                        if (A空_检测_开路[i].tag == "地面")
                        {
                            移动_击退力 = new Vector2(移动_击退力.x, 0);
                            break;
                        }
                    }
                }
            }

            transform.Translate((移动_击退力 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度),Space.World);
            // Once 移动_站在地上 is set, downward knockback is dropped and only the horizontal part
            // remains.
            if(移动_站在地上 && 移动_击退力.y < 0)
            {
                移动_击退力 = new Vector2(移动_击退力.x, 0);
            }
            // Decays the force by deltaTime×10×speed per step. With a 0.02 s step at speed 1, each
            // step removes 20% of what remains.
            移动_击退力 = Vector2.Lerp(移动_击退力, Vector2.zero, Time.deltaTime * 10 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
    }

    #endregion

    #region 方法

    /// <summary>
    /// 单位状态更新
    /// </summary>
    public void 更新_状态更新()
    {
        // Every derived value is reset to its base first. The effects below therefore only count
        // in frames where their flag or timer is active, and any new effect has to come after this
        // reset block.
        状态_无法击退 = false;

        状态_全局动画 = 属性_全局动画;
        状态_攻击动画 = 属性_攻击动画;
        状态_移动动画 = 属性_移动动画;

        状态_护甲 = 抗性_护甲;
        状态_修正_攻击伤害 = 1;
        状态_附加_攻击伤害 = 0;

        状态_修正_伤害抗性 = 属性_伤害抗性;

        // Body size scales with 属性_尺寸. A base length of 0.5 at size 2 gives 1, and that bounds
        // where damage numbers appear.
        判断_身长 = (判断_初始身长 * 属性_尺寸);
        判断_身高 = (判断_初始身高 * 属性_尺寸);

        颜色_显示透明度 = 1;
        颜色_显示颜色[0] = new Color(1, 1, 1);
        颜色_显示颜色[1] = new Color(1, 1, 1);
        颜色_显示颜色[2] = new Color(1, 1, 1);
        颜色_显示颜色[3] = new Color(1, 1, 1);

        // Both timers grow with game-speed-scaled time and are set back to zero after they reach
        // one second.
        状态_中毒计时 += Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        状态_治疗计时 += Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;

        if (状态_受伤 > 0)
        {
            // Colour values above 1 brighten the unit. After averaging, slot 0 at 5 and the others
            // at 1 give 2 per channel.
            颜色_显示颜色[0] = new Color(5, 5, 5);

            状态_受伤 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        if (状态_惩戒鸟攻击)
        {
            颜色_显示颜色[2] = new Color(1, 0, 0);
            颜色_显示颜色[3] = new Color(1, 0, 0);

            // While marked, the unit takes 5% of incoming damage and cannot be knocked back.
            状态_修正_伤害抗性 *= 0.05f;
            状态_无法击退 = true;
        }

        if (状态_巨型陆龟缩壳)
        {
            // While shelled, the attack multiplier is ×4 and armour is doubled, starting from the
            // values reset above.
            状态_修正_攻击伤害 *= 4;
            状态_护甲 *= 2;
        }

        //持续生命值恢复调控
        if (状态_中毒计时 >= 1f)
        {
            状态_中毒计时 = 0;
        }
        if (状态_治疗计时 >= 1f)
        {
            状态_治疗计时 = 0;
        }
    }

    /// <summary>
    /// 更新颜色的计算和显示
    /// </summary>
    public void 更新_颜色更新()
    {
        if (Data_Arm != null)
        {
            Color 显示颜色 = Color.Lerp(Color.Lerp(颜色_显示颜色[0], 颜色_显示颜色[1], 0.5f), Color.Lerp(颜色_显示颜色[2], 颜色_显示颜色[3], 0.5f), 0.5f);
            // Eases toward the target tint using unscaled deltaTime, so tints keep changing while
            // the game is paused. Alpha is set directly, not eased.
            颜色_当前颜色 = Color.Lerp(颜色_当前颜色, 显示颜色, Time.deltaTime * 10);
            颜色_当前颜色.a = 颜色_显示透明度;

            for(int i = 0; i < Data_Arm.transform.childCount;i++)
            {
                // Each child of the armature is expected to have a MeshRenderer, and its material
                // colour is overwritten every frame.
                Data_Arm.transform.GetChild(i).GetComponent<MeshRenderer>().material.color = 颜色_当前颜色;
            }
        }
    }
    #endregion

    #region 响应
    /// <summary>
    /// 事件响应——受伤
    /// </summary>
    /// <param name="A"></param>
    public void 事件响应_伤害(object[] A)
    {
        // The indices follow the array built by 输出.输出_伤害: 2 is damage, 3 is knockback and 4 is
        // direction. Other entries are not read here.
        float A_伤害量 = (float)A[2];
        float A_击退量 = (float)A[3];
        Vector2 A_方向 = (Vector2)A[4];

        A_伤害量 *= 状态_修正_伤害抗性;

        if (!状态_无法击退)
        {
            // Knockback is divided by resistance. Results below 1 become 0, and results above 15
            // are capped at 15. Knockback 6 with resistance 2 gives a push of 3 along the
            // direction; 40 with resistance 1 gives 15.
            float F击退抵抗 = A_击退量 / 抗性_击退抵抗;

            if (F击退抵抗 < 1) { F击退抵抗 = 0; }
            if (F击退抵抗 > 15) { F击退抵抗 = 15; }
            if (!状态_无法击退) {移动_击退力 = F击退抵抗 * A_方向;}

        }

        // Half the armour is subtracted, capped at damage−1. Damage 10 against armour 30 is capped
        // at 9 and deals 1; against armour 6 it blocks 3 and deals 7. Any incoming amount below 1,
        // including 0, comes out as exactly 1.
        float F实际护甲 = 状态_护甲 * 0.5f;
        if (F实际护甲 >A_伤害量-1)
        {
            F实际护甲 = A_伤害量 -1;
        }

        float F实际伤害 = 0;
        float F实际抵挡 = 0;


        F实际抵挡 = A_伤害量 - F实际护甲;
        if(F实际抵挡 < 0) 
        {
            F实际抵挡 = 0;
        }
        F实际伤害 = F实际抵挡;

        // Damage numbers show unless the PlayerPrefs setting 设置_显示伤害 is changed from its default
        // of 1.
        if (F实际伤害 > 0 && PlayerPrefs.GetInt("设置_显示伤害",1) == 1)
        {
            // Places the number within ±body length horizontally and from the feet up to body
            // height. Units with a centre pivot use ±body height instead.
            Vector3 V3显示偏移 = new Vector3(Random.Range(-判断_身长, 判断_身长), Random.Range(0, 判断_身高), 0);
            if (判断_中心点判断)
            {
                V3显示偏移 = new Vector3(Random.Range(-判断_身长, 判断_身长), Random.Range(-判断_身高, 判断_身高), 0);
            }
            // Loads the TX_伤害文字 prefab from Resources on every hit. The number's Start reads the
            // value and colour set just below.
            GameObject GBJ_文字伤害反馈 = Instantiate(Resources.Load<GameObject>("TX_伤害文字"), transform.position + V3显示偏移, Quaternion.identity);
            Data_伤害文字 D_伤害文字 = GBJ_文字伤害反馈.GetComponent<Data_伤害文字>();
            D_伤害文字.属性_伤害值 = F实际伤害;

            // Damage to camp 1 shows in a reddish tint; damage to any other camp shows in a bluish
            // tint.
            if(判断_阵营 == 1)
            {
                D_伤害文字.属性_颜色 = new Color(1, 0.6f, 0.6f);
            }
            else
            {
                D_伤害文字.属性_颜色 = new Color(0.6f, 0.6f, 1f);
            }
            
        }

        // Health is floored at 0. The bullet and target checks treat 0 as dead.
        抗性_生命值 -= F实际伤害;
        if (抗性_生命值 < 0) 
        {
            抗性_生命值 = 0;
        }


        // Starts or extends a 0.1 hurt flash, which 更新_状态更新 renders in tint slot 0.
        输出.输出_状态(this, "受伤", 0.1f);
    }
    #endregion
}
