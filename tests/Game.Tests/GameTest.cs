using UnityEngine;
using Xunit;

// The engine's world and the services' state are static, as Unity's are: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh world and fresh stand-in state.
public abstract class GameTest
{
	protected GameTest()
	{
		Engine.Reset();
	}
}
