/*
 * These tests check how medals are won and shown. Completing the last mission of the first
 * campaign lets its medal be won exactly once, with an announcement. The medal case screen then
 * shows its icon while the other medals show an unknown icon. The free build lists only that one
 * medal, and a mission that was played but not completed wins nothing.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MedalTests
{
	static MedalRepository Medals => MedalRepository.Instance;

	[Fact]
	public void MedalCase_ShowsTheMedalWonByCompletingItsCampaign_OthersUnknown()
	{
		Kit.Fresh();
		Medal announced = null;
		// Keeps the last medal announced through the "Medal Won" message.
		Messenger<Medal>.AddListener("Medal Won", m => announced = m);
		Kit.Played(CampaignAndMissionRepository.CP01_M06, true);
		Medal risingStar = Medals.GetMedal(MedalRepository.MEDAL_RISING_STAR);
		Assert.True(risingStar.CheckIfWonMedal());
		Assert.Same(risingStar, announced);
		// A second check returns false, so the medal is won and announced only once.
		Assert.False(risingStar.CheckIfWonMedal());
		Assert.False(Medals.GetMedal(MedalRepository.MEDAL_MASTER_SCOUT).CheckIfWonMedal());
		GameController.SaveGameData();

		Kit.Restart(Levels.GameScreen);
		MedalDetailItem[] rows = Kit.Find<MedalCaseDataController>().table.GetComponentsInChildren<MedalDetailItem>();
		Assert.Equal(new[] { "Rising Star", "Master Scout", "Warbringer", "Sun Warrior" }, rows.Select(r => r.itemTitle.text));
		// Only the medal that was won shows its own icon. The others share the unknown icon.
		Assert.Equal(new[] { "medal_Risingstar", "medal_unknown", "medal_unknown", "medal_unknown" }, rows.Select(r => r.medalIcon.spriteName));
		Assert.Equal(risingStar.Description, rows[0].itemText.text);
		// The win date is the day of the check.
		Assert.Equal(DateTime.Today, Medals.GetMedal(MedalRepository.MEDAL_RISING_STAR).DateWon);
	}

	[Fact]
	public void Medal_NeedsItsMissionComplete_AndTheFreeBuildHasOnlyTheFirstCampaignsMedal()
	{
		Kit.Fresh(isFree: true);
		Assert.Equal(new[] { MedalRepository.MEDAL_RISING_STAR }, Medals.GetMedalList().Select(m => m.Name));
		Medal risingStar = Medals.GetMedal(MedalRepository.MEDAL_RISING_STAR);
		Assert.False(risingStar.CheckIfWonMedal());
		// The mission was played but not completed, so the medal is still not won.
		Kit.Played(CampaignAndMissionRepository.CP01_M06, false);
		Assert.False(risingStar.CheckIfWonMedal());
		Assert.Equal(Medal.Status.Incomplete, risingStar.CurrentStatus);
	}
}
