/*
 * Replays the ball from recorded snapshots. Each Apply sets stop on the previous current record,
 * which ends that record's loop. It then moves the ball from that record toward its own. Stop
 * clears the shared static records, so the next Apply starts a new sequence.
 */
using UnityEngine;
using System.Collections;

public class BallRecord : ReplayRecord
{
	internal static BallRecord lastRecord = null;
	internal static BallRecord currentRecord = null;
	
	internal Vector3 position;
	internal Vector3 velocity;
	internal Quaternion rotation;
	internal bool stop;
	
	public static void Stop ()
	{
		if (currentRecord != null)
		{
			currentRecord.stop = true;
		}
		currentRecord = null;
		lastRecord = null;
	}
	
	public override IEnumerator Apply()
	{
		if (currentRecord != null)
		{
			currentRecord.stop = true;
		}
		lastRecord = currentRecord;
		currentRecord = this;
		
		// The first record of a sequence only becomes current; motion begins with the second.
		if (lastRecord == null)
		{
			yield break;
		}
		Transform ball = Singleton<PitchManager>.Instance.ballTrans;
		Rigidbody r = ball.rigidbody;
		ball.position = lastRecord.position;
		r.velocity = Vector3.zero;
		r.angularVelocity = Vector3.zero;
		r.rotation = rotation;
		if (!ball.gameObject.active)
		{
			ball.gameObject.SetActiveRecursively(true);
		}
		float t = lastRecord.time;
		while (!stop)
		{
			t += Time.smoothDeltaTime;
			// Example: last at 2.0 s, this at 2.5 s, 0.1 s elapsed gives 0.2; Lerp clamps past 1,
			// so the ball waits here until stop is set.
			float lerpV = (t - lastRecord.time) / (time - lastRecord.time);
			
			ball.rotation = Quaternion.Lerp(lastRecord.rotation, rotation, lerpV);
			ball.position = Vector3.Lerp(lastRecord.position, position, lerpV);
			yield return null;
		}
	}
}
