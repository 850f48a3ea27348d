/*
 * Represents an ingredient or a combination of ingredients, identified by a sprite id whose parts
 * are joined with '+'. Adding two ingredients joins their sprite ids and tries each ordering of
 * the parts against GameConst. The first ordering that names a known combination is returned with
 * the summed added cost and the merged exclusive flag; if none matches, the result is null.
 * Equality compares Value alone, and the final cost sums each part's configured Cost plus
 * AddedCost.
 */
using System;

public class Ingredient : IEquatable<Ingredient>
{
    public int Value { get; private set; }
    public string Name { get; private set; }
    public string SpriteId { get; private set; }
    public int AddedCost { get; private set; }
    public bool ExclusiveSprite { get; private set; }

    public Ingredient(string name, int value, string spriteId, bool exclusiveSprite = false)
    {
        Name = name;
        Value = value;
        SpriteId = spriteId;
        ExclusiveSprite = exclusiveSprite;
    }

    public void SetAddedCost(int value)
    {
        AddedCost = value;
    }

    /// <summary>
    /// For example, sprite ids a and b+c give a+b+c, which has three parts, so GetNewIngredient3
    /// tries all six orderings. More than three parts returns null.
    /// </summary>
    public static Ingredient operator +(Ingredient i1, Ingredient i2)
    {
        string spriteIDPlusData = String.Format("{0}+{1}", i1.SpriteId, i2.SpriteId);
        int splitCount = spriteIDPlusData.Split(new char[] { '+' }).Length;

        Ingredient ingredient = null;

        // Two ingredients always give at least two parts, so a count of 2 means both inputs are
        // single ingredients.
        if (splitCount.Equals(2))
        {
            ingredient = GetNewIngredient2(i1, i2, spriteIDPlusData);
        }
        else if (splitCount.Equals(3))
        {
            ingredient = GetNewIngredient3(i1, i2, spriteIDPlusData);
        }

        return ingredient;
    }

    private static Ingredient GetNewIngredient2(Ingredient i1, Ingredient i2, string dataString)
    {
        string[] spriteIds = dataString.Split(new char[] { '+' });

        int lenthLoop = spriteIds.Length;

        string testSpriteId = String.Empty;

        Ingredient newIngredient;
        // Tries both orderings, a+b and then b+a, and returns the first id GameConst recognizes.
        for (int i = 0; i < lenthLoop; i++)
        {
            for (int j = 0; j < lenthLoop; j++)
            {
                if (i.Equals(j))
                {
                    continue;
                }
                testSpriteId = String.Format("{0}+{1}", spriteIds[i], spriteIds[j]);
                if (GameConst.SpriteIDIsExist(testSpriteId))
                {
                    newIngredient = GameConst.GetIngredientWithSpriteID(testSpriteId);
                    // Carries over both inputs' extra cost, so AddedCost values of 5 and 3 give 8
                    // on the combination.
                    newIngredient.AddedCost = (i1.AddedCost + i2.AddedCost);
                    newIngredient.ExclusiveSprite = i1.ExclusiveSprite || i2.ExclusiveSprite;
                    return newIngredient;
                }
            }
        }
        return null;
    }

    private static Ingredient GetNewIngredient3(Ingredient i1, Ingredient i2, string dataString)
    {
        string[] spriteIds = dataString.Split(new char[] { '+' });

        int lenthLoop = spriteIds.Length;

        string testSpriteId = String.Empty;

        Ingredient newIngredient;
        for (int i = 0; i < lenthLoop; i++)
        {
            for (int j = 0; j < lenthLoop; j++)
            {
                for (int h = 0; h < lenthLoop; h++)
                {
                    // Skips any ordering that reuses a part, which leaves the 3! = 6 permutations.
                    if (i.Equals(j) || i.Equals(h) || h.Equals(j))
                    {
                        continue;
                    }
                    testSpriteId = String.Format("{0}+{1}+{2}", spriteIds[i], spriteIds[j], spriteIds[h]);
                    if (GameConst.SpriteIDIsExist(testSpriteId))
                    {
                        newIngredient = GameConst.GetIngredientWithSpriteID(testSpriteId);
                        newIngredient.AddedCost = (i1.AddedCost + i2.AddedCost);
                        newIngredient.ExclusiveSprite = i1.ExclusiveSprite || i2.ExclusiveSprite;
                        return newIngredient;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Compares only Value, ignoring names and sprite ids. A null argument throws.
    /// </summary>
    public bool Equals(Ingredient other)
    {
        return other.Value.Equals(this.Value);
    }

    /// <summary>
    /// Sums Cost for each part, with lookups lowercased by ConfigsData. For example, a+b with costs
    /// 10 and 15 and an AddedCost of 5 gives 30, and a missing cost counts as 0.
    /// </summary>
    public int GetFinalCost()
    {
        int cost = 0;
        string[] spriteIds = SpriteId.Split(new char[] { '+' });

        for (int i = 0; i < spriteIds.Length; i++)
        {
            string name = spriteIds[i];
            cost += Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue(name, "Cost"));
        }
        return cost + AddedCost;
    }
}
