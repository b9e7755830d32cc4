/*
 * Maps each weather type to its dialogues. The overridden Populate fills the dictionary from the
 * serialized entries, and keys are matched with the shared weather-type comparer.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/WeatherDialogueContainer")]
public class WeatherDialogueContainer : BaseKeyValueContainer<Weather.WeatherType, BaseDialogue[]>
{
    [System.Serializable]
    public class WeatherDialogueList : CustomPropertyArray<WeatherDialogue>
    {
    }
    [System.Serializable]
    public class WeatherDialogue
    {
        public Weather.WeatherTypeStableEnum weather;
        public BaseDialogueArray dialogues;
    }

    [SerializeField] private WeatherDialogueContainer.WeatherDialogueList _dialogues = new WeatherDialogueContainer.WeatherDialogueList();

    /// <summary>
    /// The map is rebuilt from scratch. If a weather type is listed twice, the last entry's
    /// dialogues are kept.
    /// </summary>
    protected override void Populate()
    {
        int count = _dialogues.list.Length;

        _container = new System.Collections.Generic.Dictionary<Weather.WeatherType, BaseDialogue[]>(
            count,
            Comparers.WeatherTypeComparer);
        for (int i = 0; i < count; i++)
        {
            var current = _dialogues.list[i];
            Weather.WeatherType key = current.weather.value;
            _container[key] = current.dialogues.list;
        }
    }
}
