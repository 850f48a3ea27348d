/*
 * Turns this object's particle system into a one-particle mood effect. MoodUp or MoodDown first
 * aims the object, then ChangeMood swaps the renderer material, resets the start settings,
 * rebuilds the colour, size and force-over-lifetime modules and plays the system. Awake fills in
 * the component references, and CheckInit fetches them again on demand, so the public calls also
 * work if they run before Awake.
 */
using UnityEngine;


public class MoodParticleController : MonoBehaviour
{
    private ParticleSystem moodParticleSystem;
    private ParticleSystemRenderer particleRenderer;
    private ParticleSystem.ColorOverLifetimeModule colorLifeTimeModule;
    private Gradient gradient;

    private ParticleSystem.SizeOverLifetimeModule sizeLifeTimeModule;
    private AnimationCurve sizeCurve;

    private ParticleSystem.ForceOverLifetimeModule forceLifeTimeModule;
    private AnimationCurve forceCurve;

    [SerializeField]
    private Material moodDownMaterial;
    [SerializeField]
    private Material moodUpMaterial;

    protected void Awake()
    {
        InitOnAwake();
    }

    private void InitOnAwake()
    {
        moodParticleSystem = GetComponent<ParticleSystem>();
        particleRenderer = GetComponent<ParticleSystemRenderer>();
    }

    /// <summary>
    /// Fades each particle from full alpha at birth to zero at the end of its lifetime. A new
    /// Gradient is built on every call.
    /// </summary>
    private void SetColorOverLifetime()
    {
        CheckInit();

        colorLifeTimeModule = moodParticleSystem.colorOverLifetime;
        colorLifeTimeModule.enabled = true;

        gradient = new Gradient();
        gradient.alphaKeys = new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(0.0f, 1.0f) };
        colorLifeTimeModule.color = new ParticleSystem.MinMaxGradient(gradient);
    }

    /// <summary>
    /// With the 1.2 multiplier, the 0.5-to-2.0 curve scales each particle from 0.6 to 2.4 times its
    /// start size over its lifetime.
    /// </summary>
    private void SetSizeOverLifetime()
    {
        CheckInit();

        sizeLifeTimeModule = moodParticleSystem.sizeOverLifetime;
        sizeLifeTimeModule.enabled = true;

        sizeCurve = new AnimationCurve();
        sizeCurve.AddKey(0.0f, 0.5f);
        sizeCurve.AddKey(1.0f, 2.0f);

        sizeLifeTimeModule.size = new ParticleSystem.MinMaxCurve(1.2f, sizeCurve);

    }

    /// <summary>
    /// The z force ramps linearly from 0 to force times the 1.5 multiplier. MoodUp's -150 therefore
    /// ends at -225, and MoodDown's 0 applies no force at all.
    /// </summary>
    private void SetForceOverLifetime(float force)
    {
        CheckInit();

        forceLifeTimeModule = moodParticleSystem.forceOverLifetime;
        forceLifeTimeModule.enabled = true;
        forceCurve = new AnimationCurve();
        forceCurve.AddKey(0.0f, 0f);
        forceCurve.AddKey(1.0f, force);

        forceLifeTimeModule.z = new ParticleSystem.MinMaxCurve(1.5f, forceCurve);
    }


    private void ChangeMood(Material material, float force)
    {
        CheckInit();

        particleRenderer.material = material;

        moodParticleSystem.startDelay = 0.1f;
        moodParticleSystem.startLifetime = 1.5f;
        moodParticleSystem.startSpeed = 50f;
        moodParticleSystem.startSize = 50f;
        // Only one particle may be alive at a time, so each mood call shows a single sprite.
        moodParticleSystem.maxParticles = 1;

        SetColorOverLifetime();
        SetSizeOverLifetime();
        SetForceOverLifetime(force);

        moodParticleSystem.Play();
    }

    public void MoodDown()
    {
        // Pitching 90 degrees about X points the emitter one way; MoodUp uses -90 to point it the
        // opposite way.
        transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        ChangeMood(moodDownMaterial, 0f);
    }

    public void MoodUp()
    {
        transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
        ChangeMood(moodUpMaterial, -150f);
    }


    
    /// <summary>
    /// Fills in whichever component reference is still null, which covers calls that arrive before
    /// Awake.
    /// </summary>
    private void CheckInit()
    {
        if (moodParticleSystem == null)
        {
            moodParticleSystem = GetComponent<ParticleSystem>();
        }

        if (particleRenderer == null)
        {
            particleRenderer = GetComponent<ParticleSystemRenderer>();
        }
    }

}
