/*
 * Hits a bare unit once through 输出.输出_伤害 and checks the hit points, 状态_受伤 and knockback it is left
 * with. Tests in this assembly run one at a time, which the PlayerPrefs switched here and in other
 * test classes need.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class DamageTests
    {
        /// <summary>A unit made here, hit through 输出.输出_伤害 (SendMessage), with damage numbers off.</summary>
        static Data_单位主属性 Hit(float hp, float armour, float damage, float knockback = 0, float knockbackResistance = 1)
        {
            var unit = new GameObject("靶子").AddComponent<Data_单位主属性>();
            unit.抗性_生命值上限 = unit.抗性_生命值 = hp;
            unit.状态_护甲 = armour;
            unit.抗性_击退抵抗 = knockbackResistance;
            PlayerPrefs.SetInt("设置_显示伤害", 0);
            try
            {
                输出.输出_伤害(unit.gameObject, null, damage, knockback, new Vector2(1, 0), 伤害_属性类型.物理, 伤害_弹药类型.近战);
            }
            finally
            {
                PlayerPrefs.SetInt("设置_显示伤害", 1);
            }
            return unit;
        }

        [Fact]
        public void ArmourTakesHalfItsValueButAHitOfOneOrMoreTakesOneAndHpStopsAtZero()
        {
            // 10 - 4/2 = 8 leaves 92; with armour 40, 10 - 20 falls below one and one is taken, as
            // with 1 - 2/2 = 0.
            Assert.Equal(92, Hit(100, 4, 10).抗性_生命值, 3);
            Assert.Equal(99, Hit(100, 40, 10).抗性_生命值, 3);
            Assert.Equal(99, Hit(100, 2, 1).抗性_生命值, 3);
            Data_单位主属性 dead = Hit(5, 0, 100);
            Assert.Equal(0, dead.抗性_生命值);
            Assert.Equal(0.1f, dead.状态_受伤, 3);
        }

        [Fact]
        public void KnockbackUnderOneIsDroppedAndOverFifteenCapped()
        {
            // Knockback is divided by resistance: 3/4 = 0.75 is dropped, 8/4 = 2 is kept, and
            // 100/1 is cut to 15.
            Assert.Equal(Vector2.zero, Hit(100, 0, 1, knockback: 3, knockbackResistance: 4).移动_击退力);
            Assert.Equal(new Vector2(2, 0), Hit(100, 0, 1, knockback: 8, knockbackResistance: 4).移动_击退力);
            Assert.Equal(new Vector2(15, 0), Hit(100, 0, 1, knockback: 100).移动_击退力);
        }
    }
}
