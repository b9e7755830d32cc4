using UnityEngine;

#pragma warning disable 649

/// <summary>
/// Switches the vehicle's shared material between its plain look and the look masked by the
/// eye's beam: the material that the manager put on the vehicle gets its mask flag set.
/// </summary>
public class RMB_VehicleMaterialController : MonoBehaviour
{
	public enum State
	{
		Simple,
		Masked
	}

	private static readonly int MaskedId = Shader.PropertyToID("_Masked");

	[SerializeField]
	private Material _material;

	private State _state = State.Simple;

	public State state
	{
		get
		{
			return this._state;
		}
		set
		{
			this._state = value;
			this._material.SetFloat(MaskedId, State.Masked == value ? 1f : 0f);
		}
	}
}
