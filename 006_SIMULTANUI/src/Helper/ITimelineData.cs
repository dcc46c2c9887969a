namespace SIMULTAN.UI.Helper
{
    /// <summary>
    /// The steps of a timeline (for example the rows of a value field the value mapping steps through)
    /// </summary>
    public interface ITimelineData
    {
        /// <summary>
        /// The number of steps
        /// </summary>
        int Count { get; }

        /// <summary>
        /// The text shown for a step
        /// </summary>
        /// <param name="index">The index of the step</param>
        /// <returns>The text of the step</returns>
        string HeaderAt(int index);
    }
}
