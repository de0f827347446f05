/*
 * Starts the host as a user would and checks the start-up log, the cover buttons and the menu
 * music. Successive host.Run calls in one session read what the earlier ones saved, which is how
 * the switch and reset tests see their effects.
 */
using System.Collections.Generic;
using Xunit;

// J1, J2, J16: the start, the switches and the player data, through the host as a user runs it.
public class StartTests
{
	[Fact]
	public void J1_LogoLoadsPulleyAndTheCoverShows()
	{
		using (HostSession host = new HostSession())
		{
			string output = host.Run("wait 3", "screen", "wait 3", "screen", "inspect GameSoundMgr");
			List<string[]> screens = HostSession.Screens(output);
			// At three seconds the screen is still empty.
			Assert.Empty(screens[0]);
			Assert.Contains("logoshower start", output);
			Assert.Contains("load android version", output);
			Assert.Contains("player info local is empty and init", output);
			Assert.Equal("Travel", HostSession.Shown(screens[1], "Cover/MainStartBtn/zi"));
			Assert.Equal("Power Up", HostSession.Shown(screens[1], "Cover/MainStoreBtn/zi"));
			Assert.Equal("pause_music_on", HostSession.Shown(screens[1], "Cover/MainMusicbtn/SoundPng"));
			// The trailing newline makes the volume match exactly 0.6.
			Assert.Contains("AudioSource | clip = bgMusicMenu | loop = True | volume = 0.6\n", output);
			Assert.DoesNotContain("Exception", output);
		}
	}

	[Fact]
	public void J2_SwitchesFlipSaveAndCarryIntoTheNextRun()
	{
		using (HostSession host = new HostSession())
		{
			// Both cover switches are flipped off, and the menu music volume drops to 0.
			string first = host.Run("wait 6", "send MainSoundbtn OnClickSound", "send MainMusicbtn OnClickMusic", "screen", "inspect GameSoundMgr");
			string[] cover = HostSession.Screens(first)[0];
			Assert.Equal("pause_sound_off", HostSession.Shown(cover, "Cover/MainSoundbtn/SoundPng"));
			Assert.Equal("pause_music_off", HostSession.Shown(cover, "Cover/MainMusicbtn/SoundPng"));
			Assert.Contains("AudioSource | clip = bgMusicMenu | loop = True | volume = 0\n", first);

			// The next run's cover keeps the saved off states. In the pause screen, clicking both
			// switches turns them back on.
			string second = host.Run("wait 6", "screen", "send GameUICtl MainTravel", "wait 5", "send GameUICtl GamePause", "wait 1", "screen",
				"send PauseSoundbtn OnClickSound", "send PauseMusicbtn OnClickMusic", "screen");
			List<string[]> screens = HostSession.Screens(second);
			Assert.Equal("pause_sound_off", HostSession.Shown(screens[0], "Cover/MainSoundbtn/SoundPng"));
			Assert.Equal("pause_music_off", HostSession.Shown(screens[1], "PauseMusicbtn/SoundPng"));
			Assert.Equal("pause_sound_on", HostSession.Shown(screens[2], "PauseSoundbtn/SoundPng"));
			Assert.Equal("pause_music_on", HostSession.Shown(screens[2], "PauseMusicbtn/SoundPng"));
		}
	}

	[Fact]
	public void J16_DataIsReadBackAndResetMakesANewPlayer()
	{
		using (HostSession host = new HostSession())
		{
			// The first run saves music off. The second shows that saved data logged before reset.
			host.Run("wait 6", "send MainMusicbtn OnClickMusic");
			string second = host.Run("wait 6", "send GameUICtl reset");
			Assert.Contains("player info from local :", second);
			Assert.Contains("\"music\":0", second);
			Assert.Contains("\"newObjectiveIdList\":[\"1\",\"2\",\"3\"]", second);
			// After reset no data is found, so the player starts new with music on.
			string third = host.Run("wait 6", "screen");
			Assert.Contains("player info local is empty and init", third);
			Assert.Equal("pause_music_on", HostSession.Shown(HostSession.Screens(third)[0], "Cover/MainMusicbtn/SoundPng"));
		}
	}
}
