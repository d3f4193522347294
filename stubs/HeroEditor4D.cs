// Stand-in for HeroEditor4D (the character renderer, plain): a Character4D with four directional
// Character views, each recording what is equipped; the look as JSON; an AnimationManager that sets
// the Animator's "State" integer; a SpriteCollection of placeholder items.
using System.Collections.Generic;
using System.Linq;
using Assets.HeroEditor4D.Common.Scripts.Data;
using Assets.HeroEditor4D.Common.Scripts.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Assets.HeroEditor4D.Common.Scripts.Enums
{
    public enum EquipmentPart { MeleeWeapon1H, MeleeWeapon2H, Bow }
    public enum WeaponType { Melee1H, Melee2H, Paired, Bow }
    public enum CharacterState { Idle, Walk, Death, Slash, ShotBow }
}

namespace Assets.HeroEditor4D.Common.Scripts.Data
{
    public class ItemSprite
    {
        public string Id;
    }
}

namespace Assets.HeroEditor4D.Common.Scripts.CharacterScripts
{
    public class SpriteCollection : ScriptableObject
    {
        public List<ItemSprite> MeleeWeapon1H = Placeholders("MeleeWeapon1H", 80);
        public List<ItemSprite> Bow = Placeholders("Bow", 20);

        static List<ItemSprite> Placeholders(string kind, int count) =>
            Enumerable.Range(0, count).Select(i => new ItemSprite { Id = kind + "." + i }).ToList();
    }

    /// <summary>One directional view; the weapon parts share the hands, so a weapon replaces the last one.</summary>
    public class Character : MonoBehaviour
    {
        public string Weapon;
        public WeaponType WeaponType;

        public void Equip(ItemSprite item, EquipmentPart part)
        {
            Weapon = item.Id;
            WeaponType = part == EquipmentPart.Bow ? WeaponType.Bow : part == EquipmentPart.MeleeWeapon2H ? WeaponType.Melee2H : WeaponType.Melee1H;
        }
    }

    public class AnimationManager : MonoBehaviour
    {
        public void SetState(CharacterState state) => GetComponent<Animator>().SetInteger("State", (int)state);
        public void Die() => SetState(CharacterState.Death);
        public void Slash(bool twoHanded) => SetState(CharacterState.Slash);
        public void ShotBow() => SetState(CharacterState.ShotBow);
    }

    public class Character4D : MonoBehaviour
    {
        public Character Front, Back, Left, Right;
        public SpriteCollection SpriteCollection;
        public Vector2 Direction { get; private set; } = new Vector2(0, -1);
        public Animator Animator => GetComponent<Animator>();
        public AnimationManager AnimationManager => GetComponent<AnimationManager>();
        public WeaponType WeaponType => Front.WeaponType;
        Character[] Parts => new[] { Front, Back, Left, Right };

        /// <summary>
        /// Only the front view's weapon and its type are written, so FromJson gives all four views
        /// that one weapon. HeroEditor4D's own ToJson writes the character's whole look.
        /// </summary>
        public string ToJson() => JsonConvert.SerializeObject(new { Front.Weapon, Front.WeaponType });

        public void FromJson(string json, bool silent)
        {
            JObject look = JObject.Parse(json);
            foreach (Character view in Parts)
            {
                view.Weapon = (string)look["Weapon"];
                view.WeaponType = look["WeaponType"].ToObject<WeaponType>();
            }
        }

        /// <summary>Shows the view facing that way and hides the other three.</summary>
        public void SetDirection(Vector2 direction)
        {
            Direction = direction;
            Character shown = Mathf.Abs(direction.x) > Mathf.Abs(direction.y) ? (direction.x < 0 ? Left : Right)
                : direction.y > 0 ? Back : Front;
            foreach (Character view in Parts) view.gameObject.SetActive(view == shown);
        }
    }
}

namespace Assets.HeroEditor4D.Common.Scripts.ExampleScripts
{
    using Assets.HeroEditor4D.Common.Scripts.CharacterScripts;

    public static class CharacterExtensions
    {
        /// <summary>The transform that effects attach to.</summary>
        public static Transform characterTransform(this Character4D character) => character.transform;
    }
}
