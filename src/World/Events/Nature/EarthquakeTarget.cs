/*
 * Registers its object with the Earthquake singleton for the object's lifetime and passes each
 * damage tick on to the object's IEartquakeDamagable component, scaled by
 * procentOfEarthquakeDamage.
 */
using UnityEngine;
using SaveLoadEngine;


namespace World.Events.Nature
{
    [AddComponentMenu("World/Game events/Nature/Eartquake target")]
    public class EarthquakeTarget : MonoBehaviour
    {
        [SerializeField] [Range(0f, 1f)] private float procentOfEarthquakeDamage = 0.5f;

        private IEartquakeDamagable eartquakeDamagable;

        private void Start()
        {
            eartquakeDamagable = GetComponent<IEartquakeDamagable>();
            Earthquake.Instance.AddEarthquakeTarget(this);
        }

        private void OnDestroy()
        {
            Earthquake.Instance.RemoveEarthquakeTarget(this);
        }

        public void AddEartquakeDamage(float damage)
        {
            // With the default 0.5, a tick of 1.3 reaches the component as 0.65.
            eartquakeDamagable.AddEartquakeDamage(procentOfEarthquakeDamage * damage);
        }
    }
}
