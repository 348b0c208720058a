/*
 * Flee state. On start it picks a point escapeDistance away, directly away from the threat or in a
 * random direction if there is none, and moves there with the move animation and looping sound.
 * Update then waits for arrival: it shows the idle animation and starts the idle sound once per
 * arrival. If the threat is again within minDistanceToThreat, it aims at a new point away from it.
 * wasPlayedSound records whether the idle sound has started for the current arrival and is cleared
 * whenever the mob is not at its point.
 */
using CuriousAttributes;
using UnityEngine;
using World.Mobs.MovingEngine;

namespace World.Mobs.States
{
    [AddComponentMenu("World/Mobs/Behaviours states/Escape threat")]
    public class EscapeThreat : State
    {
        [SerializeField]
        private Moving moving;
        [SerializeField]
        private AudioClip idleSound;
        [SerializeField]
        private AudioClip moveSound;
        [SerializeField]
        [MinAttribute(0f)]
        private int moveAnimState = 1;
        [SerializeField]
        [MinAttribute(0f)]
        private int idleAnimState = 0;
        [SerializeField]
        [MinAttribute(0f)]
        private float escapeDistance = 5;
        [SerializeField]
        [MinAttribute(0)]
        private float minDistanceToThreat = 2;

        [DisplayOnly]
        public Transform threat;

        private bool wasPlayedSound;

        protected override void StartWorking()
        {
            if(threat != null)
            {
                // Example: mob at (0,0), threat at (3,4) gives direction (-0.6,-0.8), and with
                // escapeDistance 5 the target is (-3,-4). If both are at the same spot, Unity's
                // normalized returns zero and the target is the mob's own position.
                Vector2 destination = (mob.MobTransform.position - threat.position).normalized;
                moving.TargetPoint = (Vector2)mob.MobTransform.position + destination * escapeDistance;
            }
            else
            {
                // 6.28 is about two pi, so any direction around the full circle can be picked.
                float alpha = Random.Range(0f, 6.28f);
                float x = Mathf.Cos(alpha)*escapeDistance;
                float y = Mathf.Sin(alpha)*escapeDistance;
                moving.TargetPoint = (Vector2)mob.MobTransform.position + new Vector2(x, y);
            }
            moving.StartMoving();
            mob.PlaySound(moveSound, true);
            mob.PlayAnimation(moveAnimState);
        }

        private void Update()
        {
            if (IsWorking)
            {
                if (moving.IsPointReached)
                {
                    // Re-sent every frame while the point is reached; only the sound is limited to
                    // once per arrival.
                    mob.PlayAnimation(idleAnimState);
                    if (!wasPlayedSound)
                    {
                        wasPlayedSound = true;
                        mob.PlaySound(idleSound, true);
                    }

                    if (threat != null)
                    {
                        if(Vector2.Distance(mob.MobTransform.position, threat.position) <= minDistanceToThreat)
                        {
                            // Only TargetPoint and the animation and sound are changed here;
                            // StartMoving is not called again.
                            Vector2 destination = (mob.MobTransform.position - threat.position).normalized;
                            moving.TargetPoint = (Vector2)mob.MobTransform.position + destination * escapeDistance;
                            mob.PlayAnimation(moveAnimState);
                            mob.PlaySound(moveSound, true);
                        }
                    }
                }
                else
                {
                    wasPlayedSound = false;
                }
            }
        }

        protected override void StopWorking()
        {
            mob.StopSound();
            moving.StopMoving();
            wasPlayedSound = false;
        }
    }
}
