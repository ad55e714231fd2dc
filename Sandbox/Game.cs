// Unity's part at run time: loads the scene 沙盒, turns the player's clicks (typed commands)
// into the calls Unity's UI would make, runs the frames, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Sandbox
{
    /// <summary>
    /// Runs the sandbox scene from text commands and renders the screen as text. The static
    /// constructor runs once, before the first Game, so the prefabs and the scene builder are
    /// registered before the constructor loads the scene and steps one frame. Command splits a
    /// line, calls the matching UI manager handler, steps one frame and returns Screen. The run
    /// command hands over to Run, which steps many frames and adds the new damage numbers and the
    /// sounds played. The seen set lives as long as the Game, so a damage number still on screen in
    /// a later run is not reported twice.
    /// </summary>
    public class Game
    {
        readonly HashSet<Data_伤害文字> seen = new HashSet<Data_伤害文字>();
        public const string Help = "commands: press <card> | toggle <阵营1|阵营2|方向右|方向左> | click <x> <y> | start | run <seconds> | reset\n";

        static Game()
        {
            Prefabs.Build();
            SceneManager.AddScene(SandboxScene.Name, SandboxScene.Build);
        }

        public Game()
        {
            SceneManager.LoadScene(SandboxScene.Name);
            Engine.Step();
        }

        /// <summary>One click or wait of the player's; gives what the screen shows after it.</summary>
        public string Command(string line)
        {
            // RemoveEmptyEntries drops extra spaces, so "press  史莱姆" still has two words; a blank
            // line gives an empty array, FirstOrDefault gives null, and "" comes back without
            // stepping a frame.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Manager_UI管理器 ui = Manager_UI管理器.GetManager;
            switch (w.FirstOrDefault())
            {
                case null:
                    return "";
                // A when guard that fails, from a wrong word count or a name Find cannot match
                // (null fails the type pattern), falls through to default, so "press foo" returns
                // Help and steps no frame.
                case "press" when w.Length == 2 && Find<UI_沙盒卡牌>(w[1]) is UI_沙盒卡牌 card:
                    card.事件_按下();
                    break;
                case "toggle" when w.Length == 2 && Find<Toggle>(w[1]) is Toggle toggle:
                    // The value flips before the handler is called, as a Unity Toggle changes isOn
                    // before notifying listeners, so the handler reads the new state.
                    toggle.isOn = !toggle.isOn;
                    ui.事件_沙盒选项(toggle);
                    break;
                // Number gives null on bad text, so "click 10 abc" fails the pattern and returns
                // Help; x and y are screen pixels left in Input.mousePosition for the handler to
                // read.
                case "click" when w.Length == 3 && Number(w[1]) is float x && Number(w[2]) is float y:
                    Input.mousePosition = new Vector3(x, y);
                    ui.事件_放置单位();
                    break;
                case "start":
                    ui.事件_开始暂停(Find<Text>("开始暂停"));
                    break;
                case "run" when w.Length == 2 && Number(w[1]) is float seconds:
                    // Returns straight away, skipping the single step and Screen below, since Run
                    // renders its own output.
                    return Run(seconds);
                case "reset":
                    ui.事件_初始化();
                    break;
                default:
                    return Help;
            }
            Engine.Step();
            return Screen();
        }

        /// <summary>Frames go by; the screen, then the damage numbers that appeared and the sounds that played.</summary>
        public string Run(float seconds)
        {
            // Cleared first so the sound list covers only this run.
            AudioSource.played.Clear();
            var numbers = new StringBuilder();
            // Frame count is seconds over deltaTime, rounded: with a 0.02 s frame, run 1 steps 50
            // frames; zero or negative seconds step none.
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            {
                Engine.Step();
                foreach (Data_伤害文字 number in Object.FindObjectsOfType<Data_伤害文字>())
                {
                    // Only numbers with text that are new to seen are added, each followed by its
                    // text colour.
                    if (number.UI_文字.text != "" && seen.Add(number)) numbers.Append($" {number.UI_文字.text}{number.UI_文字.color}");
                }
            }
            // Grouped by clip name in order of first play, so three plays of one clip print once
            // as " name×3".
            var sounds = AudioSource.played.GroupBy(s => s.clip.name).Select(g => $" {g.Key}×{g.Count()}");
            return Screen() + "伤害:" + numbers + "\n音效:" + string.Concat(sounds) + "\n";
        }

        public string Screen()
        {
            var screen = new StringBuilder("卡牌:");
            foreach (UI_沙盒卡牌 card in Object.FindObjectsOfType<UI_沙盒卡牌>())
            {
                // A card whose Image red channel is below 1 is printed in brackets; a card at full
                // red is printed plain.
                screen.Append(card.GetComponent<Image>().color.r < 1 ? $" [{card.gameObject.name}]" : " " + card.gameObject.name);
            }
            screen.Append("\n选项:");
            foreach (Toggle toggle in Object.FindObjectsOfType<Toggle>()) screen.Append($" {toggle.gameObject.name}{(toggle.isOn ? "■" : "□")}");
            screen.Append($"\n按钮: {Find<Text>("开始暂停").text}\n单位:\n");
            foreach (Data_单位主属性 unit in Object.FindObjectsOfType<Data_单位主属性>())
            {
                Vector3 p = unit.transform.position;
                // Invariant formatting keeps dots as decimal points in any culture; 0.# drops a
                // zero tenth, so 60 prints "60" and 59.75 prints "59.8".
                screen.Append(FormattableString.Invariant(
                    $"  {unit.属性_名字} 阵营{unit.判断_阵营} HP {unit.抗性_生命值:0.#}/{unit.抗性_生命值上限:0.#} ({p.x:0.0}, {p.y:0.0}) {unit.Data_Arm.animation.lastAnimationName} {(HealthBarShown(unit) ? "血条" : "")}\n"));
            }
            // Counts root objects whose names end in (Clone), leaving out units and damage
            // numbers, grouped by name without the suffix, e.g. two spikes give " 尖刺×2".
            var things = Object.FindObjectsOfType<Transform>()
                .Where(t => t.parent == null && t.gameObject.name.EndsWith("(Clone)") && !t.GetComponent<Data_单位主属性>() && !t.GetComponent<Data_伤害文字>())
                .GroupBy(t => t.gameObject.name.Replace("(Clone)", ""));
            return screen.Append("物体:").AppendJoin("", things.Select(g => $" {g.Key}×{g.Count()}")).Append('\n').ToString();
        }

        /// <summary>
        /// Looks at the first child holding a Data_生命值条 and reports whether its UI_生命值 is active; a
        /// unit with no such child gives false.
        /// </summary>
        static bool HealthBarShown(Data_单位主属性 unit)
        {
            for (int i = 0; i < unit.transform.childCount; i++)
            {
                var bar = unit.transform.GetChild(i).GetComponent<Data_生命值条>();
                if (bar) return bar.UI_生命值.gameObject.activeSelf;
            }
            return false;
        }

        /// <summary>
        /// First component of type T, on an object active in the hierarchy, whose object has that
        /// exact name; null when none matches.
        /// </summary>
        public static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name);

        /// <summary>
        /// Parses with the invariant culture, allowing exponents and thousands separators, so
        /// "1,000.5" gives 1000.5; text that does not parse gives null.
        /// </summary>
        static float? Number(string s) => float.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float f) ? f : null;
    }
}
