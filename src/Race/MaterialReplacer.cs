/*
 * Swaps the material on every sprite and particle renderer under a component, inactive ones
 * included, unless a MaterialReplaceBlocker sits on the renderer or an ancestor. All filtering
 * finishes before any assignment. ReplacePetsMaterials runs the same swap on each world pet of the
 * race manager.
 */
using DALRITRO.Utilities;

using System.Collections.Generic;

using UnityEngine;

namespace Race {
	public static class MaterialReplacer {
		public static void Replace(Component target, Material material) {
			var spriteRenderers = target.GetComponentsInChildren<SpriteRenderer>(true);
			var particleRenderers = target.GetComponentsInChildren<ParticleSystemRenderer>(true);
			var spriteRendererCount = spriteRenderers.Length;
			var particleRendererCount = particleRenderers.Length;
			var renderers = new List<Renderer>(spriteRendererCount + particleRendererCount);
			for (var i = 0; i < spriteRendererCount; ++i) {
				var spriteRenderer = spriteRenderers[i];
				// GetComponentsInParent checks the renderer itself and its ancestors, so one
				// blocker on a parent shields its whole subtree.
				if (spriteRenderer.GetComponentsInParent<MaterialReplaceBlocker>(true).IsNullOrEmpty()) {
					renderers.Add(spriteRenderer);
				}
			}
			for (var i = 0; i < particleRendererCount; ++i) {
				var particleRenderer = particleRenderers[i];
				if (particleRenderer.GetComponentsInParent<MaterialReplaceBlocker>(true).IsNullOrEmpty()) {
					renderers.Add(particleRenderer);
				}
			}
			for (int i = 0, count = renderers.Count; i < count; ++i) {
				renderers[i].material = material;
			}
		}

		public static void ReplacePetsMaterials(Material material) {
			var raceManager = BaseRaceManager.I;
			ThrowIf.Object.IsNull(raceManager, "{0} not found!", typeof(BaseRaceManager));
			var petController = raceManager.petController;
			// With no pet controller, nothing is changed.
			if (petController != null)
				foreach (var pet in petController.worldPets) Replace(pet, material);
		}
	}
}
