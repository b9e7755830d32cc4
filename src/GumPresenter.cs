/*
 * Presents the gum display by activating its own GameObject; nothing here hides it again.
 */
using UnityEngine;

public class GumPresenter : MonoBehaviour
{
	public void Present ()
	{
		gameObject.SetActive (true);
	}
}
