/*
 * Data records exchanged through StartGame's callbacks and push delegates: match settings, each
 * added score, competitor's score, final result.
 */
namespace FOnSurvival
{
	public class SurvivalStartInformation
	{
		public int gameDuration;
	}

	public class PlayerAddScoreInformation
	{
		public int score;
		public bool isHeadshot;
	}

	public class CompetitorScoreInformation
	{
		public int score, headshot;
	}

	public class SurvivalFinishInformation
	{
		public bool isWon;
		public int yourscore, yourheadshot, competitorscore, competitorheadshot;
	}
}
