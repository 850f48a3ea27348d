/*
 * A pooled coin drop. Init sets its value and sprite, either from the client's mood and tip flag
 * or from an explicit amount. StartMoveToPointDrop flies the coin to its landing point, after
 * which it becomes collectable and is registered as a dog target. Take spawns a flying UI copy and
 * sends the coin toward the money bar. Only on arrival does TakeMove credit MoneyLevel, report the
 * achievement and return the object to the pool. Value is set before the sprite is chosen because
 * the sprite thresholds read it.
 */
using UnityEngine;
using Cyvatix.Core;
using Cyvatix.Audio;
using System.Collections;

public class CoinObject: DropObject{
	private AchievmentInfo achievmentInfo;

	public override void Init(Vector3 pointDrop, Client client){
		base.Init (pointDrop, client);

		// для health_points и extra_points количество дроп монет
		// зависит от настроения персонажа в начале игнры
		if (!client.ExtraTips) {
			// Mood maps through GetTrueCost, so a mood of 8 gives 20 coins and a mood of 4 gives
			// 0.
			Value = GetTrueCost (client.Mood);
		} else {
			Value = GetTrueCost ();
		}
		this.pointDrop = pointDrop;
		// Passing the client lets the extra-tips case pick the extra sprite regardless of Value; a
		// Value below 10 yields a null sprite.
		spriteRenderer.sprite = GetSpriteCoin (client);
		// Clearing the trail stops a streak being drawn from wherever the pooled object was last
		// used.
		trailRenderer.Clear();

		achievmentInfo = new AchievmentInfo ("takemoney", Value, false, 1);
	}

	public override void Init(Vector3 pointDrop, int Value){
		base.Init (pointDrop, Value);

		this.Value = Value;
		this.pointDrop = pointDrop;
		spriteRenderer.sprite = GetSpriteCoin();
		trailRenderer.Clear();

		achievmentInfo = new AchievmentInfo ("takemoney", Value, false, 1);
	}

	/// <summary>
	/// количество дроп монет в зависимости от настроения пероснажа
	/// </summary>
	/// <returns>The true cost.</returns>
	/// <param name="value">Value.</param>
	private int GetTrueCost(int value){
		// Thresholds are checked from highest down, so 9 and above gives 50, 7 to 8 gives 20, 5 to
		// 6 gives 10, and anything lower gives 0.
		if (value >= 9)
			return 50;
		if (value >= 7)
			return 20;
		if (value >= 5)
			return 10;
		return 0;

	}

	/// <summary>
	/// если это монета от ингредиентов всегда 100
	/// </summary>
	/// <returns>The true cost.</returns>
	private int GetTrueCost(){
		return 100;
	}

	public override void StartMoveToPointDrop(){
		StartCoroutine(Move());
	}

	private IEnumerator Move(){
		yield return StartCoroutine (MoveToPoint(transform.position, pointDrop));
		yield return new WaitForSeconds(0.05f);

		// Only from here on does the coin pass Take's IsAppear guard and receive pointer hits,
		// since base Init disabled the collider.
		IsAppear = true;
		spriteCollider.enabled = true;
        gameObject.layer = 0;

		Sort ();
		LocalSingletonBehaviour<LevelInitManager>.I.DogController.AddTarget(this.gameObject.transform);
		NotificationCenter.DefaultCenter ().PostNotification (this, "OnCoinDropped", this.gameObject);

	}

	private Sprite GetSpriteCoin(Client client = null){
		if (client != null && client.ExtraTips) {
			return LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite ("coin_extra");
		} else {
			// Without extra tips the sprite tier follows Value: 100 and up is extra, 50 gold, 20
			// silver, 10 copper; for example 20 gives silver.
			if (Value >= 100) {
				return LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite ("coin_extra");
			}
			if (Value >= 50) {
				return LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite ("coin_gold");
			}
			if (Value >= 20) {
				return LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite ("coin_silver");
			}
			if (Value >= 10) {
				return LocalSingletonBehaviour<ResourcesManager>.I.GetCommonSprite ("coin_copper");
			}
		}

		return null;
	}

	public override void Take(){
        // Refuses to take a coin before it has landed, a second time, or while the level loop
        // forbids loot.
        if (!IsAppear || isTaked || !LocalSingletonBehaviour<LevelLoopManager>.I.CanTakeLoot)
            return;

		// base.Take stops every coroutine on this object, including Living, so TakeMove must be
		// started after it or it would be stopped too.
		base.Take();

		// take ui
		GameObject o = LocalSingletonBehaviour<ObjectPool>.I.GetItem(numberUIObject, LocalSingletonBehaviour<EffectsManager>.I.CanvasUI.transform);
		o.transform.position = this.transform.position;
		// The UI copy shows the coin's value with the sprite it is currently rendering.
		o.GetComponent<UIDropElement>().Init(Value, GetComponent<SpriteRenderer>().sprite);
        UIElementFlying objectForFly = o.GetComponent<UIElementFlying>();
        objectForFly.Restore();
        objectForFly.StartFly();

        StartCoroutine(TakeMove(LocalSingletonBehaviour<UIManagerGame>.I.MoneyBar.transform.position));
	}

	private IEnumerator TakeMove(Vector3 target){
		yield return StartCoroutine(MoveToPoint(this.transform.position, target));

		NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);
		// Money is credited only after the flight ends; the coin then leaves the drop list before
		// going back to the pool.
		LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel += Value;
		LocalSingletonBehaviour<EffectsManager>.I.RemoveMeFromDrop(this.gameObject);
		LocalSingletonBehaviour<ObjectPool>.I.FreeItem(this.gameObject);

		NotificationCenter.DefaultCenter().PostNotification(this, "OnCoinTaked");
	}
}
