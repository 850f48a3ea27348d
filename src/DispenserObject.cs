/*
 * A clickable source of one ingredient, looked up by ingredientValue in Awake. Without canCombine,
 * each click posts AddToInventory. With canCombine, if the inventory reports holding
 * requiredValues, the matching item is fetched and posted together with this ingredient as
 * UpdateInventory; otherwise the ingredient is simply added. The success callback sets the
 * animator's IsArrive flag until the Arrive state is reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DispenserObject : InteractiveObject, INotificationCallback, IDispenserObject {

	// aka current ingridient
    [SerializeField]
	private int ingredientValue;
	private Ingredient ingredient;

	// aka required ingridient(s)
    [SerializeField]
	protected List<int> requiredValues;

	// check if we can combine present and required ingridient(s)
    [SerializeField]
	private bool canCombine;

	// used for switch required ingridient(s) on different in case of combine
    [SerializeField]
	private List<int> removeValues;

    // required ingridient(s)
	protected Ingredient required;

    protected override void Awake()
    {
        // Resolved before base.Awake runs; SetAdditionalCost resolves it on demand if it is called
        // earlier.
        ingredient = GameConst.GetIngredientWithValue(ingredientValue);

        base.Awake();
    }

    public void SetAdditionalCost(int value)
    {
        if (ingredient == null)
            ingredient = GameConst.GetIngredientWithValue(ingredientValue);

        // Changes the cost on the single Ingredient instance this dispenser posts on every click.
        ingredient.SetAddedCost(value);
    }

    protected override IEnumerator Processing()
    {
        if (!CanClick)
        {
            CleanAllPointers();
            yield break;
        }

        // Without combining, every click simply hands out the ingredient.
        if (!canCombine)
            NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", ingredient);
        else
        {
            if (LocalSingletonBehaviour<InventoryManager>.I.Contains(requiredValues))
            {
                // removeValues is passed into the lookup, and the posted pair is ordered held item
                // first, dispensed ingredient second.
                required = LocalSingletonBehaviour<InventoryManager>.I.GetItem(requiredValues, ingredientValue, removeValues);
                NotificationCenter.DefaultCenter().PostNotification(this, "UpdateInventory",
                    new Ingredient[2] { required, ingredient });
            }
            else
                NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", ingredient);
        }

        yield return null;
        CleanPointer();
    }

    /// <summary>
    /// Колбэк при успехе
    /// </summary>
    public void SuccessfulCallback()
    {
        if (anim != null)
        {
            // Ставим состояние аниматора в исходное состояние
            anim.SetBool("IsArrive", true);
            StartCoroutine(AnimationHandler());
        }
    }

    /// <summary>
    /// Колбэк при провале
    /// </summary>
    public void FailedCallback()
    {
    }

    private IEnumerator AnimationHandler()
    {
        // Clears IsArrive only after the animator has entered Arrive, so the flag stays set until
        // that state is reached.
        while (!anim.GetCurrentAnimatorStateInfo(0).IsName("Arrive"))
            yield return null;

        anim.SetBool("IsArrive", false);
    }
}
