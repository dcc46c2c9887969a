/*
 * Runs a BackgroundWorker while driving the overlay view model. StartTask resets and shows the
 * overlay, subscribes to the worker's progress and completion events and starts it. Progress
 * reports update the percentage and text, and completion hides the overlay and releases the
 * worker.
 */
using SIMULTAN.Utils.BackgroundWork;
using System;
using System.ComponentModel;

namespace GeometryViewer.View.BackgroundTaskOverlay
{
    public class BackgroundTaskManager
    {
        public BackgroundTaskOverlayVM VM { get; private set; }

        public BackgroundTaskManager()
        {
            VM = new BackgroundTaskOverlayVM();
        }

        /// <summary>
        /// The overlay is reset before the worker starts, so the title, text and progress of a
        /// previous task are not shown. RunWorkerAsync throws if the worker is already busy.
        /// </summary>
        public void StartTask(string title, BackgroundWorker worker)
        {
            VM.Title = title;
            VM.Progress = 0;
            VM.UserText = "";
            VM.IsVisible = true;
            VM.CanCancel = true;

            VM.Worker = worker;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;

            worker.RunWorkerAsync();
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            VM.IsVisible = false;
            VM.Worker = null;
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only a BackgroundUserState carries text; any other user state leaves the previous
            // text in place.
            if (e.UserState is BackgroundUserState userState)
                VM.UserText = userState.Text;


            VM.Progress = e.ProgressPercentage;
        }
    }
}
