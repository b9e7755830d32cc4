/*
 * Name-based mirage trigger whose used flag is stored in the shared storage's puya field.
 */
namespace Mirage {

    public class PuyaMirageTrigger : BaseMirageTriggerByName {
        protected override bool isUsed {
            get { return _storage.puya; }
            set { _storage.puya = value; }
        }
    }
}
