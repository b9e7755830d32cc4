/*
 * Keeps whether this mirage has been used in the storage's giantEyes flag.
 */
namespace Mirage
{
    public class GiantEyesMirageTrigger : BaseMirageTriggerByOrder
    {
        #region PROPERTIES

        protected override bool isUsed
        {
            get => _storage.giantEyes;
            set => _storage.giantEyes = value;
        }

        #endregion
    }
}
