/*
 * Spins each configured dome about its local z axis. Awake gives each dome a random starting
 * angle. Update then turns each one by the camera's horizontal velocity times deltaTime times the
 * dome's speed, so the domes roll as the camera travels.
 */
using UnityEngine;



public class KC_CavernDomeContoller : MonoBehaviour
{
	#region Properties

	[SerializeField]
	DomeArray _domes;

	static readonly Vector3 kRotationAxis = Vector3.forward;

	#endregion




	#region Main

	#region PublishedInMonobehaviour

	void Awake ()
	{
		var domes = _domes.list;

		for (int i = 0, count = domes.Length; i < count; i++)
		{
			var dome = domes[i];
			float initRotation = Random.Range(0f, 360f);
			dome.root.Rotate(kRotationAxis, initRotation, Space.Self);
		}
	}

	void Start ()
	{
		_camera = DALRITRO.Utilities.UnitySemiSingleton<BaseRaceManager>.I.camera;
	}

	void Update ()
	{
		var domes = _domes.list;
		float velocityX = _camera.velocity.x;
		float timeScaledVelocityX = Time.deltaTime * velocityX;

		for (int i = 0, count = domes.Length; i < count; i++)
		{
			var dome = domes[i];
			float speed = timeScaledVelocityX * dome.speed;
			dome.root.Rotate(kRotationAxis, speed, Space.Self);
		}
	}

	#endregion

	#endregion




	#region Internal

	WunderCamera _camera;

	[System.Serializable]
	class DomeArray : CustomPropertyArray<Dome>
	{}

	[System.Serializable]
	struct Dome
	{
		public Transform root;
		/// <summary>
		/// Degrees turned per unit of camera x travel. A negative value reverses the spin.
		/// </summary>
		public float speed;
	}

	#endregion
}
