using DALRITRO.Items;
using DALRITRO.Utilities;

/// <summary>
/// A modificator held in a stash, with its amount and its probability of being generated.
/// </summary>
public interface IStashedModificator : IProbable
{
	ModificatorName name { get; }
	int amount { get; set; }
	bool isNormalizable { get; }
	float unNormalizedProbability { get; set; }

	void Init(AModificatorStash owner, IModItem item);
}
