using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// The callboard standing in the night forest landing; its backlight in the world zone leads to
	/// the callboard window.
	/// </summary>
	public class NFL_CallboardBody : MonoBehaviour
	{
		[SerializeField]
		private BaseBacklight _worldBacklight;

		public BaseBacklight worldBacklight
		{
			get { return _worldBacklight; }
		}

		/// <summary>
		/// Hides the backlight, so the callboard cannot be reached until it is shown again.
		/// </summary>
		public void Disable()
		{
			_worldBacklight.Hide();
		}
	}
}
