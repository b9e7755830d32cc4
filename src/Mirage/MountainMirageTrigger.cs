/*
 * Order-based mirage trigger whose used flag is stored in the shared storage's mountain field.
 */
namespace Mirage {

    public class MountainMirageTrigger : BaseMirageTriggerByOrder {
        protected override bool isUsed {
            get { return _storage.mountain; }
            set { _storage.mountain = value; }
        }
    }
}
