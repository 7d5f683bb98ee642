// One test a job of the game, played through the host page as a player would.
using System;
using Xunit;

/// <summary>
/// Each test opens its own GamePage in a using block. When the block ends, the host is stopped and
/// any unexpected page error fails the test. The game server is started once and stays running
/// across tests, and parallel runs are off for the assembly.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartShowsTheIntroAndStarsAndReportsToTheServer()
    {
        using (GamePage page = new GamePage())
        {
            string intro = page.Do("wait 5", "show");
            Assert.Equal(12, GamePage.Canvas(intro, "IntroRegularLayer")[0]);
            // WaitForServer returns the log whether or not the text arrived within the frames
            // given. It is the Assert.Contains calls that fail when the high scores request or the
            // START report never reaches the server.
            string log = page.WaitForServer("high scores:", 120);
            Assert.Contains("feature: START host: localhost", page.WaitForServer("feature: START", 120));
            Assert.Contains("high scores:", log);
            // SkipIntro's screen already shows the first level. Its star layer must hold 1000
            // items.
            Assert.Equal(1000, GamePage.Canvas(page.SkipIntro(), "StarLayer")[0]);
        }
    }

    [Fact]
    public void IntroLettersFallAreThrownAtFrame300AndTheIntroEndsAfter700()
    {
        using (GamePage page = new GamePage())
        {
            // Canvas gives the count at [0] and then x, y pairs, so item k's y sits at index 2k+2.
            // The loop below starts at 4, the second item, and steps by 2 through the rest.
            double[] before = GamePage.Canvas(page.Do("wait 10", "show"), "IntroRegularLayer");
            double[] after = GamePage.Canvas(page.Do("wait 60", "show"), "IntroRegularLayer");
            // Each letter's y (after the ground) has grown.
            for (int i = 4; i < before.Length; i += 2) Assert.True(after[i] > before[i]);
            // Counting waits from the page's start, 10 and 60 make 70, and 200 more is 270 with no
            // explosion yet. Another 60 gives 330 with one, so the throw must fall between 270 and
            // 330.
            Assert.Equal(0, GamePage.Canvas(page.Do("wait 200", "show"), "IntroExplosionLayer")[0]);
            Assert.Equal(1, GamePage.Canvas(page.Do("wait 60", "show"), "IntroExplosionLayer")[0]);
            // At 630 frames the level description is not up yet. WaitFor then allows up to 150
            // more in steps of 10, so it must appear by frame 780.
            Assert.DoesNotContain("First contact", page.Do("wait 300", "show"));
            page.WaitFor("First contact", 150);
        }
    }

    [Fact]
    public void LevelDescriptionLeadsToBuildMode()
    {
        using (GamePage page = new GamePage())
        {
            string screen = page.SkipIntro();
            Assert.Contains("First contact", screen);
            Assert.Contains("Two asteroids are falling towards the planet.", screen);
            screen = page.Do("click ButtonStartBuildMode", "wait 2", "show");
            Assert.DoesNotContain("First contact", screen);
            Assert.Contains("[Buy satellite gun 10$]", screen);
            Assert.Contains("Buy a satellite gun to defend the planet.", screen);
        }
    }

    [Fact]
    public void BuyingAGunCostsTenAndPlacesItAtAFreeSpot()
    {
        using (GamePage page = new GamePage())
        {
            // Build mode opens with 40. Two guns at 10 each leave 40 - 2×10 = 20.
            Assert.Equal(40, GamePage.Number(page.StartBuilding(), "Money: "));
            string screen = page.Do("click ButtonBuy", "wait 2", "click ButtonBuy", "wait 2", "show");
            Assert.Equal(20, GamePage.Number(screen, "Money: "));
            double[] guns = GamePage.Canvas(screen, "BulletLayer");
            Assert.Equal(2, guns[0]);
            // Each gun's x and y are joined into one string, so two guns on the same spot would
            // make the strings equal and fail the test.
            Assert.NotEqual(guns[1] + "," + guns[2], guns[3] + "," + guns[4]);
            Assert.DoesNotContain("Buy a satellite gun to defend the planet.", screen);
        }
    }

    [Fact]
    public void SelectedGunShowsItsUpgradeAndCanBeDragged()
    {
        using (GamePage page = new GamePage())
        {
            page.StartBuilding();
            // Pressing on the gun's image selects it, which shows its level and the price of the
            // next one.
            string screen = page.Do("click ButtonBuy", "wait 2", "down Gun/image", "wait 2", "show");
            Assert.Contains("Level 1", screen);
            Assert.Contains("[Upgrade to Level 2 20$]", screen);
            double[] before = GamePage.Canvas(screen, "BulletLayer");
            screen = page.Do("move 600 450", "wait 5", "up", "wait 5", "show");
            double[] after = GamePage.Canvas(screen, "BulletLayer");
            // Released at 600, 450, the gun's x and y must each lie within 10 of that point. Its x
            // must also have moved more than 100 from where the buy placed it.
            Assert.InRange(after[1], 590, 610);
            Assert.InRange(after[2], 440, 460);
            Assert.True(Math.Abs(before[1] - after[1]) > 100);
            // The selection box follows the gun.
            System.Windows.FrameworkElement box = (System.Windows.FrameworkElement)((System.Windows.FrameworkElement)System.Windows.Application.Current.RootVisual).FindName("SelectBox");
            // The box is found by name from the application's root visual. Its Canvas.Left must
            // land in the same 590 to 610 band as the gun's x.
            Assert.InRange(box.GetDouble(System.Windows.Controls.Canvas.LeftProperty), 590, 610);
        }
    }

    [Fact]
    public void UpgradingTheSelectedGunCostsItsPrice()
    {
        using (GamePage page = new GamePage())
        {
            page.StartBuilding();
            // The mouse is released before the upgrade click. Money goes 40 - 10 for the gun - 20
            // for Level 2 = 10, and the next upgrade is priced 30.
            string screen = page.Do("click ButtonBuy", "wait 2", "down Gun/image", "wait 2", "up", "click ButtonUpgrade", "wait 2", "show");
            Assert.Contains("Level 2", screen);
            Assert.Contains("[Upgrade to Level 3 30$]", screen);
            Assert.Equal(10, GamePage.Number(screen, "Money: "));
        }
    }

    [Fact]
    public void StartingALevelNeedsAGun()
    {
        using (GamePage page = new GamePage())
        {
            // StartBuilding buys nothing, so StartingNeedsAGun first meets build mode with no gun
            // at all.
            page.StartBuilding();
            page.StartingNeedsAGun();
        }
    }

    [Fact]
    public void HeldFireDestroysAndSplitsAnAsteroid()
    {
        using (GamePage page = new GamePage())
        {
            page.StartBuilding();
            // rocks[1] and rocks[2] are the first asteroid's x and y. They are read in build mode
            // after buying and upgrading one gun.
            double[] rocks = GamePage.Canvas(page.Do("click ButtonBuy", "wait 2", "down Gun/image", "wait 2", "up", "click ButtonUpgrade", "wait 2", "show"), "AsteroidLayer");
            // The gun turns to the mouse while building, then fires while the button is held.
            page.Do("move " + rocks[1] + " " + rocks[2], "wait 60", "click ButtonStartLevel");
            bool split = false;
            long score = 0;
            // This runs up to 40 rounds of 10 frames, each pressing on an asteroid. The first
            // level opens with 2 asteroids, so a count above 2 means one has split.
            for (int i = 0; i < 40 && !split; i++)
            {
                string screen = page.Do("down Asteroid/Image", "wait 10", "show");
                split = GamePage.Canvas(screen, "AsteroidLayer")[0] > 2;
                // Score is read every round, so the value checked after the loop comes from the
                // round that saw the split, or from the last round.
                score = GamePage.Number(screen, "Score: ");
            }
            Assert.True(split);
            Assert.True(score > 2);
        }
    }

    [Fact]
    public void AFinishedLevelLeadsToTheNextWithFortyMore()
    {
        using (GamePage page = new GamePage())
        {
            // StartLevel buys one gun, so play begins with 40 - 10 = 30. The number after "X " is
            // the people count.
            string screen = page.StartLevel();
            Assert.Equal(30, GamePage.Number(screen, "Money: "));
            long people = GamePage.Number(screen, "X ");
            // This waits up to 900 frames for the next level's title. By then money must be 30 +
            // 40 = 70, people fewer than at the start, and asteroids 3.
            screen = page.WaitFor("Rising storm", 900);
            Assert.Contains("Three asteroids this time.", screen);
            Assert.Equal(70, GamePage.Number(screen, "Money: "));
            Assert.True(GamePage.Number(screen, "X ") < people);
            Assert.Equal(3, GamePage.Canvas(screen, "AsteroidLayer")[0]);
        }
    }

    [Fact]
    public void GameOverTakesANameAndShowsItInTheList()
    {
        using (GamePage page = new GamePage())
        {
            page.StartLevel();
            page.WaitFor("Rising storm", 900);
            // Level 2 starts with no further buying. Within 1200 frames it must end in game over
            // with 0 people.
            page.Do("click ButtonStartBuildMode", "wait 2", "click ButtonStartLevel");
            string screen = page.WaitFor("GAME OVER", 1200);
            Assert.Equal(0, GamePage.Number(screen, "X "));
            Assert.Contains("textBoxHighScorePlayerName: Enter your name", screen);
            // Only 10 frames are allowed here, because the level-completion report is expected in
            // the log from the end of level 1, long before game over.
            Assert.Contains("feature: LEVEL_1_COMPLETED host: localhost", page.WaitForServer("LEVEL_1", 10));
            // The placeholder goes at a click; an empty name is refused.
            screen = page.Do("down textBoxHighScorePlayerName", "up", "click ButtonSaveHighScore", "wait 2", "show");
            // After the save click the text box is still listed with no text and no placeholder,
            // which is how the refused empty name shows.
            Assert.Contains("textBoxHighScorePlayerName: ", screen);
            Assert.DoesNotContain("Enter your name", screen);
            screen = page.Do("type textBoxHighScorePlayerName Game Over Tester", "click ButtonSaveHighScore");
            Assert.Contains("high score: Game Over Tester 0", page.WaitForServer("Game Over Tester", 120));
            // The save reaches the server first. WaitFor then gives the list up to 120 frames to
            // show the name, with the Save button gone.
            screen = page.WaitFor("Game Over Tester", 120);
            Assert.Contains("High scores", screen);
            Assert.DoesNotContain("[Save]", screen);
        }
    }

    [Fact]
    public void PauseStopsTheGameAndResumeGoesOn()
    {
        using (GamePage page = new GamePage())
        {
            page.StartLevel();
            double[] playing = GamePage.Canvas(page.Do("wait 60", "show"), "AsteroidLayer");
            string screen = page.Do("wait 10", "click ButtonPause", "wait 2", "show");
            Assert.Contains("[Resume]", screen);
            double[] paused = GamePage.Canvas(screen, "AsteroidLayer");
            // Assert.Equal compares the whole arrays, count and every position, so nothing may
            // move during the 120 paused frames.
            Assert.Equal(paused, GamePage.Canvas(page.Do("wait 120", "show"), "AsteroidLayer"));
            // The time spent paused is not played in one step: two frames back move less than
            // the ten before the pause.
            double[] resumed = GamePage.Canvas(page.Do("click ButtonPause", "wait 2", "show"), "AsteroidLayer");
            Assert.True(Math.Abs(resumed[1] - paused[1]) < Math.Abs(paused[1] - playing[1]));
            // Thirty frames after resuming, the button reads Pause again and the asteroids are no
            // longer where they stopped.
            screen = page.Do("wait 30", "show");
            Assert.Contains("[Pause]", screen);
            Assert.NotEqual(paused, GamePage.Canvas(screen, "AsteroidLayer"));
        }
    }

    [Fact]
    public void RestartClearsGunsAndGoesBackToTheFirstLevelWithOnePlanet()
    {
        using (GamePage page = new GamePage())
        {
            page.StartLevel();
            // Restart is clicked 30 frames into play. The guns on BulletLayer must go, and the
            // first level's two asteroids, one planet and 40 money must come back.
            string screen = page.Do("wait 30", "click ButtonRestart", "wait 2", "show");
            Assert.Contains("First contact", screen);
            Assert.Equal(0, GamePage.Canvas(screen, "BulletLayer")[0]);
            Assert.Equal(1, GamePage.Canvas(screen, "PlanetLayer")[0]);
            Assert.Equal(2, GamePage.Canvas(screen, "AsteroidLayer")[0]);
            Assert.Equal(40, GamePage.Number(screen, "Money: "));
            // One planet body: an asteroid that reaches it costs the people once.
            page.Do("click ButtonStartBuildMode", "wait 2", "click ButtonBuy", "wait 2", "click ButtonStartLevel");
            screen = page.WaitFor("Rising storm", 900);
            Assert.InRange(GamePage.Number(screen, "X "), 800000000, 1000000000);
        }
    }

    [Fact]
    public void FeedbackIsSentIntactAndBackClosesIt()
    {
        using (GamePage page = new GamePage())
        {
            page.SkipIntro();
            string screen = page.Do("click ButtonFeedback", "wait 2", "show");
            Assert.Contains("[Resume]", screen);
            Assert.Contains("[Send]", screen);
            // The typed name and text carry & and =, which separate fields in URL-encoded data.
            // The server line matching them exactly shows they arrived unsplit.
            page.Do("type textBoxName Ann & Bob", "type textBoxEmail ann@example.com", "type textBoxFeedback a=b & c", "click ButtonSendFeedback");
            screen = page.Do("wait 2", "show");
            Assert.Contains("Thank you for your feedback!", screen);
            Assert.DoesNotContain("[Send]", screen);
            Assert.Contains("feedback: Ann & Bob <ann@example.com>: a=b & c", page.WaitForServer("feedback:", 120));
            // Back leaves the thank-you view, so neither its message nor its Back button stays on
            // screen.
            screen = page.Do("click ButtonBack", "wait 2", "show");
            Assert.DoesNotContain("Thank you for your feedback!", screen);
            Assert.DoesNotContain("[Back]", screen);
        }
    }

    [Fact]
    public void AnUnhandledErrorIsReportedToThePage()
    {
        using (GamePage page = new GamePage())
        {
            // This is set before the error so that Dispose skips its check for page: lines, which
            // this test expects.
            page.errorExpected = true;
            page.SkipIntro();
            // A key past the handler's table throws in the game's key handler.
            string output = page.Do("key 300", "wait 2");
            // The error reaches the page as a script that throws an Error naming an unhandled
            // error in the Silverlight application. The output line carries the page: prefix that
            // Dispose otherwise rejects.
            Assert.Contains("page: throw new Error(\"Unhandled Error in Silverlight Application ", output);
            // The game keeps running after the report: five frames later the first level's
            // description is still shown.
            Assert.Contains("First contact", page.Do("wait 5", "show"));
        }
    }
}
