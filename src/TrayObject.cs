/*
 * Holds one ingredient shown as a sprite and sends it to the inventory when clicked. A plain tray
 * posts AddToInventory. A combining tray first checks the inventory for the values its ingredient
 * requires; if they are present, it asks InventoryManager for the combined item and posts
 * UpdateInventory instead. SuccessfulCallback empties the tray and may post a stored notification
 * name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// -------------------------------------------------------------------------------------
//  * Tray сущность, назначение - картинка с ингридиентами, способная конвертировать  * 
//  *                            некоторые из них при нажатии                           *
// -------------------------------------------------------------------------------------
public class TrayObject : InteractiveObject, INotificationCallback
{
    // Свойства 
    
    [SerializeField]
    private SpriteRenderer ingredientSprite;

    [SerializeField]
    private bool canCombine;

    [SerializeField]
    private List<int> removeValues;

    private Ingredient currentIngredient = null;

    private string callback = string.Empty;

    // Методы
    public void Init(Ingredient ingredient)
    {
        currentIngredient = ingredient;
        ingredientSprite.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(ingredient);

        // Clearing callback means a tray refilled through this overload never posts a name left
        // over from an earlier Init.
        callback = string.Empty;
    }

    public void Init(Ingredient ingredient, string _callback)
    {
        currentIngredient = ingredient;
        ingredientSprite.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(ingredient);

        // The given name is posted by SuccessfulCallback after the tray is emptied.
        callback = _callback;
    }

    public bool IsFree()
    {
        return currentIngredient == null;
    }

    protected override IEnumerator Processing()
    {
        // Если нельзя нажать, то убираем UI
        if (!CanClick)
        {
            CleanAllPointers();

            // Выходим
            yield break;
        }

        // An empty plain tray posts nothing but still clears its pointer below.
        if (!canCombine)
        {
            if (currentIngredient != null)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", currentIngredient);
            }
        }
        else
        {
            if (currentIngredient == null)
            {
                Debug.Log("Item is null");

                CleanPointer();

                yield break;
            }

            if (LocalSingletonBehaviour<InventoryManager>.I.Contains(GameConst.GetRequiredValuesWithID(currentIngredient.Value)))
            {
                // removeValues is passed along with the required values and the ingredient's own
                // value. The result and the tray's ingredient are then sent together as a
                // two-element array.
                var result = LocalSingletonBehaviour<InventoryManager>.I.GetItem(GameConst.GetRequiredValuesWithID(currentIngredient.Value), currentIngredient.Value, removeValues);
                
                NotificationCenter.DefaultCenter().PostNotification(this, "UpdateInventory", new Ingredient[] { result, currentIngredient });
            }
            else
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", currentIngredient);
            }
        }

        yield return null;

        CleanPointer();

        yield break;
    }

    public void SuccessfulCallback()
    {
        // After this, IsFree returns true.
        currentIngredient = null;
        ingredientSprite.sprite = null;

        if (!string.IsNullOrEmpty(callback))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, callback);
        }
    }

    public void FailedCallback()
    {

    }
}
