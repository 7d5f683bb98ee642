// The rules and branches the jobs rest on.
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Asteroid_Command;
using Xunit;

public class RuleTests
{
    [Fact]
    public void PeopleDecayAnEighthOfTheGapAndTheGameEndsAtZero()
    {
        // Game's state is static and shared between tests, so Restart comes first and each value
        // is set here.
        Game.Restart();
        Game.peopleOnPlanet = 1000;
        Game.requestedPeopleOnPlanet = 200;
        // Gap 200 - 1000 = -800; an eighth is -100, giving 900.
        Game.Update();
        Assert.Equal(900, Game.peopleOnPlanet);
        Game.requestedPeopleOnPlanet = 895;
        // Gap -5: an eighth of it is under one, so the count stays at 900 and play goes on.
        Game.Update();
        Assert.Equal(900, Game.peopleOnPlanet);
        Assert.Equal(Game.GameStates.Playing, Game.gameState);
        Game.requestedPeopleOnPlanet = -10000;
        // Gap -10900: an eighth is -1362, which would go below zero, so the count stops at 0 and
        // the game is over.
        Game.Update();
        Assert.Equal(0, Game.peopleOnPlanet);
        Assert.Equal(Game.GameStates.GameOver, Game.gameState);
    }

    [Fact]
    public void BuyingAndUpgradingNeedTheMoneyAndUpgradesStopAtLevelFive()
    {
        using (GamePage page = new GamePage())
        {
            page.StartBuilding();
            // 5 is below the gun's price of 10, so no gun appears.
            Game.playerMoney = 5;
            string screen = page.Do("click ButtonBuy", "wait 2", "show");
            Assert.Equal(0, GamePage.Canvas(screen, "BulletLayer")[0]);
            Game.playerMoney = 10;
            // With exactly 10 the gun is bought and nothing is left, so the upgrade at 20 is
            // refused and it stays Level 1.
            page.Do("click ButtonBuy", "wait 2", "down Gun/image", "wait 2", "up", "click ButtonUpgrade", "wait 2");
            Assert.Contains("Level 1", page.Do("show"));
            Game.playerMoney = 1000;
            // Five clicks but only four upgrades, 2 to 5, costing 20 + 30 + 40 + 50; the fifth is
            // refused at level 5.
            for (int i = 0; i < 5; i++) page.Do("click ButtonUpgrade", "wait 2");
            screen = page.Do("show");
            Assert.Contains("Level 5", screen);
            Assert.DoesNotContain("[Upgrade to", screen);
            Assert.Equal(1000 - 20 - 30 - 40 - 50, GamePage.Number(screen, "Money: "));
        }
    }

    [Fact]
    public void AnAsteroidThatHitsAGunDestroysIt()
    {
        using (GamePage page = new GamePage())
        {
            page.StartBuilding();
            double[] rocks = GamePage.Canvas(page.Do("click ButtonBuy", "wait 2", "show"), "AsteroidLayer");
            // The gun is dropped on the first asteroid's position, so the hit comes right after
            // the start.
            page.Do("down Gun/image", "wait 2", "move " + rocks[1] + " " + rocks[2], "wait 2", "up", "wait 2", "click ButtonStartLevel");
            string screen = page.Do("wait 10", "show");
            Assert.Equal(0, GamePage.Canvas(screen, "BulletLayer")[0]);
            Assert.True(GamePage.Canvas(screen, "ExplosionLayer")[0] >= 1);
            // With no gun left, the next level's start is refused until one is bought.
            page.WaitFor("Rising storm", 900);
            page.Do("click ButtonStartBuildMode", "wait 2");
            page.StartingNeedsAGun();
        }
    }

    [Fact]
    public void PastTheLastLevelTheLastOneRepeats()
    {
        using (GamePage page = new GamePage())
        {
            page.StartLevel();
            // From level index 2, finishing shows "Meteor shower" with four asteroids again, and
            // the index stays 2.
            Game.currentLevel = 2;
            Assert.Equal(4, GamePage.Canvas(page.WaitFor("Meteor shower", 900), "AsteroidLayer")[0]);
            Assert.Equal(2, Game.currentLevel);
        }
    }

    [Fact]
    public void TheTopTenTakesAnyScoreUntilFullThenOnlyOnesBeatingTheLowest()
    {
        HighScoreHandler.HighScoreScore.Clear();
        // Nine scores, 100 down to 92: the list is not full, so even 0 gets in.
        for (int i = 0; i < 9; i++) HighScoreHandler.HighScoreScore.Add((100 - i).ToString());
        Assert.True(HighScoreHandler.isHighScore(0));
        HighScoreHandler.HighScoreScore.Add("50");
        // The tenth entry fills the list; a tie with the lowest, 50, is refused and 51 is taken.
        Assert.False(HighScoreHandler.isHighScore(50));
        Assert.True(HighScoreHandler.isHighScore(51));
    }

    [Fact]
    public void WithTheServerDownTheUploadEndsAndTheListStaysAsItWas()
    {
        using (GamePage page = new GamePage(1))
        {
            page.SkipIntro();
            HighScoreHandler.HighScoreName.Clear();
            HighScoreHandler.HighScoreScore.Clear();
            HighScoreHandler.UploadNewHighScore("nobody", 5);
            // Both lists were cleared first, so if they are still empty after the flags are set,
            // the failed exchange left them as they were.
            for (int i = 0; i < 600 && !(HighScoreHandler.isHighScoreUploaded && HighScoreHandler.isHighScoreDownloaded); i++) page.Do("wait 1");
            Assert.True(HighScoreHandler.isHighScoreUploaded && HighScoreHandler.isHighScoreDownloaded);
            Assert.Empty(HighScoreHandler.HighScoreName);
        }
    }

    [Fact]
    public void KeysAreHeldUntilReleasedOrFocusIsLostAndOutOfRangeKeysReadUp()
    {
        KeyHandler keys = new KeyHandler();
        UserControl control = new UserControl();
        keys.HookEvents(control);
        control.RaiseKeyDown(Key.Up);
        control.RaiseKeyDown(Key.Space);
        Assert.True(keys.IsKeyPressed(Key.Up));
        control.RaiseKeyUp(Key.Up);
        Assert.False(keys.IsKeyPressed(Key.Up));
        Assert.True(keys.IsKeyPressed(Key.Space));
        control.RaiseLostFocus();
        Assert.False(keys.IsKeyPressed(Key.Space));
        // 400 and -1 lie outside the key table and read as not pressed.
        Assert.False(keys.IsKeyPressed((Key)400));
        Assert.False(keys.IsKeyPressed((Key)(-1)));
    }
}
