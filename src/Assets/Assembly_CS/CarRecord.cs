/*
 * Replays one car from recorded snapshots with the same previous/current chain as the ball replay.
 * The chain is stored on the car's CarBase, so each car has its own sequence. Apply moves the car
 * from the previous record toward this one until a later record sets stop.
 */
using UnityEngine;
using System.Collections;

public class CarRecord : ReplayRecord
{
	internal Vector3 position;
	internal Quaternion rotation;
	internal bool stop;
	internal int carId;
	
	public override IEnumerator Apply()
	{
		Transform trans = Singleton<CarManager>.Instance.GetCar(carId);
		if (trans == null)
		{
			// Unknown car ids are logged and the record is dropped without becoming current.
			Debug.LogError(carId);
			yield break;
		}
		CarBase carBase = trans.GetComponent<CarBase>();
		Rigidbody r = carBase.mRigidbody;
		if (carBase.currentRecord != null)
		{
			carBase.currentRecord.stop = true;
		}
		carBase.lastRecord = carBase.currentRecord;
		carBase.currentRecord = this;
		if (carBase.lastRecord == null)
		{
			yield break;
		}
		trans.position = carBase.lastRecord.position;
		trans.rotation = rotation;
		r.velocity = Vector3.zero;
		r.angularVelocity = Vector3.zero;
		float t = carBase.lastRecord.time;
		while (!stop)
		{
			t += Time.smoothDeltaTime;
			float lerpV = (t - carBase.lastRecord.time) / (time - carBase.lastRecord.time);
			trans.position = Vector3.Lerp(carBase.lastRecord.position, position, lerpV);
			// currentRecord is this record here, so the rotation blends toward this snapshot.
			trans.rotation = Quaternion.Lerp(carBase.lastRecord.rotation, carBase.currentRecord.rotation, lerpV);
			yield return null;
		}
	}
}
