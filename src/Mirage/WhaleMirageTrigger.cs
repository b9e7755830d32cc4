/*
 * Name-based mirage trigger whose used flag is stored in the shared storage's whale field.
 */
namespace Mirage {

    public class WhaleMirageTrigger : BaseMirageTriggerByName {
        protected override bool isUsed {
            get { return _storage.whale; }
            set { _storage.whale = value; }
        }
    }
}
