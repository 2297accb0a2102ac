using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : Session
{
	[Fact]
	public void PanelsSlideBackAndEscapeOnTheExitPanelQuits()
	{
		Assert.Contains("centre: settingPanel", Run("click settings"));
		Assert.Contains("centre: informationPanel", Run("click info"));
		string o = Run("key escape");
		Assert.Contains("centre: settingPanel", o);
		Assert.Contains("sound audioManager: back", o);
		Assert.Contains("centre: startPanel", Run("click settingsBack"));
		Assert.Contains("centre: exitPanel", Run("key escape"));
		Assert.Contains("centre: startPanel", Run("click exitBack"));
		Run("click startBack");
		Assert.Contains("(the game quits)", Run("key escape"));
	}

	[Fact]
	public void TheQuitButtonQuits()
	{
		Assert.Contains("(the game quits)", Run("click quitButton"));
	}

	[Fact]
	public void TheGraphicsSliderSetsTheLevelAndTheSparks()
	{
		Assert.Contains("gfxLabel: \"med\"", Run("slide gfx 0.5"));
		Assert.Contains("gfxLabel: \"high\"", Run("slide gfx 1"));
		Assert.Contains("gfxLabel: \"low\"", Run("slide gfx 0"));
		Run("play 2", "cell 0 0", "cell 5 5");
		string o = Run("cell 0 0");
		Assert.Contains("explosion", o);
		Assert.DoesNotContain("sparks", o);
	}

	[Fact]
	public void TheVolumeSlidersSetTheSources()
	{
		Assert.Contains("soundLabel: \"45%\"", Run("slide sound 0.456"));
		Assert.Contains("click at 0.46", Run("click small"));
		string o = Run("slide musicSlider 0.5");
		Assert.Contains("volume music#0: 0.5", o);
		Assert.Contains("volume audioManager#1: 0.15", o);
	}

	[Fact]
	public void MuteSilencesTheGameAndShowsAtTheNextStart()
	{
		string o = Run("click mute");
		Assert.Contains("shown: settingPanel/unmute", o);
		Assert.Contains("hidden: settingPanel/mute", o);
		Assert.Contains("slider settingPanel/sound: 1 (off)", o);
		Assert.DoesNotContain("sound ", Run("click small", "play 2", "cell 0 0"));
		o = Run("menu");
		Assert.Contains("button settingPanel/unmute: on", o);
		Assert.DoesNotContain("settingPanel/mute:", o);
		Assert.Contains("is off", Run("slide sound 0.5"));
		Run("click unmute");
		Assert.Contains("soundLabel: \"50%\"", Run("slide sound 0.5"));
		Assert.Contains("click at 0.5", Run("click small"));
	}

	[Fact]
	public void TheReviewPromptCountsDownAndNeverKeepsItAway()
	{
		for(int i = 0; i < 4; i++) Assert.DoesNotContain("Never", Run("menu"));
		Assert.Equal(0, PlayerPrefs.GetInt("ReviewInt", 5));
		string o = Run("menu");
		Assert.Contains("alpha Review/Never: 1", o);
		Assert.Contains("hidden: Review", Run("click Hide"));
		int again = PlayerPrefs.GetInt("ReviewInt", 5);
		Run("menu");
		Assert.InRange(PlayerPrefs.GetInt("ReviewInt", 5), 10, 19);
		PlayerPrefs.SetInt("ReviewInt", 0);
		Run("menu");
		Assert.Contains("hidden: Review", Run("key escape"));
		PlayerPrefs.SetInt("ReviewInt", 0);
		Run("menu", "click Never");
		Assert.Equal(-2, PlayerPrefs.GetInt("ReviewInt", 5));
		Assert.DoesNotContain("Review", Run("menu"));
		Assert.Equal(-1, again);
	}

	[Fact]
	public void TheRoomListFollowsTheServer()
	{
		Run("server off");
		Assert.Contains("\"Couldn't connect\\nTrying again...\"", Run("menu"));
		Run("server on");
		Assert.Contains("\"Getting Rooms List\\nPlease wait...\" -> \"No rooms available\\nRefreshing again...\"", Run("wait 4"));
		Run("players 7", "room Alpha 1 4");
		string o = Run("room abcdefghijklmnopqrstuvwxyz1234 2 2");
		Assert.Contains("\"Random Room\"", o);
		Assert.Contains("\"1/4\"", o);
		Assert.Equal("0007", Text("PlayersOnline"));
		UIInput input = GameObject.Find("gamePanel").transform.FindChild("Input").GetComponent<UIInput>();
		Run("row 2");
		Assert.Equal("abcdefghijklmnopqrstuvwxyz1234", input.text);
		Run("row 1");
		Assert.Equal("Alpha", input.text);
		Assert.Equal(1, GameObject.Find("glowSprite").GetComponent<UIWidget>().alpha);
		Assert.Contains("glowSprite: 0", Run("wait 3.5"));
	}

	[Fact]
	public void TheIntroPlaysOncePerRunAndNotWhenMuted()
	{
		Assert.Contains("sound audioManager: intro at 0.3", game.first);
		Assert.DoesNotContain("intro", Run("menu"));
		Assert.Contains("slide", Run("click settings"));
		Assert.Contains("back", Run("key escape"));
		typeof(guiAudioManager).GetField("hooterPlayed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Run("click mute");
		Assert.DoesNotContain("intro", Run("menu"));
	}
}
