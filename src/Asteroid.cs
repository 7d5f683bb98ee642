/*
 * Represents a falling asteroid whose picture and physics body come from the same scaled bitmap.
 * The constructor loads and resizes the image, traces it into fixtures, pushes the body against
 * the target vector and spins it. Collisions during play either wear it down through bullet hits,
 * which draw cracks onto the bitmap and add score, or take people off the planet on impact. In
 * both end cases it only sets the delete flags. Update must run each frame to place the image over
 * the body and to freeze the body while the level is being built.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using FarseerPhysics.Dynamics;
using System.Windows.Media.Imaging;
using Microsoft.Xna.Framework;

namespace Asteroid_Command
{
    public class Asteroid : ContentControl
    {
        /// <summary>
        /// Fixtures traced from the bitmap; element 0's body is the one that is positioned, pushed,
        /// drawn and frozen, so tracing must give at least one fixture.
        /// </summary>
        public List<Fixture> compundFixture;

        private Image image = new Image();

        /// <summary>
        /// Set to the body's mass once the body is built and lowered by 200 for each bullet
        /// contact; the asteroid counts as destroyed at zero or below.
        /// </summary>
        private float health = 1;
        public float scaleX = 1;
        public float scaleY = 1;
        private Vector2 targetVector;
        private Random rand = new Random();
        /// <summary>
        /// Neither flag removes anything in this class, so whatever holds the asteroid must read
        /// them; readyToDelete asks for removal, and deleteDestroy marks a planet impact (true) as
        /// opposed to being shot down (false).
        /// </summary>
        public bool deleteDestroy = false;
        public bool readyToDelete = false;
        /// <summary>
        /// Mass at construction, used as the denominator when working out how many cracks to draw.
        /// </summary>
        private float origninalHealth = 0;
        private WriteableBitmap crackBitmap;
        private WriteableBitmap targetBitmap;
        public float targetAngleDiff;
        public Asteroid(Canvas canvas_, World world_, Vector2 position_, Vector2 targetVector_, float targetAngleDiff_, string imageName, float scaleX_, float scaleY_, bool isStatic_)
        {
            scaleX = scaleX_;
            scaleY = scaleY_;
            targetVector = targetVector_;
            targetAngleDiff = targetAngleDiff_;
            //create graphics
            targetBitmap = Utils.LoadBitmap("/Asteroid_Command;component/Images/" + imageName);


            //resize image;
            targetBitmap = targetBitmap.Resize((int)(targetBitmap.PixelWidth * scaleX), (int)(targetBitmap.PixelHeight * scaleY), WriteableBitmapExtensions.Interpolation.NearestNeighbor);
            targetBitmap.Invalidate();
            image.Source = targetBitmap;
            // Kept hidden until the first Update has placed it over the body.
            image.Visibility = Visibility.Collapsed;

            this.Content = image;

            canvas_.Children.Add(this);

            //create physics object
            compundFixture = Utils.ImageToPolygonBody(targetBitmap, world_, 100f);

            // Stamp reused for every crack drawn when a bullet hits.
            crackBitmap = Utils.LoadBitmap("/Asteroid_Command;component/Images/asteriodCrack3.png");


            // A static body stays put until Update sees the level in its Playing state.
            if (isStatic_ == true)
            {
                compundFixture[0].Body.BodyType = BodyType.Static;
            }
            else
            {
                compundFixture[0].Body.BodyType = BodyType.Dynamic;
            }
            compundFixture[0].Body.Position = ConvertUnits.ToSimUnits(position_);
            
            //setup some properties
            Random rand = new Random();
            // Next excludes its upper bound, so the push is 5 or 6 times the reversed target
            // vector.
            int randomScaler = rand.Next(5, 7);
            compundFixture[0].Body.ApplyForce( - targetVector * randomScaler);
            foreach (Fixture f in compundFixture)
            {
                f.Body.UserData = "ASTEROID";
                f.OnCollision += new CollisionEventHandler(OnCollision);
                f.CollisionCategories = CollisionCategory.Cat1;
                f.CollidesWith = CollisionCategory.All;
                f.Body.LinearDamping = 0;
                f.Restitution = 0;
                // Each fixture applies its own random torque in [-10000, 10000).
                f.Body.ApplyTorque(rand.Next(-10000, 10000));
            }

            // Health equals mass, so heavier asteroids need more 200-point hits: a mass of 1000
            // needs 5.
            health = compundFixture[0].Body.Mass;
            origninalHealth = health;
        }





        /// <summary>
        /// Returning true always lets the contact go ahead, and effects apply only while the level
        /// is Playing; either fixture may belong to the bullet or the planet, so both user data
        /// tags are checked.
        /// </summary>
        private bool OnCollision(Fixture fixtureA, Fixture fixtureB, FarseerPhysics.Dynamics.Contacts.Contact contact)
        {
            Body ownBody = fixtureA.Body;
            Body otherBody = fixtureB.Body;

            if (Game.levelState == Game.LevelStates.Playing)
            {
                //check if asteroid has been hit
                if ((String)ownBody.UserData == "BULLET" || (String)otherBody.UserData == "BULLET")
                {
                    health -= 200;

                    //update bitmap
                    float healthPercentage = health / origninalHealth;
                    // The number of cracks shrinks with the health left: going from 1000 to 800
                    // gives 0.8, so i runs from 0 to 7 for 8 cracks, and at zero or below none are
                    // drawn.
                    for (int i = 0; i < 10 * healthPercentage; i++)
                    {
                        System.Windows.Media.Color mycolor = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);

                        int pixelX = rand.Next(0, targetBitmap.PixelWidth);
                        int pixelY = rand.Next(0, targetBitmap.PixelHeight);
                        int width = rand.Next(0, targetBitmap.PixelWidth);
                        int height = rand.Next(0, targetBitmap.PixelHeight);

                        // Each rotation replaces the stamp, so the rotations pile up from one hit
                        // to the next.
                        crackBitmap = crackBitmap.Rotate(rand.Next(0, 359));
                        // Multiply blending darkens the asteroid under a random part of the stamp
                        // at a random spot.
                        targetBitmap.Blit(new System.Windows.Point(pixelX, pixelY), crackBitmap, new Rect(0, 0, width, height), mycolor, WriteableBitmapExtensions.BlendMode.Multiply);
                    }
                    if (health <= 0)
                    {
                        // A kill adds a bonus of a thousandth of the mass on top of the one point
                        // given for each hit below.
                        Game.playerScore += System.Convert.ToInt16(compundFixture[0].Body.Mass * 0.001);
                        readyToDelete = true;
                        deleteDestroy = false;
                    }
                    //add the score
                    Game.playerScore += 1;
                }
                else if ((String)ownBody.UserData == "PLANET" || (String)otherBody.UserData == "PLANET")
                {
                    // An impact costs 700000 people for each health point left, so an asteroid
                    // already worn down costs fewer.
                    Game.requestedPeopleOnPlanet -= System.Convert.ToInt64(health * 700000);
                    readyToDelete = true;
                    deleteDestroy = true;
                }
            }
            return true;
        }

        /// <summary>
        /// Called each frame; it maps the body's pose into render transforms and matches the body
        /// type to the level state.
        /// </summary>
        public void Update()
        {
            //Transforms
            //create the scale transformer
            ScaleTransform scaleTransform = new ScaleTransform();
            scaleTransform.ScaleX = 1;
            scaleTransform.ScaleY = 1;

            //create the rotate transformer
            RotateTransform rotateTransform = new RotateTransform();
            // The body rotation is in radians, while the render transform takes degrees.
            rotateTransform.Angle = compundFixture[0].Body.Rotation * 180 / Math.PI;

            //create the translate transformer
            TranslateTransform translateTransform = new TranslateTransform();
            // Subtracting half the rendered size centres the image on the body position.
            translateTransform.X = ConvertUnits.ToDisplayUnits(compundFixture[0].Body.Position.X) - image.ActualWidth / 2;
            translateTransform.Y = ConvertUnits.ToDisplayUnits(compundFixture[0].Body.Position.Y) - image.ActualHeight / 2;

            //set the transformations for the image
            TransformGroup myRenderTransformGroup = new TransformGroup();
            myRenderTransformGroup.Children.Add(scaleTransform);
            myRenderTransformGroup.Children.Add(rotateTransform);
            myRenderTransformGroup.Children.Add(translateTransform);

            image.RenderTransform = myRenderTransformGroup;
            // Rotation pivots about the centre of the image.
            image.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
            image.Visibility = Visibility.Visible;


            if (Game.gameState == Game.GameStates.Playing)
            {
                if (Game.levelState == Game.LevelStates.Playing)
                {
                    // Switching back to Dynamic releases asteroids that were created static or
                    // frozen during building.
                    if (compundFixture[0].Body.BodyType == BodyType.Static)
                    {
                        //turn the asteroid dynamic
                        compundFixture[0].Body.BodyType = BodyType.Dynamic;
                        
                    }
                }
                else if (Game.levelState == Game.LevelStates.Building)
                {
                    // Moving asteroids are frozen while building, so they wait in place.
                    if (compundFixture[0].Body.BodyType == BodyType.Dynamic)
                    {
                        //turn it static
                        compundFixture[0].Body.BodyType = BodyType.Static;
                    }
                }
            }
        }
    }
}
