/*
 * Bobs the object around y = -1 and pulses its child light between 0.3 and 0.9 intensity, in step
 * with the bobbing.
 */
using UnityEngine;

public class StoneFloat : MonoBehaviour
{
    public float speed;
    private Light light;

    void Start()
    {
        light = GetComponentInChildren<Light>();
    }

    void Update()
    {
        light.intensity = 0.6f + Mathf.Sin(Time.time * speed) * 0.3f;
        transform.position = new Vector3(transform.position.x, -1 + Mathf.Sin(Time.time * speed) * 0.3f, transform.position.z);
    }
}
