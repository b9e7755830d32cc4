namespace Mirage
{
    /// <summary>
    /// When game plays the mirage is <see href="DeerMirageController"/>.
    /// </summary>
    public class DeerMirageTrigger : BaseMirageTriggerByName
    {
        protected override bool isUsed
        {
            // Once-per-save flag, kept in the active slot's mirage storage.
            get => _storage.deer;
            set => _storage.deer = value;
        }
    }
}
