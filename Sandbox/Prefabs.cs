// The prefabs Unity would load from the project's assets, built once in code and kept out of
// the scene: the units, the spike, the afterimage, the effects and the damage number
// (registered in Resources as TX_伤害文字). The art is placeholder armatures.
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

namespace Sandbox
{
    /// <summary>
    /// Builds every prefab once in code and fills units with the eight unit prefabs whose cards the
    /// panel shows. Effects, the damage number, the spike and the afterimage are built first
    /// because the unit AIs hold references to them; the three slimes come before the king, which
    /// summons the blue and spiked ones, and the servant comes before the eye, which summons it.
    /// Each unit goes through the same steps: Unit makes the root, Stats sets the numbers, the AI's
    /// fields are wired, Sounds fills the clip lists, Attack adds the ATK child and Bar the health
    /// bar. Build appends to units, so a second call would list every card twice.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>The unit prefabs, one card each, in the card panel's order.</summary>
        public static readonly List<GameObject> units = new List<GameObject>();

        /// <summary>
        /// A single slot 头部 showing display 0, shared by most units' armatures.
        /// </summary>
        static readonly (string, int)[] head = { ("头部", 0) };

        public static void Build()
        {
            // Effect prefabs with no components of their own; AIs only keep references to them.
            GameObject 死亡 = Engine.Prefab("死亡"), 王冠 = Engine.Prefab("王冠"), 技能 = Engine.Prefab("技能"), 狂暴 = Engine.Prefab("狂暴");

            GameObject 伤害文字 = Engine.Prefab("TX_伤害文字");
            // The Text is stored in Data_伤害文字.UI_文字, which Game.Run reads for each damage number.
            伤害文字.AddComponent<Data_伤害文字>().UI_文字 = 伤害文字.AddComponent<Text>();
            // Resources.Load<GameObject>("TX_伤害文字") finds it only after this line; an unregistered
            // path loads null.
            Resources.Add("TX_伤害文字", 伤害文字);

            GameObject 子弹 = Engine.Prefab("尖刺");
            var 子弹属性 = 子弹.AddComponent<Data_子弹主属性>();
            var 子弹AI = 子弹.AddComponent<BAI_尖刺史莱姆子弹>();
            子弹AI.Data_主属性 = 子弹属性;
            // Gives the spike's 音效_攻击 one clip named 尖刺_攻击.
            Sounds("尖刺", (子弹AI.音效_攻击, "攻击"));
            var 子弹碰撞 = 子弹.AddComponent<BoxCollider2D>();
            子弹碰撞.size = new Vector2(0.3f, 0.3f);
            子弹碰撞.isTrigger = true;
            // The spike's armature has no slots and no animations.
            子弹属性.Data_Arm = UnityArmatureComponent.Build(Child(子弹, "Armature"), new (string, int)[0]);

            GameObject 残影 = Engine.Prefab("残影");
            var 残影数据 = 残影.AddComponent<Data_残影>();
            // The afterimage has the head slot and one looping 1-second stand0.
            残影数据.Data_Arm = UnityArmatureComponent.Build(Child(残影, "Armature"), head, Anim("stand0", 1, true));

            // The two plain slimes differ only in colour index and HP, 60 against 40.
            var 史莱姆 = Slime("史莱姆", 0, 60, 死亡);
            var 蓝史莱姆 = Slime("蓝史莱姆", 1, 40, 死亡);

            // A 1.2 by 1 grounded unit with the slime animations plus a 0.6 s attack0 whose ATTACK
            // fires at 0.3 and ATTACK_END at 0.6.
            var (尖刺史莱姆, 尖刺数据, 尖刺AI) = Unit<AI_尖刺史莱姆>("尖刺史莱姆", 1.2f, 1, false, head, SlimeAnims(Anim("attack0", 0.6f, false, "ATTACK", "ATTACK_END")));
            // Order is HP, armour, knockback resistance, speed, damage, knockback, cooldown: 70
            // HP, 2 armour, 1 resistance, speed 4, 8 damage, 3 knockback, 1 s cooldown.
            Stats(尖刺数据, 70, 2, 1, 4, 8, 3, 1);
            尖刺AI.Data_主属性 = 尖刺数据;
            尖刺AI.物体_死亡 = 死亡;
            尖刺AI.物体_子弹 = 子弹;
            Sounds("尖刺史莱姆", (尖刺AI.音效_攻击, "攻击"), (尖刺AI.音效_射击, "射击"), (尖刺AI.音效_死亡, "死亡"));
            var 尖刺ATK = Attack<ATK_尖刺史莱姆伤害碰撞>(尖刺史莱姆, 尖刺数据);
            尖刺ATK.Data_主属性 = 尖刺数据;
            尖刺ATK.Data_AI = 尖刺AI;
            // The only collider on the ATK child is the trigger Attack added, so this picks up
            // that trigger, not the body collider on the root.
            尖刺ATK.Data_Collid = 尖刺ATK.GetComponent<Collider2D>();
            Bar(尖刺史莱姆, 尖刺数据);

            // The king shows a crown slot instead of the head; spell_redy0 has one event, so Anim
            // puts SPELL_REDY at the end, 0.6 s.
            var (史莱姆之王, 王数据, 王AI) = Unit<AI_史莱姆之王>("史莱姆之王", 4, 3.5f, false, new[] { ("王冠", 0) },
                SlimeAnims(Anim("spell_redy0", 0.6f, false, "SPELL_REDY"), Anim("spell0", 0.6f, false, "SPELL_END")));
            Stats(王数据, 600, 4, 5, 6, 25, 8, 1);
            王AI.Data_主属性 = 王数据;
            王AI.物体_死亡 = 死亡;
            王AI.物体_王冠 = 王冠;
            王AI.物体_技能 = 技能;
            // These are the prefabs built above, which is why both slimes must exist before the
            // king.
            王AI.物体_蓝史莱姆 = 蓝史莱姆;
            王AI.物体_尖刺史莱姆 = 尖刺史莱姆;
            Sounds("史莱姆之王", (王AI.音效_攻击, "攻击"), (王AI.音效_死亡, "死亡"));
            var 王ATK = Attack<ATK_史莱姆之王伤害碰撞>(史莱姆之王, 王数据);
            王ATK.Data_主属性 = 王数据;
            王ATK.Data_AI = 王AI;
            王ATK.Data_Collid = 王ATK.GetComponent<Collider2D>();
            Bar(史莱姆之王, 王数据);

            // A flier, so its 1 by 1 collider is centred on the root and gravity is off.
            var (克苏鲁之仆, 仆数据, 仆AI) = Unit<AI_克苏鲁之仆>("克苏鲁之仆", 1, 1, true, head, Anim("stand0", 1, true));
            Stats(仆数据, 20, 0, 1, 6, 6, 2, 1);
            仆AI.Data_主属性 = 仆数据;
            仆AI.物体_死亡 = 死亡;
            Sounds("克苏鲁之仆", (仆AI.音效_攻击, "攻击"), (仆AI.音效_死亡, "死亡"));
            var 仆ATK = Attack<ATK_克苏鲁之仆伤害碰撞>(克苏鲁之仆, 仆数据);
            仆ATK.Data_主属性 = 仆数据;
            仆ATK.Data_AI = 仆AI;
            仆ATK.Data_Collid = 仆ATK.GetComponent<Collider2D>();
            Bar(克苏鲁之仆, 仆数据);

            var (克苏鲁之眼, 眼数据, 眼AI) = Unit<AI_克苏鲁之眼>("克苏鲁之眼", 3, 3, true, head, Anim("stand0", 1, true));
            Stats(眼数据, 500, 6, 10, 8, 20, 6, 1);
            眼AI.Data_主属性 = 眼数据;
            眼AI.物体_狂暴 = 狂暴;
            眼AI.物体_死亡 = 死亡;
            // Summons the servant prefab and spawns the afterimage prefab, both built earlier.
            眼AI.物体_召唤物 = 克苏鲁之仆;
            眼AI.物体_残影 = 残影;
            Sounds("克苏鲁之眼", (眼AI.音效_攻击, "攻击"), (眼AI.音效_吼叫, "吼叫"), (眼AI.音效_快速吼叫, "快速吼叫"), (眼AI.音效_死亡, "死亡"));
            var 眼ATK = Attack<ATK_克苏鲁之眼伤害碰撞>(克苏鲁之眼, 眼数据);
            眼ATK.Data_主属性 = 眼数据;
            眼ATK.Data_AI = 眼AI;
            眼ATK.Data_Collid = 眼ATK.GetComponent<Collider2D>();
            Bar(克苏鲁之眼, 眼数据);

            // The turtle's attack0 loops with no events; sk0 and ck0 each fire their first event
            // at 0.3 and their end event at 0.6.
            var (巨型陆龟, 龟数据, 龟AI) = Unit<AI_巨型陆龟>("巨型陆龟", 3, 2, false, head, Anim("stand0", 1, true), Anim("walk0", 1, true), Anim("attack0", 1, true),
                Anim("sk0", 0.6f, false, "SK", "SK_END"), Anim("ck0", 0.6f, false, "CK", "CK_END"));
            Stats(龟数据, 400, 10, 4, 2, 15, 6, 1.5f);
            龟AI.Data_主属性 = 龟数据;
            龟AI.物体_死亡 = 死亡;
            Sounds("巨型陆龟", (龟AI.音效_攻击, "攻击"), (龟AI.音效_受伤, "受伤"), (龟AI.音效_死亡, "死亡"));
            var 龟ATK = Attack<ATK_巨型陆龟伤害碰撞>(巨型陆龟, 龟数据);
            龟ATK.Data_主属性 = 龟数据;
            龟ATK.Data_AI = 龟AI;
            龟ATK.Data_Collid = 龟ATK.GetComponent<Collider2D>();
            Bar(巨型陆龟, 龟数据);

            // The bird has no slots, and no ATK child is made for it; only its 音效_攻击 list gets a
            // clip.
            var (惩戒鸟, 鸟数据, 鸟AI) = Unit<AI_惩戒鸟>("惩戒鸟", 0.8f, 0.8f, true, new (string, int)[0], Anim("stand0", 1, true), Anim("walk0", 1, true),
                Anim("attack0", 0.6f, false, "ATTACK", "ATTACK_END"), Anim("spell0", 0.6f, false, "SPELL", "SPELL_END"));
            Stats(鸟数据, 30, 0, 1, 5, 5, 1, 1);
            // Set after Stats, which does not touch the attack range.
            鸟数据.攻击_范围 = 1.5f;
            鸟AI.Data_主属性 = 鸟数据;
            鸟AI.物体_死亡 = 死亡;
            Sounds("惩戒鸟", (鸟AI.音效_攻击, "攻击"));
            Bar(惩戒鸟, 鸟数据);

            // Card order differs from build order here: the eye comes before the servant.
            units.AddRange(new[] { 史莱姆, 蓝史莱姆, 尖刺史莱姆, 史莱姆之王, 克苏鲁之眼, 克苏鲁之仆, 巨型陆龟, 惩戒鸟 });
        }

