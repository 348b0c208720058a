/*
 * Mirrors the health, hungary and thirst indicators of playerStats, each on a slider and a text.
 * Start pushes the current values once, then subscribes, so every later change goes through the
 * same rounding and switch.
 */
using UnityEngine;
using VitalStatsEngine;
using PlayerSystems;
using UnityEngine.UI;

public class PlayerStatsDisplay : MonoBehaviour
{
    [SerializeField]private EntityStats playerStats;
    
    [SerializeField]private Slider healthSl;
    [SerializeField]private Text healthT;

    [SerializeField]private Slider hungarySl;
    [SerializeField]private Text hungaryT;

    [SerializeField]private Slider thirstSl;
    [SerializeField]private Text thirstT;

    void Start()
    {
        // Values are shown before subscribing, so the widgets are correct even if no change event
        // ever fires.
        OnValueChangedWithStringParam("health", playerStats.stats.GetIndicator("health").Value);
        OnValueChangedWithStringParam("hungary", playerStats.stats.GetIndicator("hungary").Value);
        OnValueChangedWithStringParam("thirst", playerStats.stats.GetIndicator("thirst").Value);

        playerStats.stats.GetIndicator("health").OnValueChangedEvent += OnValueChanged;
        playerStats.stats.GetIndicator("hungary").OnValueChangedEvent += OnValueChanged;
        playerStats.stats.GetIndicator("thirst").OnValueChangedEvent += OnValueChanged;
    }


    /// <summary>
    /// Rounds up to a whole number: 4.2 gives 5 and 4.0 stays 4; for -1.5 the remainder is
    /// negative, so the cast truncates toward zero and gives -1.
    /// </summary>
    private int ModifyValue(float value)
    {
        if (value % 1 > 0) return (int)value + 1;
        else return (int)value;
    }

    private void OnValueChanged(Indicator indicator, float newvalue)
    {
        OnValueChangedWithStringParam(indicator.Name, newvalue);
    }

    private void OnValueChangedWithStringParam(string indicator, float newvalue)
    {
        newvalue = ModifyValue(newvalue);
        // The indicator name picks the widgets; any name other than these three falls through and
        // changes nothing.
        switch (indicator)
        {
            case "health":
                healthSl.value = newvalue;
                healthT.text = newvalue.ToString();
                break;

            case "hungary":
                hungarySl.value = newvalue;
                hungaryT.text = newvalue.ToString();
                break;

            case "thirst":
                thirstSl.value = newvalue;
                thirstT.text = newvalue.ToString();
                break;
        }
    }

}
