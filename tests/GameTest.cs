using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a player does: a new process showing the example's "Main" scene.
public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		Random.InitState(1);
		Program.Start();
	}

	protected static void Run(params string[] commands)
	{
		foreach(string command in commands)
			Program.Run(command);
	}

	// Where `show` puts the object on the screen.
	protected static Vector3 ScreenPoint(GameObject target)
	{
		Renderer r = target.GetComponent<Renderer>();
		return Camera.main.WorldToScreenPoint(r != null ? r.bounds.center : target.transform.position);
	}

	// Taps where `show` puts the object.
	protected static void Tap(GameObject target)
	{
		Vector3 p = ScreenPoint(target);
		Run("tap " + p.x + " " + p.y);
	}

	protected static void Tap(string name) { Tap(GameObject.Find(name)); }

	protected static bool Printed(string line) { return Host.Output.Contains(line); }
}
