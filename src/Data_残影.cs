/*
 * Shows a frozen afterimage. Start fades the armature into stand0 and stops it by setting the time
 * scale to zero. Update counts 属性_时间 down by game-speed-scaled time, fades every child mesh and
 * then destroys the object.
 */
using DragonBones;
using UnityEngine;

/// <summary>
/// 残影数据
/// </summary>
public class Data_残影 : MonoBehaviour
{
    [Header("组件")]
    public UnityArmatureComponent Data_Arm;

    [Header("属性")]
    public float 属性_时间 = 1;

    void Start()
    {

        Data_Arm.animation.FadeIn("stand0", -1, -1, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        Data_Arm.animation.timeScale = 0;
        Data_Arm.armature.GetSlot("头部").displayIndex = 1;
    }

    void Update()
    {
        if(属性_时间 <= 0)
        {
            Destroy(gameObject);
            return;
        }

        属性_时间 -= Time.deltaTime * Manager_游戏管理器.GetManager.游戏属性_游戏速度;
        for (int i = 0; i < Data_Arm.transform.childCount; i++)
        {
            // Alpha is 0.3 × the remaining time, so the default of 1 starts at 0.3 and falls
            // linearly to 0.
            Data_Arm.transform.GetChild(i).GetComponent<MeshRenderer>().material.color = new Color(1, 1, 1, 属性_时间 * 0.3f);
        }
    }
}
