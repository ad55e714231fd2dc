// The scene 沙盒 as Unity would load it, built in code: camera, the paused game manager, the
// UI (开始/暂停 button, four toggles, one card per unit prefab), ground and walls, a spawner.
using UnityEngine;
using UnityEngine.UI;

namespace Sandbox
{
    public static class SandboxScene
    {
        public const string Name = "沙盒";

        public static void Build()
        {
            // The MainCamera tag is what Camera.main looks for. With orthographic size 10 at the
            // 1920 by 1080 default, the view from (0, 6) reaches about 17.8 units to each side and
            // 10 up and down, so from x -17.8 to 17.8 and y -4 to 16, which takes in both walls at
            // x 16.
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.localPosition = new Vector3(0, 6, -10);
            camera.AddComponent<Camera>().orthographicSize = 10;

            new GameObject("游戏管理器").AddComponent<Manager_游戏管理器>().游戏属性_游戏速度 = 0;

            var canvas = new GameObject("Canvas");
            Prefabs.Child(canvas, "开始暂停").AddComponent<Text>().text = "开  始";
            var ui = new GameObject("UI管理器").AddComponent<Manager_UI管理器>();
            ui.沙盒_选项_阵营1 = Toggle(canvas, "阵营1", true);
            ui.沙盒_选项_阵营2 = Toggle(canvas, "阵营2", false);
            ui.沙盒_选项_方向右 = Toggle(canvas, "方向右", true);
            ui.沙盒_选项_方向左 = Toggle(canvas, "方向左", false);
            var panel = Prefabs.Child(canvas, "卡牌");
            foreach (GameObject unit in Prefabs.units)
            {
                var card = Prefabs.Child(panel, unit.name);
                card.AddComponent<Image>();
                card.AddComponent<UI_沙盒卡牌>().属性_单位 = unit;
            }

            // The ground is centred at y -5 with height 10, so its top is at y 0 and it spans x
            // -40 to 40. Each wall is one unit wide and stands between y -5 and 35; the right one
            // covers x 15.5 to 16.5.
            Block("地面", "地面", new Vector3(0, -5), new Vector2(80, 10));
            Block("左墙", "墙壁", new Vector3(-16, 15), new Vector2(1, 40));
            Block("右墙", "墙壁", new Vector3(16, 15), new Vector2(1, 40));

            var spawner = new GameObject("刷怪器");
            spawner.transform.localPosition = new Vector3(12, 3);
            var 刷怪器 = spawner.AddComponent<Data_刷怪器>();
            // The spawner uses the first entry of Prefabs.units and sits at x 12, inside the right
            // wall's face at x 15.5.
            刷怪器.刷怪单位 = Prefabs.units[0];
            刷怪器.阵营 = 2;
            刷怪器.方向 = -1;
            刷怪器.计时器上限 = 1;
            刷怪器.数量 = 3;
        }

        /// <summary>
        /// Returns the Toggle component rather than its GameObject, because the UI manager's fields
        /// hold Toggles.
        /// </summary>
        static Toggle Toggle(GameObject canvas, string name, bool on)
        {
            var toggle = Prefabs.Child(canvas, name).AddComponent<Toggle>();
            toggle.isOn = on;
            return toggle;
        }

        static void Block(string name, string tag, Vector3 centre, Vector2 size)
        {
            var block = new GameObject(name) { tag = tag };
            block.transform.localPosition = centre;
            block.AddComponent<BoxCollider2D>().size = size;
        }
    }
}
