/*
 * Records a mob id and how many of that mob there are.
 */
using UnityEngine;

namespace World
{
    [System.Serializable]
    public class LoadedMobData
    {
        public LoadedMobData(string _mobID)
        {
            mobID = _mobID;
        }

        private string mobID;
        private int amount;



        public string MobID { get => mobID; }

        public int Amount
        {
            get => amount;
            // Negative assignments are clamped, so setting -3 stores 0.
            set 
            {
                amount = value;
                if (amount < 0) amount = 0;
            }
        }

    }
}
