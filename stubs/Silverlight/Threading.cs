// Stand-in for Silverlight's Dispatcher, DispatcherTimer and Storyboard: no clock of their own,
// they run from the frames that the host program (stubs/Host) drives.
using System;
using System.Collections.Generic;
using System.Windows.Media.Animation;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        List<Action> queued = new List<Action>();
        internal List<DispatcherTimer> timers = new List<DispatcherTimer>();
        internal List<Storyboard> begun = new List<Storyboard>();

        /// <summary>
        /// Returns nothing, whereas Silverlight's BeginInvoke returns a DispatcherOperation.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            lock (queued)
            {
                queued.Add(a);
            }
        }

        // One frame: work queued before it, then due timers, then begun storyboards.
        internal void RunFrame()
        {
            List<Action> work;
            lock (queued)
            {
                work = new List<Action>(queued);
                queued.Clear();
            }
            foreach (Action a in work)
            {
                Run(a);
            }
            foreach (DispatcherTimer timer in timers.ToArray())
            {
                if (timers.Contains(timer) && DateTime.Now >= timer.due)
                {
                    timer.due = DateTime.Now + timer.Interval;
                    Run(timer.RaiseTick);
                }
            }
            List<Storyboard> boards = new List<Storyboard>(begun);
            begun.Clear();
            foreach (Storyboard board in boards)
            {
                Run(board.RaiseCompleted);
            }
        }

        internal static void Run(Action a)
        {
            try
            {
                a();
            }
            catch (Exception ex)
            {
                Application.Current.RaiseUnhandled(ex);
            }
        }
    }

    public class DispatcherTimer
    {
        internal DateTime due;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            due = DateTime.Now + Interval;
            List<DispatcherTimer> timers = Deployment.Current.Dispatcher.timers;
            if (!timers.Contains(this))
            {
                timers.Add(this);
            }
        }

        public void Stop()
        {
            Deployment.Current.Dispatcher.timers.Remove(this);
        }

        internal void RaiseTick()
        {
            if (Tick != null) Tick(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard
    {
        public Duration Duration { get; set; }
        public event EventHandler Completed;

        // Nothing is animated: a begun storyboard completes at the next frame.
        public void Begin()
        {
            System.Collections.Generic.List<Storyboard> begun = Deployment.Current.Dispatcher.begun;
            if (!begun.Contains(this))
            {
                begun.Add(this);
            }
        }

        internal void RaiseCompleted()
        {
            if (Completed != null) Completed(this, EventArgs.Empty);
        }
    }
}
