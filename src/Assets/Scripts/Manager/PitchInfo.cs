/*
 * Each team has a door wall that is switched on and off with SetActiveRecursively. The light ring
 * is shrunk by a coroutine that runs once per frame, and the ring's y scale is never touched.
 * Respawn points come from two lists of free points, one per team, and each list is refilled from
 * its team's full set only when it runs empty. ResetInitPos empties both lists, so the next
 * GetRandomPos call starts a fresh round in which every point is available again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The pitch prefab's root: the walls that close the doors, the lift, the deathmatch light ring (radius localScale.x * 93.5) and the spawn points: 3 kick-off slots per team, and respawn points handed out at random, each once between kick-offs.
public class PitchInfo : MonoBehaviour
{
	public GameObject redSolidDoor;
	public GameObject blueSolidDoor;
	public LiftTrigger lift;

	public Transform lightTrans;
	public float lightMinScale = 0.3f;
	public float lightMoveTime = 100f;

	public Transform[] redStartPos;
	public Transform[] blueStartPos;
	public Transform[] redRespawnPos;
	public Transform[] blueRespawnPos;

	private List<Transform> redFreePos = new List<Transform>();
	private List<Transform> blueFreePos = new List<Transform>();

	public void ChangeDoorToSolid(TeamColor color)
	{
		(color == TeamColor.Red ? redSolidDoor : blueSolidDoor).SetActiveRecursively(true);
	}

	public void ChangeDoorToNormal(TeamColor color)
	{
		(color == TeamColor.Red ? redSolidDoor : blueSolidDoor).SetActiveRecursively(false);
	}

	public void ShowLift()
	{
		lift.gameObject.SetActiveRecursively(true);
		lift.ShowLift();
	}

	public void StartMoveLight()
	{
		StartCoroutine(MoveLight());
	}

	IEnumerator MoveLight()
	{
		Vector3 scale = lightTrans.localScale;
		float startScale = scale.x;
		for (float t = 0; t < lightMoveTime; t += Time.deltaTime) {
			// The scale is a linear blend from the ring's scale at the start to lightMinScale; for
			// example, with a start of 1, a minimum of 0.3 and a time of 100, it reaches 0.65 at t
			// = 50.
			scale.x = scale.z = Mathf.Lerp(startScale, lightMinScale, t / lightMoveTime);
			lightTrans.localScale = scale;
			yield return null;
		}
		// The loop stops one frame short of the full time, so the end scale is set exactly here.
		scale.x = scale.z = lightMinScale;
		lightTrans.localScale = scale;
	}

	public void HideLight()
	{
		lightTrans.gameObject.SetActiveRecursively(false);
	}

	public Vector3 GetRespawnPos(TeamColor color, int index)
	{
		// This returns a kick-off slot from the start arrays, not from the respawn arrays, so
		// index must lie within that team's start array.
		return (color == TeamColor.Red ? redStartPos : blueStartPos)[index].position;
	}

	public Vector3 GetRandomPos(TeamColor color)
	{
		List<Transform> free = color == TeamColor.Red ? redFreePos : blueFreePos;
		// Refilling only when empty means each respawn point is handed out once before any point
		// repeats.
		if (free.Count == 0) {
			free.AddRange(color == TeamColor.Red ? redRespawnPos : blueRespawnPos);
		}
		int idx = Random.Range(0, free.Count);
		// The search starts at a random slot and steps forward, wrapping round, past points with a
		// car near them; it tries at most Count slots. If every point is taken it comes back to
		// the start slot: with 3 points and a start of 1, it goes 1→2→0→1 and returns point 1.
		for (int i = 0; i < free.Count && Singleton<CarManager>.Instance.IsCarNearPos(free[idx].position); i++) {
			idx = (idx + 1) % free.Count;
		}
		Vector3 pos = free[idx].position;
		// The point is removed so it is not handed out again until the list is refilled.
		free.RemoveAt(idx);
		return pos;
	}

	public void ResetInitPos()
	{
		// With both lists empty, the next request for either team refills it with that team's full
		// set of respawn points.
		redFreePos.Clear();
		blueFreePos.Clear();
	}
}
