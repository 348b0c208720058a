/*
 * Shows one effect's icon, scaled to keep its aspect ratio inside a unit box, together with a
 * minutes:seconds countdown of its remaining time. Assigning DisplayedEffect sets the icon and
 * shows or hides it. Update then refreshes the text each frame and hides the icon once the time
 * runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using EffectsEngine;

namespace GameGUI.Effects
{
    public class EffectIcon : MonoBehaviour
    {
        [SerializeField]
        GameObject iconObject;
        [SerializeField]
        Image icon;
        [SerializeField]
        Text timeT;

        const float MAX_SIZE = 1;

        Effect effect;
        
        public Effect DisplayedEffect
        {
            get
            {
                return effect;
            }
            set
            {
                effect = value;
                if(effect == null)
                {
                    iconObject.SetActive(false);
                }
                else
                {
                    UpdateView();
                    iconObject.SetActive(true);
                }
            }
        }

        void Update()
        {
            if(effect != null)
            {
                if(effect.TimeLeft <= 0)
                {
                    // Only the icon is hidden. The effect stays assigned, so the next assignment
                    // decides whether it shows again.
                    iconObject.SetActive(false);
                    return;
                }
                UpdateText();
            }
        }

        void UpdateView()
        {
            if (effect != null)
            {
                icon.sprite = effect.EffectIcon;
                // The longer side gets scale 1 and the other side gets the ratio of the sides. A
                // 64×32 sprite becomes (1, 0.5) and a 32×64 sprite becomes (0.5, 1). Square
                // sprites take the else branch and get (1, 1).
                if(effect.EffectIcon.rect.width / effect.EffectIcon.rect.height > 1)
                {
                    icon.rectTransform.localScale = new Vector2(MAX_SIZE, effect.EffectIcon.rect.height / effect.EffectIcon.pixelsPerUnit * (1/(effect.EffectIcon.rect.width / effect.EffectIcon.pixelsPerUnit)));
                }
                else
                {
                    icon.rectTransform.localScale = new Vector2(effect.EffectIcon.rect.width / effect.EffectIcon.pixelsPerUnit * (1 / (effect.EffectIcon.rect.height / effect.EffectIcon.pixelsPerUnit)), MAX_SIZE);
                }
                UpdateText();
            }
        }

        void UpdateText()
        {
            if (effect != null)
            {
                string displayedText;
                // Whole minutes and leftover seconds are both truncated. 125.7 seconds gives 2 and
                // 5, which the padded format below shows as 2:05.
                int remainingMinutes = (int)(effect.TimeLeft / 60);
                int remainingSeconds = (int)(effect.TimeLeft - remainingMinutes * 60);
                if(remainingSeconds >= 10)
                {
                    displayedText = string.Format("{0}:{1}", remainingMinutes, remainingSeconds);
                }
                else
                {
                    displayedText = string.Format("{0}:0{1}", remainingMinutes, remainingSeconds);
                }
                timeT.text = displayedText;
            }
        }
    }
}
