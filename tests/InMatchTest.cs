using System.Linq;
using UnityEngine;
using Xunit;

// Issue 8: in the match: driving, boost and camera, the AI, props, health, deathmatch and shoot-balls.
public class InMatchTest
{
	static CarManager Cars { get { return Singleton<CarManager>.Instance; } }
	static GameWinView Hud { get { return GameManager.instance.gameWin.gameView; } }

	// Starts the game past its first-run guide and plays story level `level` as its info window's Play does, up to the kick-off.
	static Host Match(int level)
	{
		Host h = Game.Start();
		Singleton<GameDataManager>.Instance.playerData.tutorialState = 4;
		TutorialManager.isInTut = false;
		GlobalData.level = level;
		StoryModeInfoWin.SetLevelGloablData(CSVData.instance.levelData[level]);
		Loading.LoadToGame();
		h.Wait(11);
		Assert.Equal(GameState.Playing, GameManager.instance.gameState);
		return h;
	}

	static float Dist(Transform a, Transform b)
	{
		Vector3 d = a.position - b.position;
		d.y = 0;
		return d.magnitude;
	}

	[Fact]
	public void JoystickDrivesTheCarBoostBurnsFuelForSpeedAndTheCameraButtonSwitchesTheView()
	{
		Host h = Match(0);
		CarBase car = Cars.playerController;
		float limit = car.carSetup.EngineData.LimitSpeedTo;
		h.Do("touch 140 230");
		h.Wait(1.5f);
		Assert.True(car.carEngine.SpeedAsKM > limit * 0.8f);
		Assert.True(car.mTransform.position.z > -20);
		float fuel = car.boostNum;
		h.Do("press boostBt");
		h.Wait(1);
		Assert.True(car.isBoost);
		Assert.InRange(car.boostNum, fuel - 30, fuel - 20);
		Assert.Equal(car.boostNum / car.carSetup.maxFuel, Hud.boostFill.fillAmount, 3);
		Assert.True(car.carEngine.SpeedAsKM > limit + 40);
		h.Wait(2);
		Assert.False(car.isBoost);
		h.Do("release boostBt");
		h.Wait(4);
		Assert.InRange(car.carEngine.SpeedAsKM, limit * 0.5f, limit + 1);
		h.Do("touch up");

		Assert.Equal(CameraFollowType.LookBall, CameraManager.Instance.curFollowType);
		h.Do("click changeCamBt");
		Assert.Equal(CameraFollowType.SmoothFollow, CameraManager.Instance.curFollowType);
		h.Do("click changeCamBt");
		Assert.Equal(CameraFollowType.LookBall, CameraManager.Instance.curFollowType);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void KeepersKeepTheirDoorsAttackersDriveAtTheBallTowardsTheOtherDoorAndDeathmatchAIsHuntTheNearestEnemy()
	{
		Host h = Match(0);
		AICarController blueKeeper = (AICarController)Cars.blueTeamC[2], redKeeper = (AICarController)Cars.redTeamC[2];
		CarBase[] attackers = { Cars.blueTeamC[1], Cars.redTeamC[0] };
		Transform ball = PitchManager.Instance.ballTrans;
		Assert.Equal(new[] { AIStatus.GoalKeeper, AIStatus.GoalKeeper }, new[] { blueKeeper.aiStatus, redKeeper.aiStatus });
		bool[] reached = new bool[2];
		for (int i = 0; i < 100; i++)
		{
			h.Wait(0.1f);
			if (i >= 20)
			{
				Assert.InRange(blueKeeper.mTransform.position.z, -95 - 20, -95 + 20);
				Assert.InRange(redKeeper.mTransform.position.z, 95 - 20, 95 + 20);
			}
			for (int k = 0; k < 2; k++)
			{
				if (reached[k] || Dist(attackers[k].mTransform, ball) > 3) continue;
				// the first run at the ball: blue plays up the pitch to the red door (z = 95), red down to the blue one
				Assert.True(attackers[k].mRigidbody.velocity.z * (k == 0 ? 1 : -1) > 5, "A" + k + attackers[k].mRigidbody.velocity + Time.time);
				reached[k] = true;
			}
		}
		Assert.True(reached[0] && reached[1], "R");

		// a shot rolls the ball at the red door: its keeper comes out to it
		h.Do("click propBt");
		h.Do("collide Missile Ball");
		for (int i = 0; i < 100 && ball.position.z < 85; i++) h.Wait(0.1f);
		Assert.True(Vector2.Distance(redKeeper.targetPos, new Vector2(ball.position.x, ball.position.z)) < 5, "K" + redKeeper.targetPos + ball.position);
		Assert.Empty(Player.Errors);

		h = Match(4);
		CarBase che = Cars.playerController;
		h.Wait(5);
		// on the start grid the player's car is the nearest blue car to every red one, and red 0 the nearest red one to every blue AI
		foreach (AICarController ai in Cars.redTeamC.Concat(Cars.blueTeamC.Skip(1)))
		{
			Transform prey = ai.teamColor == TeamColor.Red ? che.mTransform : Cars.redTeam[0];
			Assert.True(Vector2.Distance(ai.targetPos, new Vector2(prey.position.x, prey.position.z)) < 5, "T" + ai.name + ai.targetPos + prey.position);
			if (ai.teamColor == TeamColor.Red) Assert.True(Dist(ai.mTransform, prey) < 15, "D" + ai.name + ai.mTransform.position);
		}
		Assert.Empty(Player.Errors);
	}
}
