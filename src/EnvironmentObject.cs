/*
 * Scenery piece whose sprite depends on the upgrade level stored under KeyName. Init uses the
 * player's level in the current level's world, and PreviewInit uses an explicit level in the
 * shop's world.
 */
using UnityEngine;

public class EnvironmentObject : MonoBehaviour {
	public string KeyName;
	public string PrefabName;//как называется наш обект в папке Environment

	private SpriteRenderer spriteRenderer;

	private void Awake(){
		if (spriteRenderer == null)
			spriteRenderer = GetComponent<SpriteRenderer> ();
	}

	public void SetSprite(Sprite sprite){
		if (spriteRenderer == null)
			spriteRenderer = GetComponent<SpriteRenderer> ();
		spriteRenderer.sprite = sprite;
	}

	public void Init(){
		int lvl = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName (KeyName);
		SetSprite(LocalSingletonBehaviour<ResourcesManager>.I.GetEnvironmentSprite((int)LocalSingletonBehaviour<LevelInitManager>.I.CurrentWorld, PrefabName, lvl));

	}

	public void PreviewInit(int value){
		// Levels below 1 are raised to 1, so a preview of 0 shows level 1.
		value = Mathf.Clamp (value, 1, int.MaxValue);
		SetSprite (LocalSingletonBehaviour<ResourcesManager>.I.GetEnvironmentSprite((int)LocalSingletonBehaviour<ShopInitManager>.I.CurrentWorld, PrefabName, value));
	}
}
