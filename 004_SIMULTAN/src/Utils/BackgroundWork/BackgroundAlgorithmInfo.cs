using System;
using System.ComponentModel;

namespace SIMULTAN.Utils.BackgroundWork
{
    /// <summary>
    /// Passed to an algorithm that runs as one step of a <see cref="BackgroundWorker"/>. The step covers the
    /// progress range from <see cref="StartProgress"/> to <see cref="EndProgress"/> of the whole work
    /// </summary>
    public class BackgroundAlgorithmInfo
    {
        #region Properties

        /// <summary>
        /// The worker that runs the work
        /// </summary>
        public BackgroundWorker Worker { get; }
        /// <summary>
        /// The arguments of the worker's DoWork event
        /// </summary>
        public DoWorkEventArgs EventArgs { get; }
        /// <summary>
        /// The progress (percent) of the whole work when this step starts
        /// </summary>
        public int StartProgress { get; }
        /// <summary>
        /// The progress (percent) of the whole work when this step ends
        /// </summary>
        public int EndProgress { get; }
        /// <summary>
        /// The text shown to the user during this step
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Returns True when the user has asked to cancel the work
        /// </summary>
        public bool CancellationPending => Worker.CancellationPending;

        #endregion

        /// <summary>
        /// Initializes a new instance of the BackgroundAlgorithmInfo class
        /// </summary>
        /// <param name="worker">The worker that runs the work</param>
        /// <param name="eventArgs">The arguments of the worker's DoWork event</param>
        /// <param name="startProgress">The progress (percent) when this step starts</param>
        /// <param name="endProgress">The progress (percent) when this step ends</param>
        /// <param name="text">The text shown to the user during this step</param>
        public BackgroundAlgorithmInfo(BackgroundWorker worker, DoWorkEventArgs eventArgs, int startProgress, int endProgress, string text)
        {
            this.Worker = worker;
            this.EventArgs = eventArgs;
            this.StartProgress = startProgress;
            this.EndProgress = endProgress;
            this.Text = text;
        }

        /// <summary>
        /// Reports the progress of this step to the worker, mapped into the range of the step
        /// </summary>
        /// <param name="stepProgress">The progress of this step, from 0 (started) to 1 (finished)</param>
        public void ReportProgress(double stepProgress)
        {
            stepProgress = Math.Max(0.0, Math.Min(1.0, stepProgress));
            int progress = StartProgress + (int)Math.Round((EndProgress - StartProgress) * stepProgress);
            Worker.ReportProgress(progress, new BackgroundUserState(Text));
        }
    }
}
