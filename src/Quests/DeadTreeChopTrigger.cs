/*
 * Lets a chop collider find the DeadTreeQuest it belongs to.
 */
using UnityEngine;

namespace Quests
{
	public class DeadTreeChopTrigger : MonoBehaviour
	{   
		[SerializeField]
		private DeadTreeQuest _owner;

		public DeadTreeQuest owner { get { return _owner; } }
	}
}
