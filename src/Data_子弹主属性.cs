/*
 * Holds the data of one projectile, which the bullet behaviour reads and changes. 抗性_生命值 counts
 * the remaining hits, 移动_子弹移动 and 移动_Y移动 are the horizontal and vertical velocities, 攻击_ values
 * set damage and knockback per hit, 判断_阵营 blocks hits on its own camp, and Data_Arm is turned to
 * face the movement.
 */
using DragonBones;
using System.Collections.Generic;
using UnityEngine;

public class Data_子弹主属性 : MonoBehaviour
{
    [Header("组件")]
    public UnityArmatureComponent Data_Arm;
    public Data_单位主属性 Data_主人;

    [Header("抗性")]
    public float 抗性_生命值上限;
    public float 抗性_生命值;

    [Header("移动")]
    public Vector2 移动_移动力;
    public Vector2 移动_子弹移动;
    public float 移动_Y移动;
    public float 移动_重力 = 20f;
    public bool 移动_重力影响 = true;
    public int 移动_当前方向 = 1;
    public int 移动_前进方向 = 1;

    [Header("攻击")]
    public float 攻击_伤害;
    public float 攻击_击退;
    public float 攻击_范围;

    [Header("判断")]
    public Data_单位主属性 判断_当前目标;
    public List<Data_单位主属性> 判断_当前目标集 = new List<Data_单位主属性>();
    public int 判断_阵营;

    void Start()
    {

    }

    void Update()
    {

    }
}
