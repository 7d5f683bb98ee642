/*
 * Scales lengths and vectors between screen pixels and physics units by one shared ratio,
 * multiplying towards pixels and dividing towards physics units.
 */
using Microsoft.Xna.Framework;

namespace Asteroid_Command
{
    /// <summary>
    /// Converts between display pixels and physics simulation units. MainPage sets the ratio
    /// before any body is made.
    /// </summary>
    public static class ConvertUnits
    {
        /// <summary>
        /// Display pixels per simulation unit, 1 until set; with 50, ToSimUnits turns 100 pixels
        /// into 2 units and ToDisplayUnits turns 2 units back into 100 pixels.
        /// </summary>
        private static float displayUnitsToSimUnitsRatio = 1f;

        public static void SetDisplayUnitToSimUnitRatio(float displayUnitsPerSimUnit)
        {
            displayUnitsToSimUnitsRatio = displayUnitsPerSimUnit;
        }

        public static float ToDisplayUnits(float simUnits)
        {
            return simUnits * displayUnitsToSimUnitsRatio;
        }

        public static Vector2 ToDisplayUnits(Vector2 simUnits)
        {
            return simUnits * displayUnitsToSimUnitsRatio;
        }

        public static float ToSimUnits(float displayUnits)
        {
            return displayUnits / displayUnitsToSimUnitsRatio;
        }

        public static Vector2 ToSimUnits(Vector2 displayUnits)
        {
            return displayUnits / displayUnitsToSimUnitsRatio;
        }
    }
}
