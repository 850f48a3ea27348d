/*
 * Loads a Sprite by title from the Resources "Prefabs" folder.
 */
using UnityEngine;

public class PrefabManager : LocalSingletonBehaviour<PrefabManager>
{
  public Sprite GetPrefab(string title) => Resources.Load<Sprite>(string.Format("{0}/{1}", "Prefabs", title));
}
