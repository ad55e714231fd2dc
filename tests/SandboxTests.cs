/*
 * Plays the sandbox scene as a player would, through Game.Command strings such as press, toggle,
 * click at screen pixels, start, reset and run, then checks the managers, units and UI it finds.
 * Some tests call 输出 directly and search the text that Game.Run and Game.Screen return.
 * PlayerPrefs switched off during a test are set back to 1 in finally blocks.
 */
using System.Linq;
using Sandbox;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The sandbox's cards, toggles, buttons, spawner, damage, health bars and sound, played through the Sandbox's scene.</summary>
    public class SandboxTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own Game.
        /// </summary>
        readonly Game game = new Game();

        static Data_单位主属性[] Units() => Object.FindObjectsOfType<Data_单位主属性>();

        static UI_沙盒卡牌 Card(string name) => Game.Find<UI_沙盒卡牌>(name);

        /// <summary>The player picks a card and clicks the ground at the middle of the screen: world (0, 0).</summary>
        Data_单位主属性 Place(string card)
        {
            // The first press picks the card, the click places its unit and the second press lets
            // the card go, so no card stays picked after Place.
            game.Command("press " + card);
            game.Command("click 960 216");
            game.Command("press " + card);
            // The last unit FindObjectsOfType returns is taken as the one just placed.
            return Units().Last();
        }

        [Fact]
        public void OneCardIsPickedAtATimeAndGreyedAndPressingItAgainLetsGo()
        {
            game.Command("press 史莱姆");
            game.Command("press 尖刺史莱姆");
            // Picking a second card replaces the first: only 尖刺史莱姆 stays pressed, and its image's
            // red drops to 0.5 while the other card's stays at 1.
            Assert.Same(Card("尖刺史莱姆"), Manager_UI管理器.GetManager.沙盒_选择卡牌);
            Assert.Equal(new[] { "尖刺史莱姆" }, Object.FindObjectsOfType<UI_沙盒卡牌>().Where(c => c.状态_按下).Select(c => c.gameObject.name));
            Assert.Equal(0.5f, Card("尖刺史莱姆").GetComponent<Image>().color.r);
            Assert.Equal(1f, Card("史莱姆").GetComponent<Image>().color.r);

            game.Command("press 尖刺史莱姆");
            Assert.Null(Manager_UI管理器.GetManager.沙盒_选择卡牌);
            Assert.Equal(1f, Card("尖刺史莱姆").GetComponent<Image>().color.r);
        }

        [Fact]
        public void SideAndHeadingTogglesStayExclusive()
        {
            game.Command("toggle 阵营2");
            // Pressing 方向左 again while it is on leaves it on, and turning on one of a pair turns
            // the other off.
            game.Command("toggle 方向左");
            game.Command("toggle 方向左");
            Manager_UI管理器 ui = Manager_UI管理器.GetManager;
            Assert.Equal((false, true), (ui.沙盒_选项_阵营1.isOn, ui.沙盒_选项_阵营2.isOn));
            Assert.Equal((false, true), (ui.沙盒_选项_方向右.isOn, ui.沙盒_选项_方向左.isOn));
        }

        [Fact]
        public void AClickPlacesThePickedUnitWithThePickedSideAndHeadingAndNothingWithoutACard()
        {
            game.Command("click 960 216");
            Assert.Empty(Units());

            game.Command("toggle 阵营2");
            game.Command("toggle 方向左");
            game.Command("press 尖刺史莱姆");
            game.Command("click 1152 540");
            Data_单位主属性 unit = Assert.Single(Units());
            Assert.Equal(("尖刺史莱姆", 2, -1), (unit.属性_名字, unit.判断_阵营, unit.移动_前进方向));
            // At 54 pixels a unit from the centre (960, 216): (1152 - 960) / 54 ≈ 3.56 and (540 -
            // 216) / 54 = 6.
            Assert.Equal((3.56, 6.0), (System.Math.Round(unit.transform.position.x, 2), System.Math.Round(unit.transform.position.y, 2)));
        }

        [Fact]
        public void TheStartButtonSetsTheGameSpeedAndFlipsItsLabel()
        {
            // The string Command returns holds the button's label; after start it names the other
            // action with speed 1, and a second start gives speed 0.
            Assert.Contains("按钮: 暂  停", game.Command("start"));
            Assert.Equal(1, Manager_游戏管理器.GetManager.游戏属性_游戏速度);
            Assert.Contains("按钮: 开  始", game.Command("start"));
            Assert.Equal(0, Manager_游戏管理器.GetManager.游戏属性_游戏速度);
        }

        [Fact]
        public void ResetLoadsTheSceneAgain()
        {
            Place("史莱姆");
            game.Command("start");
            Manager_游戏管理器 before = Manager_游戏管理器.GetManager;
            game.Command("reset");
            Assert.Empty(Units());
            // UnityEngine.Object's == reports a destroyed object as null while the reference
            // itself is still set, hence Assert.True(before == null).
            Assert.True(before == null);
            Assert.Equal(0, Manager_游戏管理器.GetManager.游戏属性_游戏速度);
            Assert.Equal("开  始", Game.Find<Text>("开始暂停").text);
        }

        [Fact]
        public void TheSpawnerSendsThreeSlimesOfSide2HeadingLeftOneASecond()
        {
            // At speed 0 two seconds spawn nothing; after start one slime has come by 1.5 s and
            // three by 4.5 s rather than four, so the spawner stops at three.
            game.Command("run 2");
            Assert.Empty(Units());
            game.Command("start");
            game.Command("run 1.5");
            Assert.Single(Units());
            game.Command("run 3");
            Data_单位主属性[] units = Units();
            Assert.Equal(3, units.Length);
            Assert.All(units, u => Assert.Equal(("史莱姆", 2, -1), (u.属性_名字, u.判断_阵营, u.移动_前进方向)));
        }

        [Fact]
        public void AHitShowsItsDamageInTheVictimsSideColourUnlessDamageNumbersAreOff()
        {
            Data_单位主属性 unit = Place("史莱姆");
            输出.输出_伤害(unit.gameObject, null, 10, 0, Vector2.zero, 伤害_属性类型.物理, 伤害_弹药类型.近战);
            Assert.Contains("伤害: 9(1.0, 0.6, 0.6, 0.8)", game.Run(0.02f));
            Assert.True(unit.Data_Arm.transform.GetChild(0).GetComponent<MeshRenderer>().material.color.r > 1);

            PlayerPrefs.SetInt("设置_显示伤害", 0);
            try
            {
                输出.输出_伤害(unit.gameObject, null, 10, 0, Vector2.zero, 伤害_属性类型.物理, 伤害_弹药类型.近战);
                Assert.Contains("伤害:\n", game.Run(0.02f));
                // A hit of 10 is shown as 9, and two such hits leave 42, so the placed slime
                // started at 60; the second hit counts though its number is not shown.
                Assert.Equal(42, unit.抗性_生命值, 3);
            }
            finally
            {
                PlayerPrefs.SetInt("设置_显示伤害", 1);
            }
        }

        [Fact]
        public void TheHealthBarShowsWhileHurtUnlessTurnedOffAndIsBlueForSide2()
        {
            Data_单位主属性 unit = Place("史莱姆");
            Assert.DoesNotContain("血条", game.Screen());
            输出.输出_伤害(unit.gameObject, null, 10, 0, Vector2.zero, 伤害_属性类型.物理, 伤害_弹药类型.近战);
            Assert.Contains("血条", game.Run(0.1f));

            PlayerPrefs.SetInt("设置_显示生命值", 0);
            try
            {
                Assert.DoesNotContain("血条", game.Run(0.1f));
            }
            finally
            {
                PlayerPrefs.SetInt("设置_显示生命值", 1);
            }

            game.Command("toggle 阵营2");
            Data_单位主属性 blue = Place("史莱姆");
            // First(b => b) relies on UnityEngine.Object's bool conversion to skip children whose
            // GetComponent gave no Data_生命值条.
            Data_生命值条 bar = Enumerable.Range(0, blue.transform.childCount).Select(i => blue.transform.GetChild(i).GetComponent<Data_生命值条>()).First(b => b);
            Assert.Equal((0.5f, 0.5f, 0.8f), (bar.UI_生命值条_生命值.color.r, bar.UI_生命值条_生命值.color.g, bar.UI_生命值条_生命值.color.b));
        }

        [Fact]
        public void ASoundPlaysAtHalfTheSettingAndANinthCopyOfAClipIsDropped()
        {
            AudioClip clip = Prefabs.units[0].GetComponent<AI_史莱姆>().音效_攻击[0];
            PlayerPrefs.SetFloat("设置_音效", 0.4f);
            try
            {
                for (int i = 0; i < 9; i++) 输出.输出_音效(clip);
            }
            finally
            {
                PlayerPrefs.SetFloat("设置_音效", 1);
            }
            // A setting of 0.4 gives volume 0.2; of nine plays of one clip, eight 音效-tagged
            // objects remain after a frame.
            Assert.Equal(0.2f, AudioSource.played.Last().volume, 4);
            game.Run(0.02f);
            Assert.Equal(8, GameObject.FindGameObjectsWithTag("音效").Count(s => s.GetComponent<AudioSource>().clip == clip));
        }

        [Fact]
        public void KnockbackPushesAUnitAlongTheHitButNotIntoTheGround()
        {
            Data_单位主属性 unit = Place("巨型陆龟");
            unit.状态_无法移动 = true;
            game.Command("start");
            Vector3 before = unit.transform.position;
            // Knockback 40 along (0.6, -0.8) has a downward part, yet the unit only moves right,
            // and the push fades below 0.01 within a second.
            输出.输出_伤害(unit.gameObject, null, 1, 40, new Vector2(0.6f, -0.8f), 伤害_属性类型.物理, 伤害_弹药类型.近战);
            game.Run(1);
            Assert.True(unit.transform.position.x > before.x + 0.5f);
            Assert.Equal(before.y, unit.transform.position.y, 2);
            Assert.True(unit.移动_击退力.magnitude < 0.01f);
        }
    }
}
