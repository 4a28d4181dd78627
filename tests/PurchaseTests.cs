/*
 * Tests press the purchase buttons and then check the loading panel, the store's printed lines,
 * and the ad and move state that follow. A product counts as owned only after a test adds its id
 * to UnityPurchasing.OwnedProducts, which the base constructor empties, so each test starts with
 * nothing bought.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// No Ads, Restore and the more-moves offer against the store stand-in, which declines unless a test
/// marks a product as owned.
/// </summary>
public class PurchaseTests : GameTest
{
	/// <summary>
	/// These are the first and second ids in GameIDs.IN_APP_IDs, and the printed store lines are
	/// matched against them.
	/// </summary>
	static readonly string ExtraMoves = GameIDs.IN_APP_IDs[0], RemoveAds = GameIDs.IN_APP_IDs[1];

	/// <summary>
	/// This calls Commands.Tap directly rather than Tap, because Tap would run two seconds before
	/// the checks. At 0.1 s the panel's Message reads "Processing...", and by 1.1 s the panel has
	/// closed.
	/// </summary>
	void PressAndWatchTheLoadingPanel(string button)
	{
		Assert.True(Commands.Tap(button));
		Loop.Run(0.1f);
		Assert.Equal("Processing...", Text("Message"));
		Loop.Run(1);
		Assert.False(Shown("LoadingPanel"));
	}

	/// <summary>
	/// Level six's moves run out after nine yellow taps, and because the level is above five the
	/// MoreMoves offer appears.
	/// </summary>
	void RunOutOfMovesOnLevelSix()
	{
		Unlock(6);
		Tap("Play", "Level6");
		Tap(Enumerable.Repeat("BallYellow", 9).ToArray());
	}

	[Fact]
	public void NoAdsDeclinedClosesTheLoadingPanelAndRemovesNothing()
	{
		// Restart builds the scene again from the progress that Unlock saved.
		Unlock(21);
		Restart();
		PressAndWatchTheLoadingPanel("NoAds");
		Assert.Contains("Store: purchase of " + RemoveAds + " declined", Printed());
		Assert.True(Shown("NoAds"));

		// Inside level 21 the same button must still decline and stay on screen, and ads must not
		// be removed.
		Tap("Play", "Level21");
		PressAndWatchTheLoadingPanel("NoAds");
		Assert.True(Shown("NoAds"));
		Assert.False(GamePlayController.HasRemoveAds());
	}

	[Fact]
	public void RestoreWithNothingToRestoreClosesTheLoadingPanel()
	{
		Tap("Settings");
		// Restore starts at full scale, and the owned-product test expects it to be hidden once
		// ads are removed.
		Assert.Equal(Vector3.one, Commands.Find("Restore").transform.localScale);
		PressAndWatchTheLoadingPanel("Restore");
		Assert.Contains("Store: restore finished", Printed());
		Assert.True(Shown("Restore"));
		Assert.False(GamePlayController.HasRemoveAds());
	}

	[Fact]
	public void RestoreBeforeTheStoreIsReadyRunsOnceItIs()
	{
		// The store did not come up at the start.
		Tap("Settings");
		// While isInitialized is false, a press must still end with a finished restore and a
		// closed panel within two seconds.
		UnityInAppsIntegration.isInitialized = false;
		Assert.True(Commands.Tap("Restore"));
		Loop.Run(2);
		Assert.Contains("Store: restore finished", Printed());
		Assert.False(Shown("LoadingPanel"));

		// Pressed while the store is still coming up.
		UnityInAppsIntegration.isInitialized = false;
		// Here initialization has already begun when Restore is pressed, and the restore still
		// finishes.
		UnityInAppsIntegration.THIS.InitializePurchasing();
		Assert.True(Commands.Tap("Restore"));
		Loop.Run(2);
		Assert.Contains("Store: restore finished", Printed());
		Assert.False(Shown("LoadingPanel"));
	}

	[Fact]
	public void MoreMovesDeclinedKeepsTheOfferAndNoThanksFails()
	{
		RunOutOfMovesOnLevelSix();
		Tap("BuyMoves");
		Assert.Contains("Store: purchase of " + ExtraMoves + " declined", Printed());
		Assert.True(Shown("MoreMoves"));
		Tap("NoThanks");
		Assert.False(Shown("MoreMoves"));
		Assert.True(Shown("LevelFail"));
	}

	[Fact]
	public void OwnedProductsRemoveAdsForGoodAndAddMoves()
	{
		// Because ExtraMoves is owned, BuyMoves succeeds: the offer closes, play resumes with 5
		// moves, and one tap brings that to 4.
		UnityPurchasing.OwnedProducts.Add(ExtraMoves);
		RunOutOfMovesOnLevelSix();
		Tap("BuyMoves");
		Assert.False(Shown("MoreMoves"));
		Assert.Equal(GameState.Playing, GamePlayController.gameStatus);
		Assert.Equal("5", Text("MovesText"));
		Tap("BallYellow");
		Assert.Equal("4", Text("MovesText"));

		// RemoveAds is owned, so NoAds buys it, Restore then hides itself, and a further Restart
		// shows the purchase was saved.
		UnityPurchasing.OwnedProducts.Add(RemoveAds);
		Unlock(21);
		Restart();
		Tap("NoAds");
		Assert.True(GamePlayController.HasRemoveAds());
		Assert.False(Shown("NoAds") || Shown("LoadingPanel"));
		Tap("Settings", "Restore");
		Assert.False(Shown("Restore"));
		Restart();
		Assert.True(GamePlayController.HasRemoveAds());
		Assert.False(Shown("NoAds"));
	}
}
