// Stand-in for PathologicalGames PoolManager: the registry of SpawnPools by name.
using System.Collections.Generic;

public static class PoolManager {
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict : Dictionary<string, SpawnPool> {
}
