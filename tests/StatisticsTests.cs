/*
 * Checks rank titles and per-player statistics stored in PlayerPrefs. Statistics sets
 * GlobalManager.playerName before loading, so each call reads the stored values for that name.
 * Scores 0 to 99 map to Private, 100 to Private First Class, 450 to Sergeant and 100000 to
 * General. The cached rank changes only when RefreshRankCache runs, while GetCurrentRank reflects
 * the new total at once. Named players keep separate totals; guests all share one set.
 */
using UnityEngine;
using Xunit;

public class StatisticsTests
{
	static StatisticsManager Statistics(string playerName)
	{
		GlobalManager.playerName = playerName;
		StatisticsManager statistics = new GameObject("Statistics").AddComponent<StatisticsManager>();
		statistics.LoadStatistics();
		return statistics;
	}

	[Fact]
	public void RanksFollowTheThresholds()
	{
		PlayerPrefs.DeleteAll();
		StatisticsManager statistics = Statistics("Max");
		Assert.Equal("Private", statistics.GetTitleForScore(0));
		Assert.Equal("Private", statistics.GetTitleForScore(99));
		Assert.Equal("Private First Class", statistics.GetTitleForScore(100));
		Assert.Equal("Sergeant", statistics.GetTitleForScore(450));
		Assert.Equal("General", statistics.GetTitleForScore(100000));
		statistics.UpdateTotalScore(450);
		// The total is saved under the player name followed by TotalScore.
		Assert.Equal(450, PlayerPrefs.GetInt("MaxTotalScore"));
		// The cache still holds 0 until it is refreshed, then holds 4 (Sergeant, SGT).
		Assert.Equal(0, statistics.GetCurrentRankCache());
		statistics.RefreshRankCache();
		Assert.Equal(4, statistics.GetCurrentRankCache());
		Assert.Equal("SGT", statistics.GetRankData().abbreviation);
		statistics.UpdateTotalScore(100000);
		Assert.Equal(15, statistics.GetCurrentRank());
	}

	[Fact]
	public void StatisticsAreKeptPerPlayerAndSharedByGuests()
	{
		PlayerPrefs.DeleteAll();
		StatisticsManager statistics = Statistics("Max");
		statistics.AddKill();
		statistics.AddKill();
		statistics.RoundEnded(true);
		statistics = Statistics("Max");
		// Reloading the same name reads back one game, one win and two kills; another name starts
		// at zero.
		Assert.Equal(new int[] { 1, 1, 2 }, new int[] { statistics.TotalGames, statistics.GamesWon, statistics.TotalKills });
		statistics = Statistics("Anna");
		Assert.Equal(new int[] { 0, 0, 0 }, new int[] { statistics.TotalGames, statistics.GamesWon, statistics.TotalKills });

		GlobalManager.GameManagerService.isGuest = true;
		try
		{
			statistics = Statistics("Guest 1");
			statistics.AddKill();
			statistics.RoundEnded(false);
			statistics = Statistics("Guest 2");
			// A different guest name reads the first guest's counts; the finally block resets the
			// static guest flag.
			Assert.Equal(new int[] { 1, 0, 1 }, new int[] { statistics.TotalGames, statistics.GamesWon, statistics.TotalKills });
		}
		finally
		{
			GlobalManager.GameManagerService.isGuest = false;
		}
	}
}
