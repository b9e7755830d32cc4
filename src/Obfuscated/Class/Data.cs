/*
 * Keeps a bool, short, int, char, float or double as BitConverter bytes XORed with a random
 * one-byte key and scattered by a random permutation, next to a plain copy in decoy. The
 * constructor builds the permutation and key in Init, then Shuffle writes the bytes. Each read
 * runs Get, which unshuffles and converts back, then ValidateAndRestore compares the result with
 * decoy, raises InvalidData on a mismatch and copies the decoded value into decoy.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using UnityEngine;

namespace Obfuscated.Class
{
	[Serializable]
	public class Data<T>
	{
		/// <summary>
		/// Static in a generic class, so each closed type such as Data&lt;int&gt; has its own
		/// event.
		/// </summary>
		public static event Action InvalidData;

		[SerializeField] byte key;
		[SerializeField] int size;
		[SerializeField] byte[] shuffles;
		[SerializeField] byte[] data;
		[SerializeField] T decoy;

		delegate byte[] ConvertionToBytes<U>(U obj);
		delegate object ConvertionFromBytes<U>(U obj);

		/// <summary>
		/// Any T without an entry here makes the constructor's lookup throw KeyNotFoundException.
		/// </summary>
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

		public Data() : this(default(T))
		{}

		public Data(T t)
		{
			// Buffer length is the larger of the marshalled size and BitConverter's byte
			// count.
			size = Math.Max(Marshal.SizeOf(typeof(T)), toBytesMap[typeof(T)](t).Length);
			shuffles = new byte[size];
			data = new byte[size];
			key = 0;
			decoy = t;
			// Must run before Shuffle, which reads the permutation and key that Init sets.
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
			// Sorting 0..size-1 by random keys yields a permutation, so Shuffle writes each data
			// index once.
			for(byte i = 0;i<shuffles.Length;i++)
				shuffles[i] = i;

			var rng = new RNGCryptoServiceProvider();
			shuffles = shuffles.OrderBy(x => { return GetNextInt32(rng); }).ToArray();

			InitKey();
		}
		void InitKey()
		{
			var rng = new RNGCryptoServiceProvider();
			key = (byte)GetNextInt32(rng);
		}

		void Shuffle(byte[] newData)
		{
			for(byte i = 0;i<shuffles.Length;i++)
			{
				var shuffle = shuffles[i];
				// For example, shuffles {2,0,3,1} puts masked source byte 0 at data[2]; Unshuffle
				// reads the same positions and XORs with the same key to undo it.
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
			// For bool, Marshal.SizeOf gives 4 and BitConverter gives 1 byte, so size is 4 and
			// missed is 3.
			var missed = size - dt.Length;

			// Trailing zero bytes fill the gap when the marshalled size is larger.
			if(missed>0)
				dt = dt.Concat(new byte[missed]).ToArray();

			return dt;
		}
		static T Convert(byte[] data)
		{
			return ((T)((object)fromBytesMap[typeof(T)](data)));
		}
	}
}
