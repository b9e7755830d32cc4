/*
 * Sets a SpriteRenderer's sprite to the one mapped for each new day part.
 */
using UnityEngine;

namespace Weather
{
    public class DayPartDependentSprite : BaseDayPartDependent
    {
        #region FIELDS

        [SerializeField] private SpriteRenderer _target;
        [SerializeField] private DayPartSpriteMap _sprites;

        #endregion

        #region METHODS

        protected override void OnDayPartChanged(DayPart dayPart)
        {
            Sprite sprite = null;

            // When the map has no sprite for this day part, the target keeps the sprite it
            // currently shows.
            if(_sprites.TryGet(dayPart, ref sprite))
            {
                _target.sprite = sprite;
            }
        }

        #endregion
    }
}
