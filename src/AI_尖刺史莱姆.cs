/*
 * Drives a slime enemy that hops around and fires spikes at nearby opponents. Each physics step it
 * checks for death, probes for ground and applies gravity, refills its attack, jump and shot
 * timers, and picks the next state from the current animation name. DragonBones frame events then
 * finish each state: they launch the jump, spawn the bullets or return to "stand". A repeating
 * scan keeps the nearest valid enemy in 判断_当前目标. All movement and state values live on the shared
 * Data_主属性 component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

using DragonBones;

public class AI_尖刺史莱姆 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    /// <summary>
    /// Counts up to 属性_跳跃间隔上限, and a jump can start only once it gets there. Starting equal to the
    /// cap means the first jump is ready at once.
    /// </summary>
    public float 属性_跳跃间隔 = 2.0f;
    public float 属性_跳跃间隔上限 = 2.0f;

    /// <summary>
    /// Set back to 0 by the ATTACK event, then refills the same way as the jump timer.
    /// </summary>
    public float 属性_射击间隔 = 0.5f;
    public float 属性_射击间隔上限 = 0.5f;

    [Header("属性")]
    public int 属性_颜色;

    [Header("速度")]
    public float 速度_当前速度;

    [Header("物体")]
    public GameObject 物体_死亡;
    /// <summary>
    /// Prefab that is instantiated four times per ATTACK event. It must carry a Data_子弹主属性
    /// component.
    /// </summary>
    public GameObject 物体_子弹;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_射击 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();

    void Start()
    {
        // The manager's shared time point offsets the first target scan of each unit. Each start
        // moves it on by one frame's deltaTime, and it wraps to 0 past the cap, so scans from many
        // units are spread apart.
        Manager_游戏管理器 manager = Manager_游戏管理器.GetManager;
        if (manager != null)
        {
            InvokeRepeating("更新_目标集判断", manager.检测单位_时间点, manager.检测单位_时间间隔);
            manager.检测单位_时间点 += Time.deltaTime;
            if (manager.检测单位_时间点 > manager.检测单位_时间上限)
            {
                manager.检测单位_时间点 = 0;
            }
        }

        Data_主属性.动画_当前动画 = "stand";

        // Frame events from the armature drive every state change that waits on an animation.
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);

        // Runs one step at once so ground contact and the first animation are set before the flag
        // below.
        FixedUpdate();

        Data_主属性.状态_初始化 = true;

        Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 属性_颜色;
    }
    void FixedUpdate()
    {
        // Death is checked first. Destroy only takes effect at the end of the frame, so the state
        // and animation updates still run in this step.
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
    }

    //逻辑更新
    public void 更新_生命值更新()
    {
        //死亡判断
        if (Data_主属性.抗性_生命值 <= 0)
        {
            GameObject died = Instantiate(物体_死亡, transform.position, Quaternion.identity);
            输出.输出_音效(音效_死亡[UnityEngine.Random.Range(0, 音效_死亡.Count)]);
            Destroy(died, 1);
            Destroy(gameObject);
        }
    }
    public void 更新_状态更新()
    {
        //物理状况逻辑获取

        Data_主属性.移动_站在地上 = false;
        // Probes a point 0.05 below the pivot. Any collider tagged 地面 there counts as ground.
        Collider2D[] manyColliders = Physics2D.OverlapPointAll(new Vector2(transform.position.x, transform.position.y - 0.05f));
        if (manyColliders.Length != 0)
        {
            for (int i = 0; i < manyColliders.Length; i++)
            {
                if (manyColliders[i].tag == "地面")
                {
                    Data_主属性.移动_站在地上 = true;
                    break;
                }
            }
        }

        if (!Data_主属性.移动_站在地上)
        {
            if (Data_主属性.移动_重力影响)
            {
                // Example: with gravity 20, deltaTime 0.02 and game speed 1, vertical speed drops
                // by 0.4 each step until ground is found.
                Data_主属性.移动_Y移动 -= Data_主属性.移动_重力 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
            }
            transform.Translate(new Vector2(0, Data_主属性.移动_Y移动) * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
        }

        //间隔增加
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // All three timers fill at the rate of the global animation and attack-animation
            // multipliers times game speed, so slowing attacks also slows jumps.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        if (属性_跳跃间隔 < 属性_跳跃间隔上限)
        {
            属性_跳跃间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        if (属性_射击间隔 < 属性_射击间隔上限)
        {
            属性_射击间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        //目标状况逻辑

        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }

        // Only "stand" and "walk" act here. The "*_redy" and "attack" states wait for their
        // animation events.
        switch (Data_主属性.动画_当前动画)
        {
            case "stand":
                if (!Data_主属性.状态_无法移动)
                {
                    if (Data_主属性.判断_当前目标 != null)
                    {
                        // With a target, a jump also needs the shot timer to be full, because both
                        // choices sit inside this branch.
                        if (Data_主属性.移动_站在地上 && 属性_射击间隔 >= 属性_射击间隔上限)
                        {
                            if (判断_目标判断_射击(Data_主属性.判断_当前目标))
                            {
                                // Clearing the playing name makes 更新_动画更新 fade the new animation
                                // in on the next call.
                                Data_主属性.动画_播放动画 = "";
                                Data_主属性.动画_当前动画 = "attack";
                                break;
                            }

                            if (Data_主属性.移动_站在地上 && 属性_跳跃间隔 >= 属性_跳跃间隔上限)
                            {
                                Data_主属性.动画_播放动画 = "";
                                Data_主属性.动画_当前动画 = "walk_redy";
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (Data_主属性.移动_站在地上 && 属性_跳跃间隔 >= 属性_跳跃间隔上限)
                        {
                            Data_主属性.动画_播放动画 = "";
                            Data_主属性.动画_当前动画 = "walk_redy";
                            break;
                        }
                    }
                }
                break;
            case "walk":
                if (Data_主属性.状态_无法移动)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "stand";
                    break;
                }

                // Example: speed 3, direction -1, multipliers 1 and deltaTime 0.02 move the slime
                // -0.06 along x per step.
                Data_主属性.移动_移动力 = new Vector2(速度_当前速度 * Data_主属性.移动_当前方向, 0) * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                transform.Translate(Data_主属性.移动_移动力, Space.World);

                if (Data_主属性.移动_站在地上)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "stand_redy";
                    // Landing resets the jump timer to a random 0–0.5, so with a cap of 2 the next
                    // hop waits about 1.5–2 units of scaled time.
                    属性_跳跃间隔 = UnityEngine.Random.Range(0, 0.5f);
                }
                break;
            default:
                break;
        }
    }
    public void 更新_动画更新()
    {
        // A direction of -1 mirrors the sprite, and 属性_尺寸 scales all axes.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);

        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int Index = 0;
            if (Data_主属性.动画_播放动画 == "walk")
            {
                // The int overload excludes its upper bound, so Index stays 0 and every clip is
                // played by name plus "0", such as "walk0".
                Index = UnityEngine.Random.Range(0, 1);
            }
            Data_主属性.Data_Arm.animation.FadeIn(Data_主属性.动画_播放动画 + Index, -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        switch (Data_主属性.动画_播放动画)
        {
            case "stand":
                // The time scale is re-rolled between 0.8 and 1.2 every step, which makes each
                // unit's pace jitter. Only "attack" uses the attack multiplier.
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "stand_redy":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "walk":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "walk_redy":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
                break;
            default:
                break;
        }
    }


    //目标选择
    public void 更新_目标集判断()
    {
        // Every valid unit overwrites the target, but a candidate passes only if it is strictly
        // nearer than the current one. The last unit kept is therefore the nearest.
        List<Data_单位主属性> allDatas = Manager_游戏管理器.GetManager.单位集_总单位集;
        for (int i = 0; i < allDatas.Count; i++)
        {
            if (allDatas[i] != null && 判断_目标判断(allDatas[i]))
            {
                Data_主属性.判断_当前目标 = allDatas[i];
            }
        }
    }
    bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }

        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            //阵营判断
            return false;
        }

        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战)
        {
            //状态检测
            return false;
        }

        // Units 7 or more apart vertically are ignored.
        if (Mathf.Abs(transform.position.y - data.transform.position.y) >= 7)
        {
            //Y轴判断
            return false;
        }

        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标)
        {
            //距离判断
            if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.属性_尺寸 >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.属性_尺寸)
            {
                //距离判断
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Same rules as the melee check, except it tests 无法检测_远程 and requires an edge distance under 5
    /// instead of comparing targets.
    /// </summary>
    bool 判断_目标判断_射击(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }

        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            //阵营判断
            return false;
        }

        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_远程)
        {
            //状态检测
            return false;
        }

        if (Mathf.Abs(transform.position.y - data.transform.position.y) >= 7)
        {
            //Y轴判断
            return false;
        }

        //X判断
        if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.属性_尺寸 >= 5)
        {
            return false;
        }

        return true;
    }

    //动画结果响应
    void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "STAND_REDY":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "stand";
                break;
            case "WALK_REDY":
                // Without a target the slime hops in its wander direction, which walls reverse.
                if (Data_主属性.判断_当前目标 == null)
                {
                    Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
                }
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "walk";

                // The int overload gives a default vertical speed of 7 to 13.
                Data_主属性.移动_Y移动 = UnityEngine.Random.Range(7, 14);

                速度_当前速度 = Data_主属性.移动_速度;

                if (Data_主属性.判断_当前目标 != null)
                {
                    // Targets with 0.8·|dx| of 6 or less, so |dx| up to 7.5, get an aimed arc. It
                    // aims at the target's top, or at its middle when 判断_中心点判断 is set, and is
                    // clamped to 4–16. Example: X 4, same height, 身高 2, speed 5, gravity 20 gives
                    // (4+1)/5·10 = 10.
                    float X = Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) * 0.8f;
                    if (X <= 6)
                    {
                        float 身高 = Data_主属性.判断_当前目标.判断_身高;
                        if (Data_主属性.判断_当前目标.判断_中心点判断)
                        {
                            身高 /= 2;
                        }

                        Data_主属性.移动_Y移动 = (X + (Data_主属性.判断_当前目标.transform.position.y - transform.position.y + 身高) * 0.5f) / Data_主属性.移动_速度 * ((Data_主属性.移动_重力) / 2);
                        if (Data_主属性.移动_Y移动 > 16)
                        {
                            Data_主属性.移动_Y移动 = 16;
                        }
                        if (Data_主属性.移动_Y移动 < 4)
                        {
                            Data_主属性.移动_Y移动 = 4;
                        }
                    }
                if (Data_主属性.判断_当前目标.transform.position.x > transform.position.x)
                 {//前后判断
                     Data_主属性.移动_当前方向 = 1;
                 }
                 else
                 {
                     Data_主属性.移动_当前方向 = -1;
                 }
                }

                // Lifts the slime so the ground probe 0.05 below starts clear of the floor and the
                // walk state doesn't end in this same step.
                transform.Translate(new Vector2(0, 0.1f), Space.World);

                break;
            case "ATTACK":
                属性_射击间隔 = 0;
                输出.输出_音效(音效_射击[UnityEngine.Random.Range(0, 音效_射击.Count)]);

                // The first loop fires left-leaning spikes at x offsets -0.6 and -0.2 with
                // knockback 2. The second fires 0.6 and 0.2 with knockback 4. Each direction is
                // scaled by 0.8–1.2, spawned at position plus direction times size, and moves at
                // direction times 6.
                for (int i = 0; i < 2; i++)
                {
                    Vector3 发射方向 = new Vector3(-0.6f + i * 0.4f, 1.8f) * UnityEngine.Random.Range(0.8f, 1.2f);
                    GameObject 子弹物体 = Instantiate(物体_子弹, transform.position + 发射方向 * Data_主属性.属性_尺寸, Quaternion.identity);
                    Data_子弹主属性 子弹 = 子弹物体.GetComponent<Data_子弹主属性>();
                    子弹.Data_主人 = Data_主属性;
                    子弹.判断_阵营 = Data_主属性.判断_阵营;
                    子弹.抗性_生命值上限 = 1;
                    子弹.抗性_生命值 = 1;
                    // Each spike deals 1.25 times the owner's damage and has 1 health.
                    子弹.攻击_伤害 = Data_主属性.攻击_伤害 * 1.25f;
                    子弹.攻击_击退 = 2;
                    子弹.移动_子弹移动 = 发射方向 * 6;
                }
                for (int i = 0; i < 2; i++)
                {
                    Vector3 发射方向 = new Vector3(0.6f - i * 0.4f, 1.8f) * UnityEngine.Random.Range(0.8f, 1.2f);
                    GameObject 子弹物体 = Instantiate(物体_子弹, transform.position + 发射方向 * Data_主属性.属性_尺寸, Quaternion.identity);
                    Data_子弹主属性 子弹 = 子弹物体.GetComponent<Data_子弹主属性>();
                    子弹.Data_主人 = Data_主属性;
                    子弹.判断_阵营 = Data_主属性.判断_阵营;
                    子弹.抗性_生命值上限 = 1;
                    子弹.抗性_生命值 = 1;
                    子弹.攻击_伤害 = Data_主属性.攻击_伤害 * 1.25f;
                    子弹.攻击_击退 = 4;
                    子弹.移动_子弹移动 = 发射方向 * 6;
                }
                break;
            case "ATTACK_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "stand";
                break;
            default:
                break;
        }
    }

    //事件响应
    public void 事件响应_伤害(object[] A)
    {
        //伤害逻辑
        if (Vector2.Distance(Vector2.zero, Data_主属性.移动_击退力) > 5)
        {
            // A knockback longer than 5 stops the current hop's horizontal drift. The argument
            // array is not read.
            速度_当前速度 = 0;
        }
    }

    //碰撞响应
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "墙壁")
        {
            // Only the wander direction flips. The direction of the current hop is kept until the
            // next jump.
            Data_主属性.移动_前进方向 *= -1;
        }
    }
}
