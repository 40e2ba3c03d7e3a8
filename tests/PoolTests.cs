using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PoolTests
{
	[Fact]
	public void DroneCannons_DrawTheirShotsFromTheLevelsPool_WhichGetsThemBackAsTheyLeave()
	{
		MissionLevel.Start();
		MissionLevel.Settle();
		GameObjectPool shots = PoolController.Instance.objectsPools.Find(p => p.code == "DMG-PROJECTILE");
		Engine.Run(10f);
		int flying = Object.FindObjectsOfType<Ammo>().Length;
		Assert.InRange(flying, 4, 19);
		Assert.Equal(20, shots.GetPoolSize() + flying);
		Assert.Equal(20, shots.GetEndSize());
	}

	[Fact]
	public void Pool_GrowsWhenEmpty_AndSkipsDestroyedOrStillActiveEntries_HoweverOftenThatHappens()
	{
		MissionLevel.Start();
		GameObject prefab = WeaponTests.Shot<Ammo>("DMG-TEST", 1);
		GameObjectPool pool = new GameObjectPool { code = "DMG-TEST", prefab = prefab, initialSize = 1 };
		pool.Initialize();
		GameObject first = pool.Pop();
		Assert.True(first.activeSelf);
		GameObject grown = pool.Pop();
		Assert.True(grown.activeSelf);
		Assert.Equal(2, pool.GetEndSize());
		pool.Push(first);
		Assert.False(first.activeSelf);
		first.SetActive(true);
		Assert.NotSame(first, pool.Pop());

		// A destroyed entry is skipped each time, not only the first ten times.
		GameObject shot = pool.Pop();
		for (int i = 0; i < 15; i++) {
			pool.Push(shot);
			Object.Destroy(shot);
			Engine.Step();
			shot = pool.Pop();
			Assert.True(shot && shot.activeSelf);
		}
		// So is a still-active entry ahead of a free one.
		GameObject busy = pool.Pop(), free = pool.Pop();
		for (int i = 0; i < 15; i++) {
			pool.Push(busy);
			busy.SetActive(true);
			pool.Push(free);
			Assert.Same(free, pool.Pop());
		}
		// More destroyed entries in a row than the retries allow: a new instance, and the count starts over.
		GameObject[] lost = new GameObject[12];
		for (int i = 0; i < lost.Length; i++) lost[i] = pool.Pop();
		foreach (GameObject g in lost) { pool.Push(g); Object.Destroy(g); }
		pool.Push(free);
		Engine.Step();
		shot = pool.Pop();
		Assert.True(shot && shot.activeSelf);
		Assert.Same(free, pool.Pop());
	}
}
