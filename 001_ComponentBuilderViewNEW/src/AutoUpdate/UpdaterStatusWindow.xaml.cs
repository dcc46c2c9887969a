/*
 * Hosts the update status dialog. On the first content render it starts the view model's Run, and
 * when that task reports success it closes itself through the Dispatcher, because the continuation
 * runs off the UI thread. When the run fails, the window stays open and the collected messages
 * remain visible.
 */
using SIMULTAN.UI.Controls.Windows;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ComponentBuilder.ViewNEW.AutoUpdate
{
    /// <summary>
    /// Interaction logic for UpdaterStatusWindow.xaml
    /// </summary>
    public partial class UpdaterStatusWindow : DTBaseDialog
    {
        UpdaterStatusWindowVM vm;
        private bool firstRender = true;

        public UpdaterStatusWindow(UpdaterStatusWindowVM vm)
        {
            this.DataContext = vm;
            this.vm = vm;

            InitializeComponent();


        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);

            if (firstRender)
            {
                vm.Run(this.Dispatcher)
                    .ContinueWith(x => {
                        if (x.Result)
                        {
                            this.Dispatcher.Invoke(() => this.Close() );
                        }
                    });
            }
            firstRender = false;
        }
    }
}
