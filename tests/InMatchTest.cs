using System.Linq;
using UnityEngine;
using Xunit;

// In the match: driving, boost and camera, the AI, props, health, deathmatch and shoot-balls.
public class InMatchTest
{
	static CarManager Cars { get { return Singleton<CarManager>.Instance; } }
	static GameWinView Hud { get { return GameManager.instance.gameWin.gameView; } }

	// Starts the game and plays story level `level` as its info window's Play does, up to the kick-off.
	static Host Match(int level)
	{
		Host h = Game.Level(level);
		// Waits out the run-up. Kick-off must come within 11 s.
		h.Wait(11);
		Assert.Equal(GameState.Playing, GameManager.instance.gameState);
		return h;
	}

	// Hands the player's car a prop as a prop box does, and presses the prop button.
	static void Fire(Host h, PropType type)
	{
		Cars.playerController.carProps.OnGetProp(type);
		h.Do("click propBt");
	}

	// Waits for a red car to come within `range` of the player's car, and returns it.
	static CarBase NearRival(Host h, float range)
	{
		// Polls up to 100 times, 0.1 s apart, so about 10 s in all.
		for (int i = 0; i < 100; i++, h.Wait(0.1f))
			foreach (CarBase c in Cars.redTeamC)
				if (Dist(c.mTransform, Cars.playerController.mTransform) < range) return c;
		throw new Xunit.Sdk.XunitException("no red car came near");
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
		// Within 1.5 s the car passes 80% of its engine's speed limit.
		Assert.True(car.carEngine.SpeedAsKM > limit * 0.8f);
		Assert.True(car.mTransform.position.z > -20);
		float fuel = car.boostNum;
		h.Do("press boostBt");
		h.Wait(1);
		Assert.True(car.isBoost);
		// One second of boost burns 20 to 30 fuel.
		Assert.InRange(car.boostNum, fuel - 30, fuel - 20);
		Assert.Equal(car.boostNum / car.carSetup.maxFuel, Hud.boostFill.fillAmount, 3);
		Assert.True(car.carEngine.SpeedAsKM > limit + 40);
		h.Wait(2);
		// By 3 s the boost has ended, though the button is still held.
		Assert.False(car.isBoost);
		h.Do("release boostBt");
		h.Wait(4);
		// With the boost over, the car falls back to between half the limit and 1 over it.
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
		// Index 2 is each team's keeper.
		AICarController blueKeeper = (AICarController)Cars.blueTeamC[2], redKeeper = (AICarController)Cars.redTeamC[2];
		// Blue 0 is the player's car, so blue's AI attacker is index 1.
		CarBase[] attackers = { Cars.blueTeamC[1], Cars.redTeamC[0] };
		Transform ball = PitchManager.Instance.ballTrans;
		Assert.Equal(new[] { AIStatus.GoalKeeper, AIStatus.GoalKeeper }, new[] { blueKeeper.aiStatus, redKeeper.aiStatus });
		bool[] reached = new bool[2];
		float[] line = { 99, 99 };
		for (int i = 0; i < 100; i++)
		{
			h.Wait(0.1f);
			// the keepers go from their start 15 m out up to their door lines (z = -95, 95), and stay by them
			float[] off = { blueKeeper.mTransform.position.z + 95, redKeeper.mTransform.position.z - 95 };
			for (int k = 0; k < 2; k++)
			{
				// a keeper that has reached its door (target speed 0) gives no throttle
				AICarController keeper = k == 0 ? blueKeeper : redKeeper;
				if (keeper.targetSpeed < 0.1f) Assert.Equal(0f, keeper.throttleInput);
				line[k] = Mathf.Min(line[k], Mathf.Abs(off[k]));
				// From 2 s on, each keeper stays within 20 of its line.
				if (i >= 20) Assert.True(Mathf.Abs(off[k]) < 20);
				if (reached[k] || Dist(attackers[k].mTransform, ball) > 3) continue;
				// the first run at the ball: blue plays up the pitch to the red door (z = 95), red down to the blue one
				Assert.True(attackers[k].mRigidbody.velocity.z * (k == 0 ? 1 : -1) > 5);
				reached[k] = true;
			}
		}
		// Each attacker reached the ball, and each keeper came within 8 of its line.
		Assert.True(reached[0] && reached[1] && line[0] < 8 && line[1] < 8);

		// a shot rolls the ball at the red door: its keeper makes for it, between the ball and the door
		h.Do("click propBt");
		h.Do("collide Missile Ball");
		// Waits up to 10 s, until the ball is within 10 of the red line.
		for (int i = 0; i < 100 && ball.position.z < 85; i++) h.Wait(0.1f);
		Vector2 door = new Vector2(0, 95);
		// Seen from the door centre, the keeper's target lies within 30 degrees of the ball.
		Assert.True(Vector2.Angle(redKeeper.targetPos - door, new Vector2(ball.position.x, ball.position.z) - door) < 30);
		Assert.Empty(Player.Errors);

		h = Match(4);
		CarBase che = Cars.playerController;
		h.Wait(5);
		// on the start grid the player's car is the nearest blue car to every red one, and red 0 the nearest red one to every blue AI
		foreach (AICarController ai in Cars.redTeamC.Concat(Cars.blueTeamC.Skip(1)))
		{
			Transform prey = ai.teamColor == TeamColor.Red ? che.mTransform : Cars.redTeam[0];
			Assert.True(Vector2.Distance(ai.targetPos, new Vector2(prey.position.x, prey.position.z)) < 5);
			if (ai.teamColor == TeamColor.Red) Assert.True(Dist(ai.mTransform, prey) < 15);
		}
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void BoxesAndSpeedBallsGiveTheirPropAndEachShotHurtsTheRivalItReaches()
	{
		Host h = Match(10);
		CarBase che = Cars.playerController, max = Cars.blueTeamC[1];
		CarBase[] red = Cars.redTeamC;
		// the equipped weapon: a teammate is no target, a rival takes 300; the weapon comes back after its cooldown
		Assert.Equal(PropType.Missile, che.carProps.currentProp);
		h.Do("click propBt");
		h.Do("collide Missile Max");
		h.Do("collide Missile " + red[0].name);
		// Max, a teammate, keeps 1200. Red 0 loses 300 of its 900, leaving 600.
		Assert.Equal(new[] { 1200f, 600, 900, 900 }, new[] { max }.Concat(red).Select(c => c.carHealth.blood));
		Assert.Equal(PropType.NULL, che.carProps.currentProp);
		Assert.True(Hud.propCD.enabled);

		h.Do("trigger PropPos0/trigger Che");
		Assert.NotEqual(PropType.NULL, che.carProps.currentProp);
		Assert.Equal(PropsSystem.Instance.GetSpriteName(che.carProps.currentProp), Hud.propIcon.spriteName);
		Assert.Null(h.FindAny("PropPos0/trigger"));
		float fuel = che.boostNum;
		h.Do("trigger SpeedPos0/trigger Che");
		// A speed ball adds 50 fuel, capped at maxFuel, compared in whole units.
		Assert.Equal(Mathf.Min(fuel + 50, che.carSetup.maxFuel), che.boostNum, 0);

		Fire(h, PropType.SeekMissile);
		h.Do("collide SeekMissile " + red[1].name);
		Fire(h, PropType.Claw);
		h.Do("collide Claw " + red[2].name);
		Assert.True(Vector3.Dot(red[2].mRigidbody.velocity, che.mTransform.position - red[2].mTransform.position) > 0);
		Fire(h, PropType.Mine);
		h.Wait(1);
		h.Do("trigger Mine " + red[2].name);
		// Red 1 has 900 less 300 from the seeking missile. Red 2 lost 500 to the claw and the mine
		// together.
		Assert.Equal(new[] { 600f, 600, 400 }, red.Select(c => c.carHealth.blood));
		// Once the cooldown is over, the weapon and the prop box both return.
		h.Wait(14);
		Assert.Equal(PropType.Missile, che.carProps.currentProp);
		Assert.False(Hud.propCD.enabled);
		Assert.NotNull(h.FindAny("PropPos0/trigger"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void IceWaveAndTimeStopReachTheRivalsInRangeShieldSpikeAndSolidDoorGuardTheCarAndItsDoorAndTheAIFiresPropsToo()
	{
		Host h = Match(10);
		CarBase che = Cars.playerController, buck = Cars.redTeamC[2];
		h.Do("touch 140 230");
		h.Wait(1);
		h.Do("touch up");
		// the red attackers come at the ball near the player's car; the red keeper stays far off at its door
		CarBase near = NearRival(h, 20);
		// The keeper is kept over 40 away, so the ice and the wave below must miss it.
		Assert.True(Dist(buck.mTransform, che.mTransform) > 40);
		Fire(h, PropType.Ice);
		Vector3 at = near.mTransform.position;
		h.Wait(3);
		Assert.True(near.carProps.isIcing && !buck.carProps.isIcing);
		Assert.Equal(at, near.mTransform.position);
		h.Wait(3);
		Assert.False(near.carProps.isIcing);

		near = NearRival(h, 20);
		float hp = near.carHealth.blood;
		Fire(h, PropType.Wave);
		// The wave takes 100 from the near car. The far keeper keeps its full 900.
		Assert.Equal(new[] { hp - 100, 900 }, new[] { near.carHealth.blood, buck.carHealth.blood });
		Assert.True(Vector3.Dot(near.mRigidbody.velocity, near.mTransform.position - che.mTransform.position) > 0);

		Fire(h, PropType.TimeStop);
		Assert.True(Cars.redTeamC.All(c => !c.isEnableCar) && Hud.timeStopTexture.enabled);
		Assert.Contains("timeStopLabel: 5", h.Screen());
		h.Wait(5.5f);
		// Time stop lasts 5 s. By 5.5 s every red car runs again.
		Assert.True(Cars.redTeamC.All(c => c.isEnableCar) && !Hud.timeStopTexture.enabled);

		// a crash hurts both cars, a shielded one not; a spiked one hands its hurt back too
		CarBase dusty = Cars.redTeamC[0];
		float[] hps = { che.carHealth.blood, dusty.carHealth.blood };
		Fire(h, PropType.Shield);
		h.Do("collide Che " + dusty.name);
		// With the shield up, the player's car loses nothing, counted in whole units.
		Assert.Equal(hps[0], che.carHealth.blood, 0);
		Assert.True(dusty.carHealth.blood < hps[1]);
		h.Wait(5.5f);
		Assert.False(che.carProps.isShield);
		Fire(h, PropType.Spike);
		hps = new[] { che.carHealth.blood, dusty.carHealth.blood };
		h.Do("collide Che " + dusty.name);
		// With spikes, the rival loses twice what the player's car lost.
		Assert.Equal(2 * (hps[0] - che.carHealth.blood), hps[1] - dusty.carHealth.blood, 0);

		GameObject door = PitchManager.Instance.pitchInfo.blueSolidDoor;
		Fire(h, PropType.SolidDoor);
		Assert.True(door.activeSelf);
		h.Wait(5.5f);
		Assert.False(door.activeSelf);
		Assert.Empty(Player.Errors);

		h = Match(40);
		h.Wait(15);
		AICarController[] ais = Cars.redTeamC.Concat(Cars.blueTeamC.Skip(1)).Cast<AICarController>().ToArray();
		// Every AI either still holds a prop or has used a weapon.
		Assert.All(ais, ai => Assert.True(ai.carProps.currentProp != PropType.NULL || ai.carData.useWeapons > 0));
		Assert.True(ais.Sum(ai => ai.carData.useWeapons) > 0);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void AHitTakesHPOnTheFlagAtZeroTheCarExplodesAndComesBackAtARespawnPointAndKillsShowOnTheHud()
	{
		Host h = Match(0);
		CarBase che = Cars.playerController;
		CarBase[] red = Cars.redTeamC;
		PitchInfo pitch = PitchManager.Instance.pitchInfo;
		h.Do("click propBt");
		h.Do("collide Missile " + red[0].name);
		Assert.Equal(200, red[0].carHealth.blood);
		// 200 of 500 HP fills 0.4 of the bar.
		Assert.Equal(0.4f, red[0].carHealth.uiRef.hpSprite.fillAmount, 3);
		// Three more shots: red 0 at 200 dies, and red 1 takes two, going from 500 to 200 to dead.
		foreach (int k in new[] { 0, 1, 1 })
		{
			Fire(h, PropType.Missile);
			h.Do("collide Missile " + red[k].name);
		}
		Assert.True(red[0].isDead && red[1].isDead);
		Assert.False(red[0].carHealth.uiRef.gameObject.activeSelf);
		Assert.Equal("DOUBLE KILL01", Hud.uiStateSprite2.spriteName);
		Assert.NotNull(h.FindAny("baoza"));
		h.Wait(10);
		Assert.False(red[0].isDead);
		Assert.Equal(500, red[0].carHealth.blood);
		Assert.Equal(1, red[0].carHealth.uiRef.hpSprite.fillAmount);
		Assert.True(red[0].carHealth.uiRef.gameObject.activeSelf);
		Assert.Contains(pitch.redRespawnPos, t => Dist(t, red[0].mTransform) < 3);

		// red's shots at the player's car: the revive countdown shows until it comes back
		for (int i = 0; i < 5 && !che.isDead; i++)
		{
			red[2].carProps.OnGetProp(PropType.Missile);
			red[2].carProps.UseCurrentProp();
			h.Do("collide Missile Che");
		}
		Assert.True(che.isDead);
		string screen = h.Do("wait 3");
		// 3 s after dying the countdown reads 6. The car is back 7 s later.
		Assert.Contains("reviveCountDown: 6", screen);
		Assert.DoesNotContain("propBt", screen);
		h.Wait(7);
		Assert.False(che.isDead);
		Assert.Contains(pitch.blueRespawnPos, t => Dist(t, che.mTransform) < 3);
		Assert.Contains("propBt: Weapon", h.Screen());
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void DeathmatchRingShrinksAndHurtsCarsOutsideDeathsScoreAndAWipedOutTeamEndsTheMatch()
	{
		Host h = Match(4);
		CarBase che = Cars.playerController;
		float ring = PitchManager.Instance.GetLightDist();
		// out of the ring: the player's car and the red cars that hunt it lose HP
		h.Do("touch 140 50");
		h.Wait(4);
		h.Do("touch up");
		Assert.True(PitchManager.Instance.GetLightDist() < ring);
		while (che.mTransform.position.magnitude < PitchManager.Instance.GetLightDist()) h.Wait(0.5f);
		float hp = che.carHealth.blood;
		h.Wait(1);
		// One second outside the ring costs between 50 and 70 HP.
		Assert.InRange(hp - che.carHealth.blood, 50, 70);
		Assert.True(Hud.broken.particle2D.enabled);
		// each death scores for the other team, whichever team is wiped out first
		for (int i = 0; i < 90 && !Cars.isAllDead(TeamColor.Red) && !Cars.isAllDead(TeamColor.Blue); i++) h.Wait(1);
		int redDead = Cars.redTeamC.Count(c => c.isDead), blueDead = Cars.blueTeamC.Count(c => c.isDead);
		Assert.True(redDead == 3 || blueDead == 3);
		// Blue scores one per red death, and red one per blue death.
		Assert.Equal(new[] { redDead, blueDead }, new[] { GameManager.instance.gameSession.blueScores, GameManager.instance.gameSession.redScores });
		// The HUD digit sprite names are the team letter plus the count.
		Assert.Equal(new[] { "B" + redDead, "R" + blueDead }, new[] { Hud.blueNumSprites[0].spriteName, Hud.redNumSprites[0].spriteName });
		Assert.Contains("[ResultWin]", h.Do("wait 3"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ShootBallsNineBallsEachScoredLeavesPlayAndTheLastEndsTheMatch()
	{
		Host h = Match(2);
		PitchManager pitch = PitchManager.Instance;
		for (int i = 9; i > 0; i--)
		{
			Assert.Equal(i, pitch.GetActiveBall().size);
			h.Do("collide Ball Che");
			// Ball 5 goes into the blue door, so red scores 1 and blue the other 8.
			h.Do(i == 5 ? "trigger BlueDoor Ball" : "trigger RedDoor Ball");
			h.Wait(1);
			// an AI whose ball is scored goes for another
			if (i > 1) Assert.All(Cars.redTeamC.Concat(Cars.blueTeamC.Skip(1)).Cast<AICarController>(), ai => Assert.True(ai.ballTrans.gameObject.activeSelf));
		}
		Assert.Equal(0, pitch.GetActiveBall().size);
		Assert.Equal(new[] { 8, 1 }, new[] { GameManager.instance.gameSession.blueScores, GameManager.instance.gameSession.redScores });
		Assert.Contains("[ResultWin]", h.Do("wait 3"));
		Assert.Empty(Player.Errors);
	}
}
