/*
 * Drives a flying boss unit whose movement, aim and attacks are written into a shared Data_单位主属性
 * record each physics tick. Start schedules a repeating target scan and hooks armature events,
 * then FixedUpdate runs health checks, the state machine and animation sync in that order. Below
 * half health the unit enters a one-time spin phase that raises its stats and then switches it to
 * dashing for good; without that, it alternates between summoning and dashing on a timer. All
 * movement logic runs only while the current animation is "stand", and every rate is scaled by the
 * manager's game speed.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_克苏鲁之眼 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_吼叫 = new List<AudioClip>();
    public List<AudioClip> 音效_快速吼叫 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();

    [Header("状态")]
    public 状态机 状态_状态机;
    /// <summary>
    /// Accumulates while the unit is not enraged; on reaching 状态_状态计时器上限 (10 seconds by default at
    /// game speed 1) it resets and flips the summon/dash state.
    /// </summary>
    public float 状态_状态计时器;
    public float 状态_状态计时器上限 = 10f;
    /// <summary>
    /// Cooldown before the next dash may start; a dash may begin only when this is zero or below.
    /// </summary>
    public float 状态_冲刺计时器;

    /// <summary>
    /// True from dash launch until the dash's movement decays below 0.1, and during that time no
    /// new dash is aimed.
    /// </summary>
    public bool 状态_冲刺中;

    /// <summary>
    /// Set once at half health and never cleared in this class, so the summon/dash timer cycle
    /// stops for good afterwards.
    /// </summary>
    public bool 状态_狂暴;
    [Header("狂暴")]
    public float 狂暴_旋转速度;
    /// <summary>
    /// Spin acceleration per second; it starts positive and is flipped to negative times 1.5 at the
    /// spin peak, which also marks that the stat boost has already been applied.
    /// </summary>
    public float 狂暴_旋转速度加值 = 600f;
    /// <summary>
    /// Counts short-cooldown enraged dashes so that every third one gets a long cooldown.
    /// </summary>
    public int 狂暴_攻击次数;

    public float 召唤_间隔;
    [Header("召唤")]
    public float 召唤_间隔上限 = 1f;

    [Header("移动")]
    public Vector2 移动_目标点;

    [Header("速度")]
    public float 速度_当前速度;

    [Header("物体")]
    public GameObject 物体_狂暴;
    public GameObject 物体_死亡;
    public GameObject 物体_召唤物;
    public GameObject 物体_残影;

    [Header("残影")]
    public float 残影_间隔 = .1f;

    /// <summary>
    /// Behaviour states read by the switch in 更新_状态更新; only 召唤 and 冲刺 need a current target.
    /// </summary>
    public enum 状态机
    {
        召唤,
        冲刺,
        狂暴,
        逃跑,
    }

    private void Start()
    {
        // The manager hands out a shifting start offset so different units' scans start at
        // different times; the offset grows by one frame's delta per unit and wraps to 0 past its
        // cap.
        Manager_游戏管理器 管理者 = Manager_游戏管理器.GetManager;
        if (管理者 != null)
        {
            InvokeRepeating(nameof(更新_目标集判断), 管理者.检测单位_时间点, 管理者.检测单位_时间间隔);
            管理者.检测单位_时间点 += Time.deltaTime;
            if (管理者.检测单位_时间点 > 管理者.检测单位_时间上限)
            {
                管理者.检测单位_时间点 = 0;
            }
        }
        Data_主属性.动画_当前动画 = "stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Running one tick immediately applies scale and the starting animation before the
        // initialized flag is set.
        FixedUpdate();
        Data_主属性.状态_初始化 = true;
    }

    private void FixedUpdate()
    {
        // Order matters: health is checked first so a dead unit is destroyed before state and
        // animation run, and enrage is set before the state switch reads it.
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
    }

    public void 更新_生命值更新()
    {
        // The 状态_狂暴 flag makes this fire only once; it forces the rage state regardless of which
        // state was active.
        if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值上限 * 0.5f && 状态_狂暴 == false)
        {
            状态_狂暴 = true;
            状态_状态机 = 状态机.狂暴;
            召唤_间隔 = 召唤_间隔上限;
        }
        if (Data_主属性.抗性_生命值 <= 0)
        {
            // The death effect is cleaned up after one second, independently of this unit's own
            // destruction.
            GameObject 死亡物体 = Instantiate(物体_死亡, transform.position, Quaternion.identity);
            输出.输出_音效(音效_死亡[UnityEngine.Random.Range(0, 音效_死亡.Count)]);
            Destroy(死亡物体, 1);
            Destroy(gameObject);
        }
    }

    public void 更新_状态更新()
    {
        // Facing always follows the forward direction, which 更新_动画更新 then uses to mirror the
        // scale.
        Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;

        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        if (状态_状态计时器 < 状态_状态计时器上限)
        {
            状态_状态计时器 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        // Passing the target itself skips the distance comparison, so this only drops a target
        // that died, joined this faction or became undetectable.
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false)
        {
            Data_主属性.判断_当前目标 = null;
        }

        // Any other animation freezes all AI logic and the final Translate for that tick.
        if (Data_主属性.动画_当前动画 == "stand")
        {
            // Example: with a 10 second cap the unit summons for 10 s, dashes for 10 s, and so on;
            // once enraged this toggle is skipped.
            if (状态_狂暴 == false && 状态_状态计时器 >= 状态_状态计时器上限)
            {
                状态_状态计时器 = 0;
                if (状态_状态机 == 状态机.冲刺)
                {
                    状态_状态机 = 状态机.召唤;
                }
                else
                {
                    状态_状态机 = 状态机.冲刺;
                }
            }
            // With no target the unit drifts horizontally along its facing, easing in faster (rate
            // 5 instead of 0.75) at or below a quarter health; rage and escape run their own logic
            // without a target.
            if (Data_主属性.判断_当前目标 == null && 状态_状态机 != 状态机.逃跑 && 状态_状态机 != 状态机.狂暴)
            {
                if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值上限 * 0.25f)
                {
                    Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, new Vector2(Data_主属性.移动_速度 * Data_主属性.移动_当前方向, 0) * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 5f);
                }
                else
                {
                    Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, new Vector2(Data_主属性.移动_速度 * Data_主属性.移动_当前方向, 0) * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * .75f);
                }
                Data_主属性.Data_Arm.transform.up = Vector2.Lerp(Data_主属性.Data_Arm.transform.up, Data_主属性.移动_移动力.normalized, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
            }
            else
            {
                // The summon and dash cases dereference the current target; they are reached only
                // when one exists, because a null target in those states takes the drift branch
                // above.
                switch (状态_状态机)
                {
                    case 状态机.召唤:
                        // Hovers 8 units above the target while turning the arm to face it.
                        移动_目标点 = Data_主属性.判断_当前目标.transform.position + new Vector3(0, 8f);
                        Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, ((Vector3)移动_目标点 - transform.position).normalized * Data_主属性.移动_速度 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 0.75f);
                        Data_主属性.Data_Arm.transform.up = Vector2.Lerp(Data_主属性.Data_Arm.transform.up, (Data_主属性.判断_当前目标.transform.position - transform.position).normalized, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 3);
                        if (召唤_间隔 < 召唤_间隔上限)
                        {
                            召唤_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                        }
                        // Minions spawn 2 units along the arm's up vector, inherit faction and
                        // forward direction, and get an initial push along that vector.
                        if (召唤_间隔 >= 召唤_间隔上限)
                        {
                            召唤_间隔 = 0;
                            Data_单位主属性 数据 = Instantiate(物体_召唤物, transform.position + Data_主属性.Data_Arm.transform.up * 2, Quaternion.identity).GetComponent<Data_单位主属性>();
                            if (数据 != null)
                            {
                                数据.判断_阵营 = Data_主属性.判断_阵营;
                                数据.移动_前进方向 = Data_主属性.移动_前进方向;
                                数据.移动_移动力 = Data_主属性.Data_Arm.transform.up * 3 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                            }
                        }
                        break;
                    case 状态机.冲刺:
                        if (状态_冲刺中 == false)
                        {
                            Data_主属性.Data_Arm.transform.up = Vector2.Lerp(Data_主属性.Data_Arm.transform.up, Data_主属性.移动_移动力.normalized, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 3);
                            // While lining up, the steering goal is jittered by up to one unit on
                            // each axis around the target.
                            Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, ((Data_主属性.判断_当前目标.transform.position + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) - transform.position).normalized * Data_主属性.移动_速度 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * .75f);

                            if (状态_冲刺计时器 <= 0)
                            {
                                // Launch range is 8 units, widened to 12 once enraged.
                                float 范围值 = 8;
                                if (状态_狂暴)
                                {
                                    范围值 = 12f;
                                }
                                if (Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) <= 范围值)
                                {
                                    状态_冲刺中 = true;
                                    if (状态_狂暴)
                                    {
                                        if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值上限 * 0.25f)
                                        {
                                            输出.输出_音效(音效_快速吼叫[UnityEngine.Random.Range(0, 音效_快速吼叫.Count)]);
                                        }
                                        else
                                        {
                                            输出.输出_音效(音效_吼叫[UnityEngine.Random.Range(0, 音效_吼叫.Count)]);
                                        }
                                        // Enraged cooldowns: at a quarter health or below 0.1 s;
                                        // otherwise the pattern is 0.5, 0.5, 2 seconds, as 狂暴_攻击次数
                                        // goes 0, 1, 2 and back to 0.
                                        if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值上限 * 0.25f)
                                        {
                                            状态_冲刺计时器 = 0.1f;
                                        }
                                        else if (狂暴_攻击次数 < 2)
                                        {
                                            状态_冲刺计时器 = 0.5f;
                                            狂暴_攻击次数++;
                                        }
                                        else
                                        {
                                            状态_冲刺计时器 = 2;
                                            狂暴_攻击次数 = 0;
                                        }
                                        // Launch speed is 9 times base at a quarter health or
                                        // below, 4 times when enraged, and 2 times with a 1.5 s
                                        // cooldown before enrage; the arm then snaps to the launch
                                        // direction.
                                        if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值上限 * 0.25f)
                                        {
                                            Data_主属性.移动_移动力 = (Data_主属性.判断_当前目标.transform.position - transform.position).normalized * Data_主属性.移动_速度 * 9 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime;
                                        }
                                        else
                                        {
                                            Data_主属性.移动_移动力 = (Data_主属性.判断_当前目标.transform.position - transform.position).normalized * Data_主属性.移动_速度 * 4 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime;
                                        }
                                    }
                                    else
                                    {
                                        状态_冲刺计时器 = 1.5f;
                                        Data_主属性.移动_移动力 = (Data_主属性.判断_当前目标.transform.position - transform.position).normalized * Data_主属性.移动_速度 * 2 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime;
                                    }

                                    Data_主属性.Data_Arm.transform.up = Data_主属性.移动_移动力.normalized;
                                }
                            }
                            else
                            {
                                // At a quarter health or below any remaining cooldown is cleared
                                // at once, so the unit can relaunch as soon as it is back in range
                                // after a dash ends.
                                if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值上限 * 0.25f)
                                {
                                    状态_冲刺计时器 = 0;
                                }
                                else
                                {
                                    状态_冲刺计时器 -= Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                                }
                            }
                        }
                        else
                        {
                            Data_主属性.Data_Arm.transform.up = Vector2.Lerp(Data_主属性.Data_Arm.transform.up, Data_主属性.移动_移动力.normalized, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 3);
                            if (状态_狂暴)
                            {
                                // At a quarter health or below the dash brakes fastest (rate 5)
                                // and leaves an afterimage every 0.03 seconds of scaled time, each
                                // aligned with the arm.
                                if (Data_主属性.抗性_生命值 <= Data_主属性.抗性_生命值上限 * 0.25f)
                                {
                                    Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, Vector2.zero, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 5);
                                    残影_间隔 += Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                                    if (残影_间隔 >= 0.03f)
                                    {
                                        Data_主属性.Data_Arm.transform.up = Vector2.Lerp(Data_主属性.Data_Arm.transform.up, Data_主属性.移动_移动力.normalized, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 3);
                                        残影_间隔 = 0;
                                        Instantiate(物体_残影, transform.position, Quaternion.identity).transform.up = Data_主属性.Data_Arm.transform.up;
                                    }
                                }
                                else
                                {
                                    Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, Vector2.zero, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 1.5f);
                                }
                            }
                            else
                            {
                                Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, Vector2.zero, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 0.8f);
                            }
                            // The distance from zero is the movement's magnitude, so the dash ends
                            // once it has almost fully decayed.
                            if (Vector2.Distance(Vector2.zero, Data_主属性.移动_移动力) < 0.1f)
                            {
                                状态_冲刺中 = false;
                            }
                        }
                        break;
                    case 状态机.狂暴:
                        // Minions come only while the spin rate is above 600; after each one the
                        // interval restarts 0.25 below its cap, so with the default cap of 1 they
                        // appear every 0.25 seconds.
                        if (狂暴_旋转速度 > 600)
                        {
                            if (召唤_间隔 < 召唤_间隔上限)
                            {
                                召唤_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                            }
                            if (召唤_间隔 >= 召唤_间隔上限)
                            {
                                召唤_间隔 = 召唤_间隔上限 - 0.25f;
                                Data_单位主属性 数据 = Instantiate(物体_召唤物, transform.position + Data_主属性.Data_Arm.transform.up * 2, Quaternion.identity).GetComponent<Data_单位主属性>();
                                if (数据 != null)
                                {
                                    数据.判断_阵营 = Data_主属性.判断_阵营;
                                    数据.移动_前进方向 = Data_主属性.移动_前进方向;
                                    数据.移动_移动力 = Data_主属性.Data_Arm.transform.up * 3 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                                }
                            }
                        }

                        Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, Vector2.zero, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 1f);
                        // Example at game speed 1 with the default 600: the rate climbs from 0 to
                        // 1500 in 2.5 s, then falls at 900 per second back to 0 in about 1.7 s.
                        狂暴_旋转速度 += 狂暴_旋转速度加值 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                        // Negative z rotates the arm clockwise, in degrees per second.
                        Data_主属性.Data_Arm.transform.Rotate(new Vector3(0, 0, -1) * 狂暴_旋转速度 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);

                        // The positive-acceleration check makes this peak block run once: the head
                        // slot switches to its second display, an effect spawns and armor is
                        // zeroed while damage and speed are multiplied.
                        if (狂暴_旋转速度 >= 1500 && 狂暴_旋转速度加值 > 0)
                        {
                            狂暴_旋转速度加值 *= -1.5f;
                            Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 1;
                            GameObject 物体 = Instantiate(物体_狂暴, transform.position + Data_主属性.Data_Arm.transform.up * 1.25f, Quaternion.identity);
                            输出.输出_音效(音效_吼叫[UnityEngine.Random.Range(0, 音效_吼叫.Count)]);
                            Destroy(物体, 1);
                            Data_主属性.抗性_护甲 = 0;
                            Data_主属性.攻击_伤害 *= 2.5f;
                            Data_主属性.移动_速度 *= 1.5f;
                        }
                        // When the spin has wound down, the unit dashes from then on, because the
                        // enraged flag stops the timer toggle.
                        if (狂暴_旋转速度 <= 0 && 狂暴_旋转速度加值 < 0)
                        {
                            状态_状态机 = 状态机.冲刺;
                        }
                        break;
                    case 状态机.逃跑:
                        Data_主属性.Data_Arm.transform.up = Vector2.Lerp(Data_主属性.Data_Arm.transform.up, Data_主属性.移动_移动力.normalized, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 3);
                        // Flees along the up-left diagonal at twice base speed.
                        Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, new Vector2(-1, 1) * Data_主属性.移动_速度 * 2 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 1.5f);
                        break;
                }
            }

            // Movement is applied through the transform here, only while standing, scaled again by
            // game speed.
            transform.Translate(Data_主属性.移动_移动力 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
    }

    public void 更新_动画更新()
    {
        // A negative facing mirrors the x scale while keeping the size uniform.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            // The clip name is the animation name plus a variant number, for example "stand0".
            int 种类 = 0;
            if (Data_主属性.动画_播放动画 == "walk")
            {
                // Integer Random.Range excludes its upper bound, so this yields 0.
                种类 = UnityEngine.Random.Range(0, 1);
            }
            Data_主属性.Data_Arm.animation.FadeIn(Data_主属性.动画_播放动画 + 种类, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.动画_播放动画 == "stand")
        {
            // The stand playback rate is re-randomised between 0.8 and 1.2 every tick.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    public void 更新_目标集判断()
    {
        List<Data_单位主属性> 数据集 = Manager_游戏管理器.GetManager.单位集_总单位集;
        // Each candidate that passes the check replaces the target and becomes the new distance
        // baseline, so the scan ends on the valid unit with the smallest size-weighted distance,
        // or keeps the old target if none beats it.
        for (int i = 0; i < 数据集.Count; i++)
        {
            if (数据集[i] != null)
            {
                if (判断_目标判断(数据集[i]))
                {
                    Data_主属性.判断_当前目标 = 数据集[i];
                }
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        // Dead units, same-faction units and units with any undetectable flag are rejected.
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战)
        {
            return false;
        }
        // Distances are weighted by each unit's size. Example: a candidate 6 away with size 1
        // scores 6, and a current target 4 away with size 2 scores 8, so the candidate passes.
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && Vector2.Distance(transform.position, data.transform.position) * data.属性_尺寸 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) * Data_主属性.判断_当前目标.属性_尺寸)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Receives the armature frame events registered in Start; the body takes no action.
    /// </summary>
    private void 响应_事件响应(string type, EventObject obj)
    {
    }
}
