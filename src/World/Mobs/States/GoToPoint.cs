/*
 * State that walks the mob toward a point through Moving. targetPoint and isPointReached forward
 * straight to Moving, so a caller sets the point before starting the state and polls arrival
 * itself, since this state never switches on arrival. Starting loops the sound, sets the move
 * animation and starts moving, and stopping reverses the sound and movement.
 */
using CuriousAttributes;
using UnityEngine;
using World.Mobs.MovingEngine;

namespace World.Mobs.States
{
    [AddComponentMenu("World/Mobs/Behaviours states/GoToPoint state")]
    public class GoToPoint : State
    {
        public Vector2 targetPoint
        {
            get
            {
                return moving.TargetPoint;
            }
            set
            {
                moving.TargetPoint = value;
            }
        }
        public bool isPointReached
        {
            get
            {
                return moving.IsPointReached;
            }
        }
        [SerializeField]
        int moveStateValue = 1;
        [SerializeField]
        private Moving moving;
        [SerializeField]
        private AudioClip sound;

        protected override void StartWorking()
        {
            mob.PlaySound(sound, true);
            mob.PlayAnimation(moveStateValue);
            moving.StartMoving();
        }
        protected override void StopWorking()
        {
            mob.StopSound();
            moving.StopMoving();
        }
    }
}
