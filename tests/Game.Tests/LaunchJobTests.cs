using System;
using GameServer;
using Play;
using UnityEngine;
using Xunit;

/// <summary>From the city: Hive sign-out and sign-in from the settings popup restart the game.</summary>
[Collection("Game")]
public class LaunchJobTests
{
	/// <summary>Runs frames (answering message boxes when a driver is given) until the condition holds or the limit.</summary>
	static void RunUntil(Driver d, Func<bool> done, int frames = 600)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			EngineHost.Frame();
			if (d != null)
				d.Update();
		}
		Assert.True(done());
	}

	static bool InCity()
	{
		return ScreenLog.Shown.Contains("UICity") && ScreenLog.Shown.Contains("UICityMenu") && ScreenLog.Shown.Contains("UICityTopMenu");
	}

	/// <summary>Opens the settings popup from the city as the option button does.</summary>
	static UIPopupSet OpenSettings(Driver d)
	{
		UnityEngine.Object.FindObjectOfType<UICity>().SendMessage("OnClick_OpenOption");
		RunUntil(d, () => UnityEngine.Object.FindObjectOfType<UIPopupSet>() != null && UnityEngine.Object.FindObjectOfType<UIPopupSet>().gameObject.activeInHierarchy);
		return UnityEngine.Object.FindObjectOfType<UIPopupSet>();
	}

	[Fact]
	public void Logout_FromTheSettings_ReturnsToTheTitleWithTheLoginButtons()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			OpenSettings(d).SendMessage("OnClick_Logout");

			// no driver from here: it would tap the guest button the title shows (a blank title starts with all parts shown)
			Func<GameObject> guest = () =>
			{
				UITitle title = UnityEngine.Object.FindObjectOfType<UITitle>();
				return title != null ? Driver.Field<GameObject>(title, "_goHiveGuestButton") : null;
			};
			RunUntil(null, () => guest() != null && !guest().activeSelf);
			RunUntil(null, () => guest().activeSelf);
			UITitle shown = UnityEngine.Object.FindObjectOfType<UITitle>();
			Assert.True(Driver.Field<GameObject>(shown, "_goHiveLoginButton").activeSelf);
			Assert.False(Driver.Field<GameObject>(shown, "_goGameStartButton").activeSelf);
			Assert.Null(UnityEngine.Object.FindObjectOfType<UICity>());
			Assert.Equal(0, PlayerPrefs.GetInt("AutoGPGSLogin", 1));

			// the title's guest button signs the same account in again
			long userIdx = NetModule.GetUserIdx();
			ScreenLog.Shown.Clear();
			shown.SendMessage("OnClick_HiveGuestLogin");
			RunUntil(d, InCity, 1500);
			Assert.True(HiveMgr.IsGuest);
			Assert.Equal(userIdx, NetModule.GetUserIdx());
		}
	}

	[Fact]
	public void Login_FromTheSettings_RestartsIntoTheCityAsThePlatformAccount()
	{
		using (var server = StartTests.CityServer())
		{
			Driver d = StartTests.ToCity(server);
			string vid = HiveMgr.UserInfo.VID;
			Assert.True(HiveMgr.IsGuest);
			OpenSettings(d).SendMessage("OnClick_Login");

			ScreenLog.Shown.Clear();
			RunUntil(d, InCity, 1500);
			Assert.Equal(2, d.Taps.FindAll(t => t == "UITitle.OnClick_GameStart").Count);
			Assert.False(HiveMgr.IsGuest);
			Assert.Equal(vid, HiveMgr.UserInfo.VID);
			Assert.NotNull(HiveMgr.UserInfo.UID);
			lock (server.Sync)
				Assert.Equal(server.FindAccountByLoginId(vid).UserIdx, NetModule.GetUserIdx());
		}
	}
}
