using Fenratro.Data;
using UnityEngine;

namespace Fenratro.Components
{
    /// <summary>
    /// A map's look for the time of day and the weather: of its children, the one named after the
    /// current time and the one named after the current weather are shown, and the other children
    /// named after a time or a weather are hidden.
    /// </summary>
    public class GameEnvironmentSetting : MonoBehaviour
    {
        public TimeType TimeType { get; private set; }

        public WeatherType WeatherType { get; private set; }

        public void SetEnvironment(TimeType timeType, WeatherType weatherType)
        {
            TimeType = timeType;
            WeatherType = weatherType;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (System.Enum.TryParse(child.name, out TimeType time))
                    child.gameObject.SetActive(time == timeType);
                else if (System.Enum.TryParse(child.name, out WeatherType weather))
                    child.gameObject.SetActive(weather == weatherType);
            }
        }
    }
}
