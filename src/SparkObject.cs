/*
 * Flies a firework from where Init was called and bursts it after timeLife seconds. Update moves
 * it along z at speedMove per second while swaying it in x by Bobbing. LifeChecker then plays
 * sounds, places a pooled burst at its position, returns this object to the pool and posts
 * OnFireworkBlownUp carrying tipsCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SparkObject : MonoBehaviour
{
    private float timeLifed;

    [SerializeField]
    private float timeLife = 1.0f;

    [SerializeField]
    private float speedMove = 5.0f;

    [SerializeField]
    private float x = 1;

    [SerializeField]
    private float y = 5;

    private Vector3 startPos;

    private int tipsCount;

    public void Init(int tipsCount)
    {
        this.tipsCount = tipsCount;
        timeLifed = 0;
        startPos = transform.position;

        StartCoroutine(LifeChecker());
    }
    IEnumerator LifeChecker()
    {
        yield return new WaitForSeconds(timeLife);

        // The delayed mood-up sound runs as a coroutine on EffectsManager rather than on this
        // object, which is handed back to the pool below in the same step.
        LocalSingletonBehaviour<EffectsManager>.I.StartCoroutine(PlaySfxMoodUp());

        PlayPlayRandomSfxBlowUp();

        // Получаем взрыв из пула
        GameObject sparks = LocalSingletonBehaviour<ObjectPool>.I.GetItem(4);

        // Усановка позиции взрыва
        sparks.transform.position = this.transform.position;
        sparks.GetComponent<ParticleSystem>().Play();
        sparks.GetComponent<DelayUnloadFromPool>().StartDelay();

        // Вернет фейерверк в пул
        LocalSingletonBehaviour<ObjectPool>.I.FreeItem(gameObject);

        // Сообщение, что фейерверк взорвался
        NotificationCenter.DefaultCenter().PostNotification(this, "OnFireworkBlownUp", tipsCount);
    }

    IEnumerator PlaySfxMoodUp()
    {
        yield return new WaitForSeconds(0.5f);

        if (LocalSingletonBehaviour<CustomerManager>.I.IsAnyTableOccupied())
        {
            Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("firework_mood_up"), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
        }
    }

    void PlayPlayRandomSfxBlowUp()
    {
        // Random.Range with ints excludes the upper bound, so this picks firework01, firework02 or
        // firework03.
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx(string.Format("firework{0:00}", Random.Range(1,4))), Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
    }

    /// <summary>
    /// Height stays at the start y. The x position swings around the start x, and z keeps its
    /// current value plus speedMove times the frame time.
    /// </summary>
    private void Update()
    {
        // Время существвания фейерверка
        timeLifed += Time.deltaTime;

        // Колебания во время полета
        float tx = Bobbing(x, y);

        // Движение опкта
        transform.position = new Vector3(startPos.x + tx, startPos.y, transform.position.z + speedMove * Time.deltaTime);
    }

    /// <summary>
    /// Returns y times sin(x times the elapsed life time); with the defaults x 1 and y 5, the
    /// offset peaks at 5 after about 1.57 seconds.
    /// </summary>
    public float Bobbing(float x, float y)
    {
        return y * Mathf.Sin(x * timeLifed);
    }
}
