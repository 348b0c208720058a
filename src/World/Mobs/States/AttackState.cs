/*
 * Base for attack states, adding attack entry points for one target or several targets on top of
 * State.
 */
using CustomEngine;
using UnityEngine;
namespace World.Mobs.States
{
    public abstract class AttackState : State
    {
        public abstract void Attack(Transform target);
        public abstract void Attack(Transform[] targets);
    }
}
