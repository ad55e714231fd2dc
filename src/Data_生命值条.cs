/*
 * Draws one unit's health bar. A display value trails the real health, and three images are scaled
 * horizontally as fractions of maximum health, so the gap between them shows as a damage or
 * healing transition. The bar is visible only while the setting allows it and the display value is
 * below maximum.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 生命值条数据
/// 
/// </summary>
public class Data_生命值条 : MonoBehaviour
{
    [Header("组件")]
    public Data_单位主属性 Data_主属性;

    [Header("属性")]
    public float 属性_显示生命值;
    public float 属性_尺寸 = 0.01f;

    [Header("UI")]
    public  Image UI_生命值条_生命值;
    public Image UI_生命值条_伤害过渡;
    public Image UI_生命值条_治疗过渡;
    public Transform UI_生命值;

    void Start()
    {
        if (Data_主属性 != null)
        {
            属性_显示生命值 = Data_主属性.抗性_生命值;

            if(Data_主属性.判断_阵营 != 1)
            {
                UI_生命值条_生命值.color = new Color(0.5f, 0.5f, 0.8f);
            }
        }

        // Runs one Update during Start, so the bar's scale and visibility are set before the first
        // frame update.
        Update();
    }

    void Update()
    {
        if (PlayerPrefs.GetInt("设置_显示生命值", 1) == 1)
        {
            if (属性_显示生命值 < Data_主属性.抗性_生命值上限)
            {
                UI_生命值.gameObject.SetActive(true);
            }
            else
            {
                UI_生命值.gameObject.SetActive(false);
            }
        }
        else
        {
            UI_生命值.gameObject.SetActive(false);
        }

        if (Data_主属性 != null)
        {
            // The bar scales with the unit's own scale × 属性_尺寸, so it grows with larger units.
            UI_生命值.transform.localScale = Data_主属性.transform.localScale * 属性_尺寸;
            if (UI_生命值条_生命值 != null)
            {
                // The main bar follows whichever of real and displayed health is lower. After a
                // hit from 100 to 60 of 100 it drops to 0.6 at once, while the damage layer
                // shrinks from 1.0.
                if (Data_主属性.抗性_生命值 < 属性_显示生命值)
                {
                    UI_生命值条_生命值.transform.localScale = new Vector2(Data_主属性.抗性_生命值 / Data_主属性.抗性_生命值上限, 1);
                }
                else UI_生命值条_生命值.transform.localScale = new Vector2(属性_显示生命值 / Data_主属性.抗性_生命值上限, 1);
            }

            if (UI_生命值条_伤害过渡 != null) UI_生命值条_伤害过渡.transform.localScale = new Vector2(属性_显示生命值 / Data_主属性.抗性_生命值上限, 1);
            if (UI_生命值条_治疗过渡 != null) UI_生命值条_治疗过渡.transform.localScale = new Vector2(Data_主属性.抗性_生命值 / Data_主属性.抗性_生命值上限, 1);

            // Eases toward the real health at unscaled deltaTime×3, then snaps to it once the two
            // are within 1.
            属性_显示生命值 = Mathf.Lerp(属性_显示生命值, Data_主属性.抗性_生命值, Time.deltaTime * 3);

            if (Mathf.Abs(Data_主属性.抗性_生命值 - 属性_显示生命值) < 1)
            {
                属性_显示生命值 = Data_主属性.抗性_生命值;
            }

            if (属性_显示生命值 < 0)
            {
                属性_显示生命值 = 0;
            }
        }
    }
}
