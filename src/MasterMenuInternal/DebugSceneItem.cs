using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MasterMenuInternal
{
	/// <summary>
	/// One button of the debug scene grid: shows its label and runs its action when pressed.
	/// </summary>
	public class DebugSceneItem : MonoBehaviour
	{
		/// <summary>
		/// A label and the action its button runs.
		/// </summary>
		public struct Data
		{
			public readonly string label;
			public readonly UnityAction action;

			public Data(string label, UnityAction action)
			{
				this.label = label;
				this.action = action;
			}
		}

		[SerializeField] private UIBacklightButton _backlight;
		[SerializeField] private Text _label;

		public UIBacklightButton backlight
		{
			get { return _backlight; }
		}

		public void Init(Data data)
		{
			_label.text = data.label;
			_backlight.button.onClick.AddListener(data.action);
		}
	}
}
