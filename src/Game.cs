/*
 * Holds the game's state in static fields shared by all screens, which change it by writing the
 * fields directly. Restart puts every field it touches back to start values, and each call to
 * Update eases the population toward the requested figure and switches to GameOver once it reaches
 * zero.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework;

namespace Asteroid_Command
{
    public static class Game
    {
        public enum GameStates { Intro, Menu, Playing, Paused, GameOver}
        public enum LevelStates { LevelDesc, Building, Playing }

        /// <summary>
        /// Typed long but set to int.MaxValue.
        /// </summary>
        private const long START_PEOPLE_ON_PLANET = int.MaxValue;

        #region "VARIABLES"

        public static long peopleOnPlanet = 0;

        /// <summary>
        /// Initialised from peopleOnPlanet, which is 0 at that point, so both start at 0 until
        /// Restart runs.
        /// </summary>
        public static long requestedPeopleOnPlanet = peopleOnPlanet;

        public static GameStates gameState = GameStates.Playing;
        public static LevelStates levelState = LevelStates.LevelDesc;
       

        public static int numberOfsatellites = 0;

        public static bool isGameOverAnimationStarted = false;

        public static int playerScore = 0;
        public static int playerMoney = 0;

        public static int currentLevel = -1;

        public static bool isInitalLevelForceApplied = true;

        public static int levelCompleteCountDown = 120;


        #endregion
        
        public static void Update()
        {
            if (requestedPeopleOnPlanet < peopleOnPlanet)
            {
                // Strangleing, plague like effect.
                long differance = peopleOnPlanet - requestedPeopleOnPlanet;
                // The population drops by an eighth of the gap, rounded down: with 800 people and
                // 0 requested it falls by 100 to 700, then by 87 to 613.
                peopleOnPlanet-= differance/8;
                // The drop never exceeds the gap, so this clamp only matters when the requested
                // value is negative.
                if (peopleOnPlanet < 0)
                    peopleOnPlanet = 0;
            }

            // Before Restart has run peopleOnPlanet is 0, so an Update at that point ends the game
            // at once.
            if (peopleOnPlanet <= 0)
            {
                gameState = GameStates.GameOver;
            }
            
        }

        public static void Restart()
        {
            isGameOverAnimationStarted = false;
            gameState = GameStates.Playing;
            // We start at the inital level desc.
            levelState = LevelStates.LevelDesc;
            numberOfsatellites = 0;
            peopleOnPlanet = START_PEOPLE_ON_PLANET;
            // Set after peopleOnPlanet so the two match and Update applies no decline at the
            // start.
            requestedPeopleOnPlanet = peopleOnPlanet;
            playerMoney = 0;
            playerScore = 0;

        }

    }
}
