/*
 * Keeps a bool, short, int, char, float or double as key-XORed bytes placed by a random
 * permutation, next to a plain decoy copy. The constructor runs Init for the permutation and key
 * before Shuffle stores the bytes; each read decodes through Get, and ValidateAndRestore compares
 * the result with decoy, raises InvalidData on a mismatch and copies the decoded value into decoy.
 * As a struct it has no constructor without arguments, so the arrays exist only when built through
 * the constructor or the conversion from T.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using UnityEngine;

namespace Obfuscated.Struct
{
	[Serializable]
	public struct Data<T>
	{
		public static event Action InvalidData;

		[SerializeField] byte key;
		[SerializeField] int size;
		[SerializeField] byte[] shuffles;
		[SerializeField] byte[] data;
		[SerializeField] T decoy;

		delegate byte[] ConvertionToBytes<U>(U obj);
		delegate object ConvertionFromBytes<U>(U obj);

		readonly static Dictionary<Type, ConvertionToBytes<object>> toBytesMap = new Dictionary<Type, ConvertionToBytes<object>> {
			{ typeof(bool), (t) => BitConverter.GetBytes((bool)t) },
			{ typeof(short), (t) => BitConverter.GetBytes((short)t) },
			{ typeof(int), (t) => BitConverter.GetBytes((int)t) },
			{ typeof(char), (t) => BitConverter.GetBytes((char)t) },
			{ typeof(float), (t) => BitConverter.GetBytes((float)t) },
			{ typeof(double), (t) => BitConverter.GetBytes((double)t) }
		};

		readonly static Dictionary<Type, ConvertionFromBytes<byte[]>> fromBytesMap = new Dictionary<Type, ConvertionFromBytes<byte[]>> {
			{ typeof(bool), (t) => BitConverter.ToBoolean(t, 0) },
			{ typeof(short), (t) => BitConverter.ToInt16(t, 0) },
			{ typeof(int), (t) => BitConverter.ToInt32(t, 0) },
			{ typeof(char), (t) => BitConverter.ToChar(t, 0) },
			{ typeof(float), (t) => BitConverter.ToSingle(t, 0) },
			{ typeof(double), (t) => BitConverter.ToDouble(t, 0) }
		};

		public Data(T t)
		{
			// Buffer length comes from the byte count BitConverter returns for T.
			size = toBytesMap[typeof(T)](t).Length;
			// For example 4 bytes for int, 8 for double and 1 for bool.
			shuffles = new byte[size];
			data = new byte[size];
			key = 0;
			decoy = t;
			Init();

			var source = Convert(t);
			Shuffle(source);
		}

		public static implicit operator Data<T>(T t)
		{
			return new Data<T>(t);
		}

		public static implicit operator T(Data<T> d)
		{
			var t = d.Get();
			d.ValidateAndRestore(t);

			return t;
		}

		public bool ValidateAndRestore()
		{
			return ValidateAndRestore(Get());
		}

		bool ValidateAndRestore(T explicitData)
		{
			// decoy is the serialized plain value; when it disagrees with the decoded bytes, the
			// bytes win.
			var result = decoy.Equals(explicitData);
			decoy = explicitData;

			if(result==false)
				if(InvalidData!=null)
					InvalidData();

			return result;
		}

		T Get()
		{
			var target = new byte[size];
			Unshuffle(target);

			return Convert(target);
		}

		static int GetNextInt32(RNGCryptoServiceProvider rng)
		{
			var bytes = new byte[4];
			rng.GetBytes(bytes);
			return BitConverter.ToInt32(bytes, 0);
		}

		void Init()
		{
			for(byte i = 0;i<shuffles.Length;i++)
				shuffles[i] = i;

			var rng = new RNGCryptoServiceProvider();
			// Each index gets a fresh random Int32 as sort key, turning 0..size-1 into a random
			// permutation.
			shuffles = shuffles.OrderBy(x => { return GetNextInt32(rng); }).ToArray();

			InitKey();
		}
		void InitKey()
		{
			var rng = new RNGCryptoServiceProvider();
			// Only the low byte of the random Int32 is kept.
			key = (byte)GetNextInt32(rng);
		}

		void Shuffle(byte[] newData)
		{
			for(byte i = 0;i<shuffles.Length;i++)
			{
				var shuffle = shuffles[i];
				data[shuffle] = (byte)(newData[i] ^ key);
			}
		}
		void Unshuffle(byte[] newData)
		{
			for(byte i = 0;i<shuffles.Length;i++)
			{
				var shuffle = shuffles[i];
				newData[i] = (byte)(data[shuffle] ^ key);
			}
		}

		byte[] Convert(T t)
		{
			var dt = toBytesMap[typeof(T)](t);
			var missed = size - dt.Length;

			// Any shortfall is filled with leading zero bytes.
			if(missed>0)
				dt = new byte[missed].Concat(dt).ToArray();

			return dt;
		}
		static T Convert(byte[] data)
		{
			// The map returns a boxed value; casting through object unboxes it, so the mapped type
			// must be exactly T.
			return ((T)((object)fromBytesMap[typeof(T)](data)));
		}
	}
}
