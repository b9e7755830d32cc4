/*
 * Remaps each UI vertex's first UV into the 0..1 range of the bounding rectangle of all first UVs.
 * The result is stored in the extra UV channel chosen by _uvIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMeshNormalizedUVEffect : BaseMeshEffect {
	[SerializeField, Range(1, 3)] private int _uvIndex = 1;

	public override void ModifyMesh(VertexHelper vh) {
		if (IsActive()) {
			SetUV(vh);
		}
	}

	private void SetUV(VertexHelper vh) {
		var vertexList = new List<UIVertex>();
		// The stream is a flat triangle list, so it is rebuilt below with
		// AddUIVertexTriangleStream.
		vh.GetUIVertexStream(vertexList);
		vh.Clear();

		var min = Vector2.one * float.PositiveInfinity;
		var max = Vector2.one * float.NegativeInfinity;;
		
		for (int i = 0, count = vertexList.Count; i < count; i++) {
			var uv = (Vector2) vertexList[i].uv0;
			
			if (min.x > uv.x) {
				min.x = uv.x;
			}
			
			if (min.y > uv.y) {
				min.y = uv.y;
			}
			
			if (max.x < uv.x) {
				max.x = uv.x;
			}

			if (max.y < uv.y) {
				max.y = uv.y;
			}
		}

		var originUV = max - min;
		
		for (int i = 0, count = vertexList.Count; i < count; i++) {
			UIVertex vertex = vertexList[i];
			// For example, with uv0.x spanning 0.25..0.75, a vertex at 0.5 gets 0.5 and one at
			// 0.25 gets 0.
			var normalizedUV = ((Vector2) vertex.uv0 - min) / originUV;

			switch (_uvIndex) {
				case 1:
					vertex.uv1 = normalizedUV;
					break;
				case 2:
					vertex.uv2 = normalizedUV;
					break;
				case 3:
					vertex.uv3 = normalizedUV;
					break;
			}

			vertexList[i] = vertex;
		}
		
		vh.AddUIVertexTriangleStream(vertexList);
	}
}
