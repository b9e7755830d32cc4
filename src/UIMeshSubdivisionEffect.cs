/*
 * UI mesh effect that splits every quad of a graphic into a level-by-level grid of smaller quads.
 * ModifyMesh reads the vertex stream, clears the helper, and rebuilds level² block quads for each
 * six-vertex quad, interpolating position and uv0 from the quad's corners 0 and 2. Blocks are
 * numbered row-major across all quads, and uv1 carries index/(blockCount-1), rising from 0 on the
 * first block to 1 on the last.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIMeshSubdivisionEffect : BaseMeshEffect
{
	[SerializeField]
	private int subdivisionLevel = 2;


	public override void ModifyMesh (VertexHelper vh)
	{
		if (IsActive ()) {
			SubdivideMesh (vh, subdivisionLevel);
		}
	}

	private void SubdivideMesh (VertexHelper vh, int level)
	{
		List<UIVertex> vertices = new List<UIVertex> ();
		vh.GetUIVertexStream (vertices);
		vh.Clear ();


		// The stream holds two triangles (six vertices) per quad, and only the first three are
		// read, with corners 0 and 2 treated as opposite corners.
		int quadCount = vertices.Count / 6;

		int row = level;
		int blockCountPerQuad = row * row;
		int blockCount = quadCount * blockCountPerQuad;

		// For example, level 2 on two quads gives 8 blocks and shading 1/7, so uv1 steps 0, 1/7,
		// and so on up to 1.
		float shading = 1.0f / (blockCount - 1);
		int[] orders = GetContinuousArray (blockCount);


		UIVertex[] quad = new UIVertex[4];
		UIVertex[] blockQuad = new UIVertex[4];


		for (int i = 0; i < quadCount; ++i) {
			quad [0] = vertices [i * 6 + 0];
			quad [1] = vertices [i * 6 + 1];
			quad [2] = vertices [i * 6 + 2];


			// Position step per block is the quad diagonal divided by row. For example, a 100×50
			// quad at level 2 gives 50×25 cells.
			Vector2 cellDistance = new Vector2 {
				x = quad [2].position.x - quad [0].position.x,
				y = quad [2].position.y - quad [0].position.y
			} / row;


			Vector2 delta = new Vector2 {
				x = quad [2].uv0.x - quad [0].uv0.x,
				y = quad [2].uv0.y - quad [0].uv0.y
			};


			// useXY is true when corners 0 and 1 share a y value. It selects the corner winding
			// below. The two case flags check how uv runs along the edges and decide whether the
			// uv axes are swapped.
			bool useXY = Mathf.Approximately (quad [1].position.y - quad [0].position.y, .0f);
			bool useXYCase = useXY && Mathf.Approximately (quad [1].uv0.x - quad [0].uv0.x, .0f) && Mathf.Approximately (quad [2].uv0.y - quad [1].uv0.y, .0f);
			bool useYXCase = !useXY && Mathf.Approximately (quad [1].uv0.x - quad [0].uv0.x, .0f) && Mathf.Approximately (quad [2].uv0.y - quad [0].uv0.y, .0f);

			Vector2 uvStep = delta / row;


			// Only corner 0's color is copied, so every block vertex shares it; normal, tangent,
			// uv2 and uv3 stay default.
			UIVertex vertex = new UIVertex () { color = quad [0].color };


			for (int y = 0; y < row; ++y) {
				for (int x = 0; x < row; ++x) {
					Vector2 cellOffset = new Vector2 (x, y);
					Vector2 uvStepOffset = cellOffset;

					Vector2 xDir = Vector2.up;
					Vector2 yDir = Vector2.right;

					if (useXYCase || useYXCase) {
						xDir = Vector2.right;
						yDir = Vector2.up;
						// In either aligned case the uv grid is indexed (y, x) with axes swapped.
						// Otherwise uv follows (x, y) with xDir up and yDir right.
						uvStepOffset = new Vector2 (y, x);
					}


					Vector2 blockPosition = (Vector2)quad [0].position + Vector2.Scale (cellDistance, cellOffset);
					Vector2 blockUV = quad [0].uv0 + Vector2.Scale (uvStep, uvStepOffset);


					// Row-major index across all quads. For example, at level 2, cell (1,0) of
					// quad 1 gives 1 + 0 + 4 = 5.
					int blockIndex = x + y * row + i * blockCountPerQuad;
					float alpha = orders [blockIndex] * shading;

					vertex.uv1 = alpha * Vector2.one;


					for (int j = 0; j < 4; ++j) {
						blockQuad [j] = vertex;
					}


					// The corner assignment depends on useXY so that each block keeps a consistent
					// winding for its orientation, since AddUIVertexQuad builds triangles 0-1-2
					// and 2-3-0.
					if (useXY) {
						blockQuad [2].position = blockPosition;
						blockQuad [2].uv0 = blockUV;

						blockQuad [3].position = blockPosition + Vector2.Scale (cellDistance, Vector2.right);
						blockQuad [3].uv0 = blockUV + Vector2.Scale (uvStep, yDir);

						blockQuad [1].position = blockPosition + Vector2.Scale (cellDistance, Vector2.up);
						blockQuad [1].uv0 = blockUV + Vector2.Scale (uvStep, xDir);

						blockQuad [0].position = blockPosition + Vector2.Scale (cellDistance, Vector2.one);
						blockQuad [0].uv0 = blockUV + Vector2.Scale (uvStep, Vector2.one);
					}
					else {
						blockQuad [1].position = blockPosition;
						blockQuad [1].uv0 = blockUV;

						blockQuad [0].position = blockPosition + Vector2.Scale (cellDistance, Vector2.right);
						blockQuad [0].uv0 = blockUV + Vector2.Scale (uvStep, yDir);

						blockQuad [2].position = blockPosition + Vector2.Scale (cellDistance, Vector2.up);
						blockQuad [2].uv0 = blockUV + Vector2.Scale (uvStep, xDir);

						blockQuad [3].position = blockPosition + Vector2.Scale (cellDistance, Vector2.one);
						blockQuad [3].uv0 = blockUV + Vector2.Scale (uvStep, Vector2.one);
					}


					vh.AddUIVertexQuad (blockQuad);
				}
			}
		}
	}


	/// <summary>
	/// Returns startValue, startValue+1, and so on for count entries, so here orders[i] equals i
	/// and alpha is simply the block index times shading.
	/// </summary>
	private int[] GetContinuousArray (int count, int startValue = 0)
	{
		int[] array = new int[count];

		for (int i = 0; i < count; ++i) {
			array [i] = startValue + i;
		}

		return array;
	}
}
