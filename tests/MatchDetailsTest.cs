using UnityEngine;
using Xunit;

// The max-N2O level perk, a dead car standing still, the time-stop number, the team choice's intro.
public class MatchDetailsTest
{
	/// <summary>
	/// Each test reads the car manager again, so the cars of the level loaded last are the ones
	/// asserted on.
	/// </summary>
	static CarManager Cars { get { return Singleton<CarManager>.Instance; } }

	[Fact]
	public void ThePlayerLevelsMaxN2OPerkEnlargesThePlayersTank()
	{
		Host h = Game.Level(0);
		h.Wait(11);
		float plain = Cars.playerController.carSetup.maxFuel;
		Singleton<GameDataManager>.Instance.playerData.playerLevel = 5;
		// The level is loaded again on the same host, so the car is set up anew at player level 5.
		// The first tank is the baseline.
		Game.Level(0, h);
		h.Wait(11);
		Assert.Equal(plain + 10, Cars.playerController.carSetup.maxFuel);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheTimeStopNumberFadesWhenTheStopEndsAndADeadCarStandsStillWithTheFingerOnTheJoystick()
	{
		Host h = Game.Level(0);
		h.Wait(11);
		CarBase che = Cars.playerController, shooter = Cars.redTeamC[2];
		che.carProps.OnGetProp(PropType.TimeStop);
		Assert.Contains("timeStopLabel: 5", h.Do("click propBt"));
		// Six seconds outlasts the label's 5, so the number must be gone.
		Assert.DoesNotContain("timeStopLabel", h.Do("wait 6"));

		// The finger stays on the joystick through the death, so the car gets steering input while
		// dead.
		h.Do("touch 140 230");
		h.Wait(1.5f);
		// At most five missile hits are tried. The loop stops as soon as the car is dead.
		for (int i = 0; i < 5 && !che.isDead; i++)
		{
			shooter.carProps.OnGetProp(PropType.Missile);
			shooter.carProps.UseCurrentProp();
			h.Do("collide Missile Che");
		}
		Assert.True(che.isDead);
		h.Wait(3);
		Assert.InRange(che.carEngine.SpeedAsKM, -1, 1);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void TheTeamChoiceShowsItsTeamsWhenItsIntroEnds()
	{
		Host h = Game.Start(false);
		string intro = h.Do("wait 2"), teams = h.Do("wait 3");
		TutorialManager.isInTut = false; // the run ends inside the guide; the next test is a new start, whose flag is down
		Assert.DoesNotContain("Revolutionary", intro);
		Assert.Contains("name: Revolutionary", teams);
		Assert.Empty(Player.Errors);

	}
}