        /// <summary>
        /// Both plain slimes share the body size, animations and every stat but HP and colour.
        /// </summary>
        static GameObject Slime(string name, int colour, float hp, GameObject 死亡)
        {
            var (root, data, ai) = Unit<AI_史莱姆>(name, 1.2f, 1, false, head, SlimeAnims());
            Stats(data, hp, 2, 1, 4, 10, 4, 1);
            ai.Data_主属性 = data;
            ai.属性_颜色 = colour;
            ai.物体_死亡 = 死亡;
            Sounds(name, (ai.音效_攻击, "攻击"), (ai.音效_死亡, "死亡"));
            var atk = Attack<ATK_史莱姆伤害碰撞>(root, data);
            atk.Data_主属性 = data;
            atk.Data_AI = ai;
            atk.Data_Collid = atk.GetComponent<Collider2D>();
            Bar(root, data);
            return root;
        }

        /// <summary>
        /// Four base slime animations with any extras appended, e.g. no argument gives four, the
        /// spiked slime's attack0 makes five.
        /// </summary>
        static AnimationData[] SlimeAnims(params AnimationData[] more)
        {
            var anims = new List<AnimationData> { Anim("stand0", 1, true), Anim("walk0", 1, true),
                Anim("walk_redy0", 0.3f, false, "WALK_REDY"), Anim("stand_redy0", 0.3f, false, "STAND_REDY") };
            anims.AddRange(more);
            return anims.ToArray();
        }

