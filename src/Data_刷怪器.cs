/*
 * Spawns units while 数量 stays positive. A timer grows by game-speed-scaled time, and each time it
 * reaches 计时器上限 it resets, one count is spent, and 刷怪单位 is created within one unit of the spawner.
 * The spawner's camp and facing are copied onto the new unit when the prefab has Data_单位主属性.
 */
using UnityEngine;

/// <summary>
/// 刷怪器数据
/// 
/// </summary>
public class Data_刷怪器 : MonoBehaviour
{
    public GameObject 刷怪单位;
    public int 阵营 = 1;
    public int 方向 = 1;
    public float 计时器;
    public float 计时器上限;
    public int 数量;

    void Start()
    {
        
    }

    void Update()
    {
        if (数量 > 0 )
        {
            if(计时器 >= 计时器上限)
            {
                计时器 = 0;
                数量--;
                // The random offset of up to ±1 on x and y spreads the spawned units apart. The
                // frame that spawns does not advance the timer.
                GameObject 刷怪 = Instantiate(刷怪单位, transform.position + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0), Quaternion.identity);
                Data_单位主属性 Data_主属性 = 刷怪.GetComponent<Data_单位主属性>();
                if (Data_主属性)
                {
                    Data_主属性.判断_阵营 = 阵营;
                    Data_主属性.移动_前进方向 = 方向;
                }
            }
            else 计时器 += Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        }
    }
}
