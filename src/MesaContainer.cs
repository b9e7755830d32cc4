/*
 * Asset listing Mesa prefabs. mesas builds a new array on every read by casting each of the first
 * count entries to Mesa, and the as cast leaves null for any entry that isn't one.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Containers/" + nameof(MesaContainer))]
public class MesaContainer : CustomArrayContainer<Mesa, MesaArray>
{
	public Mesa[]		mesas
	{
		get
		{
			int					cnt = count;

			var					_mesas = new Mesa[cnt];
			for (int i = 0; i < cnt; i++)
			{
				_mesas[i] = _list.list[i] as Mesa;
			}
			return _mesas;
		}
	}
}
