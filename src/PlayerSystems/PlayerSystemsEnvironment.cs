/*
 * Finds player systems by type for other components.
 */
using System.Collections.Generic;
using UnityEngine;
using CuriousAttributes;

namespace PlayerSystems
{
    public class PlayerSystemsEnvironment : MonoBehaviour
    {
        [SerializeField] private List<PlayerSystem> playerSystems = new List<PlayerSystem>();

        void Start()
        {
            
        }


        void Update()
        {

        }


        /// <summary>
        /// Returns the first listed system that is a T or derives from it. Failing that, it returns
        /// a T component on this GameObject, or null if there is none.
        /// </summary>
        public T GetSystem<T>() where T : PlayerSystem
        {
            for(int i = 0; i < playerSystems.Count; i++)
            {
                if(playerSystems[i] is T)
                {
                    return playerSystems[i] as T;
                }
            }
            T thisobjc = GetComponent<T>();
            if(thisobjc != null)
            {
                return thisobjc;
            }
            return null;
        }
    }
}
