/*
 * A serializable per-module record of which module indices may sit on each of its four sides. It
 * keeps one list per side, reached through the indexer or Add.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WaveFunctionCollapse
{

	[Serializable]
	public class Neighbour
	{
		public List<int> top;
		public List<int> left;
		public List<int> right;
		public List<int> bottom;

		public Neighbour ()
		{
			top = new List<int> ();
			left = new List<int> ();
			right = new List<int> ();
			bottom = new List<int> ();
		}

		/// <summary>
		/// An unknown side gives null here, and Add below ignores it.
		/// </summary>
		public List<int> this[NeighbourType type]
		{
			get
			{
				switch (type)
				{
					case NeighbourType.Top:
						return top;
					case NeighbourType.Left:
						return left;
					case NeighbourType.Right:
						return right;
					case NeighbourType.Bottom:
						return bottom;
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// Duplicates are not filtered, so the same neighbour can be listed twice.
		/// </summary>
		public void Add(NeighbourType type, int neighbour)
		{
			switch (type)
			{
				case NeighbourType.Top:
					top.Add (neighbour);
					break;
				case NeighbourType.Left:
					left.Add (neighbour);
					break;
				case NeighbourType.Right:
					right.Add (neighbour);
					break;
				case NeighbourType.Bottom:
					bottom.Add (neighbour);
					break;
			}
		}
	}

}
