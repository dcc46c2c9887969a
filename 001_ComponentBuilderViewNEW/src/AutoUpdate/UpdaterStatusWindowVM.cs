/*
 * Runs a sequence of updater tasks on a background thread and exposes their progress to the status
 * window through bindable properties. Tasks report (percent, text, replaceLast) through a
 * DispatcherProgress, whose callback runs on the given dispatcher. The callback either appends the
 * text to the message list or replaces its last line, and rebuilds FullText each time.
 * UpdateSuccessful stays null until Run finishes and then holds whether every task succeeded.
 */
using SIMULTAN.UI;
using SIMULTAN.UI.Progress;
using SIMULTAN.UI.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;

namespace ComponentBuilder.ViewNEW.AutoUpdate
{
    public class UpdaterStatusWindowVM : ViewModelBase
    {
        string currentStageText;
        string fullText;

        double progress;

        List<string> messages;
        IEnumerable<IUpdaterTask> tasks;

        public bool? UpdateSuccessful { get; private set; }

        public string CurrentStageText
        {
            get => currentStageText;
            set
            {
                currentStageText = value;
                NotifyPropertyChanged(nameof(CurrentStageText));
            }
        }

        public string FullText
        {
            get => fullText;
            set
            {
                fullText = value;
                NotifyPropertyChanged(nameof(FullText));
            }
        }

        public double Progress
        {
            get => progress;
            set
            {
                progress = value;
                NotifyPropertyChanged(nameof(Progress));
            }
        }

        public UpdaterStatusWindowVM(IEnumerable<IUpdaterTask> tasks)
        {
            this.currentStageText = "";
            this.fullText = "";

            this.tasks = tasks;
        }

        public Task<bool> Run(Dispatcher dispatcher)
        {
            var dispatcherProgress = new DispatcherProgress<(double, string, bool)>(x =>
            {
                this.Progress = x.Item1;
                this.CurrentStageText = x.Item2;
                if (x.Item3)
                    this.messages[this.messages.Count - 1] = x.Item2;
                else
                    this.messages.Add(x.Item2);

                this.FullText = string.Join("\n", this.messages);
            }, dispatcher);

            // Created before any task runs, so the first report finds a list. Each call to Run
            // starts with a fresh list.
            this.messages = new List<string>();

            return Task.Run(() =>
            {
                try
                {
                    bool error = false;
                    // Tasks run in order. A failing task marks the run as failed and stops the
                    // loop unless its ContinueOnError is set. In that case the remaining tasks
                    // still run, but the result stays false.
                    foreach (var task in tasks)
                    {
                        if (!task.Run(dispatcherProgress))
                        {
                            error = true;
                            if (!task.ContinueOnError) break;
                        }
                    }

                    this.Progress = 100;
                    this.UpdateSuccessful = !error;

                    return !error;
                }
                catch (Exception e)
                {
                    // An exception from a task is shown on the UI thread as a final message,
                    // progress is reset to 0, and the run counts as failed.
                    dispatcher.Invoke(() =>
                    {
                        this.Progress = 0;
                        this.messages.Add($"Update failed: {e.Message}");
                        this.FullText = string.Join("\n", this.messages);
                        this.CurrentStageText = $"Update failed";
                    });
                }
                this.UpdateSuccessful = false;
                return false;
            });
        }
    }



}
