using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, each test in a fresh world with a new save folder.
public static class Game
{
	public static Host Start()
	{
		string data = Path.Combine(Path.GetTempPath(), "carsoccer-test-" + Guid.NewGuid().ToString("N"));
		return Host.Start(data);
	}
}
