/*
 * Keeps whether this mirage has been used in the storage's heart flag.
 */
namespace Mirage
{
    public class HeartMirageTrigger : BaseMirageTriggerByOrder
    {
        #region PROPERTIES

        protected override bool isUsed
        {
            get => _storage.heart;
            set => _storage.heart = value;
        }

        #endregion
    }
}
