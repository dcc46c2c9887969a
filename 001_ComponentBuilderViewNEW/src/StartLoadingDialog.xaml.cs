/*
 * Loading splash window that starts the "story" storyboard from its canvas resources as soon as it
 * is constructed.
 */
using SIMULTAN.UI.Controls.Windows;
using System.Windows.Media.Animation;

namespace ComponentBuilder.ViewNEW
{
    /// <summary>
    /// Interaction logic for StartLoadingDialog.xaml
    /// </summary>
    public partial class StartLoadingDialog : BaseLoadingDialog
    {
        public StartLoadingDialog()
        {
            InitializeComponent();

            var story = this.PART_Loading_Canvas.TryFindResource("story") as Storyboard;
            this.BeginStoryboard(story);
        }
    }
}
