using System.Collections.Generic;
using UnityEngine;

public class ResourcesManager : LocalSingletonBehaviour<ResourcesManager>
{
  private Dictionary<string, RuntimeAnimatorController> c_ClientAnimators = new Dictionary<string, RuntimeAnimatorController>();

  public void DoInit() => Resources.UnloadUnusedAssets();

  public Sprite GetIngridientSprite(Ingredient ing) => !ing.ExclusiveSprite ? Resources.Load<Sprite>(string.Format("{0}/{1}/{2}", (object) "Sprites", (object) "Ingredients", (object) ing.SpriteId)) : Resources.Load<Sprite>(string.Format("{0}/{1}/World{2}/{3}", (object) "Sprites", (object) "Ingredients", (object) GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld(), (object) ing.SpriteId));

  public Sprite GetCommonSprite(string title) => Resources.Load<Sprite>(string.Format("Common/Game/{0}", (object) title));

  public Sprite GetEnvironmentSprite(int world, string name, int upgrade) => Resources.Load<Sprite>(string.Format("World{0:00}/Environment/{1}/{2}", (object) world, (object) upgrade, (object) name));

  public RuntimeAnimatorController GetClientAnimator(int type, int world)
  {
    RuntimeAnimatorController animator = this.GetClientAnimatorFromCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", (object) type, (object) world));
    if ((Object) animator == (Object) null)
      animator = this.GetClientAnimatorFromCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", (object) type, (object) 1));
    if ((Object) animator != (Object) null)
      return animator;
    animator = Resources.Load<RuntimeAnimatorController>(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", (object) type, (object) world));
    if ((Object) animator == (Object) null)
    {
      animator = Resources.Load<RuntimeAnimatorController>(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", (object) type, (object) 1));
      this.AddClientAnimatorToCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", (object) type, (object) 1), animator);
    }
    else
      this.AddClientAnimatorToCache(string.Format("Animations/Clients/{0:00}/{1:00}/Client{0:00}", (object) type, (object) world), animator);
    return animator;
  }

  public GameObject GetObject(int world, string name, int upgrade) => Resources.Load<GameObject>(string.Format("World{0:00}/Objects/{1}/Prefabs/{1}_{2}", (object) world, (object) name, (object) upgrade));

  public GameObject GetTutorialImplement(string name) => Resources.Load<GameObject>(string.Format("TutorialImplementations/TutorialImplement{0}", (object) name));

  public GameObject GetObject(int world, string folderObject, string fullNamePrefab) => Resources.Load<GameObject>(string.Format("World{0:00}/Objects/{1}/Prefabs/{2}", (object) world, (object) folderObject, (object) fullNamePrefab));

  public Sprite GetObjectSprite(int world, string name, string fullNamePrefab) => Resources.Load<Sprite>(string.Format("World{0:00}/Objects/{1}/Sprites/{2}", (object) world, (object) name, (object) fullNamePrefab));

  public GameObject GetUIPrefab(string title) => Resources.Load<GameObject>(string.Format("Common/UI/Prefabs/{0}", (object) title));

  public Sprite GetUISprite(string title) => Resources.Load<Sprite>(string.Format("Common/UI/Sprites/{0}", (object) title));

  public Sprite GetSpriteArtifact(int upgrade, string key) => Resources.Load<Sprite>(string.Format("Common/UI/Sprites/Artifacts/{0}/{1}", (object) upgrade, (object) key));

  public AudioClip GetMusic(string title) => Resources.Load<AudioClip>(string.Format("Audio/Music/{0}", (object) title));

  public AudioClip GetSfx(string title) => Resources.Load<AudioClip>(string.Format("Audio/Sfx/{0}", (object) title));

  public Sprite GetAchievmentIcon(string title, string value) => Resources.Load<Sprite>(string.Format("Common/UI/Sprites/Achievments/{0}_{1}", (object) title, (object) value));

  public void LoadAllAnimatorsToCache()
  {
    for (int type = 1; type < 7; ++type)
      this.GetClientAnimator(type, GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld());
  }

  private RuntimeAnimatorController GetClientAnimatorFromCache(string key) => this.c_ClientAnimators.ContainsKey(key) ? this.c_ClientAnimators[key] : (RuntimeAnimatorController) null;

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
