/*
 * Scene singleton, assigned in Awake. It holds the list each unit joins on Start and 游戏属性_游戏速度,
 * the factor that the shown movement, timers and effects multiply into frame time; a speed of 0
 * freezes them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏管理器
/// 
/// </summary>
public class Manager_游戏管理器 : MonoBehaviour
{
    [Header("初始化单例")]
    public static Manager_游戏管理器 GetManager;

    [Header("单位集")]
    public List<Data_单位主属性> 单位集_总单位集 = new List<Data_单位主属性>();

    [Header("检测单位")]
    public float 检测单位_时间上限 = 1;
    public float 检测单位_时间点;
    public float 检测单位_时间间隔 = 0.25f;
    public float 检测单位_检测间隔 = 1;


    [Header("游戏属性")]
    public float 游戏属性_游戏速度 = 1;

    void Awake()
    {
        GetManager = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
