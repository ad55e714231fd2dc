/*
 * Moves a projectile every physics step and lets it hit opposing units. Each step, including one
 * in Start, it destroys itself when its remaining hits in Data_主属性.抗性_生命值 reach zero or when a
 * point just below it overlaps a collider tagged 地面. Otherwise it adds gravity to the vertical
 * speed, moves by both velocities scaled by the global game speed, and turns the armature to face
 * the movement. Hits arrive through OnTriggerEnter2D, which filters targets with 判断_目标判断, sends
 * damage and sound through 输出, and spends one hit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 尖刺史莱姆子弹
/// 
/// </summary>
public class BAI_尖刺史莱姆子弹 : MonoBehaviour
{
    [Header("组件")]
    public Data_子弹主属性 Data_主属性;
    [Header("音效")]
    public List<AudioClip> 音效_攻击 = new List<AudioClip>();

    void Start()
    {
        更新_状态更新();
    }

    private void FixedUpdate()
    {
        更新_状态更新();
    }

    public void 更新_状态更新()
    {
        if(Data_主属性.抗性_生命值 <= 0)
        {
            Destroy(gameObject);
            return;
        }

        // Checks a point 0.05 units below the pivot. Any collider there tagged 地面 ends the bullet.
        Collider2D[] A空_检测 = Physics2D.OverlapPointAll(new Vector2(transform.position.x, (transform.position.y - 0.05f)));
        if (A空_检测.Length != 0)
        {
            for (int i = 0; i < A空_检测.Length; i++)
            {
                if (A空_检测[i].tag == "地面")
                {
                    Destroy(gameObject);
                    return;
                }
            }
        }

        if (Data_主属性.移动_重力影响)
        {
            // With game speed 0 (paused), both the velocity change and the translation are zero,
            // so the bullet stays still.
            Data_主属性.移动_Y移动 -= Data_主属性.移动_重力 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
        transform.Translate((new Vector2(0, Data_主属性.移动_Y移动) * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度), Space.World);



        Data_主属性.移动_移动力 = Data_主属性.移动_子弹移动 * Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        transform.Translate(Data_主属性.移动_移动力, Space.World);

        // Points the armature's up axis along the total velocity, horizontal plus vertical. A zero
        // velocity normalizes to a zero vector.
        Data_主属性.Data_Arm.transform.up = (Data_主属性.移动_子弹移动 + new Vector2(0, Data_主属性.移动_Y移动)).normalized;
    }

    /// <summary>
    /// 被碰撞判定
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "墙壁" || collision.tag == "地面")
        {
            Destroy(gameObject);
            return;
        }

        Data_单位主属性 Data_目标 = collision.GetComponent<Data_单位主属性>();
        // The health check stops extra hits once the last hit is spent, even before the next
        // physics step destroys the object.
        if (Data_目标 != null && Data_主属性.抗性_生命值 > 0)
        {
            if(判断_目标判断(Data_目标))
            {
                // Damage varies by ±20%, so attack 10 deals 8 to 12 before the target's resistance
                // and armour.
                float F伤害偏差 = UnityEngine.Random.Range(0.8f, 1.2f);

                // The int overload of Random.Range excludes the upper bound, so this picks any
                // index in the clip list.
                输出.输出_音效(音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Count)]);
                输出.输出_伤害(Data_目标.gameObject, Data_主属性.gameObject, Data_主属性.攻击_伤害 *F伤害偏差, Data_主属性.攻击_击退, (Data_目标.transform.position - transform.position).normalized, 伤害_属性类型.物理, 伤害_弹药类型.射击);
                输出.输出_状态(Data_目标, "受伤", 0.1f);

                // Each successful hit uses one unit of health. A bullet with 3 hits one target
                // after another up to three times.
                Data_主属性.抗性_生命值 -= 1;
            }
        }
    }

    /// <summary>
    /// 判断目标是否符合攻击要求
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private bool 判断_目标判断(Data_单位主属性 data)
    {
        if (data.抗性_生命值 <= 0) return false;
        // Units in the bullet's own camp are skipped. Any one of the four 无法检测 flags also excludes
        // a target.
        if (Data_主属性.判断_阵营 == data.判断_阵营) return false;

        if (data.无法检测_真实) return false;
        if (data.无法检测_远程) return false;
        if (data.无法检测_子弹) return false;
        if (data.无法检测_隐形) return false;

        return true;
    }
}
