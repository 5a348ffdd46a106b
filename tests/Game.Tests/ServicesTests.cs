/*
 * Boots the game and checks the rules of level progress, a level provider's layout and a store
 * purchase through the services Locator hands out.
 */
using Xunit;

/// The rules the game's services carry, through the classes as Configurator registers them.
public class ServicesTests : GameTest {

	[Fact]
	public void ProgressKeepsTheBestScoreAndStarsAndAdvances() {
		Boot();
		LevelProgress progress = Locator.GetLevelProgress();
		progress.SetProgress(1, 3, 500);
		// A later result with fewer stars but a higher score keeps the best of each: 3 stars and
		// 900.
		progress.SetProgress(1, 1, 900);
		Assert.Equal(3, progress.GetStars(1));
		Assert.Equal(900, progress.GetScore(1));
		Assert.Equal(2, progress.GetCurrentLevel());
		Assert.True(progress.HasCompleted(1));
		Assert.False(progress.HasCompleted(2));
		progress.SetProgress(2, 2, 100);
		// Level 1's 3 stars plus level 2's 2 stars give 5.
		Assert.Equal(5, progress.GetTotalStarCount());
	}

	[Fact]
	public void TheSquareWithAHoleLevelHasASquareLayout() {
		GridType[][] grid = new SquareWithHoleLevelProvider().GetLevelData(1).baseData;
		Assert.All(grid, row => Assert.Equal(grid.Length, row.Length));
		Assert.DoesNotContain(GridType.EMPTY, grid[0]);
	}

	[Fact]
	public void AStorePurchaseGrantsCoinsOnceWhenPaid() {
		Boot();
		Finance finance = Locator.GetFinance();
		int before = finance.GetBalance();
		string result = null;
		// Makes the next store payment succeed.
		GoogleIAB.PayForTests(true);
		Locator.GetStore().PurchaseItem(StoreItemType.GOLD_140, () => result = "paid", () => result = "failed");
		host.Wait(1);
		Assert.Equal("paid", result);
		Assert.Equal(before + 140, finance.GetBalance());
		// Nothing is left owned, so a restart grants nothing more.
		Restart();
		Assert.Equal(before + 140, Locator.GetFinance().GetBalance());
	}
}
