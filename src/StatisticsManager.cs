/*
 * Keeps a player's lifetime counts in PlayerPrefs under keys prefixed with the player name (no
 * prefix for guests) and maps total score to a rank from a fixed table. LoadStatistics fills the
 * properties, and RoundEnded and UpdateTotalScore write them back. AddKill changes memory only
 * until the next save. The rank index is cached in currentRankCache and refreshed in Awake,
 * RoundEnded and RefreshRankCache, so it can lag behind UpdateTotalScore until one of those runs.
 */
using UnityEngine;

public class StatisticsManager : MonoBehaviour
{
    public class Rank
    {
        public string abbreviation;
        public string title;
        public int score;

        public Rank(string _abbreviation, string _title, int _score)
        {
            abbreviation = _abbreviation;
            title = _title;
            score = _score;
        }
    }

    /// <summary>
    /// Sorted by ascending score: both rank lookups stop at the first threshold above the score, so
    /// the entries must stay in this order, and index 0, at score 0, is the floor.
    /// </summary>
    Rank[] ranks =
    {
        new Rank("PVT", "Private", 0),
        new Rank("PFC", "Private First Class", 	100),
        new Rank("SPC", "Specialist", 200),
        new Rank("CPL", "Corporal", 300),
        new Rank("SGT", "Sergeant", 400),
        new Rank("MSG", "Master Sergeant", 600),
        new Rank("SGM", "Sergeant Major", 900),
        new Rank("CSM", "Command Sergeant Major", 1200),
        new Rank("WO", "Warrant Officer", 1600),
        new Rank("2LT", "Second Lieutenant", 2200),
        new Rank("1LT", "First Lieutenant", 3000),
        new Rank("CPT", "Captain", 5000),
        new Rank("MAJ", "Major", 10000),
        new Rank("COL", "Colonel", 20000),
        new Rank("LTG", "Lieutenant General", 50000),
        new Rank("GEN", "General", 100000)
    };
    public int TotalGames
    {
        get;
        private set;
    }
    public int GamesWon
    {
        get;
        private set;
    }
    public int TotalKills
    {
        get;
        private set;
    }

    public int TotalScore
    {
        get;
        private set;
    }
    /// <summary>
    /// -1 means no rank has been computed yet; GetRankData() fills it on demand.
    /// </summary>
    int currentRankCache = -1;
    void Awake()
    {
        // Uses whatever TotalScore holds at Awake; call RefreshRankCache after LoadStatistics to
        // bring the cache up to date.
        currentRankCache = GetCurrentRank();
    }


    public void LoadStatistics()
    {
        string playerPrefix = GlobalManager.playerName;
        // Guests use unprefixed keys, so all guest sessions read and write the same values.
        if (GlobalManager.GameManagerService.isGuest)
            playerPrefix = string.Empty;
        TotalGames = PlayerPrefs.GetInt(playerPrefix + "TotalGames", 0);
        GamesWon = PlayerPrefs.GetInt(playerPrefix + "GamesWon", 0);
        TotalKills = PlayerPrefs.GetInt(playerPrefix + "TotalKills", 0);
        TotalScore = PlayerPrefs.GetInt(playerPrefix + "TotalScore", 0);
    }

    public void SaveStatistics()
    {
        string playerPrefix = GlobalManager.playerName;
        if (GlobalManager.GameManagerService.isGuest)
            playerPrefix = string.Empty;
        PlayerPrefs.SetInt(playerPrefix + "TotalGames", TotalGames);
        PlayerPrefs.SetInt(playerPrefix + "GamesWon", GamesWon);
        PlayerPrefs.SetInt(playerPrefix + "TotalKills", TotalKills);
        PlayerPrefs.SetInt(playerPrefix + "TotalScore", TotalScore);
    }


    public void RoundEnded(bool win)
    {
        TotalGames++;
        if (win)
            GamesWon++;
        SaveStatistics();
        currentRankCache = GetCurrentRank();
    }

    public void AddKill()
    {
        // The count stays in memory only; it is stored on the next SaveStatistics, for example
        // from RoundEnded.
        TotalKills++;
    }

    public int GetTotalScore()
    {
        return TotalScore;
    }

    public void UpdateTotalScore(int _score)
    {
		// Replaces the total instead of adding to it, writes only this one key, and leaves the
		// rank cache unchanged.
		TotalScore = _score;
		string playerPrefix = GlobalManager.playerName;
		if (GlobalManager.GameManagerService.isGuest)
			playerPrefix = string.Empty;
        PlayerPrefs.SetInt(playerPrefix + "TotalScore", TotalScore);
    }

    public int GetCurrentRank()
    {
        int rankIndex = 0;

        int total = GetTotalScore();

        // Example: a total of 650 passes PFC (100), SPC, CPL, SGT (400) and MSG (600), then stops
        // at SGM (900), giving index 5, Master Sergeant.
        for (int i = 1; i < ranks.Length; ++i)
        {
            if (total >= ranks[i].score)
                ++rankIndex;
            else
                break;
        }
        return rankIndex;
    }


    /// <summary>
    /// Same walk as GetCurrentRank but for any score, returning the title; a negative score gives
    /// Private.
    /// </summary>
    public string GetTitleForScore(int _score)
    {
        int rankIndex = 0;

        for (int i = 1; i < ranks.Length; ++i)
        {
            if (_score >= ranks[i].score)
                ++rankIndex;
            else
                break;
        }
        return ranks[rankIndex].title;
    }

    public int GetCurrentRankCache()
    {
        return currentRankCache;
    }

    public void RefreshRankCache()
    {
        currentRankCache = GetCurrentRank();
    }

    public Rank GetRankData()
    {
        if (currentRankCache < 0)
            currentRankCache = GetCurrentRank();
        return ranks[currentRankCache];
    }

    /// <summary>
    /// Valid rankId values are 0 through 15, the indexes of the table.
    /// </summary>
    public Rank GetRankData(int rankId)
    {
        return ranks[rankId];
    }
}
