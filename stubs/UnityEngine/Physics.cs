// Stand-in for UnityEngine's physics, as much as the basketball mini-game needs: gravity, forces, axis-aligned boxes and their messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The box, unrotated, at the transform's position and scaled by its lossy scale.
        internal bool Overlaps(Collider other)
        {
            Vector3 min, max, otherMin, otherMax;
            GetBox(out min, out max);
            other.GetBox(out otherMin, out otherMax);
            return min.x < otherMax.x && otherMin.x < max.x && min.y < otherMax.y && otherMin.y < max.y
                && min.z < otherMax.z && otherMin.z < max.z;
        }

        private void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 half = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)) / 2f;
            min = transform.position - half;
            max = transform.position + half;
        }
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        internal Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    // Steps once a frame by Time.deltaTime. A body that would move into a solid collider stays where it was and stops.
    public sealed class Rigidbody : Component
    {
        /// <summary>
        /// Fixed here and applied to every body, unlike Unity, where Physics.gravity can be changed
        /// and useGravity turns it off for one body.
        /// </summary>
        private const float Gravity = -9.81f;

        private Vector3 force;
        private List<Collider> touching = new List<Collider>();
        private List<Collider> triggers = new List<Collider>();

        public Vector3 velocity { get; set; }
        /// <summary>
        /// Kept but never applied here, unlike Unity, which turns the body by it each physics step.
        /// </summary>
        public Vector3 angularVelocity { get; set; }

        // A force, as Unity's default mode: it acts for one fixed step on the next physics step (mass 1).
        public void AddForce(Vector3 force)
        {
            this.force += force;
        }

        internal override void EngineFrame()
        {
            Vector3 start = transform.position;
            velocity += force * Time.fixedDeltaTime + new Vector3(0f, Gravity * Time.deltaTime, 0f);
            transform.position = start + velocity * Time.deltaTime;
            force = Vector3.zero;

            Collider own = GetComponent<Collider>();
            if (own == null || !own.enabled) return;
            List<Collider> solids = new List<Collider>();
            List<Collider> inside = new List<Collider>();
            foreach (Collider other in FindObjectsOfType<Collider>())
            {
                if (other.gameObject == gameObject || !other.enabled || !other.gameObject.activeInHierarchy || !own.Overlaps(other)) continue;
                if (own.isTrigger || other.isTrigger) inside.Add(other);
                else solids.Add(other);
            }
            if (solids.Count > 0)
            {
                transform.position = start;
                velocity = Vector3.zero;
            }

            List<Collider> wasTouching = touching;
            List<Collider> wasInside = triggers;
            touching = solids;
            triggers = inside;
            // Only OnCollisionEnter and OnTriggerExit are sent here, unlike Unity, which also
            // sends OnTriggerEnter, OnCollisionExit and the Stay messages.
            foreach (Collider other in solids)
            {
                if (wasTouching.Contains(other)) continue;
                Engine.SendMessage(gameObject, "OnCollisionEnter", new Collision(other));
                Engine.SendMessage(other.gameObject, "OnCollisionEnter", new Collision(own));
            }
            foreach (Collider other in wasInside)
            {
                if (inside.Contains(other)) continue;
                Engine.SendMessage(other.gameObject, "OnTriggerExit", own);
                Engine.SendMessage(gameObject, "OnTriggerExit", other);
            }
        }
    }
}
