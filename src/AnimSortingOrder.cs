/*
 * Lets animation drive draw order through a float, seeded from the renderer on wake and truncated
 * back to int every late update.
 */
using UnityEngine;

[RequireComponent (typeof (Renderer))]
public class AnimSortingOrder : MonoBehaviour
{
	[SerializeField]
	private float _sortingOrder;


	private Renderer _renderer;


	private void Awake ()
	{
		_renderer = GetComponent<Renderer> ();


		_sortingOrder = _renderer.sortingOrder;
	}

	private void Start ()
	{
		
	}


	private void LateUpdate ()
	{
		_renderer.sortingOrder = (int)_sortingOrder;
	}
}
