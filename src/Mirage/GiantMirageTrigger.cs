/*
 * Keeps whether this mirage has been used in the storage's giant flag.
 */
namespace Mirage
{
    public class GiantMirageTrigger : BaseMirageTriggerByOrder
    {
        #region PROPERTIES

        protected override bool isUsed
        {
            get => _storage.giant;
            set => _storage.giant = value;
        }

        #endregion
    }
}
