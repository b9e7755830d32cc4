/*
 * Keeps one decoration per biome, gathered from the pool's children (inactive ones included) at
 * Init. While shown, the current decoration plays. Open switches the current decoration and pauses
 * the old one, Hide stops every decoration, and Restore reopens the last biome opened permanently.
 */
namespace MasterMenuInternal
{
	using System.Collections.Generic;

	using UnityEngine;
	using UnityEngine.UI;

	public class MasterMenuDecorationController : MonoBehaviour
	{
		[SerializeField] RectTransform _decorationPool = null;

		/// <summary>
		/// Keyed by biome name; two pool children with the same biome name make Init throw on Add.
		/// </summary>
		Dictionary<BiomeName, MasterMenuDecoration> _decorations
			= new Dictionary<BiomeName, MasterMenuDecoration>(9, Comparers.BiomeNameComparer);

		MasterMenuController _owner = null;
		MasterMenuDecoration _currentDecoration;
		bool _isShown = false;
		BiomeName _selectedBiomeName = BiomeName.NONE;

		public MasterMenuController owner { get { return _owner; } }

		/// <summary>
		/// Repeated calls are ignored until Hide runs; with no current decoration this only sets
		/// the shown flag.
		/// </summary>
		public void Show()
		{
			if (_isShown)
				return;
			else
				_isShown = true;

			if(null != _currentDecoration)
			{
				_currentDecoration.Play();
			}
		}

		public void Hide()
		{
			if (!_isShown)
				return;
			else
				_isShown = false;

			StopAll();
		}

		public void Init(MasterMenuController owner)
		{
			_owner = owner;
			CaptureDecorations();
		}

		/// <summary>
		/// The biome is first converted to its default biome. A biome with no decoration leaves
		/// everything unchanged. Passing isPermanent false previews a decoration without changing
		/// what Restore returns to; reopening the current decoration does nothing beyond recording
		/// it.
		/// </summary>
		public void Open(BiomeName biomeName, bool isPermanent = true)
		{
			BiomeHelper.ConvertToDefaultBiome(ref biomeName);
			MasterMenuDecoration newDecoration;
			if (_decorations.TryGetValue(biomeName, out newDecoration))
			{
				if (isPermanent)
				{
					_selectedBiomeName = biomeName;
				}

				if (_currentDecoration == newDecoration)
					return;

				if (null != _currentDecoration)
				{
					_currentDecoration.Pause();
				}

				_currentDecoration = newDecoration;
				if (_isShown)
				{
					_currentDecoration.Play();
				}
			}
		}

		/// <summary>
		/// Before any permanent Open the selected biome is NONE, which opens something only if a
		/// decoration is registered under it.
		/// </summary>
		public void Restore()
		{
			Open(_selectedBiomeName, true);
		}

		void CaptureDecorations()
		{
			foreach (MasterMenuDecoration decoration in _decorationPool.GetComponentsInChildren<MasterMenuDecoration>(true))
			{
				_decorations.Add(decoration.biomeName, decoration);
			}
		}

		void StopAll()
		{
			foreach (MasterMenuDecoration decoration in _decorations.Values)
			{
				decoration.Stop();
			}
		}
	}
}
