/*
 * Runs a browser-hosted asteroid defence game from one page. A zero-length storyboard acts as the
 * frame timer: its Completed handler, Loop, runs one frame and then restarts it. Loop picks an
 * intro, a paused wait or the main game step based on Game.gameState. The intro steps its own
 * physics world, in which letter bodies fall onto a ground and are blown apart. The main step uses
 * a zero-gravity world in which asteroids are pulled toward the planet, split when destroyed and
 * shot by guns the player buys and drags. The mouse handlers only record position and button
 * flags, which the loops read on the next frame, and cross-frame game state lives in the static
 * Game class.
 */
using System;
using System.IO;
using System.Windows;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Ink;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using System.Windows.Threading;
using FarseerPhysics.Collision.Shapes;
using System.Windows.Browser;
using System.Xml;
using System.Globalization;

namespace Asteroid_Command
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Used as a frame timer rather than an animation. It has zero duration, so it completes
        /// almost at once, and every branch of Loop calls Begin again, which keeps the frames
        /// running one after another on the UI thread.
        /// </summary>
        private Storyboard gameLoop = new Storyboard();

        private KeyHandler keyHandler = new KeyHandler();
        private Camera camera = new Camera();

        /// <summary>
        /// Each asteroid here owns a body in world and a child element in AsteroidLayer. Removing
        /// one has to drop both, as MainGameLoop and RestartGame do.
        /// </summary>
        private List<Asteroid> asteroids = new List<Asteroid>();
        private List<Bullet> bullets = new List<Bullet>();
        private List<Gun> guns = new List<Gun>();
        private List<Explosion> explosions = new List<Explosion>();
        private List<Star> stars = new List<Star>();
        private List<Level> levels = new List<Level>();
        private List<Ground> grounds = new List<Ground>();
        private List<Letter> letters = new List<Letter>();

        /// <summary>
        /// world has zero gravity, so asteroid motion comes only from the forces applied in
        /// MainGameLoop. introWorld has a gravity of 5 sim units per second squared downward, so
        /// the intro letters fall.
        /// </summary>
        private World world;
        private World introWorld;

        /// <summary>
        /// Counts intro frames, not time. The blast comes after frame 300 and play starts after
        /// frame 700, so the intro's real length depends on the frame rate.
        /// </summary>
        private int introFrameCounter;
        private Explosion introExplosion;
        /// <summary>
        /// Makes sure the intro blast and its forces happen only once.
        /// </summary>
        private bool intrExplosionStarted = false;

        private TimeSpan _minimumGameLoopDuration = TimeSpan.FromMilliseconds(1);
        private Planet planet;

        /// <summary>
        /// FrameStartTime is reset on every frame. ElapsedGameTime is the wall-clock gap since the
        /// previous frame and is used directly as the physics step.
        /// </summary>
        private GameTime _gameTime;

        /// <summary>
        /// Pixel position relative to the whole host content, since GetPosition(null) is used. The
        /// gun loop shifts it so that the centre of the content is (0,0).
        /// </summary>
        private Point mousePosition;

        /// <summary>
        /// The button handlers set these two flags together and always to opposite values.
        /// </summary>
        private bool mouseLeftButtonUp = true;
        private bool mouseLeftbuttonDown = false;

        Random random = new Random();

        DispatcherTimer levelDispatcherTimer = new DispatcherTimer();

        /// <summary>
        /// Set when a gun reports isSelected and cleared by NextLevel and on entering the Playing
        /// level state. While it is set in Building, the Upgrades panel shows it.
        /// </summary>
        Gun selectedGun;

        string hostName = "";

        public MainPage()
        {
            InitializeComponent();
            hostName = HtmlPage.Document.DocumentUri.Host;
            Tracker.TrackFeature("START",hostName);
            HighScoreHandler.UpdateHighScoreList();
            MouseAim.IsHitTestVisible = false;
            // 30 display pixels per simulation unit. Every ToSimUnits and ToDisplayUnits call
            // below uses this ratio, so 500 px is about 16.67 sim units and 3 sim units is 90 px.
            ConvertUnits.SetDisplayUnitToSimUnitRatio(30);
            keyHandler.HookEvents(this);
            this.MouseMove += new MouseEventHandler(MouseMoveEventHandler);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(MouseLeftButtonDownEventHandler);
            this.MouseLeftButtonUp += new MouseButtonEventHandler(MouseLeftButtonUpEventHandler);

            gameLoop.Duration = TimeSpan.FromMilliseconds(0);
            gameLoop.Completed += new EventHandler(Loop);
            gameLoop.Begin();

            _gameTime = new GameTime();
            _gameTime.GameStartTime = DateTime.Now;
            _gameTime.FrameStartTime = DateTime.Now;
            _gameTime.ElapsedGameTime = TimeSpan.Zero;
            _gameTime.TotalGameTime = TimeSpan.Zero;
            // The game world has no gravity, while the intro world pulls downward. The two are
            // stepped separately, by MainGameLoop and IntroLoop.
            world = new World(new Vector2(0, 0));
            introWorld = new World(new Vector2(0, 5));
            // Levels must be loaded before StartGame, because NextLevel indexes levels by
            // Game.currentLevel straight away.
            LoadXMLLevels(ref levels);
            // Adds 1000 background stars at random pixel positions in [-5000, 5000) on both axes.
            // Each axis size is 1 or 2, because Next(1, 3) excludes 3.
            for (int i = 0; i < 1000; i++)
            {
                StarLayer.Children.Add(
                    new Star(GameContent, new Vector2(random.Next(-5000, 5000), random.Next(-5000, 5000)), new Vector2(random.Next(1, 3), random.Next(1, 3))));
            }

            Button buySatelliteButton = (Button)Build.FindName("ButtonBuy");
            buySatelliteButton.Click +=new RoutedEventHandler(ButtonShopBuy_Click);
            // StartGame builds the planet and the first level's asteroids while GameContent is
            // still hidden. The intro scene is then built, and the state is set last, so Loop
            // starts in the intro branch.
            StartGame();
            StartIntro();
            Game.gameState = Game.GameStates.Intro;
        }

        /// <summary>
        /// Builds the intro scene in introWorld: a ground body at (450, 500) px and letter bodies
        /// above it at negative Y. Two letters sit at height -100 and the rest form a row at -400,
        /// 50 px apart, so gravity makes them fall and land on the ground at different times.
        /// </summary>
        private void StartIntro()
        {
            camera.zoomLevel = 0.8f;
            camera.UpdateNoAsteroid(IntroContent);
            grounds.Add(new Ground(IntroRegularLayer, introWorld, new Vector2(450,500)));
            letters.Add(new Letter(IntroRegularLayer, introWorld, new Vector2(425,-100), "m_b.png"));
            letters.Add(new Letter(IntroRegularLayer, introWorld, new Vector2(475, -100), "m_y.png"));
            letters.Add(new Letter(IntroRegularLayer, introWorld, new Vector2(250, -400), "LargeD.png"));
            letters.Add(new Letter(IntroRegularLayer, introWorld, new Vector2(300, -400), "e.png"));
            letters.Add(new Letter(IntroRegularLayer, introWorld, new Vector2(350, -400), "v.png"));
            letters.Add(new Letter(IntroRegularLayer, introWorld, new Vector2(400, -400), "e.png"));
            letters.Add(new Letter(IntroRegularLayer, introWorld, new Vector2(450, -400), "l.png"));
            letters.Add(new Letter(IntroRegularLayer, introWorld, new Vector2(500, -400), "o.png"));
            letters.Add(new Letter(IntroRegularLayer, introWorld, new Vector2(550, -400), "p.png"));
            letters.Add(new Letter(IntroRegularLayer, introWorld, new Vector2(600, -400), "e.png"));
            letters.Add(new Letter(IntroRegularLayer, introWorld, new Vector2(650, -400), "d.png"));
            introFrameCounter = 0;
        }

        private void StartGame()
        {
            // Game.currentLevel is set to -1 so that the increment in NextLevel lands on index 0.
            Game.Restart();
            GameOverUI.Visibility = Visibility.Collapsed;
            planet = new Planet(PlanetLayer, world, new Vector2(0, 0));
            Game.currentLevel = -1;
            NextLevel();
        }

        private void Loop(object sender, EventArgs e)
        {
            // Only the visibility of the three content groups is switched here. The branch then
            // runs that frame's logic, and each branch restarts the storyboard.
            if (Game.gameState == Game.GameStates.Intro)
            {
                GameContent.Visibility = Visibility.Collapsed;
                UI.Visibility = Visibility.Collapsed;
                IntroContent.Visibility = Visibility.Visible;
                IntroLoop();
            }
            else if (Game.gameState == Game.GameStates.Paused)
            {
                // Paused only restarts the storyboard and keeps the frame clock current, so no
                // simulation or UI update runs until the state changes, and the paused time is not
                // stepped on resume.
                Cursor = Cursors.Arrow;
                _gameTime.FrameStartTime = DateTime.Now;
                gameLoop.Begin();
            }
            else
            {
                IntroContent.Visibility = Visibility.Collapsed;
                GameContent.Visibility = Visibility.Visible;
                UI.Visibility = Visibility.Visible;
                MainGameLoop();

            }

        }

        private void IntroLoop()
        {
            // Same frame-time bookkeeping as MainGameLoop, so the elapsed step stays short when
            // play begins.
            _gameTime.ElapsedGameTime = DateTime.Now - _gameTime.FrameStartTime;
            _gameTime.FrameStartTime = DateTime.Now;
            _gameTime.TotalGameTime = DateTime.Now - _gameTime.GameStartTime;

            foreach (Ground ground in grounds)
            {
                ground.Update();
            }

            foreach (Letter letter in letters)
            {
                letter.Update();
            }
            // The intro world is stepped by the real elapsed seconds of the last frame.
            introWorld.Step((float)_gameTime.ElapsedGameTime.TotalSeconds);
            if (introFrameCounter > 300 && intrExplosionStarted == false)
            {
                Vector2 explosionPos = new Vector2(450, 500);
                introExplosion = new Explosion(IntroExplosionLayer, explosionPos, new Vector2(2, 2));
                foreach (Letter letter in letters)
                {

                    // Vector from the letter to the blast point in sim units; the blast point is
                    // (15, 16.67). The force size is 2500 minus the distance, so nearer letters
                    // are pushed harder. It is applied along the negated direction, away from the
                    // blast. A letter 5 units away gets a force of 2495.
                    Vector2 aimPush = ConvertUnits.ToSimUnits(explosionPos) - letter.compundFixture[0].Body.Position;
                    float aimLength = (aimPush).Length();
                    aimLength = 2500 - aimLength;
                    aimPush.Normalize();
                    letter.compundFixture[0].Body.ApplyForce(-(aimPush * aimLength));
                }
                PlaySound("Sounds/Explosion.mp3");
                intrExplosionStarted = true;
            }

            // A click skips the rest of the intro. The state change takes effect on the next Loop
            // call, which the Begin below schedules.
            if (mouseLeftbuttonDown == true)
            {
                Game.gameState = Game.GameStates.Playing;
            }

            if (introFrameCounter > 700)
            {
                Game.gameState = Game.GameStates.Playing;
            }
            if (introExplosion != null)
            {
                introExplosion.Update();
            }


            gameLoop.Begin();
            introFrameCounter++;
        }

        /// <summary>
        /// Runs one game frame in a fixed order: planet, explosions, asteroids (including
        /// splitting), bullets, guns, level completion, camera and UI. The physics step comes last,
        /// so every force and removal made this frame is applied before the bodies move.
        /// </summary>
        private void MainGameLoop()
        {
            float totalAsteroidPlanetDistance = 0;
            _gameTime.ElapsedGameTime = DateTime.Now - _gameTime.FrameStartTime;
            _gameTime.FrameStartTime = DateTime.Now;
            _gameTime.TotalGameTime = DateTime.Now - _gameTime.GameStartTime;
            // The n0 format adds thousands separators and no decimals, so 1234567 shows as "X
            // 1,234,567" under a culture that uses commas.
            TextPeopleOnPlanet.Text = "X " + string.Format("{0:n0}", Game.peopleOnPlanet);
            planet.Update();
            #region Explosion
            // Finished explosions are collected first and removed afterwards, because a List
            // cannot be changed while foreach is iterating over it.
            List<Explosion> deletedExplosionList = new List<Explosion>();
            foreach (Explosion explosion in explosions)
            {
                explosion.Update();
                if (explosion.isCompleted == true)
                {
                    deletedExplosionList.Add(explosion);
                }
            }
            foreach (Explosion explosion in deletedExplosionList)
            {
                explosions.Remove(explosion);
                ExplosionLayer.Children.Remove(explosion);
            }
            #endregion
            #region Update asteroid
            List<Asteroid> deletedAsteroidList = new List<Asteroid>();
            Vector2 asteroidToPlanetVector = new Vector2();
            foreach (Asteroid asteroid in asteroids)
            {
                // The vector from the asteroid to the planet in sim units. It is used for the
                // damping below and for the average distance the camera uses.
                asteroidToPlanetVector = planet.fixture.Body.Position - asteroid.compundFixture[0].Body.Position;
                Vector2 aimNormVec = planet.fixture.Body.Position - asteroid.compundFixture[0].Body.Position;
                aimNormVec.Normalize();
                if (Game.levelState == Game.LevelStates.Playing)
                {
                    // A steady pull toward the planet, scaled by mass so that every asteroid gets
                    // the same acceleration of 0.5 sim units per second squared.
                    asteroid.compundFixture[0].Body.ApplyForce(aimNormVec * asteroid.compundFixture[0].Body.Mass * 0.5f);
                    // Until any asteroid's speed goes above 5, every asteroid gets an extra kick
                    // on each frame. Once the flag is set, no further kicks are applied for the
                    // rest of the level.
                    if (Game.isInitalLevelForceApplied == false)
                    {
                        Vector2 v2 = new Vector2(0, 1);

                        Vector2 v3 = aimNormVec;

                        // The aim angle is measured from (0,1), and a random offset in
                        // [-targetAngleDiff, 0) is added to it. Converting back with (sin, -cos)
                        // and negating gives the kick direction, which is the aim direction turned
                        // by that offset. With an offset of 0, -v3 equals aimNormVec, so the kick
                        // points straight at the planet.
                        double angle = Math.Atan2(v3.Y,v3.X) - Math.Atan2(v2.Y, v2.X);
                        angle = angle +( (-asteroid.targetAngleDiff) + (asteroid.targetAngleDiff * random.NextDouble()));
                        v3.X = (float)Math.Sin(angle);
                        v3.Y = -(float)Math.Cos(angle);
                        asteroid.compundFixture[0].Body.ApplyForce(-v3 * asteroid.compundFixture[0].Body.Mass * 10);
                        Vector2 velocity = asteroid.compundFixture[0].Body.LinearVelocity;
                        if (velocity.Length() > 5)
                        {
                            Game.isInitalLevelForceApplied = true;
                        }
                    }
                }
                // The damping is 3 divided by the distance to the planet, so it grows as the
                // asteroid closes in. At 10 sim units it is 0.3, and at 2 units it is 1.5.
                asteroid.compundFixture[0].Body.LinearDamping = 1f / (asteroidToPlanetVector).Length() * 3f;
                asteroid.Update();

                if (asteroid.readyToDelete)
                {
                    deletedAsteroidList.Add(asteroid);
                }
                totalAsteroidPlanetDistance += (asteroidToPlanetVector).Length();
            }
            // Averages the distances for the camera. With no asteroids the total stays 0.
            if (asteroids.Count > 0)
            {
                totalAsteroidPlanetDistance = totalAsteroidPlanetDistance / asteroids.Count;
            }
            foreach (Asteroid asteroid in deletedAsteroidList)
            {
                // asteroidNewScale is half the parent's scaleX. The split happens only while it
                // is above 0.2, so each generation halves. For example, a parent of scale 1 gives
                // children with a base of 0.5, and a parent of scale 0.4 gives none.
                float asteroidNewScale = asteroid.scaleX / 2;
                // Position and velocity are read before the body is removed from the world, so the
                // fragments can start from them.
                Vector2 asteroidPostion = ConvertUnits.ToDisplayUnits(asteroid.compundFixture[0].Body.Position);
                Vector2 asteroidVelocity = asteroid.compundFixture[0].Body.LinearVelocity;
                world.RemoveBody(asteroid.compundFixture[0].Body);
                asteroids.Remove(asteroid);
                AsteroidLayer.Children.Remove(asteroid);
                PlaySound("Sounds/Explosion.mp3");

                // The explosion is four times the asteroid's scale, but never smaller than 1 on X.
                // A scale of 0.2 gives 0.8, which becomes (1, 1).
                Vector2 explosionSize = new Vector2(asteroid.scaleX * 4, asteroid.scaleY * 4);

                if (explosionSize.X < 1)
                {
                    explosionSize.X = 1;
                    explosionSize.Y = 1;
                }

                explosions.Add(new Explosion(ExplosionLayer, asteroidPostion, explosionSize));
                
                // An asteroid marked deleteDestroy leaves no fragments.
                if (asteroid.deleteDestroy == false && asteroidNewScale > 0.2f)
                {
                    // Creates 2 or 3 fragments and spreads them evenly around a circle. For 3
                    // fragments the angles are 0, 2.09 and 4.19 radians.
                    int numberofAsteroid = random.Next(2, 4);
                    var angle = 6.28f / numberofAsteroid;
                    for (int i = 0; i < numberofAsteroid; i++)
                    {
                        var dx = Convert.ToSingle(Math.Cos(angle * i));
                        var dy = Convert.ToSingle(Math.Sin(angle * i));
                        Vector2 childDirection = new Vector2(dx * random.Next(1, 20), dy * random.Next(1, 20));
                        childDirection.Normalize();
                        // Each fragment starts 50 to 199 px from the parent along its angle. Its
                        // scale is the halved parent scale times a factor in [0.5, 1.5), so a
                        // parent of scale 1 gives fragments of 0.25 to 0.75.
                        int childrenDistance = random.Next(50, 200);
                        float childrenScale = Convert.ToSingle(random.NextDouble() + 0.5f);
                        float rotation = Convert.ToSingle(random.NextDouble());
                        if (asteroidNewScale > 0.2f)
                        {
                            Vector2 childrenPos = new Vector2(asteroidPostion.X + dx * childrenDistance, asteroidPostion.Y + dy * childrenDistance);
                            Asteroid childAsteroid = new Asteroid(AsteroidLayer, world, childrenPos, new Vector2(0, 0), 0, Utils.GetRandomAsteroidName(), asteroidNewScale * childrenScale, asteroidNewScale * childrenScale, false);
                            // Fragments inherit the parent's velocity scaled by the halved scale.
                            // A parent of scale 1 moving at (4, 0) gives fragments moving at (2,
                            // 0). The fragments are created with a targetAngleDiff of 0.
                            childAsteroid.compundFixture[0].Body.LinearVelocity = asteroidVelocity *asteroidNewScale;
                            asteroids.Add(childAsteroid);
                        }
                    }
                }
            }
            deletedAsteroidList.Clear();
            #endregion
            #region Update Bullets
            List<Bullet> deletedBullets = new List<Bullet>();
            foreach (Bullet bullet in bullets)
            {
                
                bullet.Update();
                if (bullet.isTimeToDelete == true)
                {
                    deletedBullets.Add(bullet);
                }
            }
            // The body leaves the physics world, the element leaves the layer and the entry leaves
            // the list, so nothing refers to the bullet afterwards.
            foreach (Bullet deletedBullet in deletedBullets)
            {
                world.RemoveBody(deletedBullet.fixture.Body);
                BulletLayer.Children.Remove(deletedBullet);
                bullets.Remove(deletedBullet);
            }
            deletedBullets.Clear();
            #endregion
            #region Update guns
            List<Gun> removedSatellite = new List<Gun>();
                foreach (Gun gun in guns)
                {
                    // Converts the mouse position to coordinates centred on the middle of the host
                    // content, which is where the camera places the world origin.
                    Vector2 mousePositionRelativeToCanvas = new Vector2(Convert.ToSingle(mousePosition.X - Application.Current.Host.Content.ActualWidth / 2), Convert.ToSingle(mousePosition.Y - Application.Current.Host.Content.ActualHeight / 2));
                    gun.Update(mousePositionRelativeToCanvas, camera.zoomLevel, bullets);
                    // While the button is held in the Playing level state, every gun is asked to
                    // fire on each frame.
                    if (mouseLeftbuttonDown && Game.levelState == Game.LevelStates.Playing)
                    {
                        if (gun != null)
                        {
                            gun.Fire();
                        }
                    }
                    // The gun raises this flag, and it is cleared here, so each request plays the
                    // sound once.
                    if (gun.playFireSound == true)
                    {
                        PlaySound("Sounds/GunFire2.mp3");
                        gun.playFireSound = false;
                    }
                    if (gun.isTimeToDelete == true)
                    {
                        PlaySound("Sounds/Explosion.mp3");
                        explosions.Add(new Explosion(ExplosionLayer, ConvertUnits.ToDisplayUnits(gun.fixture.Body.Position), new Vector2(3,3)));
                        removedSatellite.Add(gun);
                    }
                    #region selected gun and dragging
                    // If more than one gun reports isSelected, the last one in the list becomes
                    // selectedGun. The select box is centred on the gun by scaling its sim
                    // position by the zoom, converting that to pixels and then to canvas
                    // coordinates, and subtracting half the box size.
                    if (gun.isSelected == true)
                    {
                        selectedGun = gun;
                        SelectBox.Visibility = Visibility.Visible;
                        Vector2 GunPosition = Utils.PositionRelativeToCanvas(ConvertUnits.ToDisplayUnits(selectedGun.fixture.Body.Position * camera.zoomLevel));
                        SelectBox.SetValue(Canvas.LeftProperty, GunPosition.X - SelectBox.ActualWidth / 2);
                        SelectBox.SetValue(Canvas.TopProperty, GunPosition.Y - SelectBox.ActualHeight / 2);
                        if (mouseLeftButtonUp == false)
                        {
                            if (gun.isDragged == true)
                            {
                                // Dividing by the zoom undoes the display scaling. At zoom 0.5, a
                                // mouse 100 px right of centre maps to 200 px, which is 6.67 sim
                                // units.
                                gun.fixture.Body.Position = ConvertUnits.ToSimUnits(mousePositionRelativeToCanvas * (1 / camera.zoomLevel));

                            }
                        }
                        else
                        {
                            // Releasing the button ends any drag. The gun stays selected.
                            gun.isDragged = false;
                        }
                    }
                    #endregion
                }
                // Destroyed guns are removed after the loop, because the guns list cannot change
                // while foreach runs over it.
                foreach (Gun gun1 in removedSatellite)
                {
                    RemoveGun(gun1);
                    guns.Remove(gun1);
                }
                removedSatellite.Clear();
                #endregion
            #region level declaration
            if (CheckLevelCompleted() == true)
            {
                NextLevel();
            }
            #endregion
            Game.Update();
            // The camera is centred on the world origin, and the average asteroid distance is
            // passed in pixels, so an average of 20 sim units becomes 600 px.
            camera.Update(GameContent, ConvertUnits.ToDisplayUnits(new Vector2(0, 0)), ConvertUnits.ToDisplayUnits(totalAsteroidPlanetDistance));
            MouseAim.SetValue(Canvas.LeftProperty, mousePosition.X - MouseAim.ActualWidth / 2);
            MouseAim.SetValue(Canvas.TopProperty, mousePosition.Y - MouseAim.ActualHeight / 2);
            TextScore.Text = "Score: " + Game.playerScore.ToString();
            TextMoney.Text = "Money: " + Game.playerMoney + "$";
            keyHandler.IsKeyPressed(Key.Up);
            if (Game.gameState == Game.GameStates.Playing)
            {
                // Each level state shows its own panel. The Playing state hides the cursor in
                // favour of MouseAim and drops the gun selection.
                if (Game.levelState == Game.LevelStates.LevelDesc)
                {
                    Cursor = Cursors.Arrow;
                    MouseAim.Visibility = Visibility.Collapsed;
                    LevelStartUI.Visibility = Visibility.Visible;
                }
                else if (Game.levelState == Game.LevelStates.Building)
                {
                    BuildUI.Visibility = Visibility.Visible;
                    if (selectedGun != null)
                    {
                        Upgrades.Visibility = Visibility.Visible;
                        Upgrades.Update(selectedGun);
                    }

                }
                else if (Game.levelState == Game.LevelStates.Playing)
                {
                    this.Cursor = Cursors.None;
                    MouseAim.Visibility = Visibility.Visible;
                    BuildUI.Visibility = Visibility.Collapsed;
                    Upgrades.Visibility = Visibility.Collapsed;
                    SelectBox.Visibility = Visibility.Collapsed;
                    selectedGun = null;
                }

            }
            else if (Game.gameState == Game.GameStates.GameOver)
            {
                // The game-over setup runs once per game over. It starts the text timer, picks
                // either the new-high-score entry or the list, and hides the list's opacity for
                // the fade.
                if (Game.isGameOverAnimationStarted == false)
                {
                    GameOverText.StartTimer();
                    Game.isGameOverAnimationStarted = true;

                    if(HighScoreHandler.isHighScore(Game.playerScore) == true)
                    {
                        NewHighScore.Visibility = Visibility.Visible;
                        highScoreList.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ShowHighScoreList();
                        NewHighScore.Visibility = Visibility.Collapsed;
                        highScoreList.Visibility = Visibility.Visible;
                    }
                    
                    highScoreList.Opacity = 0;
                }
                GameOverUI.Visibility = Visibility.Visible;
                if (highScoreList.Opacity < 1)
                {
                    // The fade adds 0.002 per frame, so it takes about 500 frames to reach full
                    // opacity.
                    highScoreList.Opacity += 0.002;
                }
                // Once the scores have been both uploaded and downloaded, the list is refreshed
                // and shown on every frame.
                if (HighScoreHandler.isHighScoreUploaded == true && HighScoreHandler.isHighScoreDownloaded == true)
                {
                    highScoreList.UpdateHighScoreList();
                    highScoreList.Visibility = Visibility.Visible;
                }


            }
            // The step length is the real time of the last frame, so a slow frame produces a long
            // step.
            world.Step((float)_gameTime.ElapsedGameTime.TotalSeconds);
            gameLoop.Begin();
        }

        /// <summary>
        /// Moves to the next level: it clears the selection, enters the LevelDesc state, spawns
        /// that level's asteroids, fills in the level texts, resets the zoom, adds 40 money and
        /// sets a 120-frame completion countdown.
        /// </summary>
        private void NextLevel()
        {
            selectedGun = null;
            Game.levelState = Game.LevelStates.LevelDesc;
            // Completion is reported only when the index before the increment is above 0.
            if (Game.currentLevel > 0)
            {
                Tracker.TrackFeature("LEVEL_" + Convert.ToString(Game.currentLevel) + "_COMPLETED",hostName);
            }
            
            Game.currentLevel++;
            // After the last level, the index is pulled back so the last level repeats. With 5
            // levels, 4 becomes 5 and then returns to 4.
            if (Game.currentLevel > levels.Count - 1)
            {
                Game.currentLevel--;
            }
            foreach (AsteroidLevelData data in levels[Game.currentLevel].listAsteroidLevelData)
            {
                // Asteroids come from the parsed level data and start with zero velocity. They
                // only move once the Playing state applies forces.
                asteroids.Add(new Asteroid(AsteroidLayer, world, data.asteroidPosition, new Vector2(0, 0), data.targetAngleDiff, data.imageName, data.scale, data.scale,false));
            }
            TextBlock levelName = (TextBlock)LevelStartUI.FindName("TextLevelName");
            levelName.Text = levels[Game.currentLevel].name;
            TextBlock levelDescription = (TextBlock)LevelStartUI.FindName("TextLevelDescription");
            levelDescription.Text = levels[Game.currentLevel].description;
            BuildUI.Visibility = Visibility.Collapsed;
            camera.zoomLevel = 0f;
            Game.playerMoney += 40;
            Game.levelCompleteCountDown = 120;
        }

        /// <summary>
        /// Tears down every asteroid, every gun and the planet, taking each out of both the world
        /// and its layer, and then rebuilds through StartGame.
        /// </summary>
        private void RestartGame()
        {
            foreach (Asteroid asteroid in asteroids)
            {
                world.RemoveBody(asteroid.compundFixture[0].Body);
                asteroid.compundFixture.Clear();
                AsteroidLayer.Children.Remove(asteroid);
            }
            asteroids.Clear();
            foreach (Gun satellite in guns)
            {
                RemoveGun(satellite);

            }
            guns.Clear();
            world.RemoveBody(planet.fixture.Body);
            PlanetLayer.Children.Remove(planet);
            StartGame();
        }

        /// <summary>
        /// The gun's element sits in BulletLayer, not a layer of its own. The satellite count is
        /// decremented so that it matches the guns list.
        /// </summary>
        void RemoveGun(Gun gun)
        {
            world.RemoveBody(gun.fixture.Body);
            BulletLayer.Children.Remove(gun);
            Game.numberOfsatellites--;

        }

        /// <summary>
        /// Once the field is empty, the countdown drops by one per call. With the countdown at 120,
        /// the method returns false for 120 frames and true on the 121st, which gives a pause
        /// before NextLevel.
        /// </summary>
        bool CheckLevelCompleted()
        {
            if (asteroids.Count == 0)
            {
                if (Game.levelCompleteCountDown <= 0)
                {
                    return true;
                }
                else
                {
                    Game.levelCompleteCountDown--;
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Each sound gets its own MediaElement, so sounds can overlap. The element is added to
        /// MediaContainer to play and is removed from it by media_MediaEnded when playback
        /// finishes.
        /// </summary>
        private void PlaySound(string uri)
        {
            MediaElement media = new MediaElement();
            media.Source = new Uri(uri, UriKind.Relative);
            media.AutoPlay = true;
            media.Position = new TimeSpan(0);
            media.MediaEnded += new RoutedEventHandler(media_MediaEnded);
            MediaContainer.Children.Add(media);
        }

        private void LoadXMLLevels(ref List<Level> levels)
        {
            // The en-US culture makes decimal values such as "0.5" parse with a point, whatever
            // the user's locale is.
            CultureInfo culture = new CultureInfo("en-US");
            using XmlReader xmlReader = XmlReader.Create("Levels.xml");
            // Holds the name of the last start element, so each Text node is assigned to the field
            // named by its enclosing element.
            String text = "";
            Level level = null;
            AsteroidLevelData asteroidData = null;
            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.Element:
                        text = xmlReader.Name;
                        if (text == "Level")
                        {
                            // A new Level is created at each Level start tag and added to the list
                            // at its end tag. Asteriod elements work the same way, going into the
                            // current level's asteroid list.
                            level = new Level();
                        }
                        if(text == "Asteriod")
                        {
                            asteroidData = new AsteroidLevelData();
                        }
                        break;
                    case XmlNodeType.Text:
                        if (text == "PositionX")
                        {
                            // Positions are parsed as integers, so a value with a fractional part
                            // throws.
                            asteroidData.asteroidPosition.X = Convert.ToInt32(xmlReader.Value);
                        }
                        else if(text == "PositionY")
                        {
                            asteroidData.asteroidPosition.Y = Convert.ToInt32(xmlReader.Value);
                        }
                        else if (text == "Scale")
                        {
                            asteroidData.scale = Convert.ToSingle(xmlReader.Value, culture);
                        }
                        else if (text == "TargetAngleDiff")
                        {
                            asteroidData.targetAngleDiff = Convert.ToSingle(xmlReader.Value, culture);
                        }
                        else if(text =="ImageName")
                        {
                            asteroidData.imageName = xmlReader.Value;
                        }
                        else if(text=="Name")
                        {
                            level.name = xmlReader.Value;
                        }
                        else if(text=="Description")
                        {
                            level.description = xmlReader.Value;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (xmlReader.Name == "Level")
                        {
                            levels.Add(level);
                        }
                        else if (xmlReader.Name == "Asteriod")
                        {
                            level.listAsteroidLevelData.Add(asteroidData);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private void ShowHighScoreList()
        {
            HighScoreHandler.UpdateHighScoreList();
            highScoreList.UpdateHighScoreList();
        }

        #region eventListeners


        /// <summary>
        /// Only stores the position. It is read on the next frame.
        /// </summary>
        private void MouseMoveEventHandler(object sender, MouseEventArgs e)
        {   
            mousePosition = e.GetPosition(null);
        }

        private void MouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e)
        {
            mouseLeftbuttonDown = true;
            mouseLeftButtonUp = false;
        }

        private void MouseLeftButtonUpEventHandler(object sender, MouseButtonEventArgs e)
        {
            mouseLeftbuttonDown = false;
            mouseLeftButtonUp = true;
        }

        private void ButtonRestart_Click(object sender, RoutedEventArgs e)
        {
            RestartGame();

        }

        /// <summary>
        /// Pausing here stops the simulation while the feedback panel is open. The pause button
        /// then reads "Resume" so the player can continue.
        /// </summary>
        private void ButtonFeedback_Click(object sender, RoutedEventArgs e)
        {
            Game.gameState = Game.GameStates.Paused;
            ButtonPause.Content = "Resume";
            SendFeedback.Visibility = Visibility.Visible;
        }

        void media_MediaEnded(object sender, RoutedEventArgs e)
        {
            MediaContainer.Children.Remove((MediaElement)sender);
        }

        /// <summary>
        /// Costs 10 money. It tries the four spots 500 px from the origin first, then up to 996
        /// random points in [-1000, 1000). It takes the first spot that is at least 3 sim units (90
        /// px) from every gun. If no spot qualifies after 1000 tries, the last random point is used
        /// anyway.
        /// </summary>
        private void ButtonShopBuy_Click(object sender, RoutedEventArgs e)
        {
            if (Game.playerMoney >= 10)
            {
                Random Rnd = new Random();
                Vector2 constructionPosition = new Vector2(0, 0);
                for (int i = 0; i < 1000; i++)
                {

                    if (i == 0)
                    {
                        constructionPosition.X = 0;
                        constructionPosition.Y = -500;
                    }
                    if (i == 1)
                    {
                        constructionPosition.X = 0;
                        constructionPosition.Y = 500;
                    }
                    if (i == 2)
                    {
                        constructionPosition.X = 500;
                        constructionPosition.Y = 0;
                    }
                    if (i == 3)
                    {
                        constructionPosition.X = -500;
                        constructionPosition.Y = 0;
                    }
                    if (i > 3)
                    {
                        constructionPosition.X = Rnd.Next(-1000, 1000);
                        constructionPosition.Y = Rnd.Next(-1000, 1000);
                    }

                    bool isItSuitable = true;
                    foreach (Gun gun in guns)
                    {
                        float distance = (gun.fixture.Body.Position - ConvertUnits.ToSimUnits(constructionPosition)).Length();
                        if (distance < 3)
                        {
                            isItSuitable = false;
                        }
                    }
                    if (isItSuitable == true)
                    {
                        break;
                    }

                }
                guns.Add(new Gun(guns, BulletLayer, world, constructionPosition, new Vector2(0, 1), 1, 1));
                Game.playerMoney -= 10;
                Game.numberOfsatellites++;
            }
            // The construction hint is hidden and its margin reset even when there is not enough
            // money to buy.
            TextBlock textConstruction = (TextBlock)BuildAdvice.FindName("TextConstructionText");
            textConstruction.Visibility = Visibility.Collapsed;
            BuildAdvice.Margin = new Thickness(0,0,0,0);
        }
        #endregion

        /// <summary>
        /// Toggles only between Paused and Playing. A click in any other state does nothing.
        /// </summary>
        private void ButtonPause_Click(object sender, RoutedEventArgs e)
        {
            if (Game.gameState == Game.GameStates.Paused)
            {

                Game.gameState = Game.GameStates.Playing;
                ButtonPause.Content = "Pause";
            }
            else if (Game.gameState == Game.GameStates.Playing)
            {
                Game.gameState = Game.GameStates.Paused;
                ButtonPause.Content = "Resume";

            }
        }
    }
}
