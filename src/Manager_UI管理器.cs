/*
 * Scene singleton for the sandbox controls, assigned in Awake. It places the selected card's unit
 * at the mouse position with the camp and facing picked by two toggle pairs, keeps each pair
 * mutually exclusive, switches the global game speed between 0 and 1, and restarts by reloading
 * the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// UI管理器
/// 
/// </summary>
public class Manager_UI管理器 : MonoBehaviour
{
    [Header("初始化单例")]
    public static Manager_UI管理器 GetManager;

    [Header("沙盒")]
    public bool 沙盒_初始化 = true;
    public UI_沙盒卡牌 沙盒_选择卡牌;
    public Toggle 沙盒_选项_阵营1;
    public Toggle 沙盒_选项_阵营2;
    public Toggle 沙盒_选项_方向右;
    public Toggle 沙盒_选项_方向左;

    void Awake()
    {
        GetManager = this;
    }

    void Start()
    {
        // While 沙盒_初始化 is true, 事件_沙盒选项 does nothing. Start clears it so toggle changes are
        // handled from then on.
        沙盒_初始化 = false;
      
    }

    void Update()
    {

    }

    public void 事件_放置单位()
    {
        if(沙盒_选择卡牌 != null)
        {
            // Converts the mouse position to world space and sets z to 0, so the unit is placed on
            // the 2D plane.
            Vector3 V3放置坐标 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            V3放置坐标.z = 0;
            GameObject GBJ_生成预制 = Instantiate(沙盒_选择卡牌.属性_单位, V3放置坐标, Quaternion.identity);

            Data_单位主属性 Data_生成主属性 = GBJ_生成预制.GetComponent<Data_单位主属性>();
            // Camp is 1 when the first camp toggle is on and 2 otherwise. Facing is 1 for right
            // and -1 otherwise.
            if (沙盒_选项_阵营1.isOn) Data_生成主属性.判断_阵营 = 1;
            else Data_生成主属性.判断_阵营 = 2;

            if (沙盒_选项_方向右.isOn) Data_生成主属性.移动_前进方向 = 1;
            else Data_生成主属性.移动_前进方向 = -1;
        }
    }

    public void 事件_沙盒选项(Toggle A)
    {
        // The flag is raised around each pair of isOn writes. Setting isOn fires the toggles'
        // change events, and any call back into this method returns without acting, so the pair
        // cannot keep switching each other.
        if (沙盒_初始化 == false)
        {
            if(A == 沙盒_选项_阵营1)
            {
                沙盒_初始化 = true;
                沙盒_选项_阵营1.isOn = true;
                沙盒_选项_阵营2.isOn = false;
                沙盒_初始化 = false;
            }

            if (A == 沙盒_选项_阵营2)
            {
                沙盒_初始化 = true;
                沙盒_选项_阵营2.isOn = true;
                沙盒_选项_阵营1.isOn = false;
                沙盒_初始化 = false;
            }

            if (A == 沙盒_选项_方向右)
            {
                沙盒_初始化 = true;
                沙盒_选项_方向右.isOn = true;
                沙盒_选项_方向左.isOn = false;
                沙盒_初始化 = false;
            }

            if (A == 沙盒_选项_方向左)
            {
                沙盒_初始化 = true;
                沙盒_选项_方向左.isOn = true;
                沙盒_选项_方向右.isOn = false;
                沙盒_初始化 = false;
            }

        }

    }

    public void 事件_开始暂停(Text A)
    {
        // The button's label decides the action. 开  始 resumes at speed 1 and relabels the button;
        // any other text pauses at speed 0.
        if (A.text == "开  始")
        {
            Manager_游戏管理器.GetManager.游戏属性_游戏速度 = 1;
            A.text = "暂  停";
        }
        else
        {
            Manager_游戏管理器.GetManager.游戏属性_游戏速度 = 0;
            A.text = "开  始";
        }
    }

    public void 事件_初始化()
    {
        // Reloading the active scene rebuilds every object, so units, spawners and game speed go
        // back to their scene values.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
