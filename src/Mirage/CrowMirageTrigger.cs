namespace Mirage
{
    /// <summary>
    /// When game plays the mirage is <see href="CrowMirageController"/>.
    /// </summary>
    public class CrowMirageTrigger : BaseMirageTriggerByOrder
    {
        protected override bool isUsed
        {
            // Once-per-save flag, kept in the active slot's mirage storage.
            get => _storage.crow;
            set => _storage.crow = value;
        }
    }
}
