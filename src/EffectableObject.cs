/*
 * Plays a set of upgrade particle systems and hides them again once they finish. PlayEffect
 * switches each system's object on and starts it, then launches a coroutine. The coroutine polls
 * every frame until AnyParticlesIsPlaying reports none running, and then switches all the objects
 * off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ------------------------------------------------------------------------------------------------
//  * EffectableObject сущность, назначение - реализация интерфейса эффектов апгрейда            *
// ------------------------------------------------------------------------------------------------
public class EffectableObject : MonoBehaviour, IEffectableObject
{
    [SerializeField]
    private ParticleSystem[] particlesUpgrade;

    public void PlayEffect()
    {
        // An unassigned array is logged as an error and no coroutine starts, so nothing is hidden
        // later.
        if (particlesUpgrade == null)
        {
            Debug.LogError("Particle effect upgrade null");
            return;
        }

        for (int i = 0; i < particlesUpgrade.Length; i++)
        {
            particlesUpgrade[i].gameObject.SetActive(true);
            particlesUpgrade[i].Play();
        }

        StartCoroutine(WaitForEndEffect());
    }

    private IEnumerator WaitForEndEffect()
    {
        bool canWork = true;

        while (canWork)
        {
            // The check comes before the yield, so the loop always waits at least one frame, even
            // when nothing is playing.
            if (!AnyParticlesIsPlaying())
            {
                canWork = false;
            }

            yield return null;
        }

        int countParticles = particlesUpgrade.Length;

        for (var i = 0; i < countParticles; i++)
        {
            particlesUpgrade[i].gameObject.SetActive(false);
        }
    }

    private bool AnyParticlesIsPlaying()
    {
        for (int i = 0; i < particlesUpgrade.Length; i++)
        {
            if (particlesUpgrade[i].isPlaying)
            {
                return true;
            }
        }

        return false;
    }
}
