/*
 * Fills a UI text from a StatisticTracker, with the field's type choosing what to show. A standard
 * field shows the label named by its parameter, while a KD field divides kills by deaths and
 * colors the result. Nothing is shown until Initialization runs with a tracker.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class StatisticField : MonoBehaviour
{
    public StatisticFieldType _type;

    public string _statisticTrackerParametr;

    public Text _valueText;

    public void Initialization(StatisticTracker statisticTracked)
    {
        // A null tracker leaves the text unchanged.
        if (statisticTracked == null)
        {
            return;
        }

        switch (_type)
        {
            case StatisticFieldType.STANDART:
                // An empty parameter names no label, so the text keeps its current value.
                if (string.IsNullOrEmpty(_statisticTrackerParametr))
                {
                    return;
                }

                StatisticLabel label = statisticTracked.GetLabel(_statisticTrackerParametr);
                if (label == null)
                {
                    // A missing label throws instead of showing a blank value.
                    throw new System.NullReferenceException("stats is broken");
                }
                _valueText.text = label._value.ToString();
                break;
            case StatisticFieldType.KD:
                StatisticLabel killsLabel = statisticTracked.GetLabel("Kills");
                StatisticLabel deathsLabel = statisticTracked.GetLabel("Deaths");
                int kd = 0;
                // Integer division truncates: 7 kills and 2 deaths give 3, and zero deaths shows
                // the kill count itself.
                if ((int)deathsLabel._value != 0)
                {
                    kd = (int)killsLabel._value / (int)deathsLabel._value;
                }
                else
                {
                    kd = (int)killsLabel._value;
                }

                string value = kd.ToString(CultureInfo.InvariantCulture);
                // Caps the text at four characters, so 12345 shows as 1234.
                if (value.Length > 4)
                {
                    value = value.Substring(0, 4);
                }

                // Green means at least one kill per death, so 0 kills and 0 deaths shows red.
                _valueText.color = kd >= 1 ? Color.green : Color.red;
                _valueText.text = value;
                break;
        }
    }
}
