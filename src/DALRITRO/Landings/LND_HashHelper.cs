using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// Applies an animator hash (a trigger or a state) after a delay, picking one at random when
	/// given several. Only one application is pending at a time: a new one replaces it.
	/// </summary>
	public class LND_HashHelper
	{
		public delegate void OnApply(int hash);

		private MonoBehaviour _owner;
		private OnApply _onApply;
		private Coroutine _coroutine;

		/// <summary>
		/// The owner runs the delay coroutines, so they stop with it.
		/// </summary>
		public LND_HashHelper(MonoBehaviour owner, OnApply onApply)
		{
			_owner = owner;
			_onApply = onApply;
		}

		/// <summary>
		/// Applies the hash at once, dropping any pending one.
		/// </summary>
		public void ApplyHash(int hash)
		{
			Stop();
			_onApply(hash);
		}

		public void ApplyHash(int hash, float delay)
		{
			Stop();
			_coroutine = _owner.StartCoroutine(ApplyCoroutine(hash, delay));
		}

		/// <summary>
		/// An empty list applies nothing.
		/// </summary>
		public void ApplyHash(IList<int> hashes, float delay)
		{
			Stop();
			if (hashes.Count == 0)
			{
				return;
			}

			int hash = hashes[Random.Range(0, hashes.Count)];
			_coroutine = _owner.StartCoroutine(ApplyCoroutine(hash, delay));
		}

		public void Stop()
		{
			if (_coroutine != null)
			{
				_owner.StopCoroutine(_coroutine);
				_coroutine = null;
			}
		}

		private IEnumerator ApplyCoroutine(int hash, float delay)
		{
			yield return new WaitForSeconds(delay);

			_coroutine = null;
			_onApply(hash);
		}
	}
}
