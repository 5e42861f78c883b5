// The start: does the engine's part and the game's calls, a purchase and a survival match.
using System;
using FOnSurvival;
using UnityEngine;
using UnityEngine.Events;

// Buys coin item 0 through a UnityEvent and a pack by its price, then starts a match whose push
// delegates StartGame fills in, and pushes scores between PlaySeconds calls, which move the game
// clock on and run whatever falls due.
PurchaseInappHandler shop = new GameObject("Purchase Inapp").AddComponent<PurchaseInappHandler>();
UnityEvent coinsBought = new UnityEvent();
coinsBought.AddListener(() => Console.WriteLine("Coin item 0 bought"));
// OpenIAB.testPays stays false here, so the store refuses payment and, as the tests show for
// failed purchases, neither purchase calls back.
shop.Purchase(coinsBought, 0);
shop.Purchase(success => Console.WriteLine("Pack 4.99 bought: " + success), 4.99f);

// Null until StartGame sets them through ref; calling one before that would throw.
Action<PlayerAddScoreInformation> pushAddScore = null;
Action pushPlayerDead = null, pushExitSuddenly = null;
FOnSurvivalSimulation.StartGame(
    start => Console.WriteLine("Match started, gameDuration=" + start.gameDuration),
    ref pushAddScore,
    competitor => Console.WriteLine("Competitor score " + competitor.score + ", headshots " + competitor.headshot),
    ref pushPlayerDead,
    result => Console.WriteLine("Match finished: isWon=" + result.isWon + ", your score " + result.yourscore + " (" + result.yourheadshot
        + " headshots), competitor's " + result.competitorscore + " (" + result.competitorheadshot + " headshots)"),
    ref pushExitSuddenly,
    () => Console.WriteLine("Exit finished"));
pushAddScore(new PlayerAddScoreInformation { score = 10 });
MonoBehaviour.PlaySeconds(20);
pushAddScore(new PlayerAddScoreInformation { score = 20, isHeadshot = true });
pushAddScore(new PlayerAddScoreInformation { score = 10 });
MonoBehaviour.PlaySeconds(60);
