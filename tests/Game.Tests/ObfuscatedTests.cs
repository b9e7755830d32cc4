using System;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
	public class ObfuscatedTests
	{
		private const BindingFlags kPrivate = BindingFlags.Instance | BindingFlags.NonPublic;

		private static T RoundTrip<T>(T value)
		{
			Obfuscated.Class.Data<T> inClass = value;
			T fromClass = inClass;
			Assert.Equal(value, fromClass);
			Obfuscated.Struct.Data<T> inStruct = value;
			return inStruct;
		}

		[Theory]
		[InlineData(-123456789)]
		[InlineData((short)-1234)]
		[InlineData(3.25f)]
		[InlineData(-1.0e300)]
		public void StoredValueReadsBackUnchanged(object value)
		{
			// RoundTrip is generic, so each boxed theory value is run through MakeGenericMethod
			// with its runtime type; for example, (short)-1234 runs RoundTrip<short>.
			MethodInfo roundTrip = typeof(ObfuscatedTests).GetMethod("RoundTrip", BindingFlags.Static | BindingFlags.NonPublic);
			try
			{
				Assert.Equal(value, roundTrip.MakeGenericMethod(value.GetType()).Invoke(null, new[] { value }));
			}
			catch (TargetInvocationException e)
			{
				// Rethrows the inner exception, so a failed assertion inside RoundTrip is reported
				// as itself rather than wrapped in a TargetInvocationException.
				throw e.InnerException;
			}
		}

		[Fact]
		public void StoredBytesAreNotThePlainValue()
		{
			var data = new Obfuscated.Class.Data<double>(1234.5678);
			Assert.NotEqual(BitConverter.GetBytes(1234.5678), (byte[])data.GetType().GetField("data", kPrivate).GetValue(data));
		}

		[Fact]
		public void EditedDecoyRaisesInvalidDataOnceAndIsRestored()
		{
			int alerts = 0;
			Action onInvalid = () => alerts++;
			Obfuscated.Class.Data<int>.InvalidData += onInvalid;
			try
			{
				Obfuscated.Class.Data<int> data = 42;
				typeof(Obfuscated.Class.Data<int>).GetField("decoy", kPrivate).SetValue(data, 9999);
				int read = data;
				// The read still gives the stored 42, and the edited decoy has raised InvalidData
				// exactly once.
				Assert.Equal((42, 1), (read, alerts));
				Assert.True(data.ValidateAndRestore());
				// Still 1, so validating after the read raised no second alert.
				Assert.Equal(1, alerts);
			}
			finally
			{
				Obfuscated.Class.Data<int>.InvalidData -= onInvalid;
			}
		}
	}
}
