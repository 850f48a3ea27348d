/*
 * Builds Resources paths for sprites, prefabs, audio and animators and loads them with
 * Resources.Load, which returns null for a missing path. Only client animators are cached, in a
 * dictionary keyed by their path, with world 1 as the fallback when a world has none.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcesManager : LocalSingletonBehaviour<ResourcesManager>
{
  private Dictionary<string, RuntimeAnimatorController> c_ClientAnimators = new Dictionary<string, RuntimeAnimatorController>();

  public void DoInit() => Resources.UnloadUnusedAssets();

  /// <summary>
  /// Exclusive sprites come from a per-world folder whose number is not zero-padded: world 3 gives
  /// Sprites/Ingredients/World3/&lt;SpriteId&gt;. Shared sprites sit directly under
  /// Sprites/Ingredients.
  /// </summary>
  public Sprite GetIngridientSprite(Ingredient ing) => !ing.ExclusiveSprite ? Resources.Load<Sprite>(string.Format("{0}/{1}/{2}", "Sprites", "Ingredients", ing.SpriteId)) : Resources.Load<Sprite>(string.Format("{0}/{1}/World{2}/{3}", "Sprites", "Ingredients", GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), ing.SpriteId));

  public Sprite GetCommonSprite(string title) => Resources.Load<Sprite>(string.Format("Common/Game/{0}", title));

  /// <summary>
  /// The world is padded to two digits: world 3, upgrade 2 and name "Counter" give
  /// World03/Environment/2/Counter.
  /// </summary>
  public Sprite GetEnvironmentSprite(int world, string name, int upgrade) => Resources.Load<Sprite>(string.Format("World{0:00}/Environment/{1}/{2}", world, upgrade, name));

  /// <summary>
  /// Type and world are padded to two digits: type 3 in world 2 gives
  /// Animations/Clients/03/02/Client03. The cache is checked for that world, then world 1, so a
  /// cached world-1 animator is returned before any world-specific load is tried. A failed world
  /// load falls back to world 1 and caches that result under the world-1 key, null included.
  /// </summary>
  public RuntimeAnimatorController GetClientAnimator(int type, int world)
  {
    RuntimeAnimatorController animator = this.GetClientAnimatorFromCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", type, world));
    if (animator == null)
      animator = this.GetClientAnimatorFromCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", type, 1));
    if (animator != null)
      return animator;
    animator = Resources.Load<RuntimeAnimatorController>(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", type, world));
    if (animator == null)
    {
      animator = Resources.Load<RuntimeAnimatorController>(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", type, 1));
      this.AddClientAnimatorToCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", type, 1), animator);
    }
    else
      this.AddClientAnimatorToCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", type, world), animator);
    return animator;
  }

  public GameObject GetObject(int world, string name, int upgrade) => Resources.Load<GameObject>(string.Format("World{0:00}/Objects/{1}/Prefabs/{1}_{2}", world, name, upgrade));

  public GameObject GetTutorialImplement(string name) => Resources.Load<GameObject>(string.Format("TutorialImplementations/TutorialImplement{0}", name));

  public GameObject GetObject(int world, string folderObject, string fullNamePrefab) => Resources.Load<GameObject>(string.Format("World{0:00}/Objects/{1}/Prefabs/{2}", world, folderObject, fullNamePrefab));

  public Sprite GetObjectSprite(int world, string name, string fullNamePrefab) => Resources.Load<Sprite>(string.Format("World{0:00}/Objects/{1}/Sprites/{2}", world, name, fullNamePrefab));

  public GameObject GetUIPrefab(string title) => Resources.Load<GameObject>(string.Format("Common/UI/Prefabs/{0}", title));

  public Sprite GetUISprite(string title) => Resources.Load<Sprite>(string.Format("Common/UI/Sprites/{0}", title));

  public Sprite GetSpriteArtifact(int upgrade, string key) => Resources.Load<Sprite>(string.Format("Common/UI/Sprites/Artifacts/{0}/{1}", upgrade, key));

  public AudioClip GetMusic(string title) => Resources.Load<AudioClip>(string.Format("Audio/Music/{0}", title));

  public AudioClip GetSfx(string title) => Resources.Load<AudioClip>(string.Format("Audio/Sfx/{0}", title));

  public Sprite GetAchievmentIcon(string title, string value) => Resources.Load<Sprite>(string.Format("Common/UI/Sprites/Achievments/{0}_{1}", title, value));

  public void LoadAllAnimatorsToCache()
  {
    // Covers client types 1 through 6 for the current scene's world.
    for (int type = 1; type < 7; ++type)
      this.GetClientAnimator(type, GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld());
  }

  private RuntimeAnimatorController GetClientAnimatorFromCache(string key) => this.c_ClientAnimators.ContainsKey(key) ? this.c_ClientAnimators[key] : null;

  /// <summary>
  /// With overwrite true, the default and what every caller here uses, an existing key is replaced.
  /// </summary>
  private void AddClientAnimatorToCache(string key, RuntimeAnimatorController animator, bool overwrite = true)
  {
    if (this.c_ClientAnimators.ContainsKey(key))
    {
      if (!overwrite)
        return;
      this.c_ClientAnimators[key] = animator;
    }
    else
      this.c_ClientAnimators.Add(key, animator);
  }
}
