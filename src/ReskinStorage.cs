/*
 * Asset listing skin containers. Each entry gives AutoKeyValueContainer its container's
 * reskinnerType as key and the container as value, and ReskinManager enumerates these as
 * type–container pairs.
 */
using UnityEngine;
using System;

[CreateAssetMenu(menuName = "ScriptableObjects/Reskin/ReskinStorage")]
public class ReskinStorage : AutoKeyValueContainer<Type, BaseSkinContainer, ReskinStorage.Container>
{
	[Serializable]
	public class Container : IKeyValuePair<Type, BaseSkinContainer>
	{
		[SerializeField]
		private BaseSkinContainer _container = null;

		Type IKeyValuePair<Type, BaseSkinContainer>.key
		{
			// Reading the key of an entry with no container assigned throws.
			get { return _container.reskinnerType; }
		}

		BaseSkinContainer IKeyValuePair<Type, BaseSkinContainer>.value
		{
			get { return _container; }
		}
	}

	[Serializable]
	public class ContainerList : CustomPropertyList<Container> {}

	protected override System.Collections.Generic.IList<Container> items
	{
		get { return _skinContainers; }
	}

	[SerializeField]
	private ContainerList _skinContainers 	= new ContainerList();
}
