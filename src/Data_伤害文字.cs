/*
 * Shows a floating damage number. Start writes the damage value truncated to an int, sets the
 * colour at 0.8 alpha and picks a random drift. Update moves the number in an arc, shrinks it, and
 * destroys it after one unit of game-speed-scaled time.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 伤害文字数据
/// 
/// </summary>
public class Data_伤害文字 : MonoBehaviour
{
    [Header("UI")]
    public Text UI_文字;

    [Header("属性")]
    public float 属性_伤害值;
    public Color 属性_颜色;
    private float 属性_生命周期 = 1;

    [Header("速度")]
    private float 速度X;
    private float 速度Y;
    private float 速度Y下落;

    void Start()
    {
        UI_文字.text = ((int)(属性_伤害值)).ToString();
        UI_文字.color = new Color(属性_颜色.r, 属性_颜色.g, 属性_颜色.b, 0.8f);
        速度X = UnityEngine.Random.Range(-1f, 1f);
        速度Y = UnityEngine.Random.Range(2f, 4f);
        // Downward acceleration is twice the starting upward speed, so the number rises for the
        // first half of its one-unit life and then falls.
        速度Y下落 = 速度Y *2;
    }

    void Update()
    {
        float F游戏速度 = Manager_游戏管理器.GetManager.游戏属性_游戏速度;

        transform.Translate(new Vector3(速度X, 速度Y, 0) * Time.deltaTime * F游戏速度, Space.World);
        速度Y -= 速度Y下落 * Time.deltaTime * F游戏速度;

        属性_生命周期 -= Time.deltaTime * F游戏速度;
        transform.localScale -= new Vector3(1, 1, 1) * 0.0075f * Time.deltaTime * F游戏速度;

        if (属性_生命周期 <= 0)
        {
            Destroy(gameObject);
        }
    }
}
