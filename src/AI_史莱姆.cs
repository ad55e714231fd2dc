/*
 * Drives a hopping enemy. Every physics step it checks health, runs ground detection and gravity,
 * advances a stand → walk_redy → walk → stand_redy → stand cycle, and syncs the DragonBones
 * armature to that cycle. The walk_redy and stand_redy steps end only through armature frame
 * events handled in 响应_事件响应, which pick a direction and launch speed for each hop. When the
 * manager exists, targets are picked on a repeating invoke set up in Start and re-checked every
 * step. All movement and timers are scaled by the manager's 游戏属性_游戏速度.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

public class AI_史莱姆 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();

    [Header("属性")]
    public int 属性_颜色;
    public float 属性_跳跃间隔 = 2f;
    public float 属性_跳跃间隔上限 = 2f;

    [Header("速度")]
    public float 速度_当前速度 = 0f;

    [Header("物体")]
    public GameObject 物体_死亡;

    void Start() {

        Manager_游戏管理器 manager = Manager_游戏管理器.GetManager;
        if (manager != null) {
            // The first target scan is delayed by the manager's shared 检测单位_时间点. That value is
            // then advanced by one frame and wrapped to 0 past 检测单位_时间上限, so units started one
            // after another scan at staggered times.
            InvokeRepeating("更新_目标集判断", manager.检测单位_时间点, manager.检测单位_时间间隔);
            manager.检测单位_时间点 += Time.deltaTime;
            if (manager.检测单位_时间点 > manager.检测单位_时间上限) {
                manager.检测单位_时间点 = 0;
            }
        }

        Data_主属性.动画_当前动画 = "stand";

        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // Runs one update right away so the stand clip is faded in and the scale is set before
        // 状态_初始化 is raised.
        FixedUpdate();

        Data_主属性.状态_初始化 = true;

        // Shows the 头部 slot display numbered 属性_颜色.
        Data_主属性.Data_Arm.armature.GetSlot("头部").displayIndex = 属性_颜色;
    }

    private void FixedUpdate() {

        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
    }

    public void 更新_生命值更新() {
        // On zero or negative health it spawns the death object, removed after 1 second, plays a
        // random clip from 音效_死亡 and destroys this unit. 音效_死亡 needs at least one clip for the
        // index to exist.
        if (Data_主属性.抗性_生命值 <= 0) {
            GameObject CloneItem = Instantiate(物体_死亡, transform.position, Quaternion.identity);
            输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);
            Destroy(CloneItem, 1f);

            Destroy(gameObject);
        }
    }

    public void 更新_状态更新() {

        //判断碰撞
        Data_主属性.移动_站在地上 = false;
        // Grounded means any collider tagged 地面 under a point 0.05 below the pivot. A hop starts
        // with a 0.1 lift so this probe clears the floor on the step after takeoff.
        Collider2D[] Grounded = Physics2D.OverlapPointAll(new Vector2(transform.position.x, transform.position.y - 0.05f));
        if (Grounded.Length != 0) {
            for (int i = 0; i < Grounded.Length; i++) {
                if (Grounded[i].tag == "地面") {
                    Data_主属性.移动_站在地上 = true;
                    break;
                }
            }
        }
        if (!Data_主属性.移动_站在地上) {
            Vector2 v;
            // While airborne, gravity lowers the vertical speed 移动_Y移动 each step and the unit
            // moves by it. On the ground neither happens, so the next value in use is the one the
            // WALK_REDY event sets.
            if (Data_主属性.移动_重力影响) {
                Data_主属性.移动_Y移动 -= Data_主属性.移动_重力 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
            }
            v = new Vector2(0f, Data_主属性.移动_Y移动);
            transform.Translate(v * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
        }

        // Both timers grow only while below their limit, scaled by animation and game speed. The
        // last step can overshoot the limit by one increment.
        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限) {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        if (属性_跳跃间隔 < 属性_跳跃间隔上限) {
            属性_跳跃间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        // The current target is dropped once it fails the same rules used to pick it: dead, same
        // side, undetectable, or 5 or more apart vertically.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标)) {
            Data_主属性.判断_当前目标 = null;
        }

        switch (Data_主属性.动画_当前动画) {
            case "stand":
                // Only a grounded, mobile slime with a full jump timer starts the wind-up.
                // Clearing 动画_播放动画 makes 更新_动画更新 fade in the new clip even if its name repeats.
                if (!Data_主属性.状态_无法移动 && Data_主属性.移动_站在地上 && 属性_跳跃间隔 >= 属性_跳跃间隔上限) {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "walk_redy";
                }
                break;
            case "walk":

                if (Data_主属性.状态_无法移动) {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "stand";
                    break;
                }
                // Horizontal travel happens only in walk, at the speed chosen at takeoff and in
                // the facing 移动_当前方向 (+1 or -1).
                Data_主属性.移动_移动力 = new Vector2(速度_当前速度 * Data_主属性.移动_当前方向, 0)
                    * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                transform.Translate(Data_主属性.移动_移动力, Space.World);

                // Landing ends the hop: the wind-down plays and the jump timer restarts from a
                // random 0 to 0.5. With the field default limit of 2, the next hop waits between
                // 1.5 and 2 time units.
                if (Data_主属性.移动_站在地上) {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "stand_redy";
                    属性_跳跃间隔 = Random.Range(0, 0.5f);
                }
                break;
        }

    }

    //动画更新
    public void 更新_动画更新() {

        // A negative 移动_当前方向 mirrors the armature by flipping the x scale.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);

        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画) {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            int Index = 0;
            switch (Data_主属性.动画_播放动画) {
                case "walk":
                    // Random.Range with ints excludes the upper bound, so Index is 0 and each clip
                    // is faded in as the state name plus 0, e.g. walk0.
                    Index = Random.Range(0, 1);
                    break;
            }
            Data_主属性.Data_Arm.animation.FadeIn(Data_主属性.动画_播放动画 + Index, -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        switch (Data_主属性.动画_播放动画) {
            case "stand":
            case "stand_redy":
                // Playback speed gets a fresh random 0.8–1.2 factor every step, on top of the
                // animation and game speed factors.
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "walk":
            case "walk_redy":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
        }
    }

    //集合目标
    public void 更新_目标集判断() {
        // 判断_目标判断 rejects any unit not closer than the current target, so assigning inside the
        // loop leaves the closest valid unit. Closeness is measured as the horizontal gap minus
        // that unit's 属性_尺寸.
        List<Data_单位主属性> DataList = Manager_游戏管理器.GetManager.单位集_总单位集;
        for (int i = 0; i < DataList.Count; i++) {
            if (DataList[i] != null && 判断_目标判断(DataList[i])) {
                Data_主属性.判断_当前目标 = DataList[i];
            }
        }
    }
    //目标判断
    private bool 判断_目标判断(Data_单位主属性 data) {
        //不可选取
        if (data.抗性_生命值 <= 0) return false;
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;
        if (data.无法检测_真实 || data.无法检测_隐形 || data.无法检测_近战) return false;
        if (Mathf.Abs(transform.position.y - data.transform.position.y) >= 5f) return false;

        //距离判断
        if (Data_主属性.判断_当前目标 != null && (data != Data_主属性.判断_当前目标) && (Mathf.Abs(transform.position.x - data.transform.position.x) - data.属性_尺寸 >= Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) - Data_主属性.判断_当前目标.属性_尺寸)) return false;


        return true;
    }

    //特效响应
    private void 响应_事件响应(string type, EventObject obj) {
        switch (obj.name) {
            case "STAND_REDY":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "stand";
                break;
            case "WALK_REDY":

                // With no target, the slime hops in the patrol direction 移动_前进方向. Within 3 of a
                // target that deals more damage, it hops away unless a 墙壁 collider sits 1 unit on
                // that side, in which case it hops toward the target. Otherwise it hops toward the
                // target.
                if (Data_主属性.判断_当前目标 == null) {
                    Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
                } else if (Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x) <= 3f &&Data_主属性.攻击_伤害 < Data_主属性.判断_当前目标.攻击_伤害) {
                    bool 右边墙壁 = false;
                    bool 左边墙壁 = false;
                    Collider2D[] collider2d = Physics2D.OverlapPointAll(new Vector2(transform.position.x + 1, transform.position.y));
                    if (collider2d.Length != 0) {
                        for (int i = 0; i < collider2d.Length; i++) {
                            if (collider2d[i].tag == "墙壁") {
                                右边墙壁 = true;
                                break;
                            }
                        }
                    }
                    collider2d = Physics2D.OverlapPointAll(new Vector2(transform.position.x - 1, transform.position.y));
                    if (collider2d.Length != 0) {
                        for (int i = 0; i < collider2d.Length; i++) {
                            if (collider2d[i].tag == "墙壁") {
                                左边墙壁 = true;
                                break;
                            }
                        }
                    }

                    if (Data_主属性.判断_当前目标.transform.position.x > transform.position.x) {
                        if (左边墙壁) {
                            Data_主属性.移动_当前方向 = 1;
                        } else {
                            Data_主属性.移动_当前方向 = -1;
                        }
                    } else {
                        if (右边墙壁) {
                            Data_主属性.移动_当前方向 = -1;
                        } else {
                            Data_主属性.移动_当前方向 = 1;
                        }
                    }
                } else {
                    if (Data_主属性.判断_当前目标.transform.position.x > transform.position.x) {
                        Data_主属性.移动_当前方向 = 1;
                    } else {
                        Data_主属性.移动_当前方向 = -1;
                    }
                }

                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "walk";
                // The default launch is an integer from 7 to 13. An aimed launch replaces it when
                // the target is between 2 and 5 away, or within 2 and this slime's damage is at
                // least the target's.
                Data_主属性.移动_Y移动 = Random.Range(7, 14);
                速度_当前速度 = Data_主属性.移动_速度;
                if (Data_主属性.判断_当前目标 != null) {
                    float distance = Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x);
                    if ((distance < 5f && distance > 2) || (distance <= 2 && Data_主属性.攻击_伤害 >= Data_主属性.判断_当前目标.攻击_伤害)) {
                        float TargetHeight = Data_主属性.判断_当前目标.判断_身高;
                        if (Data_主属性.判断_当前目标.判断_中心点判断) {
                            TargetHeight /= 2;
                        }
                        // Launch speed is the horizontal gap plus half the height to reach,
                        // divided by run speed, times half gravity. Example: gap 4, same height,
                        // 判断_身高 2 halved to 1, speed 5, gravity 20 gives (4 + 0.5) / 5 * 10 = 9,
                        // inside the 4–16 clamp.
                        Data_主属性.移动_Y移动 = (distance + (Data_主属性.判断_当前目标.transform.position.y - transform.position.y + TargetHeight) * 0.5f) / (Data_主属性.移动_速度) * (Data_主属性.移动_重力 / 2);
                        if (Data_主属性.移动_Y移动 > 16f) Data_主属性.移动_Y移动 = 16f;
                        if (Data_主属性.移动_Y移动 < 4f) Data_主属性.移动_Y移动 = 4f;
                    }
                }
                // The 0.1 lift moves the ground probe off the floor, so the next step does not see
                // ground and turn the hop straight into stand_redy.
                transform.Translate(new Vector2(0, 0.1f), Space.World);
                break;
        }
    }

    /// <summary>
    /// A knockback longer than 5 zeroes the horizontal speed until the next WALK_REDY sets it
    /// again.
    /// </summary>
    public void 事件响应_伤害(object[] A) {
        if (Vector2.Distance(Vector2.zero, Data_主属性.移动_击退力) > 5f) {
            速度_当前速度 = 0;
        }
    }

    /// <summary>
    /// Hitting a wall reverses the patrol direction, which takes effect only at the next hop made
    /// without a target.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.transform.tag == "墙壁") {
            Data_主属性.移动_前进方向 *= -1;
        }
    }

}
