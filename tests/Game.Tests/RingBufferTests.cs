/*
 * Checks the int ring buffer's pushes, removals, rotation and resizing by the order of its items,
 * starting from buffers filled with 1 up to a count.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	using DALRITRO.Collections;

	public class RingBufferTests
	{
		/// <summary>
		/// A count above capacity leaves only the newest values.
		/// </summary>
		private static RingBuffer<int> Filled(int capacity, int count)
		{
			var buffer = new RingBuffer<int>(capacity);
			for (int i = 1; i <= count; i++)
			{
				buffer.PushBack(i);
			}
			return buffer;
		}

		[Fact]
		public void PushingPastCapacityDropsTheOldest()
		{
			var buffer = Filled(3, 5);
			Assert.Equal(new[] { 3, 4, 5 }, buffer.ToArray());
			Assert.Equal((3, 5, 4, true), (buffer.front, buffer.back, buffer[1], buffer.isFull));
			Assert.Equal(3, buffer.PopFront());
			buffer.PushBack(6);
			Assert.Equal(new[] { 4, 5, 6 }, buffer.ToArray());
			Assert.Equal(4, buffer.PeekFront());
		}

		[Fact]
		public void RemovingAcrossTheWrapKeepsOrder()
		{
			// Six pushes into four slots leave 3, 4, 5, 6. Removing three from the back leaves 3,
			// and the three pushes make 3, 7, 8, 9 before the front two go.
			var buffer = Filled(4, 6);
			buffer.RemoveBack(3);
			Assert.Equal(new[] { 3 }, buffer.ToArray());
			Assert.Equal(3, buffer.back);
			buffer.PushBack(7);
			buffer.PushBack(8);
			buffer.PushBack(9);
			buffer.RemoveFront(2);
			Assert.Equal(new[] { 8, 9 }, buffer.ToArray());
		}

		[Theory]
		[InlineData(4, 1, new[] { 2, 3, 4, 1 })]
		[InlineData(4, -1, new[] { 4, 1, 2, 3 })]
		[InlineData(3, 1, new[] { 1, 2, 3 })]
		public void RotateMovesOnlyAFullBuffer(int count, int by, int[] expected)
		{
			// A shift of 1 moves the front to the back and -1 moves the back to the front, while a
			// buffer that is not full keeps its order.
			var buffer = Filled(4, count);
			buffer.Rotate(by);
			Assert.Equal(expected, buffer.ToArray());
		}

		[Fact]
		public void GrowingAFullBufferWhoseFrontIsNotAtZeroKeepsItsItems()
		{
			// Four pushes into three slots leave 2, 3, 4 wrapped, and growing must keep that
			// order.
			var buffer = Filled(3, 4);
			buffer.capacity = 5;
			buffer.PushBack(5);
			Assert.Equal(new[] { 2, 3, 4, 5 }, buffer.ToArray());
		}

		[Fact]
		public void ShrinkingKeepsTheNewestItemsAndTheirCount()
		{
			var buffer = Filled(5, 4);
			// Shrinking 1, 2, 3, 4 keeps 2, 3, 4, so the push drops 2.
			buffer.capacity = 3;
			buffer.PushBack(5);
			Assert.Equal(new[] { 3, 4, 5 }, buffer.ToArray());
		}

		[Fact]
		public void EmptyBufferRefusesReadsAndOverlongRemovals()
		{
			var buffer = Filled(2, 1);
			buffer.PopFront();
			Assert.True(buffer.isEmpty);
			Assert.Throws<InvalidOperationException>(() => buffer.PopFront());
			Assert.Throws<InvalidOperationException>(() => buffer.PeekFront());
			Assert.Throws<InvalidOperationException>(() => buffer.back);
			Assert.Throws<IndexOutOfRangeException>(() => buffer[0]);
			Assert.Throws<ArgumentOutOfRangeException>(() => buffer.RemoveBack(1));
		}
	}
}
