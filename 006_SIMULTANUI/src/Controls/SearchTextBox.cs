using System;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// A text box for searching in a list: shortly after the user stops typing (or at once on Enter) it raises
    /// <see cref="Search"/> with expressions that match the typed text anywhere, ignoring case. Escape clears the text
    /// </summary>
    public class SearchTextBox : TextBox
    {
        /// <summary>
        /// The time after the last key before the search starts
        /// </summary>
        private static readonly TimeSpan SearchDelay = TimeSpan.FromMilliseconds(300);

        /// <summary>
        /// Raised when the search text changed. Both expressions are null when the text is empty
        /// </summary>
        public event EventHandler<SearchEventArgs> Search;

        private DispatcherTimer searchTimer;

        /// <summary>
        /// Creates a new <see cref="SearchTextBox"/>
        /// </summary>
        public SearchTextBox()
        {
            this.searchTimer = new DispatcherTimer(SearchDelay, DispatcherPriority.Input, (s, e) => RaiseSearch(), this.Dispatcher);
            this.searchTimer.Stop();
        }

        /// <inheritdoc />
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            this.searchTimer.Stop();
            this.searchTimer.Start();
        }

        /// <inheritdoc />
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                RaiseSearch();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                this.Text = string.Empty;
                RaiseSearch();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        private void RaiseSearch()
        {
            this.searchTimer.Stop();

            Regex regex = null;
            if (!string.IsNullOrEmpty(this.Text))
                regex = new Regex(Regex.Escape(this.Text), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

            this.Search?.Invoke(this, new SearchEventArgs(this.Text, regex, regex));
        }
    }
}
