/*
 * View model for the background task overlay. Title, status text, progress, visibility and the
 * cancel flag each raise PropertyChanged when set. The running worker is held so CancelCommand can
 * ask it to cancel. BackgroundTaskManager fills these values when a task starts and updates them
 * as the worker reports progress and completes.
 */
using SIMULTAN.UI;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace GeometryViewer.View.BackgroundTaskOverlay
{
    public class BackgroundTaskOverlayVM : INotifyPropertyChanged
    {
        private string title;
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Title)));
            }
        }

        private string usertext;
        public string UserText
        {
            get { return usertext; }
            set
            {
                usertext = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(UserText)));
            }
        }

        /// <summary>
        /// Set to 0 at each task start and then to each ProgressPercentage the worker reports.
        /// </summary>
        private double progress;
        public double Progress
        {
            get { return progress; }
            set
            {
                progress = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Progress)));
            }
        }

        private bool isVisible;
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisible)));
            }
        }

        private BackgroundWorker worker;
        public BackgroundWorker Worker
        {
            get { return worker; }
            // Assigning a worker copies its WorkerSupportsCancellation value into the cancel
            // flag's backing field; assigning null leaves the flag as it was.
            set
            {
                worker = value;
                if (worker != null)
                    canCancel = worker.WorkerSupportsCancellation;
            }
        }

        private bool canCancel;
        public bool CanCancel
        {
            get { return canCancel; }
            set
            {
                canCancel = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CanCancel)));
            }
        }

        public ICommand CancelCommand { get; private set; }

        public BackgroundTaskOverlayVM()
        {
            this.worker = null;
            this.title = "";
            this.usertext = "";
            this.isVisible = false;
            this.progress = 0;
            this.canCancel = false;

            // Cancellation is requested only from a worker that supports it, since CancelAsync
            // throws otherwise. CanCancel is set false in either case, so after the first request
            // the overlay reports that cancelling is no longer available.
            CancelCommand = new LCommand(x =>
            {
                if (Worker != null && Worker.WorkerSupportsCancellation)
                    Worker.CancelAsync();


                CanCancel = false;
            });
        }


        public event PropertyChangedEventHandler PropertyChanged;
    }
}
