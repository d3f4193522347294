/*
 * Equips items from the character's sprite collection on all four directional Character views at
 * once. Pressing M equips a fixed bow entry. SetActiveWeapon stores an index into the one-handed
 * melee list and equips that entry.
 */
using Assets.HeroEditor4D.Common.Scripts.CharacterScripts;
using Assets.HeroEditor4D.Common.Scripts.Data;
using Assets.HeroEditor4D.Common.Scripts.Enums;
using UnityEngine;

public class characterManager : MonoBehaviour
{
    public Character4D character;
    public AnimationManager anim;
    public Character front;
    public Character back; 
    public Character left;
    public Character right;

    private float xMove;
    private float yMove;


    public int bowIndex;
    /// <summary>
    /// Index into MeleeWeapon1H that ChangeWeapon reads, replaced by SetActiveWeapon.
    /// </summary>
    private int weaponIndex = 52;

    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        


        if (Input.GetKeyDown(KeyCode.M))
        {
            EquipBow();

        }
    }
    public void EquipBow()
    {
        // Always uses entry 16 of the bow list.
        ItemSprite item = character.SpriteCollection.Bow[16];

        EquipForAll(item, EquipmentPart.Bow);

    }


    void ChangeWeapon()
    {

        ItemSprite item = character.SpriteCollection.MeleeWeapon1H[weaponIndex];

        EquipForAll(item, EquipmentPart.MeleeWeapon1H);
    }



    void EquipForAll(ItemSprite item, EquipmentPart type)
    {
        
        
        // All four views get the same item, so the look matches in every facing.
        front.Equip(item, type);
        back.Equip(item, type);
        left.Equip(item, type);
        right.Equip(item, type);
    }
    
    public void SetActiveWeapon(int i)
    {
        // Must be stored before ChangeWeapon reads it. An index outside the list throws.
        weaponIndex = i;
        ChangeWeapon();
    }
}
