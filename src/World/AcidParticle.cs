using CustomEngine;
using UnityEngine;
using World.AttackEngine;

namespace World
{
    /// <summary>
    /// Компонент, описывающий систему частиц кислоты, наносящей урон компонентам с получателем повреждения
    /// </summary>
    public class AcidParticle : MonoBehaviour
    {
        /// <summary>
        /// Компонент частицы
        /// </summary>
        [SerializeField]
        private Particle particle;

        /// <summary>
        /// Объект, наносящий урон
        /// </summary>
        [SerializeField]
        private PoisoningAttacker attacker;

        /// <summary>
        /// Старт
        /// </summary>
        private void Start()
        {
            particle.AddTriggerEnterListener(OnParticleTriggerEnter);
        }

        /// <summary>
        /// Активация триггера частицей
        /// </summary>
        /// <param name="collider">Срабатывающий коллайдер</param>
        private void OnParticleTriggerEnter(Collider2D collider)
        {
            attacker.Attack(collider.gameObject, null);
        }
    }
}
