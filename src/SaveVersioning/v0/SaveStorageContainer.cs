/*
 * Ties version 0 of the container to SaveStorage with NullSaveStorageContainer as first type
 * argument; Update from a NullSaveStorageContainer does nothing, and the payload adds nothing to
 * BasePayload.
 */
using System;
using UnityEngine;

namespace SaveVersioning.v0
{
	[Serializable]
	public class SaveStorageContainer : global::SaveStorageContainer<NullSaveStorageContainer, SaveStorage>
	{
		public const int kVersion = 0;

		[SerializeField] Payload _payload = new Payload();
		protected override global::SaveStorageContainer<NullSaveStorageContainer, SaveStorage>.BasePayload payload { get { return _payload; } }
		protected override int version { get { return kVersion; } }

		protected override void Update(NullSaveStorageContainer prevVersion) { }

		[Serializable]
		class Payload : global::SaveStorageContainer<NullSaveStorageContainer, SaveStorage>.BasePayload { }
	}
}
