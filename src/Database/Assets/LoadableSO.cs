/*
 * Base for assets that carry an inspector-set integer ID, which defaults to -1.
 */
using UnityEngine;

namespace Database.Assets
{
    public class LoadableSO : ScriptableObject
    {
        [SerializeField] private int id = -1;
        public int ID => id;
    }
}
