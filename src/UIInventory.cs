/*
 * Shows the held ingredients in a panel that follows a character on screen, projecting the
 * character into viewport space every late frame and anchoring the panel there. On
 * OnInventoryUpdate every slot is hidden and only the slot at index ingredient count minus one is
 * shown. UIInventoryItem then fills that slot's images from the list, in order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIInventory : MonoBehaviour
{
    [SerializeField] List<UIInventoryItem> items;
    
    [SerializeField] Transform character;

    RectTransform rt;
    
    /// <summary>
    /// Places the panel 0.15 of the viewport height above the character.
    /// </summary>
    readonly Vector2 offset = new Vector2(0.0f, 0.15f);

    void Start()
    {
        rt = GetComponent<RectTransform>();

        Clean();

        NotificationCenter.DefaultCenter().AddObserver(this, "OnInventoryUpdate");
    }

    void LateUpdate()
    {
        Vector2 r = Camera.main.WorldToViewportPoint(character.position);
        rt.anchorMin = r + offset;
        rt.anchorMax = r + offset;
    }

    void OnInventoryUpdate(Notification notification)
    {
        Clean();

        var ingredients = notification.data as List<Ingredient>;

        // Zero ingredients leaves every slot hidden after Clean.
        if(ingredients.Count > 0)
        {
            items[ingredients.Count - 1].gameObject.SetActive(true);
            items[ingredients.Count - 1].Init(ingredients);
        }
    }

    void Clean()
    {
        var count = items.Count;
        for(int i = 0; i < count; ++i)
        {
            items[i].gameObject.SetActive(false);
        }
    }
}

public class UIInventoryItem : MonoBehaviour
{
    [SerializeField] List<Image> images;

    public void Init(List<Ingredient> items)
    {
        var count = images.Count;
        for(int i = 0; i < count; ++i)
        {
            // The list must hold at least as many ingredients as this slot has images; UIInventory
            // picks slot i for i + 1 ingredients.
            images[i].sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(items[i]);
        }
    }
}