        /// <summary>An animation; of two events the first is mid-way, the last is at the end.</summary>
        static AnimationData Anim(string name, float duration, bool loop, params string[] events)
        {
            var data = new AnimationData { name = name, duration = duration, loop = loop, events = new (string, float)[events.Length] };
            // The last event sits at the end and every earlier one at half the duration: three
            // events on a 0.6 s clip fire at 0.3, 0.3 and 0.6; a single event fires at 0.6.
            for (int i = 0; i < events.Length; i++) data.events[i] = (events[i], i == events.Length - 1 ? duration : duration / 2);
            return data;
        }

        /// <summary>A unit's root: Data_单位主属性, its AI, a body collider (feet at the root, or centred for a flier) and its armature.</summary>
        static (GameObject, Data_单位主属性, T) Unit<T>(string name, float width, float height, bool flier, (string, int)[] slots, params AnimationData[] anims) where T : MonoBehaviour, new()
        {
            GameObject root = Engine.Prefab(name);
            var data = root.AddComponent<Data_单位主属性>();
            T ai = root.AddComponent<T>();
            var body = root.AddComponent<BoxCollider2D>();
            body.size = new Vector2(width, height);
            // A grounded unit's collider is lifted by half its height so its bottom edge sits at
            // the root, e.g. height 2 gives offset 1; a flier's stays centred.
            body.offset = new Vector2(0, flier ? 0 : height / 2);
            data.属性_名字 = name;
            data.判断_初始身长 = width / 2;
            // Both measure from the root to the collider's top edge: the turtle (3 by 2, grounded)
            // gets 1.5 and 2, the eye (3 by 3, flier) gets 1.5 and 1.5.
            data.判断_初始身高 = flier ? height / 2 : height;
            data.判断_中心点判断 = flier;
            data.移动_重力影响 = !flier;
            data.Data_Arm = UnityArmatureComponent.Build(Child(root, "Armature"), slots, anims);
            return (root, data, ai);
        }

