/*
 * One particle of a CustomParticleSystem. It flies straight on at its speed in the direction the
 * system gives it and destroys itself when its life time is over. Whatever its trigger touches is
 * passed to the listeners added with AddTriggerEnterListener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CustomEngine
{
    [AddComponentMenu("CustomEngine/Particle")]
    public class Particle : MonoBehaviour
    {
        [SerializeField, Min(0f)] private float speed = 2f;
        [SerializeField, Min(0f)] private float lifeTime = 1f;

        /// <summary>
        /// Unit direction of flight; a particle that was never given one stays where it is.
        /// </summary>
        private Vector2 direction;
        private float age;
        private List<Action<Collider2D>> triggerEnterListeners = new List<Action<Collider2D>>();

        public void SetDirection(Vector2 newdirection)
        {
            direction = newdirection;
        }

        public void AddTriggerEnterListener(Action<Collider2D> listener)
        {
            if (listener != null)
            {
                triggerEnterListeners.Add(listener);
            }
        }

        private void Update()
        {
            transform.position += (Vector3)(direction * speed * Time.deltaTime);
            age += Time.deltaTime;
            if (age >= lifeTime)
            {
                Destroy(gameObject);
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // A listener may add another one while being told.
            Action<Collider2D>[] listeners = triggerEnterListeners.ToArray();
            for (int i = 0; i < listeners.Length; i++)
            {
                listeners[i](collision);
            }
        }
    }
}
