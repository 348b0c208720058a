/*
 * Destroys its own GameObject Elimination_Time seconds after its first Update, using a coroutine
 * that the was flag lets start only once.
 */
using System.Collections;

using UnityEngine;

public class AutoSelfEliminator : MonoBehaviour
{
    [SerializeField][Min(0)]private float Elimination_Time;

    private bool was;

    private void Update()
    {
        if (!was)
        {
            was = true;
            StartCoroutine(eliminate());
        }
    }

    private IEnumerator eliminate()
    {
        yield return new WaitForSeconds(Elimination_Time);
        Destroy(transform.gameObject);
    }
}
