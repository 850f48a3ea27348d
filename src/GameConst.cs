/*
 * Holds the game's static lookup data: ingredientIds maps keys 1 to 76 to Ingredient entries,
 * combineIds lists the amounts that can be added to a value to reach another entry, and
 * DecorUpgrades names the upgrade keys counted per world. Every lookup method scans a dictionary
 * linearly and returns the first match, or null or -1 when nothing matches, so callers must check
 * the result. LevelsData resolves the order names in its level file through GetIngredientWithName,
 * so those names must match an ingredient's Name, ignoring case.
 */
using System;
using System.Collections.Generic;

public static class GameConst
{
    /// <summary>
    /// Each listed amount added to its key gives the integer of another row in ingredientIds, e.g.
    /// 1000 + 10000 = 11000 (Meat01+Sauce01) and 101000 + 20000 = 121000 (Meat01+Bread01+Sauce02).
    /// Sauced meats list only 100000, so a row with Bread02 or Bread03 and a sauce is reached only
    /// from the meat-and-bread keys, e.g. 201000 + 10000 = 211000. Being readonly fixes only the
    /// reference; the dictionary and its lists stay mutable.
    /// </summary>
    public static readonly Dictionary<int, List<int>> combineIds = new Dictionary<int, List<int>>
    {
        {1000,new List<int>{10000,20000,30000,100000,200000,300000}},
        {2000,new List<int>{10000,20000,30000,100000,200000,300000}},
        {3000,new List<int>{10000,20000,30000,100000,200000,300000}},
        {4000,new List<int>{10000,20000,30000,100000,200000,300000}},

        {11000,new List<int>{100000}},
        {21000,new List<int>{100000}},
        {31000,new List<int>{100000}},
        {12000,new List<int>{100000}},
        {22000,new List<int>{100000}},
        {32000,new List<int>{100000}},
        {13000,new List<int>{100000}},
        {23000,new List<int>{100000}},
        {33000,new List<int>{100000}},
        {14000,new List<int>{100000}},
        {24000,new List<int>{100000}},
        {34000,new List<int>{100000}},

        {101000,new List<int>{10000,20000,30000}},
        {201000,new List<int>{10000,20000,30000}},
        {301000,new List<int>{10000,20000,30000}},
        {102000,new List<int>{10000,20000,30000}},
        {202000,new List<int>{10000,20000,30000}},
        {302000,new List<int>{10000,20000,30000}},
        {103000,new List<int>{10000,20000,30000}},
        {203000,new List<int>{10000,20000,30000}},
        {303000,new List<int>{10000,20000,30000}},
        {104000,new List<int>{10000,20000,30000}},
        {204000,new List<int>{10000,20000,30000}},
        {304000,new List<int>{10000,20000,30000}}
    };

    /// <summary>
    /// The nine upgrade keys that GetTimeWaitForCustomers checks; a key spelled differently from
    /// the one stored in the upgrade data is never counted.
    /// </summary>
    private static readonly List<string> DecorUpgrades = new List<string>
    {
        "Table01",
        "Table02",
        "Table03",
        "Table04",
        "Table05",

        "Floor",
        "FloorCustomers",
        "Furniture",
        "Walls"
    };

	/// <summary>
    /// Възвръща списък с необходимиите газходки, за да бъде произведен тази комбинация.
    /// </summary>
    /// <param name="id">Идентификатора на комбинацията, която трябва да бъде проверена</param>
    public static List<int> GetRequiredValuesWithID(int id)
    {
        // Compares every key with id and returns the stored list itself, not a copy, so changing
        // the returned list changes combineIds for every later caller.
        foreach (int value in combineIds.Keys)
        {
            if (value == id)
            {
                return combineIds[value];
            }
        }

        // Ids that aren't keys, such as a sauce amount like 10000 or a fruit value, give null
        // rather than an empty list.
        return null;
    }

    /// <summary>
    /// Counts how many DecorUpgrades keys are above level 1 in the world's final upgrades, so the
    /// result runs from 0 to 9, and keys missing from the dictionary count as not upgraded. For
    /// example Table01 = 2, Floor = 1 and Walls = 3 give 2, because a level must exceed 1, not just
    /// reach it.
    /// </summary>
    public static int GetTimeWaitForCustomers(int world)
    {
        var upgradedDecors = 0;
        Dictionary<string, int> upgrades = GlobalSingletonBehaviour<UserData>.I.GetFinalUpgrades(world);

        foreach (string decor in DecorUpgrades)
        {
            if (upgrades.ContainsKey(decor) && upgrades[decor] > 1)
            {
            	++upgradedDecors;
            }
        }

    	return upgradedDecors;
    }
	
