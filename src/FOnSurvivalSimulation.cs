/*
 * Simulates a two-player survival match locally instead of talking to a server. StartGame creates
 * a persistent GameObject that hosts this component and runs _StartGame. _StartGame reports start
 * information, fills the caller's ref delegates for pushing score, death and exit, and uses
 * coroutines to schedule competitor score ticks and a winning finish. Those delegates and the
 * scheduled lambdas share the same captured score counters. Every ending path destroys the host
 * object, which also stops its pending coroutines.
 */
using FOnSurvival;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FOnSurvivalSimulation : MonoBehaviour
{
	private void Start()
	{
	}

	/// <summary>
	/// Start game and log with survival server
	/// </summary>
	/// <param name="onStartGame">Return game information for client</param>
	/// <param name="pushAddScore">Push to server if player add score</param>
	/// <param name="onPushAddScoreOfOtherPlayerFinished">Return the score that the other player upgraded</param>
	/// <param name="pushPlayerDead">Push to server if player dead</param>
	/// <param name="onGameFinished">Return game result</param>
	/// <param name="pushExitSuddenly">Push to server if player exit suddenly</param>
	public void _StartGame(System.Action<SurvivalStartInformation> onStartGame, ref Action<PlayerAddScoreInformation> pushAddScore, System.Action<CompetitorScoreInformation> onPushAddScoreOfOtherPlayerFinished, ref Action pushPlayerDead, System.Action<SurvivalFinishInformation> onGameFinished, ref Action pushExitSuddenly, System.Action onExitSuccessfully)
	{
		// onStartGame runs before any ref delegate is assigned, so while it runs the caller's
		// pushAddScore, pushPlayerDead and pushExitSuddenly variables still hold their old values.
		onStartGame (new SurvivalStartInformation {
            gameDuration = 1
		});

		// These locals are captured by the lambdas below, so every push, tick and finish report
		// reads and updates the same counters for the whole match.
		int c_yourScore = 0, c_yourHeadShot = 0;

		// Assigning through ref writes the delegate into the caller's variable, which the caller
		// invokes once per hit; e.g. two hits of 10 points, one a headshot, leave score 20 and
		// headshots 1.
		pushAddScore = (addscoreinformation) => {
			c_yourScore += addscoreinformation.score;
			c_yourHeadShot += addscoreinformation.isHeadshot ? 1 : 0;

			Debug.Log ("Push to server: add " + addscoreinformation.score + " score point and isHeadshot=" + addscoreinformation.isHeadshot);
		};

		int c_competitorScore = 0, c_competitorHeadshot = 0;

		// Schedules 36 ticks at 0, 5, ..., 175 seconds, each raising the competitor score by one
		// and sending the running total; by the 60-second finish 12 or 13 have run, and the rest
		// are cancelled when the host is destroyed.
		for (int i = 0; i < 180; i += 5) {
			delay (() => {
				c_competitorScore++;
				onPushAddScoreOfOtherPlayerFinished(new CompetitorScoreInformation{ score = c_competitorScore, headshot = c_competitorHeadshot });
			}, i);
		}

		// Reports a loss with the counters as they stand, then destroys the host so the timed win
		// below never fires.
		pushPlayerDead = () => {
			Debug.Log ("Player dead");
			onGameFinished(new SurvivalFinishInformation{ isWon=false, yourscore=c_yourScore, yourheadshot=c_yourHeadShot,competitorscore=c_competitorScore,competitorheadshot=c_competitorHeadshot});
			stopAllConnection ();
		};

		// Runs only if nothing destroyed the host during the first 60 seconds, counted by
		// WaitForSeconds in scaled game time, and reports a win.
		delay(() => {
			onGameFinished(new SurvivalFinishInformation{ isWon=true, yourscore=c_yourScore, yourheadshot=c_yourHeadShot, competitorscore=c_competitorScore, competitorheadshot=c_competitorHeadshot});
			stopAllConnection();
		}, 60);

		// Exiting ends the session without calling onGameFinished; onExitSuccessfully is called
		// after Destroy has been requested.
		pushExitSuddenly = () => {
			Debug.Log ("Push to server: Player has exit suddenly");
			stopAllConnection ();
			onExitSuccessfully ();
		};
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame and stops every coroutine started on this
	/// component, cancelling outstanding ticks and the timed finish.
	/// </summary>
	void stopAllConnection(){
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Runs call once after delay seconds through a coroutine owned by this component, so it is
	/// dropped if the host is destroyed first.
	/// </summary>
	void delay(Action call, float delay){
		StartCoroutine (delayCoroutine (call, delay));
	}

	IEnumerator delayCoroutine(Action call, float delay){
		yield return new WaitForSeconds (delay);

		call ();
	}

	public static void StartGame(	System.Action<SurvivalStartInformation> onStartGame,
									ref System.Action<PlayerAddScoreInformation> pushAddScore, 
									System.Action<CompetitorScoreInformation> onPushAddScoreOfOtherPlayerFinished, 
									ref Action pushPlayerDead, 
									System.Action<SurvivalFinishInformation> onGameFinished, 
									ref Action pushExitSuddenly, 
									System.Action onExitSuccessfully){
		// DontDestroyOnLoad keeps the simulated match running across scene loads; only the loss,
		// win and exit paths remove it.
		var instance = new GameObject("Survival Server Simulator").AddComponent<FOnSurvivalSimulation> ();
		DontDestroyOnLoad (instance.gameObject);
		instance._StartGame (onStartGame, ref pushAddScore, onPushAddScoreOfOtherPlayerFinished, ref pushPlayerDead, onGameFinished, ref pushExitSuddenly, onExitSuccessfully);
	}
}
