using System.Collections.Generic;
using UnityEngine;

// One cached WaitForSeconds per duration, so waits make no garbage.
public static class Yielder
{
	static Dictionary<float, WaitForSeconds> waits = new Dictionary<float, WaitForSeconds>();

	public static WaitForSeconds GetWaitForSeconds(float seconds)
	{
		WaitForSeconds wait;
		if (!waits.TryGetValue(seconds, out wait)) {
			wait = new WaitForSeconds(seconds);
			waits[seconds] = wait;
		}
		return wait;
	}
}
