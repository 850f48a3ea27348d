/*
 * Empties the inventory when clicked and plays a sound and an animation when its callback reports
 * success. Processing posts ClearInventory. SuccessfulCallback plays the sound and raises IsArrive
 * until the Arrive state ends.
 */
using UnityEngine;
using System.Collections;
using Cyvatix.Audio;

// -------------------------------------------------------------------------------------
//  * Trashbin сущность, назначение - корзина в которую можно очистить все инструменты *
// -------------------------------------------------------------------------------------
public class TrashbinObject : InteractiveObject, INotificationCallback
{
    // Методы
    public void SuccessfulCallback()
    {
        Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("trashbin"), AudioManager.TypesAudioSource.Sfx, false);

        if (anim != null)
        {
            anim.SetBool("IsArrive", true);
            StartCoroutine(AnimationHandler());
        }
    }

    IEnumerator AnimationHandler()
    {
        // Waiting one frame lets the animator enter Arrive before the loop checks for it; without
        // the wait, the loop could exit at once.
        yield return new WaitForEndOfFrame();

        while (anim.GetCurrentAnimatorStateInfo(0).IsName("Arrive"))
            yield return null;

        // Clearing the flag keeps the animation from repeating.
        anim.SetBool("IsArrive", false);
    }

    public void FailedCallback()
    {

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

        // Оповещение об очистке инвентаря
        NotificationCenter.DefaultCenter().PostNotification(this, "ClearInventory");

        yield return null;

        CleanPointer();
    }
}
