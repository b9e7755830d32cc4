/*
 * A subclass of RaceWalkManager that adds no behaviour of its own.
 */
using UnityEngine;

namespace Race
{
	public class BroWalkManager : RaceWalkManager
	{
	}
}
