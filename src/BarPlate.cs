/*
 * Clickable plate that posts its BarOrder on "OnBarOrder" when processed while clickable. Init
 * must run first, because it builds the order from the configured ingredient and that ingredient's
 * "TimeAssemble" time. The bar answers through INotificationCallback, and both outcomes just clear
 * this plate's pointer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RENDATIA;

public class BarPlate : InteractiveObject, INotificationCallback {
	[SerializeField] int ingredientValue;
	float timeCooking;
	BarOrder order;

	public void Init() {
		timeCooking = System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue(GameConst.GetIngredientWithValue(ingredientValue).SpriteId.ToLower(), "TimeAssemble"));
		order = new BarOrder(GameConst.GetIngredientWithValue(ingredientValue), timeCooking, this);
	}
	
	public void SuccessfulCallback() {
		CleanPointer();
	}

	public void FailedCallback() {
		CleanPointer();
	}

    protected override IEnumerator Processing () {
		// When the plate is not clickable, all pointers are cleared and no order is posted.
		if (!CanClick) {
			ForceCleanAllPointes();
			yield break;
		}
		NotificationCenter.DefaultCenter().PostNotification(this, "OnBarOrder", order);
		yield return null;
	}
}
