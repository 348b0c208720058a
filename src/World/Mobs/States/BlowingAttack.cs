/*
 * Attack state that fires a particle effect at a target. The first Attack creates one effect
 * instance from the prefab and reuses it for every later attack. Each attack places the effect at
 * the left or right blowing point depending on which side the target is on. It either copies that
 * point's rotation or aims at the target, then plays the blowing sound and starts the effect.
 * Entering the state only sets the attack animation, and leaving it or calling StopAttack stops
 * the effect.
 */
using UnityEngine;
using CustomEngine;
using CuriousAttributes;

namespace World.Mobs.States
{
    public class BlowingAttack : AttackState
    {
        [SerializeField]
        [MinAttribute(0f)]
        private float attackDistance = 1;
        public float AttackDistance
        {
            get
            {
                return attackDistance;
            }
        }

        [SerializeField][Prefab]
        private GameObject customBlowing;

        [SerializeField]
        private Transform leftBlowingPoint;
        [SerializeField]
        private Transform rightBlowingPoint;
        [SerializeField]
        [MinAttribute(0f)]
        private int attackStateValue = 2;
        [SerializeField]
        private AudioClip blowingSound;
        [SerializeField]
        private bool rotateBlowingTowardsTarget;

        /// <summary>
        /// Created on the first Attack; null before that, which is why the stop methods check it.
        /// </summary>
        private CustomParticleSystem blowing;
        private Transform blowingTransform;

        //Transform target should not be null
        public override void Attack(Transform target)
        {
            if (blowing == null)
            {
                blowing = Instantiate(customBlowing).GetComponent<CustomParticleSystem>();
                blowingTransform = blowing.gameObject.transform;
            }

            // A target exactly level in x with the mob (difference 0) uses the left point.
            if (target.position.x - mob.transform.position.x > 0)
            {
                blowingTransform.position = rightBlowingPoint.position;
                if(!rotateBlowingTowardsTarget)
                    blowingTransform.rotation = rightBlowingPoint.rotation;
            }
            else
            {
                blowingTransform.position = leftBlowingPoint.position;
                if (!rotateBlowingTowardsTarget)
                    blowingTransform.rotation = leftBlowingPoint.rotation;
            }
            if (rotateBlowingTowardsTarget)
            {
                // The angle is measured from the effect's new position, not the mob's. A
                // difference of (1,1) gives 45 degrees and a z rotation of 225; a difference of
                // (1,0) gives 180.
                Vector2 diff = (Vector2)target.position - (Vector2)blowingTransform.position;
                float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                blowingTransform.rotation = Quaternion.Euler(new Vector3(0, 0, angle + 180f));
            }
            mob.PlaySound(blowingSound, false);
            blowing.StartWork();
        }

        public override void Attack(Transform[] targets)
        {
            // Only the first target of the array is attacked.
            Attack(targets[0]);
        }

        public void StopAttack()
        {
            if (blowing != null)
            {
                blowing.StopWork();
            }
        }

        protected override void StartWorking()
        {
            mob.PlayAnimation(attackStateValue);
        }
        protected override void StopWorking()
        {
            if (blowing != null)
                blowing.StopWork();
        }
    }
}
