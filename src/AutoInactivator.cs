using UnityEngine;

// fires on awake to make the object inactive

public class AutoInactivator : MonoBehaviour
{
	/// <summary>
	/// awake runs once, so later reactivation is not undone here
	/// </summary>
	void Awake()
	{
		this.gameObject.SetActive(false);
	}
}
