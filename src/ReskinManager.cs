/*
 * Singleton, loaded through the ReskinManager prefab path, that builds one reskinner per container
 * in its ReskinStorage and keys each by reskinner type. Reskinners are created by reflection with
 * this manager as coroutine host and the container as second argument, so each type needs that
 * public constructor. The manager reapplies the Chu skin from the active save slot whenever a slot
 * is changed, cleared or created. On teardown it unsubscribes and then restores every target's
 * original pixels.
 */
using UnityEngine;
using System.Collections.Generic;
using DALRITRO.Utilities;

public sealed class ReskinManager : UnityAutoSingleton<ReskinManager, UnityAutoSingleton.ImmortalAspect, ReskinManager.ResourceAspect>
{
	public class ResourceAspect : UnityAutoSingleton.IResourceAspect
	{
		public string path
		{
			get { return "Prefabs/Managers/ReskinManager"; }
		}
	}

	readonly Dictionary<System.Type, BaseAtlasReskinner> _reskinners = new Dictionary<System.Type, BaseAtlasReskinner>();

	[SerializeField]
	private ReskinStorage _storage = null;

	protected override void InitInternal()
	{
		CreateReskinners();
		Subscribe();
	}

	protected override void OnDestroyInternal()
	{
		Unsubscribe();
		OnDestroyReskinners();
	}

	private void CreateReskinners()
	{
		foreach (var (type, container) in _storage)
		{
			// A later container naming the same reskinner type replaces the earlier entry.
			_reskinners[type] = (BaseAtlasReskinner)System.Activator.CreateInstance(type, this, container);
		}
	}

	private ReskinStorage LoadStorage()
	{
		var path = "ScriptableObjects/ReskinContainer";
		var container = Resources.Load<ReskinStorage>(path);
		
		ThrowIf.Object.IsNull(container, "Failed to load SkinContainerStorage from '{0}'", path);

		return container;
	}

	public T GetReskinner<T>() where T : BaseAtlasReskinner
	{
		var type = typeof(T);
		if (_reskinners.TryGetValue(type, out var result))
		{
			return (T)result;
		}
		
		// Returns null when no container produced that type.
		return null;
	}

	public void ReskinAll()
	{
		foreach (var reskinner in _reskinners.Values)
		{
			reskinner.Reskin(true);
		}
	}

	private void OnDestroyReskinners()
	{
		foreach (var reskinner in _reskinners.Values)
		{
			reskinner.OnDestroy();
		}
	}

	private void ReskinChu()
	{
		var reskinner = GetReskinner<ChuReskinner>();
		if (reskinner != null)
		{
			var name = SaveManager.I.activeSlot.chuSkinName;
			reskinner.Reskin((ChuSkinName)name);
		}
	}

	private void OnSaveSlotChanged()
	{
		ReskinChu();
	}

	private void OnSaveSlotCleared(int id)
	{
		ReskinChu();
	}

	private void OnSaveSlotCreated(int id)
	{
		ReskinChu();
	}

	private void Subscribe()
	{
		SaveManager.onSaveSlotChanged 	+= OnSaveSlotChanged;
		SaveManager.onSaveSlotCleared	+= OnSaveSlotCleared;
		SaveManager.onSaveSlotCreated	+= OnSaveSlotCreated;
	}

	private void Unsubscribe()
	{
		SaveManager.onSaveSlotChanged 	-= OnSaveSlotChanged;
		SaveManager.onSaveSlotCleared	-= OnSaveSlotCleared;
		SaveManager.onSaveSlotCreated	-= OnSaveSlotCreated;
	}
}