        static void Stats(Data_单位主属性 data, float hp, float armour, float knockbackResistance, float speed, float damage, float knockback, float cooldown)
        {
            // Current HP starts equal to the maximum.
            data.抗性_生命值上限 = data.抗性_生命值 = hp;
            data.抗性_护甲 = armour;
            data.抗性_击退抵抗 = knockbackResistance;
            data.移动_速度 = speed;
            data.攻击_伤害 = damage;
            data.攻击_击退 = knockback;
            data.攻击_间隔上限 = cooldown;
        }

        /// <summary>One clip in each sound list, named after the unit and the sound.</summary>
        static void Sounds(string unit, params (List<AudioClip> list, string sound)[] lists)
        {
            // Each list gets one 0.5 s clip named unit_sound, e.g. 史莱姆_死亡, so a random pick from
            // it always lands on that clip.
            foreach (var (list, sound) in lists) list.Add(new AudioClip(unit + "_" + sound, 0.5f));
        }

        /// <summary>The ATK child: its script, with its own trigger collider a little larger than the body.</summary>
        static T Attack<T>(GameObject root, Data_单位主属性 data) where T : MonoBehaviour, new()
        {
            GameObject child = Child(root, "ATK");
            T atk = child.AddComponent<T>();
            var body = root.GetComponent<BoxCollider2D>();
            var trigger = child.AddComponent<BoxCollider2D>();
            // The trigger is 0.4 larger on each axis with the same offset, e.g. a 1.2 by 1 body
            // gives 1.6 by 1.4, and it starts disabled.
            trigger.size = body.size + new Vector2(0.4f, 0.4f);
            trigger.offset = body.offset;
            trigger.isTrigger = true;
            trigger.enabled = false;
            return atk;
        }

        /// <summary>The health bar above the unit: Data_生命值条 over the bar (hidden at full HP) and its three Images.</summary>
        static void Bar(GameObject root, Data_单位主属性 data)
        {
            GameObject holder = Child(root, "生命值条");
            // Placed 0.5 above the top of the collider, e.g. 2.5 for the turtle; a flier's height
            // is counted from its centre.
            holder.transform.localPosition = new Vector3(0, data.判断_初始身高 + 0.5f);
            var bar = holder.AddComponent<Data_生命值条>();
            bar.Data_主属性 = data;
            GameObject shown = Child(holder, "生命值");
            // Starts inactive, so Game's health-bar check reads false until something activates
            // it.
            shown.SetActive(false);
            bar.UI_生命值 = shown.transform;
            bar.UI_生命值条_伤害过渡 = Child(shown, "伤害过渡").AddComponent<Image>();
            bar.UI_生命值条_治疗过渡 = Child(shown, "治疗过渡").AddComponent<Image>();
            bar.UI_生命值条_生命值 = Child(shown, "生命值").AddComponent<Image>();
        }

        /// <summary>
        /// The child is parented before it is returned, so components added to it afterwards find
        /// the prefab root when the object checks whether it is in the scene.
        /// </summary>
        internal static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            child.transform.localPosition = new Vector3(0, 0);
            return child;
        }
    }
}
