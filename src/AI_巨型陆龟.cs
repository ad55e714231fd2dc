/*
 * Drives a ground enemy unit on every physics step: it checks for death, detects the ground and
 * applies gravity, advances its cooldown timers, and runs a small state machine keyed by animation
 * names ("stand", "walk", "sk", "attack", "ck"), then syncs the DragonBones animation to the
 * chosen state. Target selection runs on a staggered repeating timer and writes the nearest valid
 * enemy into the shared Data_主属性 record, which the state machine reads to face and leap at it.
 * Animation frame events drive the leap: "SK_END" launches the jump into "attack", landing slows
 * the unit into "ck", and "CK_END" returns it to "stand". Taking damage can cut a leap short and
 * advances the jump timer.
 */
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
public class AI_巨型陆龟 : MonoBehaviour
{
    //人工智能脚本
    [Header("组件")]
    public Data_单位主属性 Data_主属性;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_受伤 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();
    [Header("属性")]
    public int 属性_颜色;
    public float 属性_跳跃间隔 = 8;
    public float 属性_跳跃间隔上限 = 12;
    public float 属性_转向间隔 = 0.5f;
    [Header("状态")]
    public bool 状态_滑行;
    [Header("速度")]
    public float 速度_当前速度;
    [Header("物体")]
    public GameObject 物体_死亡;
    void Start()
    {
        Manager_游戏管理器 manager = Manager_游戏管理器.GetManager;
        if (manager != null)
        {
            // Each unit starts its repeating scan at the manager's current offset. The offset then
            // grows by one frame's delta and wraps to 0 past its upper bound, so units spawned
            // together scan at different moments.
            InvokeRepeating("更新_目标集判断", manager.检测单位_时间点, manager.检测单位_时间间隔);
            manager.检测单位_时间点 += Time.deltaTime;
            if (manager.检测单位_时间点 > manager.检测单位_时间上限)
            {
                manager.检测单位_时间点 = 0;
            }
        }
        Data_主属性.动画_当前动画 = "stand";
        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // One immediate update applies the facing scale and starts the first animation before the
        // first physics step.
        FixedUpdate();
        Data_主属性.状态_初始化 = true;
        Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 属性_颜色;
    }
    void FixedUpdate()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
    }
    public void 更新_生命值更新()
    {
        if (Data_主属性.抗性_生命值 <= 0)
        {
            //死
            GameObject CloneItem = Instantiate(物体_死亡, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
            输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);
            Destroy(CloneItem, 5);
            Destroy(gameObject);
        }
    }
    public void 更新_状态更新()
    {
        Data_主属性.移动_站在地上 = false;
        // Any collider tagged "地面" at a point 0.05 below the pivot counts as standing. While
        // grounded, 移动_Y移动 is neither applied nor reset here.
        Collider2D[] 碰撞 = Physics2D.OverlapPointAll(new Vector2(transform.position.x, transform.position.y - 0.05f));
        if (碰撞.Length != 0)
        {
            for (int i = 0; i < 碰撞.Length; i++)
            {
                if (碰撞[i].tag == "地面")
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
                // Gravity changes the vertical speed only when 移动_重力影响 is set, but the airborne
                // translate below applies that speed either way.
                Data_主属性.移动_Y移动 -= Data_主属性.移动_重力 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
            }
            transform.Translate(new Vector2(0, Data_主属性.移动_Y移动) * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // These timers scale with the animation multipliers and game speed. The jump timer
            // starts at 8 and caps at 12, so with every factor at 1 the first leap is possible
            // after about 4 seconds.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        if (属性_跳跃间隔 < 属性_跳跃间隔上限)
        {
            属性_跳跃间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        // This timer has no cap; it is compared with 0.5 below, which limits direction changes to
        // one per 0.5 scaled seconds.
        属性_转向间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        //判断
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标))
        {
            Data_主属性.判断_当前目标 = null;
        }
        //动画
        switch (Data_主属性.动画_当前动画)
        {
            case "stand":
                if (!Data_主属性.状态_无法移动 && Data_主属性.移动_站在地上)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "walk";
                }
                break;
            case "walk":
                if (Data_主属性.状态_无法移动)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "stand";
                    break;
                }
                // With a target, the unit faces it and may leap. Without one, it follows the
                // patrol direction, which wall hits reverse.
                if (Data_主属性.判断_当前目标 != null)
                {
                    if (属性_转向间隔 >= 0.5f)
                    {
                        if (Data_主属性.判断_当前目标.transform.position.x > transform.position.x)
                        {
                            Data_主属性.移动_当前方向 = 1;
                            属性_转向间隔 = 0;
                        }
                        else
                        {
                            Data_主属性.移动_当前方向 = -1;
                            属性_转向间隔 = 0;
                        }
                    }
                    // A leap needs a full jump timer and a target within 18 horizontally and 10
                    // vertically. "sk" has no update branch; its frame events carry the rest.
                    if (属性_跳跃间隔 >= 属性_跳跃间隔上限 && 判断_目标判断_跳跃(Data_主属性.判断_当前目标))
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "sk";
                    }
                }
                else
                {
                    if (属性_转向间隔 >= 0.5f)
                    {
                        Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
                        属性_转向间隔 = 0;
                    }
                }
                // Walking resets the speed to the base value every step, discarding any leftover
                // leap speed.
                速度_当前速度 = Data_主属性.移动_速度;
                Data_主属性.移动_移动力 = new Vector2(速度_当前速度 * Data_主属性.移动_当前方向, 0) * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                transform.Translate(Data_主属性.移动_移动力);
                break;
            case "attack":
                // "attack" is the airborne leap phase; it keeps the speed set at launch.
                if (Data_主属性.状态_无法移动 || Data_主属性.状态_无法攻击)
                {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "stand";
                    Data_主属性.状态_巨型陆龟缩壳 = false;
                    break;
                }
                Data_主属性.移动_移动力 = new Vector2(速度_当前速度 * Data_主属性.移动_当前方向, 0) * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                transform.Translate(Data_主属性.移动_移动力);
                if (Data_主属性.移动_站在地上)
                {
                    // Once on the ground, speed eases toward 0 and the unit switches to "ck" at
                    // 1.5 or below. For example, from 10 with delta 0.02 and game speed 1, each
                    // step keeps 97%, so it takes about 63 steps.
                    速度_当前速度 = Mathf.Lerp(速度_当前速度, 0, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 1.5f);
                    if (速度_当前速度 <= 1.5f)
                    {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "ck";
                        属性_跳跃间隔 = 0;
                    }
                }
                break;
        }
    }
    public void 更新_动画更新()
    {
        // The sign of x mirrors the skeleton to face the current direction.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        // Setting 播放动画 to "" elsewhere forces a replay even when the name is unchanged.
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            int ran = 0;
            if (Data_主属性.动画_播放动画 == "walk")
            {
                // Integer Random.Range excludes its maximum, so this is always 0, and every clip
                // name ends in "0".
                ran = Random.Range(0, 1);
            }
            Data_主属性.Data_Arm.animation.FadeIn(Data_主属性.动画_播放动画 + ran, -1, -1, 0);
        }
        //调整动画播放速度
        switch (Data_主属性.动画_播放动画)
        {
            // Each step draws a fresh random factor between 0.8 and 1.2 for the playback speed.
            case "stand":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "walk":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "sk":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "ck":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "attack":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
        }
    }
    public void 更新_目标集判断()
    {
        // Every passing unit is assigned in turn, and 判断_目标判断 rejects a candidate unless it is
        // strictly nearer than the current target, so the last assignment is the nearest.
        List<Data_单位主属性> 目标 = Manager_游戏管理器.GetManager.单位集_总单位集;
        for (int i = 0; i < 目标.Count; i++)
        {
            if (目标[i] != null && 判断_目标判断(目标[i]))
            {
                Data_主属性.判断_当前目标 = 目标[i];
            }
        }
    }

    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (
        data.无法检测_真实 ||
        data.无法检测_隐形 ||
        data.无法检测_近战
        )
        {
            return false;
        }
        if (Mathf.Abs(transform.position.y - data.transform.position.y) >= 10)
        {
            return false;
        }
        if (Data_主属性.判断_当前目标 != null)
        {
            if (data != Data_主属性.判断_当前目标)
            {
                // Distances are measured to the edge, that is, the x distance minus size. A
                // current target at 6 with size 1 scores 5, so a candidate at 5 with size 1 (score
                // 4) replaces it. Ties keep the current target.
                if (Mathf.Abs(transform.position.x - data.transform.position.x) - data.属性_尺寸 >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.属性_尺寸)
                {
                    return false;
                }
            }
        }
        return true;
    }
    private bool 判断_目标判断_跳跃(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0)
        {
            return false;
        }
        if (Data_主属性.判断_阵营 == data.判断_阵营)
        {
            return false;
        }
        if (
        data.无法检测_真实 ||
        data.无法检测_隐形 ||
        data.无法检测_近战
        )
        {
            return false;
        }
        if (Mathf.Abs(transform.position.y - data.transform.position.y) >= 10)
        {
            return false;
        }
        // Unlike 判断_目标判断, this check ignores other candidates and adds a horizontal range limit of
        // 18.
        if (Mathf.Abs(transform.position.x - data.transform.position.x) >= 18)
        {
            return false;
        }
        return true;
    }

    private void 响应_事件响应(string type, EventObject obj)
    {
        switch (obj.name)
        {
            case "SK":
                Data_主属性.状态_巨型陆龟缩壳 = true;
                break;
            case "SK_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "attack";
                // Filling the attack interval makes an attack available as the leap starts.
                Data_主属性.攻击_间隔 = Data_主属性.攻击_间隔上限;
                属性_跳跃间隔 = 0;
                // Without a target, the launch uses a random integer vertical speed from 7 to 13
                // and a horizontal speed of 5.
                Data_主属性.移动_Y移动 = Random.Range(7, 14);
                速度_当前速度 = 5;
                if (Data_主属性.判断_当前目标 != null)
                {
                    float distance = Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x);
                    速度_当前速度 = 5 + distance * 0.3f;
                    // Vertical speed comes from the distance plus half the height difference,
                    // divided by the horizontal speed, times half the gravity, then jittered ±10%
                    // and clamped to 8–40. For example, distance 10 at the same height with
                    // gravity 20 gives speed 8 and vertical speed 12.5.
                    Data_主属性.移动_Y移动 = (distance + (Data_主属性.判断_当前目标.transform.position.y - transform.position.y) * 0.5f) / 速度_当前速度 * (Data_主属性.移动_重力 / 2) * Random.Range(0.9f, 1.1f);
                    if (Data_主属性.移动_Y移动 > 40)
                    {
                        Data_主属性.移动_Y移动 = 40;
                    }
                    if (Data_主属性.移动_Y移动 < 8)
                    {
                        Data_主属性.移动_Y移动 = 8;
                    }
                }
                // The small lift lets the next ground probe miss the floor, so the airborne branch
                // applies the launch speed.
                transform.Translate(new Vector2(0, 0.1f));
                break;
            case "CK":
                Data_主属性.状态_巨型陆龟缩壳 = false;
                break;
            case "CK_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "stand";
                break;
        }
    }
    public void 事件响应_伤害(object[] A)
    {
        // Each hit adds 1 to the jump timer, but only while it is below 75% of its cap (9 of 12 by
        // default).
        if (属性_跳跃间隔 < 属性_跳跃间隔上限 * 0.75f)
        {
            属性_跳跃间隔 += 1;
        }
        输出.输出_音效(音效_受伤[Random.Range(0, 音效_受伤.Count)]);
        // A knockback larger than 3 cancels a leap in progress and zeroes the speed.
        if (Vector2.Distance(Vector2.zero, Data_主属性.移动_击退力) > 3)
        {
            if (Data_主属性.动画_当前动画 == "attack")
            {
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "stand";
                Data_主属性.状态_巨型陆龟缩壳 = false;
                速度_当前速度 = 0;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "墙壁")
        {
            // Only the patrol direction flips here; the actual heading follows at the next turn
            // check if there is no target.
            Data_主属性.移动_前进方向 *= -1;
        }
    }
}
