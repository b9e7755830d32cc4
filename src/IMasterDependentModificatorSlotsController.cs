/// <summary>
/// A modificator slots controller driven by the master slots controller, which hands it the stash
/// and generator and blocks or unblocks its slots.
/// </summary>
public interface IMasterDependentModificatorSlotsController
{
	void Init(AModificatorStash stash, AModificatorGenerator generator, ModificatorController controller);

	void SetStashAndGenerator(AModificatorStash stash, AModificatorGenerator generator);

	void BlockExcept(BaseModificatorSlot except);

	void BlockAll();

	void UnblockAll();
}
