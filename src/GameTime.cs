using System;

namespace Asteroid_Command
{
    /// <summary>
    /// Frame timing kept by MainPage: when the game and the current frame started, the time since
    /// the last frame and since the start.
    /// </summary>
    public class GameTime
    {
        public DateTime GameStartTime;
        public DateTime FrameStartTime;
        public TimeSpan ElapsedGameTime;
        public TimeSpan TotalGameTime;
    }
}
