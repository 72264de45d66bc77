/*
 * Game ball. It tracks the last red and last blue car to touch it for goal credit, boosts
 * horizontal bounce off cars, adds extra gravity and toggles its trail by speed each frame.
 * InitBall resets it high above the centre, with gravity off unless the game is a ShotBallsMatch,
 * and StartGame turns gravity on; GameRestart does both. Explosion spawns a smoke effect and
 * deactivates the ball. Props can freeze it, pull it toward a claw owner or push it with an
 * explosion force.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	internal Transform mTransform;
	internal Rigidbody mRigidbody;
	internal GameObject mGameObject;
	
	public GameObject ballLight;
	public GameObject tailers;
	
	private bool isEnableTailer = false;
	public float speed_kmh;
	
	
	public Animation ballAnim;
	
	public float bounceMultiplier = 1.5f;
	
	private WaitForSeconds waitToExplosion = new WaitForSeconds(0.6f);
	
	internal CarBase lastRedCar;
	
	internal CarBase lastBlueCar;
	

	void Awake()
	{
		mTransform = transform;
		mRigidbody = rigidbody;
		mGameObject = gameObject;
		
		InitBall ();
	}
	
	void OnCollisionEnter(Collision c)
	{	
		GameObject go = c.gameObject; 
		
		// Only collisions with objects tagged Car are handled.
		if(!go.CompareTag("Car"))
			return ;
		
		if(TutorialManager.isInTut)
			Singleton<TutorialManager>.Instance.HitTheBall();
		
		
		CarBase car = go.GetComponent<CarBase>();
		
		// With neither last car set yet in a normal match, this is the first touch, so the
		// toucher's firstTouch count goes up.
		if(lastBlueCar == null && lastRedCar == null && GameManager.instance.gameType == GameType.NormalMatch)
		{
			car.carData.firstTouch ++;
			if(car.isPlayerCar)
				GameManager.instance.gameWin.ShowUIState(GameStateEvent.FirstTouch);
		}
		
		
		// Any team that is not red is recorded as blue.
		if(car.teamColor == TeamColor.Red)
		{
			lastRedCar = car;	
		}
		else 
		{
			lastBlueCar = car;	
		}
		
		//作用在自己车上的效果
		if(car.isPlayerCar)
		{
			Transform t = PoolManager.Pools["Particle"].Spawn("zhuangqiutexiao",c.contacts[0].point);

			t.parent = transform;
			
			// Hit volume follows car speed, e.g. 75 km/h gives 0.5, clamped to the 0.01 to 0.7
			// range.
			float volume = Mathf.Clamp(car.carEngine.SpeedAsKM / 150f, 0.01f,0.7f);
			
			Singleton<AudioManager>.Instance.HitBall(volume);
		}
		
		
		
		//加大一下速度和方向上的反弹量
		Vector3 v = mRigidbody.velocity;
		// Horizontal velocity is scaled by bounceMultiplier and vertical velocity is halved and
		// capped at 30, e.g. (4, 80, -2) becomes (6, 30, -3) at the default 1.5.
		v.x *= bounceMultiplier;
		v.z *= bounceMultiplier;
		v.y *= 0.5f;
		
		if(v.y > 30)
			v.y = 30;
		
		mRigidbody.velocity = v;
	}
		
	
	void Update()
	{
		//加大一下重力
		Vector3 v = mRigidbody.velocity;
		if(mRigidbody.useGravity)
		{
			// An extra 5 units per second squared downward is applied only while gravity is on.
			v.y -= 5 * Time.deltaTime;
			mRigidbody.velocity = v;
		}
		// speed_kmh holds the raw velocity magnitude with no unit conversion.
		speed_kmh = v.magnitude;	
		
		if(tailers)
		{
			// The trail changes only on a state change; a speed of exactly 10 leaves it as it is.
			if(speed_kmh > 10 && !isEnableTailer)
			{
				tailers.SetActiveRecursively(true);
				isEnableTailer = true;
			}
			else if(speed_kmh < 10 && isEnableTailer)
			{
				tailers.SetActiveRecursively(false);
				isEnableTailer = false;	
			}
		}
	}
	

	
	public void Explosion()
	{
		PoolManager.Pools["Particle"].Spawn("yanchen",mTransform.position);
	
		mGameObject.SetActiveRecursively(false);
		
		Singleton<AudioManager>.Instance.BallExplosion();
	}
	
	//由GameDataManager控制
	public void InitBall()
	{
		mGameObject.SetActiveRecursively(true);
		mRigidbody.velocity = Vector3.zero;
		mRigidbody.angularVelocity = Vector3.zero;
		// x is random in the -2 to 2 range, at height 30.
		mTransform.position = new Vector3(Random.Range(-2f,2f),30,0);
		lastBlueCar = lastRedCar = null;
		
		// In ShotBallsMatch, useGravity keeps whatever value it had.
		if(GlobalData.gameType != GameType.ShotBallsMatch)
		{
			mRigidbody.useGravity = false;
		}
	}
	
	//等双方DOReady进来了才启动
	public void StartGame()
	{
		mRigidbody.useGravity = true;
	}
	
	public void GameRestart()
	{
		InitBall();
		StartGame();
	}
	
	public void HitByExplosion(Vector3 position)
	{
		// The force is 1000 times the ball's mass, within a radius of 50.
		mRigidbody.AddExplosionForce(mRigidbody.mass * 1000, position, 50);
	}
	
	#region ice prop
	public void OnIce()
	{
		mRigidbody.velocity = Vector3.zero;
		mRigidbody.angularVelocity = Vector3.zero;
	}
	#endregion
	
	#region claw prop
	public void OnClaw(GameObject clawOwner)
	{
		// Aims at the owner, adds 0.7 upward after normalizing, then scales by 30, so the ball is
		// lobbed toward the owner.
		Vector3 v = clawOwner.transform.position - mTransform.position;
		v.Normalize();
		v.y += 0.7f;
		
		rigidbody.velocity = v * 30;
	}
	#endregion
}
