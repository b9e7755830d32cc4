/*
 * Editor button that sets the sibling line renderer's points to this object's children, in child
 * order.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using BitStrap;

[RequireComponent(typeof(LineRenderer))]
public class LineRendererHelper : MonoBehaviour
{
	[Button]
	void UpdatePoints()
	{
		var tr = transform;
		var line = GetComponent<LineRenderer>();

		var childCount = tr.childCount;
		line.positionCount = childCount;

		for (var i = 0; i < childCount; ++i)
		{
			var child = tr.GetChild(i);
			
			// World or local child positions are chosen to match the renderer's space setting.
			if (line.useWorldSpace)
			{
				line.SetPosition(i, child.position);
			}
			else
			{
				line.SetPosition(i, child.localPosition);
			}
		}
	}
}
