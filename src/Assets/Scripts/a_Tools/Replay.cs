/*
 * Keeps a rolling, time-ordered log of ball and car states taken on each physics step while
 * recording, then plays that log back on request. FixedUpdate appends records, and Update drops
 * records older than ten seconds while recording. During replay, Update instead applies each
 * record whose time has come as a coroutine. Record nodes are recycled through two pools, so the
 * list can be trimmed and refilled without new allocations. StartReplay switches from recording to
 * replay, StopReplay ends it, restarts the game and turns recording back on two seconds later, and
 * Init decides per game type whether any of this runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Replay.cs
/// </summary>
public class Replay : Singleton<Replay>
{

		/// <summary>
		/// Master switch checked first in both update loops; when false, nothing is recorded or
		/// replayed.
		/// </summary>
		public bool enableReplay;
	
		internal bool isReplay;
		internal bool isRecording;	
		private float currentTime;
		/// <summary>
		/// Records are held in the order they were taken, so times rise from First to Last; both
		/// the pruning loop and playback stop at the first record that is too new.
		/// </summary>
		internal LinkedList<ReplayRecord> replayRecords = new LinkedList<ReplayRecord>();
	
		/// <summary>
		/// Detached nodes kept for reuse; a node is removed from replayRecords before it is added
		/// here, since a LinkedListNode can belong to only one list at a time.
		/// </summary>
		private List<LinkedListNode<ReplayRecord>> ballRecordsPool =
    		new List<LinkedListNode<ReplayRecord>>(600);
		private List<LinkedListNode<ReplayRecord>> carRecordsPool =
    		new List<LinkedListNode<ReplayRecord>>(2600);
	
    	private void FixedUpdate()
    	{
	
				if (!enableReplay) return;
				if (isRecording)
				{
						if (Singleton<PitchManager>.Instance.ballTrans.gameObject.active)
						RecordBallState (Singleton<PitchManager>.Instance.ballTrans);
						
						// Blue cars are stored with ids offset by 10 and red cars with their plain
						// index, so blue slot 0 is id 10 and red slot 0 is id 0; empty slots are
						// skipped.
						for (int i = 0; i < Singleton<CarManager>.Instance.blueTeam.Length; i++)
						{
								if (Singleton<CarManager>.Instance.blueTeam [i])
								{
										RecordCarState (Singleton<CarManager>.Instance.blueTeam [i], i + 10);
								}
						}
						for (int i = 0; i < Singleton<CarManager>.Instance.redTeam.Length; i++)
						{
								if (Singleton<CarManager>.Instance.redTeam [i])
								{
										RecordCarState (Singleton<CarManager>.Instance.redTeam [i], i);
								}	
						}
			
				}
		}
	
    	private void Update()
    	{
	
				if (!enableReplay) return;
				if (isReplay)
				{
						// Playback consumes the list from the front: each record whose time is not
						// later than the advancing clock is applied and removed.
						LinkedListNode<ReplayRecord> replayRecord = replayRecords.First;
						// The clock starts at the first record's time, set in StartReplay, and
						// advances by frame time, so records replay at the pace they were taken.
						currentTime += Time.deltaTime;

						//if the time is up of the replay, we should stop the replay
						if (currentTime > 0 && replayRecord == null)
						{
								StopReplay();
						}
						
            			while (replayRecord != null)
						{
		
				                if (replayRecord.Value.time > currentTime)
				                    break;
				
				                // Each record runs as its own coroutine, so its Apply may span
				                // several frames.
				                StartCoroutine(replayRecord.Value.Apply());
				                var nextNode = replayRecord.Next;
				                replayRecords.Remove(replayRecord);
            					replayRecord = nextNode;
						}

				}
	
				if (isRecording)
				{
				
						// Recording uses level time, the same clock stamped on each record.
						currentTime = Time.timeSinceLevelLoad;
        				var node = replayRecords.First;
						while (node != null)
						{
				                // Next is read before Remove because removing a node clears its
				                // links.
				                var nextNode = node.Next;
				                // Keeps about the last ten seconds: at a clock of 13.5, a record
				                // from 3.0 (3 + 10 = 13) is dropped, while one from 4.0 (14 >
				                // 13.5) stops the loop, since everything after it is newer.
				                if (node.Value.time + 10 > currentTime)
				                    break;
				
				                if (node.Value is CarRecord)
				                {
				                    replayRecords.Remove(node);
				                    FreeCarRecordNode(node);
				                } else if (node.Value is BallRecord)
				                {
				                    replayRecords.Remove(node);
				                    FreeBallRecordNode(node);
				                }
				                node = nextNode;
						}

				}
    	}

		/// <summary>
		/// Places the ball at the first recorded ball position, points the replay camera there and
		/// switches the UI before flipping the flags; recording stops so the log being played is
		/// not extended or pruned.
		/// </summary>
		internal void StartReplay()
        {
		
				
                var ballPos = GetReplayStartBallPos();
				Singleton<PitchManager>.Instance.ballTrans.position = ballPos;
				Singleton<CameraManager>.Instance.SetReplayCamera(ballPos);

				// The playback clock begins at the oldest record's time, so the first record
				// applies on the next Update.
				currentTime = replayRecords.First.Value.time;

				//change the pause button to REPLAY lable
				GameWin winGame = (GameWin)Singleton<UIManager>.Instance.GetWindowByName(WindowName.GameWin);
				winGame.ShowReplayView();
				
				
                isReplay = true;
				isRecording = false;
        }
		
		/// <summary>
		/// Gets the replay start ball position.
		/// </summary>
		/// <returns>
		/// The replay start ball position.
		/// </returns>
		Vector3 GetReplayStartBallPos()
		{
			// Scans from the oldest record and returns the first ball position; returns
			// Vector3.zero when no ball record exists, for example when the ball stayed inactive.
			for (LinkedListNode<ReplayRecord> node = replayRecords.First; node != null; node = node.Next) {
				if (node.Value is BallRecord) {
					return ((BallRecord)node.Value).position;
				}
			}	
				
			return Vector3.zero;
		}
		

        /// <summary>
        /// Ends playback, restores the camera and UI, stops running record coroutines, restarts the
        /// game, and re-enables recording after two seconds through StartRecord.
        /// </summary>
        internal void StopReplay()
        {	
				isReplay = false;	
			
				GameManager.instance.gameWin.StopReplayView();
				
				Singleton<CameraManager>.Instance.StopReplayCamera();

			
				//stop the ball node
				BallRecord.Stop();

            	for (var node = replayRecords.First; node != null; node = node.Next)
				{
                replayRecords.Remove(node);
                if (node.Value is CarRecord)
                		FreeCarRecordNode(node);
                else if (node.Value is BallRecord)
                		FreeBallRecordNode(node);
				}
				
				//recover the game and start a new
				StopAllCoroutines();
				GameManager.instance.Restart();
				Invoke("StartRecord",2);

        }
		
    	private void FreeBallRecordNode(LinkedListNode<ReplayRecord> node)
    	{
        		ballRecordsPool.Add(node);
    	}
    	private void FreeCarRecordNode(LinkedListNode<ReplayRecord> node)
    	{
        		carRecordsPool.Add(node);
    	}
	
    	/// <summary>
    	/// Reuses the most recently freed node when the pool has one, otherwise allocates a new
    	/// record and node. It then stamps the record with level time and the ball's position,
    	/// velocity and rotation, and appends it.
    	/// </summary>
    	internal void RecordBallState(Transform ball)
    	{
        		LinkedListNode<ReplayRecord> node = null;
        		BallRecord ballRecord = null;
        		if (ballRecordsPool.Count == 0)
       	 		{
            			ballRecord = new BallRecord();
            			node = new LinkedListNode<ReplayRecord>(ballRecord);
        			}
        			else
        			{
           	 				int lastIndex = ballRecordsPool.Count - 1;
            				node = ballRecordsPool[lastIndex];
            				ballRecord = (BallRecord)node.Value;
            				ballRecordsPool.RemoveAt(lastIndex);
        			}
		
				ballRecord.time = Time.timeSinceLevelLoad;
				ballRecord.position = ball.position;
				ballRecord.velocity = ball.rigidbody.velocity;
				ballRecord.rotation = ball.rotation;
				ballRecord.stop = false;

				replayRecords.AddLast(node);
	
    	}

    	/// <summary>
    	/// Uses the same pooling as RecordBallState; a car record keeps position, rotation and the
    	/// id built in FixedUpdate, but no velocity.
    	/// </summary>
    	internal void RecordCarState(Transform car, int carIdx)
    	{
        		LinkedListNode<ReplayRecord> node = null;
        		CarRecord carRecord = null;
        		if (carRecordsPool.Count == 0)
        		{
            			carRecord = new CarRecord();
            			node = new LinkedListNode<ReplayRecord>(carRecord);
        		}
        		else
        		{
            				int lastIndex = carRecordsPool.Count - 1;
            				node = carRecordsPool[lastIndex];
            				carRecord = (CarRecord)node.Value;
            				carRecordsPool.RemoveAt(lastIndex);
        		}
	
				carRecord.time = Time.timeSinceLevelLoad;
				carRecord.position = car.position;
				carRecord.stop = false;
				carRecord.carId = carIdx;		
				carRecord.rotation = car.rotation;
			
				replayRecords.AddLast(node);

    	}
		
		
	/// <summary>
	/// ShotBallsMatch and Deathmatch disable replay; every other type enables it and starts
	/// recording at once.
	/// </summary>
	public void Init(GameType type)
	{
		if (type == GameType.ShotBallsMatch || type == GameType.Deathmatch)
		{
			enableReplay = false;
		}
		else
		{
			enableReplay = true;
			isRecording = true;		
		}		
	}
	
	public void StartRecord()
	{	
		isRecording = true;
	}

}


/// <summary>
/// ReplayRecord.cs
/// this script store the replay data
/// we can record the position, velocity, rotation, and what idx of the car
/// </summary>
public class ReplayRecord
{
		/// <summary>
		/// Level time when the state was taken; both the list order and the ten-second pruning rely
		/// on it.
		/// </summary>
		internal float time;
	
		/// <summary>
		/// The base version only waits one frame; playback starts whatever the record's own Apply
		/// yields.
		/// </summary>
		public virtual IEnumerator Apply()
        {
                yield return null;
        }
}
