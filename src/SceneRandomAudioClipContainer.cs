/*
 * Maps each scene to a random clip container, stored as a serializable asset. The per-scene
 * entries live in a serialized list that the items override hands to the base key-value container.
 * Each entry gives its stored scene enum value as the key and its clip container as the value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A random clip set per scene, so one player can sound different in each scene.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Audio/SceneRandomAudioClipContainer")]
public class SceneRandomAudioClipContainer : AutoKeyValueContainer<SceneName, RandomAudioClipContainer, SceneRandomAudioClipContainer.Container>
{
	[SerializeField]
	private ContainerList _sceneContainers = new ContainerList();

	protected override IList<Container> items
	{
		get { return this._sceneContainers.list; }
	}

	[Serializable]
	public class ContainerList : CustomPropertyArray<Container>
	{
	}

	[Serializable]
	public class Container : IKeyValuePair<SceneName, RandomAudioClipContainer>
	{
		[SerializeField]
		private SceneNameStableEnum _sceneName;

		[SerializeField]
		private RandomAudioClipContainer _clips;

		SceneName IKeyValuePair<SceneName, RandomAudioClipContainer>.key
		{
			// The key is read from the stable enum wrapper on every access rather than cached.
			get { return this._sceneName.value; }
		}

		RandomAudioClipContainer IKeyValuePair<SceneName, RandomAudioClipContainer>.value
		{
			get { return this._clips; }
		}
	}
}
