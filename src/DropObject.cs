/*
 * Base for pickups spawned from the object pool. Each Init overload resets the taken and appeared
 * flags, caches the renderer and collider components, disables the collider and starts Living.
 * Living returns the object to the pool after duration unless Take stops it first. MoveToPoint
 * flies the object along a curved path at a steady rate, and OnPointerEnter calls Take when the
 * pointer crosses it. Take stops every coroutine on the object, so subclasses start any follow-up
 * motion after calling it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;


public abstract class DropObject : RootObject, IPointerEnterHandler {

    [SerializeField]
    protected float speed = 5;

    [SerializeField]
    protected Vector3 pointDrop;
    
    [SerializeField]
    protected bool isTaked;
  
    [SerializeField]
    protected int numberUIObject;

    [SerializeField]
    protected float duration;

    [SerializeField]// c помощью этой компаненты регулирую периодичность
    protected float xScaleSinusoid;
    [SerializeField]// регулировкой этой компоненту регулирую амплитуду синусоиды.
    protected float yScaleSinusoid;



    [SerializeField]
    protected float powerPulsation;

    protected SpriteRenderer spriteRenderer;
    protected TrailRenderer trailRenderer;
    protected Collider spriteCollider;

    public int Value { get; set; }
    public bool IsAppear { get; set; }

    public virtual void Init (Vector3 PointDrop){
        isTaked = false;
        IsAppear = false;

        if (spriteRenderer == null)
        	spriteRenderer = GetComponent<SpriteRenderer> ();

        if (trailRenderer == null)
        	trailRenderer = GetComponent<TrailRenderer> ();

        if (spriteCollider == null)
            spriteCollider = GetComponent<Collider>();

        // The collider starts disabled; subclasses enable it once the drop has landed.
        spriteCollider.enabled = false;

        StartCoroutine (Living ());

    }

	public virtual void Init (Vector3 PointDrop, Client client){
		isTaked = false;
		IsAppear = false;

		if (spriteRenderer == null)
			spriteRenderer = GetComponent<SpriteRenderer> ();

		if (trailRenderer == null)
			trailRenderer = GetComponent<TrailRenderer> ();

        if (spriteCollider == null)
            spriteCollider = GetComponent<Collider>();

        spriteCollider.enabled = false;

		StartCoroutine (Living ());
	}

	public virtual void Init (Vector3 PointDrop, int Value){
		isTaked = false;
		IsAppear = false;

		if (spriteRenderer == null)
			spriteRenderer = GetComponent<SpriteRenderer> ();

		if (trailRenderer == null)
			trailRenderer = GetComponent<TrailRenderer> ();

        if (spriteCollider == null)
            spriteCollider = GetComponent<Collider>();

        spriteCollider.enabled = false;
		StartCoroutine (Living ());
	}

	public virtual void OnPointerEnter(PointerEventData eventData){
        // Returns only when the drop has neither landed nor may be taken in flight; a subclass's
        // Take can add stricter checks.
        if (!IsAppear && !LocalSingletonBehaviour<LevelLoopManager>.I.CanDropTakedInFly)
        {
            return;
        }
		Take ();
	}

	public virtual void StartMoveToPointDrop(){}

	public virtual void Take (){
		spriteCollider.enabled = false;
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("item_fly"),
            Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
        // Stopping coroutines here ends Living, so a drop that is being collected is not freed by
        // its timeout.
        StopAllCoroutines ();
		isTaked = true;
		gameObject.layer = 9;
	}

	public virtual IEnumerator MoveToPoint(Vector3 from, Vector3 to){
		if(to.Equals(from))
			yield break;

		Vector3 fly_direction = to - from;
		float distance = fly_direction.magnitude;
		fly_direction.Normalize ();

		Vector3 curr_direction = fly_direction;
		// The control point sits halfway along the line but takes from's x and to's z, which bends
		// the path; the tiny offsets keep it from matching either endpoint exactly.
		Vector3 middle_pnt = from + fly_direction*(distance/2);
		middle_pnt.x = from.x + 0.0001f;
		middle_pnt.z = to.z + 0.0001f;

		float curr_distance = 0;
		Vector3 currValue = Vector3.zero;
		Vector3 currPos = Vector3.zero;
		while(true) {
			// Each frame adds speed times deltaTime to the distance covered, and progress is that
			// total over the straight distance; for example, a distance of 10 at speed 5 reaches
			// progress 1 after about 2 seconds.
			currValue = fly_direction * speed* Time.deltaTime;
			curr_distance += currValue.magnitude;
			currPos = Utils.GetBezier2Point(from, middle_pnt, to, curr_distance/distance);
			curr_direction = currPos - transform.position;
			curr_direction.Normalize();
			transform.position = currPos;

			bool isX = false;
			bool isZ = false;

			// Arrival requires the object to have reached or passed the target on both x and z,
			// judged in the direction of the last step.
			if(curr_direction.x > 0 && currPos.x >= to.x
				|| curr_direction.x < 0 && currPos.x <= to.x) {
				isX = true;
			}
			if( curr_direction.z > 0 && currPos.z >= to.z
				|| curr_direction.z < 0 && currPos.z <= to.z) {
				isZ = true;
			}

			if(isX && isZ) {
				// Останавливаемся, попали в цель
				break;
			}
			yield return 0;
		}
	}

    public virtual System.Collections.IEnumerator Living()
    {
        // For example, with a duration of 4 the drop sits still for 2 seconds and then pulses for
        // 2 seconds before release to the pool.
        yield return new WaitForSeconds(duration * 0.5f);

        float durationTime = 0;
        while (durationTime < duration * 0.5f)
        {
            durationTime += Time.deltaTime;
            // Scale oscillates around 1; with powerPulsation 0.1 and yScaleSinusoid 1 it swings
            // between 0.9 and 1.1.
            transform.localScale = ((Vector3.one) + (Vector3.one) * powerPulsation * GetSinusoid());
            yield return null;
        }

        LocalSingletonBehaviour<EffectsManager>.I.RemoveMeFromDrop(this.gameObject);
        LocalSingletonBehaviour<ObjectPool>.I.FreeItem(this.gameObject);

    }

    public float GetSinusoid()
    {
        // Because it reads Time.time, every drop with equal settings pulses in phase.
        return yScaleSinusoid * Mathf.Sin(xScaleSinusoid * Time.time);
    }
}