	/// <summary>
    /// Проверка дали спрайта е добавен в списъка с рецепти.
    /// </summary>
    /// <param name="value">Име на спрайт</param>
    public static bool SpriteIDIsExist(string value)
    {
        // Uses exact, case-sensitive string equality, unlike GetIngredientWithName, and stops at
        // the first entry whose SpriteId equals value.
        foreach (int id in ingredientIds.Keys)
        {
            if (ingredientIds[id].SpriteId.Equals(value))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Проверка дали рецептта е добавена в списъка с рецепти.
    /// </summary>
    /// <param name="value">ID/стойност на рецепта</param>
    public static Ingredient GetIngredientWithValue(int value)
    {
        // Returns the Ingredient whose Value equals value, or null; GetTypeWithValue runs the same
        // scan but returns the dictionary key instead.
        foreach (int id in ingredientIds.Keys)
        {
            if (ingredientIds[id].Value.Equals(value))
            {
                return ingredientIds[id];
            }
        }

        return null;
    }


    /// <summary>
    /// Връща рецепта по подаден SpriteID.
    /// </summary>
    /// <param name="spriteID">Sprite ID.</param>
    public static Ingredient GetIngredientWithSpriteID(string spriteID)
    {
        // Same scan as SpriteIDIsExist, but returns the matching Ingredient instead of a flag; the
        // match is case-sensitive.
        foreach (int id in ingredientIds.Keys)
        {
            if (ingredientIds[id].SpriteId.Equals(spriteID))
            {
                return ingredientIds[id];
            }
        }

        return null;
    }

    /// <summary>
    /// Връща рецепта по подадено име.
    /// </summary>
    /// <param name="name">Име на рецептата.</param>
    public static Ingredient GetIngredientWithName(string name)
    {
        foreach (Ingredient ingredient in ingredientIds.Values)
        {
            // Both sides are lowered with the current culture before comparing, so
            // "meat01+bread01" matches a Name of "Meat01+Bread01"; a null name throws
            // NullReferenceException at name.ToLower() instead of returning null.
            if (ingredient.Name.ToLower().Equals(name.ToLower()))
            {
                return ingredient;
            }
        }

        // LevelsData passes this null straight into a new ClientOrder when an order name matches
        // no ingredient.
        return null;
    }

    /// <summary>
    /// Връща ID на ингридиент по подадена желана стойност.
    /// </summary>
    /// <param name="value">Желана стойност</param>
    public static int GetTypeWithValue(int value)
    {
        // Same search as GetIngredientWithValue, but yields the key of the matching entry, which
        // for the table as initialised lies between 1 and 76.
        foreach (int id in ingredientIds.Keys)
        {
            if (ingredientIds[id].Value.Equals(value))
            {
                return id;
            }
        }

        // -1 marks no match and can't be confused with a key of the initial table, whose keys
        // start at 1.
        return -1;
    }

    /// <summary>
    /// In the integer column each name part adds a fixed amount: Fruit01 to Fruit03 1 to 3, Juice
    /// 10, Ice 100, Meat01 to Meat04 1000 to 4000, Sauce01 to Sauce03 10000 to 30000, Bread01 to
    /// Bread03 100000 to 300000; so Meat02+Bread03+Sauce01 is 2000 + 300000 + 10000 = 312000. The
    /// last flag is true for keys 1 to 9 and false for the rest. New rows should keep each integer
    /// unique, because lookups by value return only the first match.
    /// </summary>
    public static readonly Dictionary<int, Ingredient> ingredientIds = new Dictionary<int, Ingredient>
    {
        { 1, new Ingredient("001_Fruit01", 1, "Fruit01", true) },
        { 2, new Ingredient("002_Fruit02", 2, "Fruit02", true) },
        { 3, new Ingredient("003_Fruit03", 3, "Fruit03", true) },
        { 4, new Ingredient("004_Juice01", 11, "Fruit01+Juice", true) },
        { 5, new Ingredient("005_Juice02", 12, "Fruit02+Juice", true) },
        { 6, new Ingredient("006_Juice03", 13, "Fruit03+Juice", true) },
        { 7, new Ingredient("007_juice01_ice", 111, "Fruit01+Juice+Ice", true) },
        { 8, new Ingredient("008_juice02_ice", 112, "Fruit02+Juice+Ice", true) },
        { 9, new Ingredient("009_juice03_ice", 113, "Fruit03+Juice+Ice", true) },
        { 10, new Ingredient("010_Meat01", 1000, "Meat01", false) },
        { 11, new Ingredient("027_Meat02", 2000, "Meat02", false) },
        { 12, new Ingredient("043_Meat03", 3000, "Meat03", false) },
        { 13, new Ingredient("059_Meat04", 4000, "Meat04", false) },
        { 14, new Ingredient("014_Meat01_Souse01", 11000, "Meat01+Sauce01", false) },
        { 15, new Ingredient("015_Meat01_Souse02", 21000, "Meat01+Sauce02", false) },
        { 16, new Ingredient("016_Meat01_Souse03", 31000, "Meat01+Sauce03", false) },
        { 17, new Ingredient("031_Meat02_Souse01", 12000, "Meat02+Sauce01", false) },
        { 18, new Ingredient("032_Meat02_Souse02", 22000, "Meat02+Sauce02", false) },
        { 19, new Ingredient("033_Meat02_Souse03", 32000, "Meat02+Sauce03", false) },
        { 20, new Ingredient("047_Meat03_Souse01", 13000, "Meat03+Sauce01", false) },
        { 21, new Ingredient("048_Meat03_Souse02", 23000, "Meat03+Sauce02", false) },
        { 22, new Ingredient("049_Meat03_Souse03", 33000, "Meat03+Sauce03", false) },
        { 23, new Ingredient("063_Meat04_Souse01", 14000, "Meat04+Sauce01", false) },
        { 24, new Ingredient("064_Meat04_Souse02", 24000, "Meat04+Sauce02", false) },
        { 25, new Ingredient("065_Meat04_Souse03", 34000, "Meat04+Sauce03", false) },
        { 26, new Ingredient("011_Meat01_Bread01", 101000, "Meat01+Bread01", false) },
        { 27, new Ingredient("012_Meat01_Bread02", 201000, "Meat01+Bread02", false) },
        { 28, new Ingredient("013_Meat01_Bread03", 301000, "Meat01+Bread03", false) },
        { 29, new Ingredient("028_Meat02_Bread01", 102000, "Meat02+Bread01", false) },
        { 30, new Ingredient("029_Meat02_Bread02", 202000, "Meat02+Bread02", false) },
        { 31, new Ingredient("030_Meat02_Bread03", 302000, "Meat02+Bread03", false) },
        { 32, new Ingredient("044_Meat03_Bread01", 103000, "Meat03+Bread01", false) },
        { 33, new Ingredient("045_Meat03_Bread02", 203000, "Meat03+Bread02", false) },
        { 34, new Ingredient("046_Meat03_Bread03", 303000, "Meat03+Bread03", false) },
        { 35, new Ingredient("060_Meat04_Bread01", 104000, "Meat04+Bread01", false) },
        { 36, new Ingredient("061_Meat04_Bread02", 204000, "Meat04+Bread02", false) },
        { 37, new Ingredient("062_Meat04_Bread03", 304000, "Meat04+Bread03", false) },
        { 38, new Ingredient("017_Meat01_Bread01_Souse01", 111000, "Meat01+Bread01+Sauce01", false) },
        { 39, new Ingredient("018_Meat01_Bread01_Souse02", 121000, "Meat01+Bread01+Sauce02", false) },
        { 40, new Ingredient("019_Meat01_Bread01_Souse03", 131000, "Meat01+Bread01+Sauce03", false) },
        { 41, new Ingredient("020_Meat01_Bread02_Souse01", 211000, "Meat01+Bread02+Sauce01", false) },
        { 42, new Ingredient("021_Meat01_Bread02_Souse02", 221000, "Meat01+Bread02+Sauce02", false) },
        { 43, new Ingredient("022_Meat01_Bread02_Souse03", 231000, "Meat01+Bread02+Sauce03", false) },
        { 44, new Ingredient("023_Meat01_Bread03_Souse01", 311000, "Meat01+Bread03+Sauce01", false) },
        { 45, new Ingredient("024_Meat01_Bread03_Souse02", 321000, "Meat01+Bread03+Sauce02", false) },
        { 46, new Ingredient("025_Meat01_Bread03_Souse03", 331000, "Meat01+Bread03+Sauce03", false) },
        { 47, new Ingredient("034_Meat02_Bread01_Souse01", 112000, "Meat02+Bread01+Sauce01", false) },
        { 48, new Ingredient("035_Meat02_Bread01_Souse02", 122000, "Meat02+Bread01+Sauce02", false) },
        { 49, new Ingredient("036_Meat02_Bread01_Souse03", 132000, "Meat02+Bread01+Sauce03", false) },
        { 50, new Ingredient("037_Meat02_Bread02_Souse01", 212000, "Meat02+Bread02+Sauce01", false) },
        { 51, new Ingredient("038_Meat02_Bread02_Souse02", 222000, "Meat02+Bread02+Sauce02", false) },
        { 52, new Ingredient("039_Meat02_Bread02_Souse03", 232000, "Meat02+Bread02+Sauce03", false) },
        { 53, new Ingredient("040_Meat02_Bread03_Souse01", 312000, "Meat02+Bread03+Sauce01", false) },
        { 54, new Ingredient("041_Meat02_Bread03_Souse02", 322000, "Meat02+Bread03+Sauce02", false) },
        { 55, new Ingredient("042_Meat02_Bread03_Souse03", 332000, "Meat02+Bread03+Sauce03", false) },
        { 56, new Ingredient("050_Meat03_Bread01_Souse01", 113000, "Meat03+Bread01+Sauce01", false) },
        { 57, new Ingredient("051_Meat03_Bread01_Souse02", 123000, "Meat03+Bread01+Sauce02", false) },
        { 58, new Ingredient("052_Meat03_Bread01_Souse03", 133000, "Meat03+Bread01+Sauce03", false) },
        { 59, new Ingredient("053_Meat03_Bread02_Souse01", 213000, "Meat03+Bread02+Sauce01", false) },
        { 60, new Ingredient("054_Meat03_Bread02_Souse02", 223000, "Meat03+Bread02+Sauce02", false) },
        { 61, new Ingredient("055_Meat03_Bread02_Souse03", 233000, "Meat03+Bread02+Sauce03", false) },
        { 62, new Ingredient("056_Meat03_Bread03_Souse01", 313000, "Meat03+Bread03+Sauce01", false) },
        { 63, new Ingredient("057_Meat03_Bread03_Souse02", 323000, "Meat03+Bread03+Sauce02", false) },
        { 64, new Ingredient("058_Meat03_Bread03_Souse03", 333000, "Meat03+Bread03+Sauce03", false) },
        { 65, new Ingredient("066_Meat04_Bread01_Souse01", 114000, "Meat04+Bread01+Sauce01", false) },
        { 66, new Ingredient("067_Meat04_Bread01_Souse02", 124000, "Meat04+Bread01+Sauce02", false) },
        { 67, new Ingredient("068_Meat04_Bread01_Souse03", 134000, "Meat04+Bread01+Sauce03", false) },
        { 68, new Ingredient("069_Meat04_Bread02_Souse01", 214000, "Meat04+Bread02+Sauce01", false) },
        { 69, new Ingredient("070_Meat04_Bread02_Souse02", 224000, "Meat04+Bread02+Sauce02", false) },
        { 70, new Ingredient("071_Meat04_Bread02_Souse03", 234000, "Meat04+Bread02+Sauce03", false) },
        { 71, new Ingredient("072_Meat04_Bread03_Souse01", 314000, "Meat04+Bread03+Sauce01", false) },
        { 72, new Ingredient("073_Meat04_Bread03_Souse02", 324000, "Meat04+Bread03+Sauce02", false) },
        { 73, new Ingredient("074_Meat04_Bread03_Souse03", 334000, "Meat04+Bread03+Sauce03", false) },
        { 74, new Ingredient("0075_Bread01", 100000, "Bread01", false) },
        { 75, new Ingredient("0076_Bread02",200000, "Bread02", false) },
        { 76, new Ingredient("0077_Bread03", 300000, "Bread03", false) }
    };
}
