/*
 * Drives menus, dialogs, settings, audio and input as a player would. It covers loading, character
 * select, welcome pages, the main menu, settings, the debug menu, pause, obstacle warnings, audio
 * channels, dialog events, the text keyboard and the rating prompt. The right and left points feed
 * swipes. Theme finds the one music player bound to the audio object, and Escape presses and
 * releases Escape, then waits a second. Tests read GameHost.OpenDialogs and host.Screen to check
 * what is shown.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreensTests : GameTest
{
	static readonly Vector3 right = new Vector3(900, 960, 0), left = new Vector3(100, 960, 0);

	static AudioSource Theme()
	{
		// Single throws unless exactly one MUSIC player is bound to the audio object, so this also
		// checks that the theme has one owner.
		return GlobalReference.audio.GetChannel("MUSIC").players.Single(p => p.boundBy == GlobalReference.audio.gameObject).GetComponent<AudioSource>();
	}

	static void Escape(GameHost pHost)
	{
		pHost.Key(KeyCode.Escape, true);
		pHost.Key(KeyCode.Escape, false);
		pHost.Wait(1);
	}

	[Fact]
	public void Loading_RestoresSavedVolumes_PlaysMainTheme_ThenCharacterSelectUntilTutorialDone()
	{
		Boot();
		GlobalReference.data.player.volumeMusic = 0.3f;
		GlobalReference.data.player.volumeFX = 0.6f;
		// The volumes are saved before a fresh host loads Boot, so they must come back from the
		// save.
		GlobalReference.data.Save();
		PlayerPrefs.SetString("CHARACTER SELECT", "CHARACTER SELECT");
		PlayerPrefs.Save();
		GameHost host = new GameHost(folder);
		Engine.LoadScene("Boot");
		Engine.Step();
		GlobalReference.game.Load("Play");
		Assert.Equal(new[] { "LOADING" }, GameHost.OpenDialogs());
		host.Wait(2);
		Assert.Equal(new[] { "CHARACTER SELECT" }, GameHost.OpenDialogs());
		Assert.Equal(0.3f, GlobalReference.audio.GetChannel("MUSIC").volume);
		// volumeFX is restored to the AMBIENT channel.
		Assert.Equal(0.6f, GlobalReference.audio.GetChannel("AMBIENT").volume);
		Assert.True(Theme().isPlaying);
		Assert.Equal("MAIN THEME", Theme().clip.name);
	}

	[Fact]
	public void CharacterSelect_TapDescribes_OtherTapSwitches_SecondTapConfirms()
	{
		GameHost host = Boot();
		// Tapping the other item only switches the description, so alternating four times confirms
		// nothing. A second tap on the same item then confirms and stores index 1 for the female
		// character.
		foreach (string item in new[] { "SelectMaleDialogItem", "SelectFemaleDialogItem", "SelectMaleDialogItem", "SelectFemaleDialogItem" })
		{
			host.Tap(item);
			host.Wait(0.5f);
			Assert.Contains("description: THUNDER " + (item.Contains("Male") ? "JACK" : "JANE"), host.Screen());
			Assert.Equal(new[] { "CHARACTER SELECT" }, GameHost.OpenDialogs());
		}
		host.Tap("SelectFemaleDialogItem");
		host.Wait(1);
		Assert.Equal(new[] { "WELCOME" }, GameHost.OpenDialogs());
		Assert.Equal(1, PlayGlobal.characterManager.characterIndex);
		Assert.Equal(1, PlayerPrefs.GetInt("CHARACTER INDEX"));
	}

	[Fact]
	public void Welcome_ButtonsAndSwipesPage_PlayOnlyFromLastPage()
	{
		GameHost host = Boot();
		host.Tap("SelectMaleDialogItem");
		host.Wait(1);
		host.Tap("SelectMaleDialogItem");
		host.Wait(1);
		// Joins the indices of the active pages, so exactly one open page reads as "0", "1" or
		// "2".
		System.Func<string> page = () => string.Concat(Enumerable.Range(0, 3).Select(i => host.Find("WELCOME/page" + i).activeSelf ? i.ToString() : ""));
		// Left on the first page stays at 0, and the Play button is hidden on page 1.
		host.Tap("buttonLeft");
		Assert.Equal("0", page());
		host.Tap("buttonRight");
		Assert.Equal("1", page());
		Assert.False(host.Find("WELCOME/buttonPlay").activeSelf);
		host.Press("swipeTrigger");
		// Swiping right to left goes forward a page, and left to right goes back.
		host.Swipe(right, left, 0.2f);
		Assert.Equal("2", page());
		host.Press("swipeTrigger");
		host.Swipe(left, right, 0.2f);
		Assert.Equal("1", page());
		host.Tap("buttonPlay");
		host.Wait(1);
		Assert.Empty(GameHost.OpenDialogs());
		Assert.False(GlobalReference.data.player.firstPlaythrough);
	}

	[Fact]
	public void MainMenu_PlayOpensMapThroughTransition_CostumeVideoOfferedUntilDeclined_MapCloseReturns()
	{
		GameHost host = Menu();
		foreach (string answer in new[] { "buttonYes", "buttonNo", null })
		{
			host.Tap("buttonStart");
			Assert.Contains("GLOBAL TRANSITION", GameHost.OpenDialogs());
			host.Wait(2);
			Assert.Contains("MAP", GameHost.OpenDialogs());
			Assert.DoesNotContain("MAIN MENU", GameHost.OpenDialogs());
			// The reward video offer must show on the first two visits, answered yes and then no,
			// and not on the third.
			Assert.Equal(answer != null, GameHost.OpenDialogs().Contains("REWARD VIDEO INCENTIVE"));
			if (answer != null)
			{
				host.Tap(answer);
				host.Tap("buttonNo");
				host.Wait(1);
			}
			host.Tap("MAP/buttonClose");
			host.Wait(2);
			Assert.Equal(new[] { "MAIN MENU" }, GameHost.OpenDialogs());
		}
	}

	[Fact]
	public void MainMenu_OnlineButtonsOffline_ShowNoInternet_OkOrCloseDismisses()
	{
		GameHost host = Menu();
		foreach (var (button, close) in new[] { ("buttonAchievements", "buttonOK"), ("buttonRatings", "NO_INTERNET/buttonClose"), ("buttonShare", "buttonOK") })
		{
			// The flag is set false on each pass, so every online button meets no internet.
			GlobalReference._internetAvailable = false;
			host.Tap(button);
			host.Wait(1.5f);
			Assert.Contains("NO_INTERNET", GameHost.OpenDialogs());
			host.Tap(close);
			host.Wait(1.5f);
			Assert.Equal(new[] { "MAIN MENU" }, GameHost.OpenDialogs());
		}
	}

	[Fact]
	public void Settings_SliderSetsVolumeAtOnce_KeptAfterLeavingAndRelaunch_EscapeClosesThenQuits()
	{
		GameHost host = Menu();
		host.Tap("buttonSettings");
		host.Wait(1);
		Assert.Contains("sliderMusicAmount: 100%", host.Screen());
		host.Press("sliderMusic");
		// Dragging 250 px left, from 540 to 290, moves the music slider from 100% to 50% and
		// changes the channel at once, leaving SFX at 1.
		host.Swipe(new Vector3(540, 960, 0), new Vector3(290, 960, 0), 0.3f);
		Assert.Contains("sliderMusicAmount: 50%", host.Screen());
		Assert.Equal(0.5f, GlobalReference.audio.GetChannel("MUSIC").volume, 2);
		Assert.Equal(1f, GlobalReference.audio.GetChannel("SFX").volume);
		// Escape first closes the top dialog without quitting. Only when the main menu is alone
		// does it request quit.
		Escape(host);
		Assert.Equal(new[] { "MAIN MENU" }, GameHost.OpenDialogs());
		Assert.False(Engine.quitRequested);
		host.Quit();
		host = Boot();
		Assert.Equal(0.5f, GlobalReference.audio.GetChannel("MUSIC").volume, 2);
		host.Tap("buttonSettings");
		host.Wait(1);
		Assert.Contains("sliderMusicAmount: 50%", host.Screen());
		host.Tap("SETTINGS/buttonClose");
		host.Wait(1);
		Assert.False(Engine.quitRequested);
		Escape(host);
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void DialogBlocker_TapOnCoveredButtonReachesOnlyTheBlocker()
	{
		GameHost host = Menu();
		host.Tap("buttonSettings");
		host.Wait(1);
		// The open dialog covers the start button, so the tap reaches the blocker and both dialogs
		// stay.
		Assert.Contains("buttonStart (covered)", host.Screen());
		host.Tap("buttonStart");
		host.Wait(2);
		Assert.Equal(new[] { "MAIN MENU", "SETTINGS" }, GameHost.OpenDialogs());
	}

	[Fact]
	public void Settings_CreditsPrivacyLegalCloseBackToSettings_LegalAcceptsTerms()
	{
		GameHost host = Menu();
		host.Tap("buttonSettings");
		host.Wait(1);
		foreach (var (button, dialog) in new[] { ("buttonCredits", "CREDITS"), ("buttonPrivacyPolicy", "PRIVACY POLICY"), ("buttonTerms", "LEGAL") })
		{
			// TOS stays unset through credits and privacy. It is set only once LEGAL has been
			// opened.
			Assert.False(PlayerPrefs.HasKey("TOS"));
			host.Tap(button);
			host.Wait(1);
			Assert.Equal(dialog, PlayGlobal.dialogs.active.name);
			host.Tap(dialog + "/buttonClose");
			host.Wait(1);
			Assert.Equal(new[] { "MAIN MENU", "SETTINGS" }, GameHost.OpenDialogs());
		}
		Assert.True(PlayerPrefs.HasKey("TOS"));
	}

	[Fact]
	public void DebugMenu_LevelSliderForcesLevel_KeptPastTheNextRun()
	{
		GameHost host = Boosters();
		host.Event("PlayDialogs_Open", "DEBUG_MENU");
		host.Wait(1);
		host.Press("SliderLevelSelector");
		// Dragging the level slider 500 px right shows Level: 2. After the next run, the map puts
		// the player marker under Level1.
		host.Swipe(new Vector3(540, 960, 0), new Vector3(1040, 960, 0), 0.3f);
		Assert.Equal("Level: 2", host.Find("textSliderLevelSelect").GetComponent<TMPro.TextMeshPro>().text);
		host.Tap("DEBUG_MENU/buttonClose");
		host.Wait(1);
		host.Tap("buttonPlay");
		host.Wait(3);
		Fall(host);
		host.Wait(8);
		Assert.Contains("MAP", GameHost.OpenDialogs());
		Assert.Contains("Map/Level1/MapPlayer/globalDistanceTF", host.Screen());
	}

	[Fact]
	public void DebugMenu_TutorialResetBringsCharacterSelectBack()
	{
		GameHost host = Menu();
		host.Event("PlayDialogs_Open", "DEBUG_MENU");
		host.Wait(1);
		// After this tap, the next boot is expected to open character select.
		host.Tap("buttonUnlockAllItems");
		Boot();
		Assert.Equal(new[] { "CHARACTER SELECT" }, GameHost.OpenDialogs());
	}

	[Fact]
	public void PauseMenu_EscapeAndResumeContinue_RestartResets_HomeInTutorialSelectsCharacter()
	{
		GameHost host = FirstRun();
		PlayLevel level = PlayGlobal.level;
		Assert.False(Theme().isPlaying);
		Escape(host);
		// Escape in the tutorial run pauses it with the objectives dialog open too. Distance holds
		// through the paused second and moves again after the second Escape.
		Assert.Equal(new[] { "PAUSE MENU", "DYNAMIC OBJECTIVES" }, GameHost.OpenDialogs());
		float distance = level.distance;
		host.Wait(1);
		Assert.Equal(distance, level.distance);
		Escape(host);
		Assert.Empty(GameHost.OpenDialogs());
		Assert.True(level.distance > distance);
		// With unlockedNewLevel set, the pause menu hides Restart. The flag is cleared again
		// before Restart is used.
		PlayGlobal.GameNotificationManager.unlockedNewLevel = true;
		host.Tap("pauseButton");
		host.Wait(1);
		Assert.False(host.Find("PAUSE MENU/buttonRestart").activeSelf);
		host.Tap("buttonResume");
		host.Wait(2);
		PlayGlobal.GameNotificationManager.unlockedNewLevel = false;
		Assert.True(level.distance > distance + 1);
		host.Tap("pauseButton");
		host.Wait(1);
		host.Tap("buttonRestart");
		host.Wait(0.5f);
		Assert.Equal(PlayLevel.GameState.Playing, level.currentGameState);
		// Restart begins the run again, so distance drops below the value taken before pausing.
		Assert.True(level.distance < distance);
		host.Tap("pauseButton");
		host.Wait(1);
		host.Tap("buttonHome");
		host.Wait(2);
		// Home from the tutorial run opens character select and starts the main theme, which was
		// silent during the run.
		Assert.Equal(new[] { "CHARACTER SELECT" }, GameHost.OpenDialogs());
		Assert.True(Theme().isPlaying);
	}

	[Fact]
	public void AfterTutorial_FirstObstacleWarnsOnce_HomeOpensMap()
	{
		GameHost host = FirstRun();
		PlayGlobal.level.distance = 100;
		PlayGlobal.level.gameStartRunOffTimer = 10;
		// Waits up to 30 s, in half-second steps, for the first obstacle warning.
		for (float t = 0; t < 30 && !GameHost.OpenDialogs().Contains("OBSTACLE WARNING"); t += 0.5f)
		{
			host.Wait(0.5f);
		}
		Assert.Contains("JUMP OVER THE SNAPPERS!", host.Screen());
		host.Tap("OBSTACLE WARNING/buttonClose");
		host.Wait(1);
		Assert.True(PlayerPrefs.HasKey("FishAttachable"));
		// Once FishAttachable is stored, asking for its message again opens nothing.
		PlayGlobal.messageManager.ShowMessage("FishAttachable");
		Assert.Empty(GameHost.OpenDialogs());
		Escape(host);
		host.Tap("buttonHome");
		host.Wait(2);
		Assert.Contains("MAP", GameHost.OpenDialogs());
	}

	[Fact]
	public void Audio_NamedClipPlaysOnChannelAtItsVolume_FullChannelStealsOnlyUnboundLighterPlayers_UnknownNameThrows()
	{
		Boot();
		GlobalAudio audio = GlobalReference.audio;
		AudioSource coin = audio.PlayClip("COIN COLLECT", "COIN").GetComponent<AudioSource>();
		Assert.True(coin.isPlaying);
		Assert.Equal("COIN COLLECT", coin.clip.name);
		EventManager.Get("volumeSFX").Call(0.4f);
		// The volumeSFX event sets the playing coin source's volume to 0.4.
		Assert.Equal(0.4f, coin.volume, 3);
		AudioSource theme = Theme();
		for (int i = 0; i < 12; i++)
		{
			// Twelve more plays on MUSIC must each get a player other than the theme's source. The
			// next named play returns null rather than taking the theme's.
			Assert.NotSame(theme, audio.PlayClip(audio.GetClip("GAME THEME ONE").clip, audio.GetChannel("MUSIC")).GetComponent<AudioSource>());
		}
		Assert.Null(audio.PlayClip("GAME THEME TWO", "MUSIC"));
		Assert.Null(audio.GetClip("NO CLIP"));
		// An unknown name gives null from GetClip but KeyNotFoundException from the name-based
		// PlayClip.
		Assert.Throws<KeyNotFoundException>(() => audio.PlayClip("NO CLIP", "SFX"));
	}

	[Fact]
	public void Audio_PlayClipEventPlaysNamedClipOnNamedChannel()
	{
		GameHost host = Boot();
		// The argument is the channel and the clip joined by |.
		host.Event("PlayClip", "SFX|FISH JUMP");
		Assert.Contains(GlobalReference.audio.GetChannel("SFX").players, p => p.GetComponent<AudioSource>().isPlaying && p.GetComponent<AudioSource>().clip.name == "FISH JUMP");
	}

	[Fact]
	public void DialogEvents_OpenAndCloseTheDialogsOnlyPrefabWiringOpens()
	{
		GameHost host = Boot();
		foreach (var (manager, dialog) in new[] { ("PlayDialogs", "DEBUG_MENU"), ("GlobalDialogs", "MESSAGE"), ("GlobalDialogs", "VIDEO PENDING"), ("GlobalDialogs", "REWARD WATCH"), ("GlobalDialogs", "FADE") })
		{
			// Each dialog opens at once on its manager's _Open event and is gone a second after
			// _Close.
			host.Event(manager + "_Open", dialog);
			Assert.Contains(dialog, GameHost.OpenDialogs());
			host.Event(manager + "_Close", dialog);
			host.Wait(1);
			Assert.DoesNotContain(dialog, GameHost.OpenDialogs());
		}
	}

	[Fact]
	public void Audio_AppResumeRestartsMusicCutWhilePaused()
	{
		GameHost host = Boot();
		for (int i = 0; i < 2; i++)
		{
			// Music stopped while the app is paused starts again on resume, twice in a row.
			host.Pause(true);
			Theme().Stop();
			host.Pause(false);
			Assert.True(Theme().isPlaying);
		}
	}

	[Fact]
	public void Keyboard_TypedTextReachesPlayGameWhileFocused_BackspaceDeletesEnterEnds_TapElsewhereTakesFocusAway()
	{
		GameHost host = FirstRun();
		host.Tap("keyboard");
		// While the keyboard has focus, typed text appears in Play/GameCamera/text and the
		// background is red.
		host.Type("HELLO");
		Assert.Contains("text Play/GameCamera/text: HELLO", host.Screen());
		Assert.Equal(Color.red, PlayGlobal.game.background.color);
		// The backspace removes the O, leaving HELL, then P gives HELLP. The newline ends input
		// and turns the background black.
		host.Type("\bP\n");
		Assert.Equal("HELLP", PlayGlobal.game.text.text);
		Assert.Equal(Color.black, PlayGlobal.game.background.color);
		host.Tap("keyboard");
		// Tapping jump takes the focus away, so AGAIN never reaches the text.
		host.Tap("jumpBtn");
		host.Type("AGAIN");
		Assert.Equal("HELLP", PlayGlobal.game.text.text);
		Assert.Equal(Color.black, PlayGlobal.game.background.color);
	}

	[Fact]
	public void RateTheGame_NoLeadsToSupport_YesToRating_AskedAtMostTwice()
	{
		GameHost host = Boot();
		foreach (var (answer, page, button) in new[] { ("buttonGoodTimeNo", "RATE/page2", "buttonSupportEmail"), ("buttonGoodTimeYes", "RATE/page1", "buttonRateNo") })
		{
			GlobalReference.data.player.RateTheGame();
			host.Wait(1);
			host.Tap(answer);
			Assert.True(host.Find(page).activeSelf);
			host.Tap(button);
			host.Wait(1);
			Assert.DoesNotContain("RATE", GameHost.OpenDialogs());
		}
		GlobalReference.data.player.RateTheGame();
		Assert.DoesNotContain("RATE", GameHost.OpenDialogs());
	}
}
