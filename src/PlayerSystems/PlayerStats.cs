/*
 * Attaches stat rules to the health, hunger and thirst indicators. Every frame it sets the health
 * rule's per-step change from the hunger and thirst values.
 */
using UnityEngine;
using VitalStatsEngine;

namespace PlayerSystems
{
    public class PlayerStats : PlayerSystem
    {
        #region Settings
        [SerializeField] private EntityStats entityStats;
        #endregion

        #region Properties
        private SimpleStatRule healthstatrule;
        #endregion
        public EntityStats EntityStats { get { return entityStats; } }

        void Start()
        {
            healthstatrule = new SimpleStatRule(10, 0f);
            entityStats.stats.GetIndicator("health").AddStatRule(healthstatrule);
            entityStats.stats.GetIndicator("hungary").AddStatRule(new SimpleStatRule(30, -1f));
            entityStats.stats.GetIndicator("thirst").AddStatRule(new SimpleStatRule(20, -1f));
        }

        void Update()
        {
            // Health rises 3 per step when both values are 80 or more, falls 3 when either is
            // below 7, and holds otherwise. For example, hunger 90 with thirst 50 gives 0, and
            // hunger 90 with thirst 5 gives -3.
            if(entityStats.stats.GetIndicator("hungary").Value >= 80f && entityStats.stats.GetIndicator("thirst").Value >= 80f)
            {
                healthstatrule.ValueperStep = 3f;
            }
            else if(entityStats.stats.GetIndicator("hungary").Value < 7f || entityStats.stats.GetIndicator("thirst").Value < 7f)
            {
                healthstatrule.ValueperStep = -3f;
            }
            else
            {
                healthstatrule.ValueperStep = 0f;
            }
        }
    }
}
