using System;
using UnityEngine;

/// <summary>
/// An animator parameter picked by name in the inspector; it converts to the parameter's hash,
/// computed once on first use.
/// </summary>
[Serializable]
public class AnimatorParameter
{
	[SerializeField]
	private string	_name;

	[NonSerialized]
	private int		_hash;

	[NonSerialized]
	private bool	_isHashed;

	public static implicit operator int(AnimatorParameter self)
	{
		if (!self._isHashed)
		{
			self._hash = Animator.StringToHash(self._name);
			self._isHashed = true;
		}
		return self._hash;
	}
}
