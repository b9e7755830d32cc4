/*
 * Serializable set of a fly root, a sit root and start and end points. Init caches the world
 * positions of the two points the first time; later calls do nothing.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	[Serializable]
	public class LND_TameOwlRoute
	{
		public Transform flyRoot => _flyRoot;
		public Transform sitRoot => _sitRoot;
		/// <summary>
		/// These are zero vectors until Init runs and a snapshot after it, so later moves of the
		/// point transforms do not show here.
		/// </summary>
		public Vector3 startPosition => _startPosition;
		public Vector3 endPosition => _endPosition;

		[SerializeField] private Transform _flyRoot;
		[SerializeField] private Transform _sitRoot;
		[SerializeField] private Transform _startPoint;
		[SerializeField] private Transform _endPoint;

		private bool _isInited;
		private Vector3 _startPosition;
		private Vector3 _endPosition;

		public void Init()
		{
			if(_isInited) return;
			_isInited = true;

			CachePositions();
		}

		private void CachePositions()
		{
			_startPosition = _startPoint.position;
			_endPosition = _endPoint.position;
		}
	}
}
