using Xunit;

namespace Game.Tests
{
	using DALRITRO.Utilities;
	using UnityEngine;

	public class PoolToken : Poolable<PoolToken>
	{
		public int pops;
		public int pushes;

		public override void OnPop()
		{
			this.pops++;
		}

		public override void OnPush()
		{
			this.pushes++;
		}
	}

	[Collection("Engine")]
	public class PoolTests
	{
		private static PoolToken Prefab()
		{
			return EngineLoop.CreatePrefab("token").AddComponent<PoolToken>();
		}

		[Fact]
		public void PopHandsOutEachInstanceOnceAndAPushedOneComesBack()
		{
			EngineLoop.Reset();
			var root = new GameObject("pool").transform;
			var pool = new ComponentPool<PoolToken>(2, Prefab(), root);

			PoolToken a = pool.Pop();
			PoolToken b = pool.Pop();
			Assert.NotSame(a, b);
			Assert.True(a.gameObject.activeSelf && !a.isInPool);
			Assert.Null(pool.Pop());
			Assert.True(pool.isEmpty);
			// Pop(out) grows an empty pool instead (the fences' stakes): false says the instance is new.
			Assert.False(pool.Pop(out PoolToken c));
			Assert.True(c != null && c.gameObject.activeSelf && !c.isInPool);
			Assert.Equal(3, pool.size);

			// A second push of the same instance is ignored.
			a.PushToPool();
			pool.Push(a);
			Assert.False(a.gameObject.activeSelf);
			Assert.Same(a, pool.Pop());
			Assert.Null(pool.Pop());
			Assert.Equal((2, 2), (a.pops, a.pushes));
		}

		[Fact]
		public void RootPoolsTakeInstancesBackUnderTheirRoot()
		{
			EngineLoop.Reset();
			var root = new GameObject("pool").transform;
			var elsewhere = new GameObject("elsewhere").transform;
			var pool = new RandomComponentRootPool<PoolToken>(2, new[] { Prefab(), Prefab() }, root);
			Assert.Equal(4, pool.size);

			PoolToken a = pool.Pop(elsewhere, 0);
			Assert.Same(elsewhere, a.transform.parent);
			pool.Push(a);
			Assert.Same(root, a.transform.parent);

			// Pop(out) grows an empty one too (the fences' scarecrows), placing the new instance as Pop does.
			while (pool.Pop(elsewhere, 0) != null) { }
			Assert.False(pool.Pop(out PoolToken b, elsewhere, 0));
			Assert.True(b != null && !b.isInPool && b.transform.GetSiblingIndex() == 0);
			Assert.Same(elsewhere, b.transform.parent);
			Assert.Equal(5, pool.size);
		}
	}
}
