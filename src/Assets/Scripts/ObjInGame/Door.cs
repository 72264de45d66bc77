/*
 * Goal trigger for one team's door. While the game is playing, a ball entering it credits a goal
 * to the last car of the other team, except during a replay. Then the ball explodes, the shared
 * goal data is filled in and a Game_Goal event is sent.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
	public TeamColor color;
	
	void OnTriggerEnter(Collider c)
	{
		if(GameManager.instance.gameState != GameState.Playing)
			return;

	
		if(c.gameObject.tag.Equals("Ball"))
		{
			Ball ball = c.attachedRigidbody.GetComponent<Ball>();	
			
			if(!Singleton<Replay>.Instance.isReplay)
			{
				// The red door is scored on by blue, so the last blue car gets the goal; only a
				// player car shows the goal UI.
				if(color == TeamColor.Red)
				{
					if(ball.lastBlueCar)
					{
						ball.lastBlueCar.carData.goal ++;
						if(ball.lastBlueCar.isPlayerCar)
						{
							GameManager.instance.gameWin.ShowUIState(GameStateEvent.Goal);
						}
					}
				}
				else if(color == TeamColor.Blue)
				{
					if(ball.lastRedCar)
					{
						ball.lastRedCar.carData.goal ++;
					}
				}
			}
			
			//procEffect
			ball.Explosion();
			
			// The shared goal data is filled before SendEvent so listeners read this goal's
			// values.
			Goal_Data data = Singleton<EventManager>.Instance.eventData.goalData;
			data.ballPos = c.transform.position;
			data.door_team = color;
			data.ball = ball.mTransform;
			
			Singleton<EventManager>.Instance.SendEvent(GameEvent.Game_Goal);
		}
	}
}
