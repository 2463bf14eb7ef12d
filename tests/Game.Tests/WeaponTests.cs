/*
 * Raises the melee weapon twelve levels through MeleeLevel, then checks that damage and rarity
 * follow, while the untouched range weapon keeps its rarity.
 */
using Xunit;

public class WeaponTests : GameTest
{
    [Fact]
    public void DamageGrowsOneIncrementPerLevelAndRarityClimbsEveryThreeLevels()
    {
        NewGame();
        WeaponManager weapons = Game.weaponManager;
        int min = weapons.GetMeleeDamage("min");
        int max = weapons.GetMeleeDamage("max");

        for (int level = 2; level <= 13; level++)
        {
            weapons.MeleeLevel++;
        }

        // Twelve increments mean twelve steps of meleeMinIncreament on min and of
        // meleeMaxIncreament on max. The melee weapon ends GODLY while the range weapon stays
        // COMMON.
        Assert.Equal(min + 12 * weapons.meleeMinIncreament, weapons.GetMeleeDamage("min"));
        Assert.Equal(max + 12 * weapons.meleeMaxIncreament, weapons.GetMeleeDamage("max"));
        Assert.Equal(Item.RarityTypes.GODLY, weapons.GetWeaponRarity("melee"));
        Assert.Equal(Item.RarityTypes.COMMON, weapons.GetWeaponRarity("range"));
    }
}
