/*
 * A ScriptableObject asset that maps each ArtName to its Art. Each serialized Pair takes its key
 * from the Art it holds, so a stored key and value cannot disagree. Lookups compare names through
 * Comparers.ArtNameComparer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/ArtifactContainer")]
public class ArtifactContainer : AutoKeyValueContainer<ArtName, Art, ArtifactContainer.Pair>
{
	[Serializable]
	public class Pair : IKeyValuePair<ArtName, Art>
	{
		[SerializeField]
		private Art _art;

		ArtName IKeyValuePair<ArtName, Art>.key => _art.artName;
		Art IKeyValuePair<ArtName, Art>.value => _art;
	}

    [Serializable]
    public class PairList : CustomPropertyList<Pair>{}

    [SerializeField]
    private PairList _arts = new PairList();

	protected override IList<Pair> items => _arts;
    protected override IEqualityComparer<ArtName> comparer => Comparers.ArtNameComparer;
}
