// Stand-in for the engine's LayerMask: a 32-bit layer mask and the project's layer-name table.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		// Layer names by index; the engine's built-in layers are filled in, others can be set.
		private static readonly string[] s_LayerNames = CreateDefaultNames();

		private int m_Mask;

		public int value
		{
			get { return this.m_Mask; }
			set { this.m_Mask = value; }
		}

		private static string[] CreateDefaultNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			return names;
		}

		// Sets the name of a layer in the table used by NameToLayer, LayerToName and GetMask.
		public static void SetLayerName(int layer, string name)
		{
			s_LayerNames[layer] = name;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= 32)
			{
				return string.Empty;
			}
			return s_LayerNames[layer] ?? string.Empty;
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			for (int i = 0; i < 32; i++)
			{
				if (s_LayerNames[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null)
			{
				throw new ArgumentNullException("layerNames");
			}
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}
	}
}
