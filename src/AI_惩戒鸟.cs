/*
 * Drives one unit's behaviour through the shared Data_主属性 component. Each FixedUpdate it first
 * handles death, then runs a small stand/walk state machine that steers toward the chosen enemy
 * and starts an attack or spell, then syncs the DragonBones animation with that state. Target
 * choice runs on an InvokeRepeating timer. It prefers units in 目标_目标组, which 事件响应_伤害 fills with
 * whoever damaged this unit, and falls back to every unit the game manager lists. The armature's
 * ATTACK, SPELL, ATTACK_END and SPELL_END frame events deal the damage and return the state to
 * stand.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.UI;


public class AI_惩戒鸟 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("速度")]
    public float 速度_当前速度;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    [Header("物体")]
    public GameObject 物体_死亡;

    /// <summary>
    /// Units that dealt positive damage to this one, each added once by 事件响应_伤害. Target scans try
    /// these first, and a target found here turns an attack into a spell.
    /// </summary>
    [Header("目标")]
    public List<Data_单位主属性> 目标_目标组 = new List<Data_单位主属性>();


    private void Start()
    {
        Manager_游戏管理器 GM = Manager_游戏管理器.GetManager;
        if (GM != null)
        {
            // The first scan is delayed by the manager's shared 检测单位_时间点, which each new unit
            // pushes forward by one frame's deltaTime and wraps to 0 past 检测单位_时间上限, so the scans
            // of units spawned together fall on different frames.
            InvokeRepeating("更新_目标集判断", GM.检测单位_时间点, GM.检测单位_时间间隔);

            GM.检测单位_时间点 += Time.deltaTime;
            if (GM.检测单位_时间点 > GM.检测单位_时间上限)
            {
                GM.检测单位_时间点 = 0;
            }
        }

        Data_主属性.动画_当前动画 = "stand";
        // Frame events from the armature deliver hits and the return to stand; see 响应_事件响应.
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);


        // One manual tick applies scale, state and the first animation before 状态_初始化 is set.
        FixedUpdate();
        Data_主属性.状态_初始化 = true;
    }
    /// <summary>
    /// Order matters: death is checked first, the state pass then sets 动画_当前动画, and the animation
    /// pass plays that state in the same step.
    /// </summary>
    private void FixedUpdate()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
    }

    public void 更新_生命值更新()
    {
        if (Data_主属性.抗性_生命值 <= 0)
        {
            // Health at or below zero spawns the death object for one second and removes this
            // unit; Destroy is deferred to the end of the frame, so the rest of this FixedUpdate
            // still runs.
            GameObject 死亡物体 = Instantiate(物体_死亡, transform.position,Quaternion.identity);
            Destroy(死亡物体, 1f);

            Destroy(gameObject);
        }
    }
    public void 更新_状态更新()
    {
        // The cooldown fills at a rate scaled by the global and attack animation factors and by
        // game speed, and it stops once it reaches 攻击_间隔上限; any factor of 0 freezes it.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        // Passing the current target itself skips the distance comparison in 判断_目标判断, so this
        // drops a target only if it died, shares this unit's side or became undetectable.
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false)
        {
            Data_主属性.判断_当前目标 = null;
        }


        // Only stand and walk are handled here; during attack and spell nothing moves, and the
        // animation events send the state back to stand.
        switch (Data_主属性.动画_当前动画)
        {
            case "stand":
                if (Data_主属性.状态_无法移动 == false)
                {
                    // Clearing 动画_播放动画 makes it differ from the new state, so 更新_动画更新 always
                    // starts the new clip.
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "walk";
                }
                break;

            case "walk":
                if (Data_主属性.判断_当前目标 == null)
                {
                    // Without a target the push eases toward horizontal speed in the facing
                    // direction, with a Lerp factor of deltaTime times game speed: at 0.02 and
                    // speed 1 it closes 2% of the gap per step. Facing is reset to 移动_前进方向 only
                    // after the push is computed, so a change takes effect next step.
                    Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, new Vector2(Data_主属性.移动_速度 * Data_主属性.移动_当前方向, 0) * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 1);
                    Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
                }
                else
                {
                    Vector3 移动目标;
                    // The approach point sits one unit above the target and 1 plus 判断_身长 away from
                    // it on this unit's side: facing right, with the target at x=10 and 身长 0.5, it
                    // is x=8.5.
                    if (Data_主属性.移动_当前方向 > 0)
                    {
                        移动目标 = Data_主属性.判断_当前目标.transform.position + new Vector3(-1 - Data_主属性.判断_当前目标.判断_身长, 1, 0);
                    }
                    else
                    {
                        移动目标 = Data_主属性.判断_当前目标.transform.position + new Vector3(1 + Data_主属性.判断_当前目标.判断_身长, 1, 0);
                    }


                    // The push follows the full direction to that point, so this unit also moves
                    // vertically.
                    Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, (移动目标 - transform.position).normalized * Data_主属性.移动_速度 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 1);

                    if (Data_主属性.判断_当前目标.transform.position.x > transform.position.x)
                    {
                        Data_主属性.移动_当前方向 = 1;
                    }
                    else
                    {
                        Data_主属性.移动_当前方向 = -1;
                    }

                    // An attack starts only when the cooldown is full and the target passes the
                    // in-range check; a target already in 目标_目标组 starts spell instead of attack.
                    if (Data_主属性.攻击_间隔 >= Data_主属性.攻击_间隔上限)
                    {
                        if (判断_目标判断_攻击(Data_主属性.判断_当前目标) == true)
                        {
                            bool 判断 = false;
                            if (目标_目标组.Count > 0)
                            {
                                for (int i = 0; i < 目标_目标组.Count; i++)
                                {
                                    if (目标_目标组[i] == Data_主属性.判断_当前目标)
                                    {
                                        判断 = true;
                                        break;
                                    }
                                }
                            }

                            if (判断 == false)
                            {
                                Data_主属性.动画_播放动画 = "";
                                Data_主属性.动画_当前动画 = "attack";
                            }
                            else
                            {
                                Data_主属性.动画_播放动画 = "";
                                Data_主属性.动画_当前动画 = "spell";
                            }
                        }
                    }
                }


                // The push is applied in world space whether or not there is a target.
                transform.Translate(Data_主属性.移动_移动力, Space.World);
                break;
        }
    }
    public void 更新_动画更新()
    {
        // A negative 移动_当前方向 mirrors the armature on x while keeping a uniform size.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);


        // A new clip fades in only when the state changed or 动画_播放动画 was cleared.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            int Index = 0;
            if (Data_主属性.动画_播放动画 == "walk")
            {
                // Integer Random.Range excludes its maximum, so Index is 0 and the clip played is
                // walk0, in line with the name-plus-0 pattern of the other states.
                Index = UnityEngine.Random.Range(0, 1);
            }

            Data_主属性.Data_Arm.animation.FadeIn(Data_主属性.动画_播放动画 + Index, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        // Play speed is re-rolled between 0.8 and 1.2 times the scaled rate on every step: stand
        // and walk follow the move factor, attack and spell the attack factor.
        switch (Data_主属性.动画_播放动画)
        {
            case "stand":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f,1.2f);
                break;

            case "walk":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;

            case "attack":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;

            case "spell":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
        }
    }

    /// <summary>
    /// Runs on the InvokeRepeating timer and after each ATTACK_END. Unless an attack is playing, it
    /// clears the target and scans 目标_目标组: the first valid entry is taken, and later ones replace
    /// it only when 判断_目标判断 finds them nearer.
    /// </summary>
    public void 更新_目标集判断()
    {
        bool 检测 = false;
        Data_主属性.状态_惩戒鸟攻击 = false;

        if (目标_目标组.Count > 0 && Data_主属性.动画_当前动画 != "attack")
        {
            Data_主属性.判断_当前目标 = null;
            for (int i = 0; i < 目标_目标组.Count; i++)
            {
                if (目标_目标组[i] != null)
                {
                    if (判断_目标判断(目标_目标组[i]) == true)
                    {
                        Data_主属性.判断_当前目标 = 目标_目标组[i];
                        Data_主属性.状态_惩戒鸟攻击 = true;
                        检测 = true;
                    }
                }
            }
        }

        // When no 目标_目标组 entry was picked, including while attacking, every unit the manager lists
        // is scanned. The target is not cleared on this path, so a candidate must beat the
        // existing target's distance.
        if (检测 == false)
        {
            List<Data_单位主属性> 单位组 = Manager_游戏管理器.GetManager.单位集_总单位集;
            for (int i = 0; i < 单位组.Count; i++)
            {
                if (单位组[i] != null)
                {
                    if (判断_目标判断(单位组[i]) == true)
                    {
                        Data_主属性.判断_当前目标 = 单位组[i];
                    }
                }
            }
        }
    }
    /// <summary>
    /// Rejects dead, same-side and undetectable units. It returns true when there is no current
    /// target or data is the current target. Otherwise it compares the distances to each unit's
    /// approach point, each weighted by that unit's 属性_尺寸, and returns true only when data's is
    /// strictly smaller.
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


        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            Vector3 自己目标;
            Vector3 检测目标;
            if (Data_主属性.移动_当前方向 > 0)
            {
                自己目标 = Data_主属性.判断_当前目标.transform.position + new Vector3(-1 - Data_主属性.判断_当前目标.判断_身长, 1, 0);
                检测目标 = data.transform.position + new Vector3(-1 - data.判断_身长, 1, 0);
            }
            else
            {
                自己目标 = Data_主属性.判断_当前目标.transform.position + new Vector3(1 + Data_主属性.判断_当前目标.判断_身长, 1, 0);
                检测目标 = data.transform.position + new Vector3(1 + data.判断_身长, 1, 0);
            }

            if (Vector3.Distance(transform.position, 检测目标) * data.属性_尺寸 < Vector2.Distance(transform.position, 自己目标) * Data_主属性.判断_当前目标.属性_尺寸)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Besides the shared checks, it rejects a unit that lies behind this one by more than its
    /// 判断_身长, relative to facing. It then accepts when the centre distance is at most 攻击_范围 plus
    /// 判断_身长, so range 2 and 身长 0.5 allow 2.5.
    /// </summary>
    private bool 判断_目标判断_攻击(Data_单位主属性 data)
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


        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x - data.判断_身长)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x + data.判断_身长)
            {
                return false;
            }
        }

        if (Vector2.Distance(transform.position, data.transform.position) <= Data_主属性.攻击_范围 + data.判断_身长)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Same as the attack check but with twice the range, so range 2 and 身长 0.5 allow 4.5.
    /// </summary>
    private bool 判断_目标判断_技能(Data_单位主属性 data)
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


        if (Data_主属性.移动_当前方向 > 0)
        {
            if (data.transform.position.x < transform.position.x - data.判断_身长)
            {
                return false;
            }
        }
        else
        {
            if (data.transform.position.x > transform.position.x + data.判断_身长)
            {
                return false;
            }
        }

        if (Vector2.Distance(transform.position, data.transform.position) <= Data_主属性.攻击_范围 * 2 + data.判断_身长)
        {
            return true;
        }

        return false;
    }


    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "ATTACK":
                // The hit frame re-checks range and facing, so a target that moved away takes no
                // damage and the cooldown is not reset.
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (判断_目标判断_攻击(Data_主属性.判断_当前目标) == true)
                    {
                        float 倍数 = UnityEngine.Random.Range(0.8f, 1.2f);
                        Data_主属性.攻击_间隔 = 0;
                        // 音效_攻击 needs at least one clip, because its index comes from
                        // Random.Range(0, Count).
                        输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                        输出.输出_伤害(Data_主属性.判断_当前目标.gameObject, Data_主属性.gameObject,
                            Data_主属性.攻击_伤害 * 倍数, Data_主属性.攻击_击退, (Data_主属性.判断_当前目标.transform.position - this.transform.position).normalized,
                            伤害_属性类型.物理, 伤害_弹药类型.近战);
                        输出.输出_状态(Data_主属性.判断_当前目标, "受伤", 0.1f);
                    }
                }
                break;

            case "SPELL":
                // The spell hits every in-range entry of 目标_目标组 for 1200 times base damage times a
                // 0.8 to 1.2 roll per target, and each hit resets the cooldown.
                if (目标_目标组.Count > 0)
                {
                    for (int i = 0; i < 目标_目标组.Count; i++)
                    {
                        if (目标_目标组[i] != null)
                        {
                            if (判断_目标判断_技能(目标_目标组[i]) == true)
                            {
                                float 倍数 = UnityEngine.Random.Range(0.8f, 1.2f);
                                Data_主属性.攻击_间隔 = 0;
                                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                                输出.输出_伤害(目标_目标组[i].gameObject, Data_主属性.gameObject,
                                    Data_主属性.攻击_伤害 * 1200 * 倍数, Data_主属性.攻击_击退, (目标_目标组[i].transform.position - this.transform.position).normalized,
                                    伤害_属性类型.物理, 伤害_弹药类型.近战);
                                输出.输出_状态(目标_目标组[i], "受伤", 0.1f);
                            }
                        }
                    }
                }
                break;
            // After an attack the state returns to stand and targets are rescanned at once instead
            // of waiting for the timer.
            case "ATTACK_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "stand";
                更新_目标集判断();
                break;
            case "SPELL_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "stand";
                break;
        }
    }
    /// <summary>
    /// A[1] is cast to the attacker GameObject and A[2] to a float damage, without checks. Damage
    /// from a bullet that has an owner is credited to the owner, and a positive hit from a unit
    /// adds that unit to 目标_目标组 unless it is already there.
    /// </summary>
    public void 事件响应_伤害(object[] A)
    {
        GameObject 攻击者 = (GameObject)A[1];
        float 伤害 = (float)A[2];

        if (攻击者 != null)
        {
            Data_子弹主属性 子弹属性 = 攻击者.GetComponent<Data_子弹主属性>();
            if (子弹属性 != null)
            {
                if (子弹属性.Data_主人 != null)
                {
                    攻击者 = 子弹属性.Data_主人.gameObject;
                }
            }
        }

        if (伤害 > 0 && 攻击者 != null)
        {
            Data_单位主属性 Data;
            Data = 攻击者.GetComponent<Data_单位主属性>();

            if (Data != null)
            {
                bool 检测 = false;
                if (目标_目标组.Count > 0)
                {
                    for (int i = 0; i < 目标_目标组.Count; i++)
                    {
                        if (目标_目标组[i] == Data)
                        {
                            检测 = true;
                            break;
                        }
                    }
                }

                if (检测 == false)
                {
                    目标_目标组.Add(Data);
                }
            }
        }
    }
}
