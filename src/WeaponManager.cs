/*
 * Holds the two weapon levels, their min and max damage and their rarity, and exposes them to
 * other scripts through GameManager. Damage starts from fixed bases in Start and grows by
 * inspector-set increments per level. The level setters add one increment step and re-run the
 * rarity ladder each time they are assigned. Rarity only climbs, promoting at levels above 3, 6, 9
 * and 12.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    /// <summary>
    /// Damage totals are set in Start by SetWeaponDamages and afterwards changed only by
    /// AddWeaponDamages.
    /// </summary>
    private int _meleeMin;
    private int _meleeMax;
    private int _rangeMin;
    private int _rangeMax;

    [Header("Damage increase per weapon level increase")]
    public int meleeMinIncreament; 
    public int meleeMaxIncreament;
    [Space(5)]
    public int rangeMinIncreament;
    public int rangeMaxIncreament;

    [SerializeField]
    private Item.RarityTypes _meleeRarity;
    [SerializeField]
    private Item.RarityTypes _rangeRarity;

    [SerializeField]
    private int _weaponMeleeLevel = 1;
    [SerializeField]
    private int _weaponRangeLevel = 1;

    /// <summary>
    /// Setting the level adds exactly one increment step however far the value moves, so damage
    /// stays in step with the level only when it changes by one, as with the ++ in
    /// UpgradeBehaviour.
    /// </summary>
    public int MeleeLevel
    {
        get
        {
            return _weaponMeleeLevel;
        }
        set
        {
            _weaponMeleeLevel = value;
            AddWeaponDamages("melee");
            UpdateMeleeRarity();
        }
    }
    public int RangeLevel
    {
        get
        {
            return _weaponRangeLevel;
        }
        set
        {
            _weaponRangeLevel = value;
            AddWeaponDamages("range");
            UpdateRangeRarity();
        }
    }
    
    /// <summary>
    /// Registers itself in Awake so other scripts can reach it through GameManager from their own
    /// Start.
    /// </summary>
    void Awake()
    {
        GameManager.instance.weaponManager = this;
    }
    void Start()
    {
        SetWeaponDamages();
    }
    /// <summary>
    /// Re-runs the rarity ladder, resets damage to bases of 5 and 8, then adds one increment step
    /// per level. With MeleeLevel 1, meleeMinIncreament 2 and meleeMaxIncreament 3, melee damage
    /// becomes 7 to 11.
    /// </summary>
    public void SetWeaponDamages()
    {
        UpdateWeaponRarity();
        _meleeMin = 5;
        _meleeMax = 8;
        for (int i = 0; i < MeleeLevel; i++)
        {
            AddWeaponDamages("melee");
        }
        _rangeMin = 5;
        _rangeMax = 8;
        for (int i = 0; i < RangeLevel; i++)
        {
            AddWeaponDamages("range");
        }
    }
    /// <summary>
    /// An unknown type string changes nothing.
    /// </summary>
    public void AddWeaponDamages(string weaponType)
    {
        switch (weaponType)
        {
            case "melee":
                _meleeMin += meleeMinIncreament;
                _meleeMax += meleeMaxIncreament;
                break;
            case "range":
                _rangeMin += rangeMinIncreament;
                _rangeMax += rangeMaxIncreament;
                break;
        }
    }
    private void UpdateWeaponRarity()
    {
        UpdateMeleeRarity();
        UpdateRangeRarity();
    }
    /// <summary>
    /// Each stage promotes once its threshold is passed and recurses to test the next one, so a
    /// jump from COMMON to level 8 ends at RARE in a single call. GODLY has no case, so it stays
    /// fixed, and no path lowers rarity.
    /// </summary>
    private void UpdateMeleeRarity()
    {
        switch (_meleeRarity)
        {
            case Item.RarityTypes.COMMON:
                if(MeleeLevel > 3)
                {
                    _meleeRarity = Item.RarityTypes.UNCOMMON;
                    UpdateMeleeRarity();
                }
                break;
            case Item.RarityTypes.UNCOMMON:
                if (MeleeLevel > 6)
                {
                    _meleeRarity = Item.RarityTypes.RARE;
                    UpdateMeleeRarity();
                }
                break;
            case Item.RarityTypes.RARE:
                if (MeleeLevel > 9)
                {
                    _meleeRarity = Item.RarityTypes.LEGENDARY;
                    UpdateMeleeRarity();
                }
                break;
            case Item.RarityTypes.LEGENDARY:
                if (MeleeLevel > 12)
                {
                    _meleeRarity = Item.RarityTypes.GODLY;
                }
                break;
        }
    }
    /// <summary>
    /// Same ladder and thresholds as UpdateMeleeRarity, applied to the ranged weapon.
    /// </summary>
    private void UpdateRangeRarity()
    {
        switch (_rangeRarity)
        {
            case Item.RarityTypes.COMMON:
                if (RangeLevel > 3)
                {
                    _rangeRarity = Item.RarityTypes.UNCOMMON;
                    UpdateRangeRarity();
                }
                break;
            case Item.RarityTypes.UNCOMMON:
                if (RangeLevel > 6)
                {
                    _rangeRarity = Item.RarityTypes.RARE;
                    UpdateRangeRarity();
                }
                break;
            case Item.RarityTypes.RARE:
                if (RangeLevel > 9)
                {
                    _rangeRarity = Item.RarityTypes.LEGENDARY;
                    UpdateRangeRarity();
                }
                break;
            case Item.RarityTypes.LEGENDARY:
                if (RangeLevel > 12)
                {
                    _rangeRarity = Item.RarityTypes.GODLY;
                }
                break;
        }
    }

    /// <summary>
    /// Any string other than "melee" or "range" returns COMMON.
    /// </summary>
    public Item.RarityTypes GetWeaponRarity(string weaponType)
    {
        Item.RarityTypes rarity = Item.RarityTypes.COMMON;
        switch (weaponType)
        {
            case "melee":
                rarity = _meleeRarity;
                break;
            case "range":
                rarity = _rangeRarity;
                break;
        }
        return rarity;
    }
    /// <summary>
    /// Any string other than "min" or "max" returns 0; GetRangeDamage behaves the same way.
    /// </summary>
    public int GetMeleeDamage(string damageRange)
    {
        int damage = 0;
        switch(damageRange)
        {
            case "min":
                damage = _meleeMin;
                break;
            case "max":
                damage = _meleeMax;
                break;
        }
        return damage;
    }
    public int GetRangeDamage(string damageRange)
    {
        int damage = 0;
        switch (damageRange)
        {
            case "min":
                damage = _rangeMin;
                break;
            case "max":
                damage = _rangeMax;
                break;
        }
        return damage;
    }
}
