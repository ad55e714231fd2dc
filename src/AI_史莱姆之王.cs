/*
 * Drives a boss slime with the same physics-step loop of health check, ground and gravity, state
 * cycle and armature sync, plus splitting and a teleport skill. As health falls it sheds smaller
 * slimes on its own side and shrinks, and on death it first releases every remaining split. In
 * stand it chooses between a hop and the spell_redy wind-up. The armature frame events SPELL_REDY
 * and SPELL_END carry the teleport and the return to stand, while WALK_REDY launches each hop
 * toward the target. Hops come faster at low health, and gravity is suspended while the spell
 * plays.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AI_史莱姆之王 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();

    [Header("属性")]
    public int 属性_分裂 = 50;
    public float 属性_跳跃间隔 = 2f;
    public float 属性_跳跃间隔上限 = 2f;
    public float 属性_技能间隔 = 2f;
    public float 属性_技能间隔上限 = 2f;

    [Header("速度")]
    public float 速度_当前速度 = 0f;

    [Header("物体")]
    public GameObject 物体_死亡;
    public GameObject 物体_王冠;
    public GameObject 物体_技能;
    public GameObject 物体_蓝史莱姆;
    public GameObject 物体_尖刺史莱姆;

    void Start() {

        Manager_游戏管理器 manager = Manager_游戏管理器.GetManager;
        if (manager != null) {
            // The first target scan waits 检测单位_时间点. Each new unit then advances that shared value
            // by one frame and wraps it to 0 past 检测单位_时间上限.
            InvokeRepeating("更新_目标集判断", manager.检测单位_时间点, manager.检测单位_时间间隔);
            manager.检测单位_时间点 += Time.deltaTime;
            if (manager.检测单位_时间点 > manager.检测单位_时间上限) {
                manager.检测单位_时间点 = 0;
            }
        }

        Data_主属性.动画_当前动画 = "stand";

        Data_主属性.Data_Arm.AddEventListener(EventObject.FRAME_EVENT, 响应_事件响应);
        // One update runs before 状态_初始化 is set, so the first clip and scale are already applied.
        FixedUpdate();

        Data_主属性.状态_初始化 = true;
    }

    private void FixedUpdate() {

        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
    }

    public void 更新_生命值更新() {
        // A split fires while health is below 0.016 × 属性_分裂 of the maximum, and the method calls
        // itself, so several splits can happen in one step. Example: with 属性_分裂 at 50 and health
        // dropping to 70%, the thresholds 80%, 78.4% … 70.4% each fire. It stops at 43 (68.8%), so
        // 7 slimes spawn and size drops by 0.07.
        if (属性_分裂 > 0 &&  Data_主属性.抗性_生命值 < Data_主属性.抗性_生命值上限 * (属性_分裂 * 0.016f)) {
            属性_分裂--;
            Data_主属性.属性_尺寸 -= 0.01f;
            GameObject SlimeObj = 物体_蓝史莱姆;
            // Random.Range(int, int) excludes the top, so 11 of the 40 + 属性_分裂 values pick the
            // spiked slime. That is 11 in 89 right after the first split, rising to 11 in 40 when
            // 属性_分裂 reaches 0.
            if (Random.Range(0, 40 + 属性_分裂) <= 10) {
                SlimeObj = 物体_尖刺史莱姆;
            }
            GameObject Slime = Instantiate(SlimeObj, transform.position + new Vector3(Random.Range(-2f, 2f), Random.Range(0f, 2f), 0), Quaternion.identity);
            Data_单位主属性 Slimedata = Slime.GetComponent<Data_单位主属性>();
            // Spawned slimes join this unit's side and patrol in its direction.
            Slimedata.判断_阵营 = Data_主属性.判断_阵营;
            Slimedata.移动_前进方向 = Data_主属性.移动_前进方向;
            // At zero health the threshold stays positive while 属性_分裂 > 0 (given a positive
            // maximum). The recursion therefore releases every remaining split before the death
            // branch runs in the innermost call.
            更新_生命值更新();
            return;
        }
        if (Data_主属性.抗性_生命值 <= 0) {
            // The death effect lands at a random offset of up to 3 sideways and 3 up.
            GameObject CloneItem = Instantiate(物体_死亡, transform.position + new Vector3(Random.Range(-3f, 3f), Random.Range(0f, 3f), 0), Quaternion.identity);
            输出.输出_音效(音效_死亡[Random.Range(0, 音效_死亡.Count)]);
            Destroy(CloneItem, 1f);

            Slot 王冠 = Data_主属性.Data_Arm.armature.GetSlot("王冠");
            // A displayIndex of -1 marks the crown as already dropped, so between this branch and
            // SPELL_REDY it spawns at most once.
            if (王冠.displayIndex >= 0) {
                GameObject WGItem = Instantiate(物体_王冠, transform.position + new Vector3(0,3,0), Quaternion.identity);
                WGItem.transform.localScale = new Vector3(Data_主属性.属性_尺寸 * 2.5f, Data_主属性.属性_尺寸 * 2.5f, Data_主属性.属性_尺寸 * 2.5f);
                Destroy(WGItem, 5f);
                王冠.displayIndex = -1;
            }

            Destroy(gameObject);
        }
    }

    //状态更新
    public void 更新_状态更新() {
        //判断碰撞
        if (Data_主属性.动画_当前动画 != "spell") {
            Data_主属性.移动_站在地上 = false;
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
                if (Data_主属性.移动_重力影响) {
                    Data_主属性.移动_Y移动 -= Data_主属性.移动_重力 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                }
                v = new Vector2(0f, Data_主属性.移动_Y移动);
                transform.Translate(v * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Space.World);
            }
        }

        // The jump timer fills 2× faster below 60% health and 5× below 30%; the later check
        // overrides the earlier.
        float 跳跃强度 = 1f;
        if (Data_主属性.抗性_生命值 < Data_主属性.抗性_生命值上限 * 0.6f) 跳跃强度 = 2f;
        if (Data_主属性.抗性_生命值 < Data_主属性.抗性_生命值上限 * 0.3f) 跳跃强度 = 5f;

        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限) {
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        if (属性_跳跃间隔 < 属性_跳跃间隔上限) {
            属性_跳跃间隔 += 跳跃强度 * Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        if (属性_技能间隔 < 属性_技能间隔上限) {
            属性_技能间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        // The current target is dropped when it fails the pick rules, which here have no
        // vertical-distance limit.
        if (Data_主属性.判断_当前目标 != null && !判断_目标判断(Data_主属性.判断_当前目标)) {
            Data_主属性.判断_当前目标 = null;
        }

        switch (Data_主属性.动画_当前动画) {
            case "stand":
                if (!Data_主属性.状态_无法移动 && Data_主属性.移动_站在地上) { 
                    // The skill takes priority when its timer is full and a target is more than 10
                    // away in a straight line and over 8 above. The wind-up then starts and a
                    // skill effect appears 2 above for 1 second. Otherwise a full jump timer
                    // starts a hop.
                    if (属性_技能间隔 >= 属性_技能间隔上限 && Data_主属性.判断_当前目标 != null 
                        && Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) > 10f
                        && Data_主属性.判断_当前目标.transform.position.y - transform.position.y > 8f) {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "spell_redy";
                        GameObject GP = Instantiate(物体_技能, transform.position + new Vector3(0, 2, 0), Quaternion.identity);
                        Destroy(GP, 1f);
                    } else if (属性_跳跃间隔 >= 属性_跳跃间隔上限) {
                        Data_主属性.动画_播放动画 = "";
                        Data_主属性.动画_当前动画 = "walk_redy";
                    }
                }
                break;
            case "walk":

                if (Data_主属性.状态_无法移动) {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "stand";
                    break;
                }
                Data_主属性.移动_移动力 = new Vector2(速度_当前速度 * Data_主属性.移动_当前方向, 0)
                    * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
                transform.Translate(Data_主属性.移动_移动力, Space.World);

                if (Data_主属性.移动_站在地上) {
                    Data_主属性.动画_播放动画 = "";
                    Data_主属性.动画_当前动画 = "stand_redy";
                    // Landing resets only the jump timer; the skill timer is reset by SPELL_END.
                    属性_跳跃间隔 = Random.Range(0, 0.5f);
                }
                break;
        }

    }

    //动画更新
    public void 更新_动画更新() {

        // A negative 移动_当前方向 flips the x scale to mirror the armature.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);

        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画) {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;

            int Index = 0;
            switch (Data_主属性.动画_播放动画) {
                case "walk":
                    // The int Random.Range excludes 1, so Index is 0 and the clips faded in are
                    // named like walk0.
                    Index = Random.Range(0, 1);
                    break;
            }
            Data_主属性.Data_Arm.animation.FadeIn(Data_主属性.动画_播放动画 + Index, -1f, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }

        switch (Data_主属性.动画_播放动画) {
            case "stand":
            case "stand_redy":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "walk":
            case "walk_redy":
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
            case "spell_redy":
            case "spell":
                // The spell states use the same speed factors as movement, with the per-step
                // random 0.8–1.2 factor.
                Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * Random.Range(0.8f, 1.2f);
                break;
        }
    }

    //集合目标
    public void 更新_目标集判断() {
        // Each accepted unit must be closer than the previous pick, so the loop ends on the
        // closest valid unit by horizontal gap minus 属性_尺寸.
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
            // SPELL_END returns to stand and restarts the skill timer from 0, so the next spell
            // waits the full 属性_技能间隔上限.
            case "SPELL_END":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "stand";
                属性_技能间隔 = 0;
                break;
            case "SPELL_REDY":
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "spell";
                // The crown drops the first time the spell fires, unless death dropped it first.
                Slot 王冠 = Data_主属性.Data_Arm.armature.GetSlot("王冠");
                if (王冠.displayIndex >= 0) {
                    GameObject WGItem = Instantiate(物体_王冠, transform.position + new Vector3(0, 3, 0), Quaternion.identity);
                    WGItem.transform.localScale = new Vector3(Data_主属性.属性_尺寸 * 2.5f, Data_主属性.属性_尺寸 * 2.5f, Data_主属性.属性_尺寸 * 2.5f);
                    Destroy(WGItem, 5f);
                    王冠.displayIndex = -1;
                }
                // Teleports onto the target within ±1 on each axis; with no target the spell plays
                // in place. The second skill effect marks the arrival point.
                if (Data_主属性.判断_当前目标 != null) {
                    transform.position = Data_主属性.判断_当前目标.transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
                }
                GameObject GP1 = Instantiate(物体_技能, transform.position + new Vector3(0, 2, 0), Quaternion.identity);
                Destroy(GP1, 1f);
                break;
            case "WALK_REDY":
                // Without a target the patrol direction is used. With one, the direction is set
                // below toward it, since this unit never flees.
                if (Data_主属性.判断_当前目标 == null) {
                    Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;
                } 
                
                Data_主属性.动画_播放动画 = "";
                Data_主属性.动画_当前动画 = "walk";
                // The default launch is an integer from 10 to 19. Within 10 horizontally it is
                // aimed and clamped to 10–20. Example: gap 6, target 2 above, 判断_身高 4 not halved,
                // speed 4, gravity 20 gives (6 + 3) / 4 * 10 = 22.5, clamped to 20.
                Data_主属性.移动_Y移动 = Random.Range(10, 20);
                速度_当前速度 = Data_主属性.移动_速度;
                if (Data_主属性.判断_当前目标 != null) {
                    float distance = Mathf.Abs(transform.position.x - Data_主属性.判断_当前目标.transform.position.x);
                    if (distance <= 10f) {
                        float TargetHeight = Data_主属性.判断_当前目标.判断_身高;
                        if (Data_主属性.判断_当前目标.判断_中心点判断) {
                            TargetHeight /= 2;
                        }
                        Data_主属性.移动_Y移动 = (distance + (Data_主属性.判断_当前目标.transform.position.y - transform.position.y + TargetHeight) * 0.5f) / (Data_主属性.移动_速度) * (Data_主属性.移动_重力 / 2);
                        if (Data_主属性.移动_Y移动 > 20f) Data_主属性.移动_Y移动 = 20f;
                        if (Data_主属性.移动_Y移动 < 10f) Data_主属性.移动_Y移动 = 10f;
                    }

                    if (Data_主属性.判断_当前目标.transform.position.x > transform.position.x) {
                        Data_主属性.移动_当前方向 = 1;
                    } else {
                        Data_主属性.移动_当前方向 = -1;
                    }
                }
                // The 0.1 lift keeps the ground probe from seeing the floor on the step after
                // takeoff, so walk does not end at once.
                transform.Translate(new Vector2(0, 0.1f), Space.World);
                break;
        }
    }

    /// <summary>
    /// A wall contact reverses the patrol direction, which is used only on hops made without a
    /// target.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.transform.tag == "墙壁") {
            Data_主属性.移动_前进方向 *= -1;
        }
    }

}
