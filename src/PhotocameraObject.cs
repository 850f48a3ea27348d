/*
 * Takes a snapshot when its order runs. It clears the markers and plays the character's snapshot
 * animation for the configured SnapshotDuration seconds. It then plays a sound and particles and
 * posts the achievement, SnapshotCamera and SnapshotTask notifications.
 */
using System;
using System.Collections;
using Cyvatix.Core;
using Cyvatix.Audio;
using UnityEngine;

public class PhotocameraObject : InteractiveObject
{
    public ParticleSystem ps;

    private AchievmentInfo achievmentInfo;

    protected override void Awake()
    {
        base.Awake();

        // Created once and posted with every snapshot.
        achievmentInfo = new AchievmentInfo("makesnapshot", 1, false);

        // Set after base.Awake, so the camera starts disabled until a TurnOnObject or
        // SetActiveAllObjects notification enables it.
        CanClick = false;
    }

    protected override IEnumerator Processing()
    {
        CleanAllPointers();

        LocalSingletonBehaviour<LevelInitManager>.I.CharacterSpriteController.PlayAnimateSnapshot();

        yield return new WaitForSeconds(Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue("Photocamera", "SnapshotDuration")));

        LocalSingletonBehaviour<LevelInitManager>.I.CharacterSpriteController.ExitSnapshotAnimate();

        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("waiter_shoot"), AudioManager.TypesAudioSource.Sfx, false);

        ps.Play();

        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);
        NotificationCenter.DefaultCenter().PostNotification(this, "SnapshotCamera");
        NotificationCenter.DefaultCenter().PostNotification(this, "SnapshotTask", 1);
    }
}
