/*
 * Sandbox card button that holds a unit prefab. Pressing the selected card clears the UI manager's
 * selection; pressing another card unmarks all sibling cards and selects this one. Update greys
 * the card's Image while it is marked.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 沙盒卡牌
/// 
/// </summary>
public class UI_沙盒卡牌 : MonoBehaviour
{
    [Header("状态")]
    public bool 状态_按下;

    [Header("属性")]
    public GameObject 属性_单位;

    void Start()
    {

    }

    void Update()
    {
        if (状态_按下)
        {
            transform.GetComponent<Image>().color = new Color(0.5f,0.5f,0.5f);
        }
        else transform.GetComponent<Image>().color = new Color(1, 1, 1);
    }

    public void 事件_按下()
    {
        Manager_UI管理器 data = Manager_UI管理器.GetManager;
        if(data.沙盒_选择卡牌 == this)
        {
            状态_按下 = false;
            data.沙盒_选择卡牌 = null;
        }
        else
        {
            // Clears 状态_按下 on every sibling card, this one included, before marking this card, so
            // at most one card under the parent shows as pressed.
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                if (transform.parent.GetChild(i) != null && transform.parent.GetChild(i).GetComponent<UI_沙盒卡牌>() != null)
                {
                    transform.parent.GetChild(i).GetComponent<UI_沙盒卡牌>().状态_按下 = false;
                }
            }

            状态_按下 = true;
            data.沙盒_选择卡牌 = this;
        }
    }
}
