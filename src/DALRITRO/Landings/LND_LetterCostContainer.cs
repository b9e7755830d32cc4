/*
 * Asset holding an inspector-edited list of integer letter costs, read by position through the
 * indexer.
 */
using System;
using UnityEngine;

namespace DALRITRO.Landings
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Landings/Mailbox/LND_LetterCostContainer")]
	public class LND_LetterCostContainer : ScriptableObject
	{
		[Serializable]
		public class Array : CustomPropertyArray<int> { }


		[SerializeField]
		private Array _costs = new Array();


		public int this[int index]		{ get { return _costs.list[index]; } }
	}
}
