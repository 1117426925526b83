using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The launch gates stay in force: an outdated client or a blocked device goes no further.</summary>
[Collection("Game")]
public class LaunchGateTests
{
	[Fact]
	public void VersionNotListedForAndroid_SendsThePlayerToTheMarket()
	{
		var tool = new GameObject("gate").AddComponent<GameLaunchTool>();
		// Start from Live so the assertion below shows the version check moved the status, not a
		// value left by an earlier test.
		BranchInfo.mStatus = (int)BranchInfo.Status.Live;
		typeof(GameLaunchTool).GetMethod("processBranchInfo_Version_Parsing", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(tool, new object[] { "[{\"os\":\"android\",\"version\":[\"1.0.4.900\"],\"kind\":\"live\",\"cdn_url\":\"/patch/\",\"server_url\":\"127.0.0.1\",\"server_port\":\"1\"}]" });
		Assert.Equal((int)BranchInfo.Status.Service_Version, BranchInfo.mStatus);
	}

	[Fact]
	public void RegionCheckRefusal_BlocksTheDevice()
	{
		var tool = new GameObject("gate").AddComponent<GameLaunchTool>();
		// The refusal must do two things: return false and set the block status.
		Assert.False(tool.processBranchInfo_Region("<mcc><result_value>-3</result_value></mcc>"));
		Assert.Equal((int)BranchInfo.Status.Block_Overlapped_UDID, BranchInfo.mStatus);
	}
}
