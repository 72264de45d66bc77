using UnityEngine;
using Xunit;

// The host closes the game as a phone does when its input ends, and a dialog's background takes the taps under it.
public class HostTest
{
	static PlayerData Data { get { return Singleton<GameDataManager>.Instance.playerData; } }

	[Fact]
	public void ARunThatEndsIsPausedAndClosedSoWhatItBoughtIsKept()
	{
		Host host = Game.Menu();
		host.Do("click garageBt");
		host.Do("click closeBt");
		host.Do("click smallBt2");
		host.Do("click tyre2");
		host.Do("click buyBt");
		host.Close();
		Assert.True(host.Quit);

		// Reopening the same folder shows that the tyre bought before the close was saved.
		host = Host.Start(Application.persistentDataPath);
		Assert.True(Data.hasBoughtWheel[2]);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ATipDialogTakesTheTapsAimedAtTheWindowUnderIt()
	{
		Host host = Game.Menu();
		// Opens level 4 on the chapter map.
		Data.currentLevel = 4;
		host.Do("click storyMode");
		host.Do("click chapter0");
		host.Do("click level4");
		host.Wait(2);
		Assert.Contains("This is another competition rules.", host.Screen());
		// The tip covers the window, so its button cannot be reached yet.
		Assert.StartsWith("no clickable object nextBt", host.Do("click nextBt"));
		for (int i = 0; i < 4; i++) host.Do("click bgCollider");
		Assert.False(TutorialManager.isInTut);
		Assert.Contains("[GameWin]", host.Do("click nextBt"));
		host.Wait(3);
		Assert.Empty(Player.Errors);
	}
}
