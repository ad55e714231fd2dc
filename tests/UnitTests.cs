/*
 * Sets two units against each other in the sandbox scene through the same player commands, then
 * steps Engine frame by frame and checks each unit's AI by position, hit points, animation,
 * spawned objects and sounds. Fight places and starts them, and RunUntil steps until a condition
 * holds. Many tests pin the enemy with 状态_无法移动, zero its damage or raise its hit points so the
 * unit under test decides the outcome. Click pixels turn into world units at 54 per unit from
 * (960, 216).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DragonBones;
using Sandbox;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>Each unit's AI: the unit and an enemy placed in the Sandbox's scene.</summary>
    public class UnitTests
    {
        readonly Game game = new Game();

        /// <summary>The player places a unit of 阵营1 heading right and an enemy of 阵营2 heading left, and starts.</summary>
        (Data_单位主属性 unit, Data_单位主属性 enemy) Fight(string unit, string enemy, int seed, float ex = 1100, float ey = 216, float ux = 700, float uy = 216)
        {
            // Seeding UnityEngine.Random makes its draws repeat from run to run.
            UnityEngine.Random.InitState(seed);
            AudioSource.played.Clear();
            // With the spawner's 数量 at 0, the units found below are the two placed ones.
            Object.FindObjectsOfType<Data_刷怪器>()[0].数量 = 0;
            game.Command("press " + unit);
            game.Command(FormattableString.Invariant($"click {ux} {uy}"));
            // The toggles change after the first click, so only the enemy gets 阵营2 and heading
            // left.
            game.Command("toggle 阵营2");
            game.Command("toggle 方向左");
            // Pressing the already picked card again would let it go, so a same-type enemy reuses
            // the pick.
            if (enemy != unit) game.Command("press " + enemy);
            game.Command(FormattableString.Invariant($"click {ex} {ey}"));
            game.Command("start");
            Data_单位主属性[] units = Object.FindObjectsOfType<Data_单位主属性>();
            // Taken in FindObjectsOfType order: the first placed unit, then the enemy.
            return (units[0], units[1]);
        }

        /// <summary>Runs frames until the condition holds; false if it does not within the time.</summary>
        static bool RunUntil(Func<bool> condition, float seconds)
        {
            // 50 steps per simulated second; the condition is checked before each step and once
            // more after the last.
            for (int i = 0; i < seconds * 50; i++)
            {
                if (condition()) return true;
                Engine.Step();
            }
            return condition();
        }

        static GameObject Prefab(string name) => Prefabs.units.Find(u => u.name == name);

        static string Playing(Data_单位主属性 unit) => unit.Data_Arm.animation.lastAnimationName;

        static bool Heard(string clip) => AudioSource.played.Any(s => s.clip.name == clip);

        /// <summary>
        /// Instantiate names copies with a (Clone) suffix, hence names such as 死亡(Clone).
        /// </summary>
        static bool Exists(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.gameObject.name == name);

        [Fact]
        public void TheSlimeHopsAtItsEnemyHitsItAfterEachCooldownAndDiesWithItsEffectAndSound()
        {
            var (slime, enemy) = Fight("史莱姆", "史莱姆", 1);
            enemy.状态_无法移动 = true;
            enemy.攻击_伤害 = 0;
            enemy.抗性_生命值上限 = enemy.抗性_生命值 = 1000;
            float x = slime.transform.position.x, top = 0, hp = enemy.抗性_生命值;
            int hits = 0;
            RunUntil(() =>
            {
                top = Math.Max(top, slime.transform.position.y);
                // Each frame in which the enemy's hit points fall counts as one hit.
                if (enemy.抗性_生命值 < hp) hits++;
                hp = enemy.抗性_生命值;
                return hits == 3;
            }, 20);
            Assert.Equal(3, hits);
            // Above 1 means the slime left the ground; more than 2 to the right means it closed on
            // the enemy.
            Assert.True(top > 1 && slime.transform.position.x > x + 2);

            AudioSource.played.Clear();
            slime.抗性_生命值 = 0;
            Engine.Step();
            Assert.True(slime == null);
            Assert.True(Exists("死亡(Clone)") && Heard("史莱姆_死亡"));
        }

        [Fact]
        public void TheSpikySlimeShootsFourSpikesThatHurtTheEnemyOrVanishOnTheGround()
        {
            // Enemy at x (960 - 960)/54 = 0 and slime at (700 - 960)/54 ≈ -4.81: about 4.8 apart,
            // inside the five that test further down shows it shoots within.
            var (slime, enemy) = Fight("尖刺史莱姆", "史莱姆", 1, ex: 960);
            enemy.状态_无法移动 = true;
            enemy.攻击_伤害 = 0;
            enemy.抗性_生命值上限 = enemy.抗性_生命值 = 1000;
            var spikes = new List<Data_子弹主属性>();
            Assert.True(RunUntil(() => Object.FindObjectsOfType<Data_子弹主属性>().Length > 0, 3));
            spikes.AddRange(Object.FindObjectsOfType<Data_子弹主属性>());
            Assert.Equal("attack0", Playing(slime));
            Assert.Equal(4, spikes.Count);
            Assert.All(spikes, s => Assert.Equal(1, s.判断_阵营));

            Assert.True(RunUntil(() =>
            {
                spikes.AddRange(Object.FindObjectsOfType<Data_子弹主属性>().Except(spikes));
                // Destroyed spikes compare equal to null yet keep their fields, so one destroyed
                // at hit points 0 and one at 1 are both awaited; Except keeps a spike from being
                // listed twice.
                return spikes.Any(s => s == null && s.抗性_生命值 == 0) && spikes.Any(s => s == null && s.抗性_生命值 == 1);
            }, 5));
            Assert.True(enemy.抗性_生命值 < 1000 && Heard("尖刺_攻击"));

            // After the volley the slime plays attack0, stand0 and attack0 again, each within a
            // second.
            Assert.True(RunUntil(() => Playing(slime) == "attack0", 1));
            Assert.True(RunUntil(() => Playing(slime) == "stand0", 1));
            Assert.True(RunUntil(() => Playing(slime) == "attack0", 1));
        }

        [Fact]
        public void TheKingShedsSlimesAndShrinksCastsUnderAHighTargetDropsItsCrownAndDies()
        {
            // Enemy at ((1420 - 960)/54, (800 - 216)/54) ≈ (8.52, 10.81), kept aloft with gravity
            // off.
            var (king, enemy) = Fight("史莱姆之王", "史莱姆", 1, ex: 1420, ey: 800);
            enemy.移动_重力影响 = false;
            enemy.状态_无法移动 = true;
            Assert.True(RunUntil(() => Playing(king) == "spell0", 6));
            // displayIndex -1 hides the crown slot while a 王冠(Clone) object exists instead.
            Assert.Equal(-1, king.Data_Arm.armature.GetSlot("王冠").displayIndex);
            Assert.True(Exists("王冠(Clone)"));
            Assert.True(Vector2.Distance(king.transform.position, enemy.transform.position) < 2.5f);

            // Dropping to 70% sheds seven side-1 slimes, each 蓝史莱姆 or 尖刺史莱姆, and sets 属性_尺寸 to
            // 0.93.
            king.抗性_生命值 = king.抗性_生命值上限 * 0.7f;
            Engine.Step();
            Data_单位主属性[] shed = Object.FindObjectsOfType<Data_单位主属性>().Where(u => u != king && u != enemy).ToArray();
            Assert.Equal(7, shed.Length);
            Assert.All(shed, u => Assert.True(u.判断_阵营 == 1 && (u.属性_名字 == "蓝史莱姆" || u.属性_名字 == "尖刺史莱姆")));
            Assert.Equal(0.93f, king.属性_尺寸, 3);

            AudioSource.played.Clear();
            king.抗性_生命值 = 0;
            Engine.Step();
            Assert.True(king == null && Exists("死亡(Clone)") && Heard("史莱姆之王_死亡"));
        }

        [Fact]
        public void TheEyeSummonsServantsDashesEnragesAtHalfAndLeavesAfterimagesBelowAQuarter()
        {
            // uy 700 puts the eye at y (700 - 216)/54 ≈ 8.96.
            var (eye, enemy) = Fight("克苏鲁之眼", "巨型陆龟", 1, uy: 700);
            enemy.抗性_生命值上限 = enemy.抗性_生命值 = 100000;
            // The 巨型陆龟 card is still picked and the toggles still give 阵营2 heading left, so this
            // click adds a second enemy at x ≈ 13.7, third in FindObjectsOfType order.
            game.Command("click 1700 216");
            Object.FindObjectsOfType<Data_单位主属性>()[2].状态_无法移动 = true;
            AI_克苏鲁之眼 ai = eye.GetComponent<AI_克苏鲁之眼>();
            Assert.True(RunUntil(() => Object.FindObjectsOfType<AI_克苏鲁之仆>().Length >= 2, 3));
            // The target is the first tortoise at x ≈ 2.59, not the one at 13.7.
            Assert.Same(enemy, eye.判断_当前目标);
            Assert.All(Object.FindObjectsOfType<AI_克苏鲁之仆>(), s => Assert.Equal(1, s.Data_主属性.判断_阵营));
            Assert.True(RunUntil(() => ai.状态_状态机 == AI_克苏鲁之眼.状态机.冲刺, 11));
            Assert.True(RunUntil(() => ai.状态_冲刺中, 5));

            // At half health the body turns between two steps, then the head slot switches to 1,
            // the state becomes 狂暴, and armour, damage and speed become 0, 50 and 12.
            eye.抗性_生命值 = eye.抗性_生命值上限 * 0.5f;
            Engine.Step();
            float turned = eye.Data_Arm.transform.up.x;
            Engine.Step();
            Assert.NotEqual(turned, eye.Data_Arm.transform.up.x);
            Assert.True(RunUntil(() => eye.Data_Arm.armature.GetSlot("头部").displayIndex == 1, 5));
            Assert.Equal(AI_克苏鲁之眼.状态机.狂暴, ai.状态_状态机);
            Assert.True(Exists("狂暴(Clone)") && Heard("克苏鲁之眼_吼叫"));
            Assert.Equal((0f, 50f, 12f), (eye.抗性_护甲, eye.攻击_伤害, eye.移动_速度));

            Assert.Empty(Object.FindObjectsOfType<Data_残影>());
            // At a fifth of health an afterimage appears; one step later its alpha is under 0.3,
            // and it is gone within 1.1 s.
            eye.抗性_生命值 = eye.抗性_生命值上限 * 0.2f;
            Data_残影 afterimage = null;
            Assert.True(RunUntil(() => (afterimage = Object.FindObjectsOfType<Data_残影>().FirstOrDefault()) != null, 5));
            Engine.Step();
            Color faded = afterimage.Data_Arm.transform.GetChild(0).GetComponent<MeshRenderer>().material.color;
            Assert.True(faded.a < 0.3f);
            Assert.True(RunUntil(() => afterimage == null, 1.1f));
        }

        [Fact]
        public void TheServantFliesToTheNearestEnemyAndHurtsIt()
        {
            var (servant, enemy) = Fight("克苏鲁之仆", "巨型陆龟", 1, uy: 700);
            enemy.状态_无法移动 = true;
            float hp = enemy.抗性_生命值;
            Assert.True(RunUntil(() => enemy.抗性_生命值 < hp, 5));
            Assert.True(Vector2.Distance(servant.transform.position, enemy.transform.position) < 4 && Heard("克苏鲁之仆_攻击"));
        }

        [Fact]
        public void TheTortoiseShellsUpLeapsSlidesAndComesOutAndSoundsWhenHurt()
        {
            // Enemy at (1500 - 960)/54 = 10, about 14.8 from the tortoise.
            var (tortoise, enemy) = Fight("巨型陆龟", "史莱姆", 1, ex: 1500);
            enemy.状态_无法移动 = true;
            enemy.抗性_生命值上限 = enemy.抗性_生命值 = 1000;
            Assert.True(RunUntil(() => tortoise.状态_巨型陆龟缩壳, 6));
            Assert.Equal("sk0", Playing(tortoise));
            // One step after shelling, the attack modifier is 4 and armour 20.
            Engine.Step();
            Assert.Equal((4f, 20f), (tortoise.状态_修正_攻击伤害, tortoise.状态_护甲));

            // towards is the sign of the enemy's side, so the distance check holds whichever way
            // the tortoise leaps.
            float top = 0, x = tortoise.transform.position.x, towards = Math.Sign(enemy.transform.position.x - x);
            // The assignment comes before && so the peak height is tracked on every frame, not
            // only once ck0 plays.
            Assert.True(RunUntil(() => (top = Math.Max(top, tortoise.transform.position.y)) > 0 && Playing(tortoise) == "ck0", 5));
            Assert.True(top > 1 && (tortoise.transform.position.x - x) * towards > 2);
            Assert.True(RunUntil(() => !tortoise.状态_巨型陆龟缩壳 && Playing(tortoise) == "walk0", 2));

            输出.输出_伤害(tortoise.gameObject, enemy.gameObject, 10, 0, Vector2.zero, 伤害_属性类型.物理, 伤害_弹药类型.近战);
            Assert.True(Heard("巨型陆龟_受伤"));
        }

        [Fact]
        public void ThePunishingBirdPecksFromBehindAndStrikesWhoeverHurtItWithItsSpell()
        {
            // uy 400 starts the bird at y ≈ 3.41; the enemy hits for 5, but 100000 hit points
            // outlast the test.
            var (bird, enemy) = Fight("惩戒鸟", "史莱姆", 1, uy: 400);
            enemy.状态_无法移动 = true;
            enemy.攻击_伤害 = 5;
            enemy.抗性_生命值上限 = enemy.抗性_生命值 = 100000;
            Assert.True(RunUntil(() => enemy.抗性_生命值 < 100000, 5));
            Assert.True(bird.transform.position.x < enemy.transform.position.x && bird.transform.position.y > enemy.transform.position.y);
            Assert.True(Heard("惩戒鸟_攻击"));

            // Freed to move, the enemy can now hurt the bird, which then adds it to 目标_目标组.
            enemy.状态_无法移动 = false;
            AI_惩戒鸟 ai = bird.GetComponent<AI_惩戒鸟>();
            float hp = enemy.抗性_生命值;
            Assert.True(RunUntil(() => ai.目标_目标组.Contains(enemy), 10));
            Assert.True(RunUntil(() => hp - enemy.抗性_生命值 > 1000, 5));
            // The strike's total must lie between 1200 × 5 × 0.8 - 1 = 4799 and 1200 × 5 × 1.2 =
            // 7200.
            Assert.InRange(hp - enemy.抗性_生命值, 1200 * 5 * 0.8f - 1, 1200 * 5 * 1.2f);
        }

        [Fact]
        public void TheSlimeHopsAwayFromAStrongerEnemyNearby()
        {
            // (808 - 960)/54 ≈ -2.81 puts the enemy 2 from the slime; with damage 50 it walks
            // away, direction -1.
            var (slime, enemy) = Fight("史莱姆", "史莱姆", 1, ex: 808);
            enemy.状态_无法移动 = true;
            enemy.攻击_伤害 = 50;
            Assert.True(RunUntil(() => slime.动画_当前动画 == "walk", 2));
            Assert.Equal(-1, slime.移动_当前方向);
        }

        [Fact]
        public void TheSpikySlimeHopsAtAnEnemyBeyondFiveInsteadOfShooting()
        {
            // (1284 - 960)/54 = 6 against -4.81 gives about 10.8, beyond five.
            var (slime, enemy) = Fight("尖刺史莱姆", "史莱姆", 1, ex: 1284);
            enemy.状态_无法移动 = true;
            float x = slime.transform.position.x;
            // Assert.False: no spike appears during the whole 1.5 s.
            Assert.False(RunUntil(() => Object.FindObjectsOfType<Data_子弹主属性>().Length > 0, 1.5f));
            Assert.True(slime.transform.position.x > x + 1);
        }

        [Fact]
        public void ASpikeThatMeetsAWallIsGone()
        {
            game.Command("start");
            GameObject spike = Object.Instantiate(Prefab("尖刺史莱姆").GetComponent<AI_尖刺史莱姆>().物体_子弹, new Vector3(14.8f, 5), Quaternion.identity);
            var data = spike.GetComponent<Data_子弹主属性>();
            data.抗性_生命值 = 1;
            data.移动_子弹移动 = new Vector2(10, 0);
            data.移动_重力影响 = false;
            // Gone within 10 steps while still above y 4, so the wall removed it, not the ground.
            Assert.True(RunUntil(() => spike == null, 0.2f));
            Assert.True(spike.transform.position.y > 4);
        }

        [Fact]
        public void TheBirdPunishesTheOwnerOfASpikeAndWhilePunishingTakesATwentiethAndNoKnockback()
        {
            // Bird at y ≈ 3.41 and the spiky slime at x ≈ 13.7.
            var (bird, slime) = Fight("惩戒鸟", "尖刺史莱姆", 1, uy: 400, ex: 1700);
            GameObject spike = Object.Instantiate(slime.GetComponent<AI_尖刺史莱姆>().物体_子弹, bird.transform.position, Quaternion.identity);
            spike.GetComponent<Data_子弹主属性>().Data_主人 = slime;
            // A 射击 hit whose source is a spike with Data_主人 set puts the spike's owner, not the
            // spike, in 目标_目标组.
            输出.输出_伤害(bird.gameObject, spike, 2, 0, Vector2.zero, 伤害_属性类型.物理, 伤害_弹药类型.射击);
            Assert.Contains(slime, bird.GetComponent<AI_惩戒鸟>().目标_目标组);

            Assert.True(RunUntil(() => bird.状态_惩戒鸟攻击, 0.5f));
            float hp = bird.抗性_生命值;
            // One step into 状态_惩戒鸟攻击, a hit of 100 costs 5, a twentieth, and its knockback of 10
            // is not applied.
            Engine.Step();
            输出.输出_伤害(bird.gameObject, slime.gameObject, 100, 10, Vector2.zero, 伤害_属性类型.物理, 伤害_弹药类型.近战);
            Assert.Equal(5, hp - bird.抗性_生命值, 3);
            Assert.Equal(Vector2.zero, bird.移动_击退力);
        }

        [Fact]
        public void TheServantSteersOnFromThePushItWasSummonedWith()
        {
            game.Command("start");
            Object.FindObjectsOfType<Data_刷怪器>()[0].数量 = 0;
            var servant = Object.Instantiate(Prefab("克苏鲁之仆"), new Vector3(0, 5), Quaternion.identity).GetComponent<Data_单位主属性>();
            servant.移动_移动力 = new Vector2(0, 0.1f);
            // One 0.02 s step must raise it more than 0.15, over 7.5 per second.
            Engine.Step();
            Assert.True(servant.transform.position.y > 5.15f);
        }
    }
}
