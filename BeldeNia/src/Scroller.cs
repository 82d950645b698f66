using System.Timers;

namespace BeldeNia
{
    /// <summary>
    /// The play-back state of the simulation: the move being shown (its index in the current
    /// job and the job's offset in the view's move list), how far along it the tool is, the speed
    /// ratio and the timer that moves it on. The timer is stopped until play starts.
    /// </summary>
    public class Scroller
    {
        public Timer ScrollTimer;
        /// <summary>Index of the move in the current job's MoveList.</summary>
        public int CurrentMoveId;
        /// <summary>Offset of the current job's first move in the view's move list.</summary>
        public int CurrentMoveStart;
        /// <summary>Progress along the program, between the move's c0 and c1.</summary>
        public double CurrentMoveProgress;
        /// <summary>Machine time run per real time.</summary>
        public double ScrollRatio = 1;
        public bool Paused;

        public Scroller(double refreshTime)
        {
            ScrollTimer = new Timer(refreshTime) { AutoReset = true, Enabled = false };
        }

        /// <summary>Stops play and goes back to the first move at speed 1, with no move selected.</summary>
        public void Reset(ViewForm viewForm)
        {
            ScrollTimer.Stop();
            CurrentMoveId = 0;
            CurrentMoveStart = 0;
            CurrentMoveProgress = 0;
            ScrollRatio = 1;
            Paused = false;
            viewForm.ObjCollection.SetMoveSelection(null);
        }
    }
}
