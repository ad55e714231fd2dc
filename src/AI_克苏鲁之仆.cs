/*
 * Drives a flying unit: each fixed step checks for death, then moves and turns toward its current
 * target or drifts along its facing direction, then sets its scale and animation. Targets come
 * from a repeating scan of the game manager's unit list, whose first call is staggered through the
 * manager's shared 检测单位_时间点. The check 判断_目标判断 turns away dead, same-side and undetectable units,
 * and any unit no nearer than the current target by size-weighted distance, so each scan keeps the
 * nearest valid one. Every rate is scaled by the unit's animation multipliers and the game speed.
 */
using System.Collections.Generic;
using UnityEngine;
using DragonBones;

/// <summary>
/// 克苏鲁之仆
/// 
/// </summary>
public class AI_克苏鲁之仆 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();
    public List<AudioClip> 音效_死亡 = new List<AudioClip>();

    [Header("物体")]
    public GameObject 物体_死亡;

    private void Start()
    {
        Manager_游戏管理器 管理者 = Manager_游戏管理器.GetManager;
        if (管理者 != null)
        {
            // The first scan waits for the shared offset, which then grows by one frame per unit
            // and wraps to 0 past the limit, so units spawned one after another with 0.02 s frames
            // scan at 0, 0.02, 0.04 and so on.
            InvokeRepeating(nameof(更新_目标集判断), 管理者.检测单位_时间点, 管理者.检测单位_时间间隔);
            管理者.检测单位_时间点 += Time.deltaTime;
            if (管理者.检测单位_时间点 > 管理者.检测单位_时间上限)
            {
                管理者.检测单位_时间点 = 0;
            }
        }
        Data_主属性.动画_当前动画 = "stand";
        // One step run at once, so the unit has movement and an animation before 状态_初始化 is set.
        FixedUpdate();
        Data_主属性.状态_初始化 = true;
    }

    private void FixedUpdate()
    {
        更新_生命值更新();
        更新_状态更新();
        更新_动画更新();
    }

    public void 更新_生命值更新()
    {
        // At zero HP or below: a death effect removed after 1 s, one random death sound, then the
        // unit itself is destroyed.
        if (Data_主属性.抗性_生命值 <= 0)
        {
            GameObject 死亡物体 = Instantiate(物体_死亡, transform.position, Quaternion.identity);
            输出.输出_音效(音效_死亡[UnityEngine.Random.Range(0, 音效_死亡.Count)]);
            Destroy(死亡物体, 1);
            Destroy(gameObject);
        }
    }

    public void 更新_状态更新()
    {
        Data_主属性.移动_当前方向 = Data_主属性.移动_前进方向;

        if (Data_主属性.攻击_间隔 < Data_主属性.攻击_间隔上限)
        {
            // The cooldown timer climbs only while below its cap.
            Data_主属性.攻击_间隔 += Time.deltaTime * Data_主属性.状态_全局动画 * Data_主属性.状态_攻击动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }

        // A target that dies, changes side or becomes undetectable is dropped here; the distance
        // rule cannot reject it because it is the current target.
        if (Data_主属性.判断_当前目标 != null && 判断_目标判断(Data_主属性.判断_当前目标) == false)
        {
            Data_主属性.判断_当前目标 = null;
        }

        if (Data_主属性.判断_当前目标 == null)
        {
            // Without a target the motion eases toward horizontal travel along the facing
            // direction at 0.75 times the frame rate, and the body's up axis turns toward the
            // motion.
            Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, new Vector2(Data_主属性.移动_速度 * Data_主属性.移动_当前方向, 0) * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * .75f);
            Data_主属性.Data_Arm.transform.up = Vector2.Lerp(Data_主属性.Data_Arm.transform.up, Data_主属性.移动_移动力.normalized, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }
        else
        {
            // With a target, the motion eases toward it twice as fast and the body turns three
            // times as fast.
            Data_主属性.移动_移动力 = Vector2.Lerp(Data_主属性.移动_移动力, (Data_主属性.判断_当前目标.transform.position - transform.position).normalized * Data_主属性.移动_速度 * Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 2);
            Data_主属性.Data_Arm.transform.up = Vector2.Lerp(Data_主属性.Data_Arm.transform.up, (Data_主属性.判断_当前目标.transform.position - transform.position).normalized, Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * 3);
        }

        transform.Translate(Data_主属性.移动_移动力 * Manager_游戏管理器.GetManager.游戏属性_游戏速度);
    }

    public void 更新_动画更新()
    {
        // A negative facing direction mirrors the unit along x.
        Data_主属性.transform.localScale = new Vector3(Data_主属性.移动_当前方向 * Data_主属性.属性_尺寸, Data_主属性.属性_尺寸, Data_主属性.属性_尺寸);
        if (Data_主属性.动画_当前动画 != Data_主属性.动画_播放动画)
        {
            Data_主属性.动画_播放动画 = Data_主属性.动画_当前动画;
            // Plays only on a change, adding "0" to the name, so "stand" plays stand0, the name
            // Prefabs gives it.
            Data_主属性.Data_Arm.animation.FadeIn(Data_主属性.动画_播放动画 + "0", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        }
        if (Data_主属性.动画_播放动画 == "stand")
        {
            // While standing, the playback rate is reshuffled each step between 0.8 and 1.2 times
            // the scaled rate.
            Data_主属性.Data_Arm.animation.timeScale = Data_主属性.状态_全局动画 * Data_主属性.状态_移动动画 * Manager_游戏管理器.GetManager.游戏属性_游戏速度 * UnityEngine.Random.Range(0.8f, 1.2f);
        }
    }

    public void 更新_目标集判断()
    {
        List<Data_单位主属性> 数据集 = Manager_游戏管理器.GetManager.单位集_总单位集;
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
        // Distances are multiplied by each unit's size: a current target 4 away at size 1 scores
        // 4, so a candidate 3 away at size 1.5 scores 4.5 and is rejected; a tie is rejected too.
        if (Data_主属性.判断_当前目标 != null && data != Data_主属性.判断_当前目标 && Vector2.Distance(transform.position, data.transform.position) * data.属性_尺寸 >= Vector2.Distance(transform.position, Data_主属性.判断_当前目标.transform.position) * Data_主属性.判断_当前目标.属性_尺寸)
        {
            return false;
        }
        return true;
    }
}
