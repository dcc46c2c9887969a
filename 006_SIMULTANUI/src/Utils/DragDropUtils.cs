using System.Diagnostics;
using System.Windows;

namespace SIMULTAN.UI.Utils
{
    /// <summary>
    /// Drag and drop within the application: the dragged data is marked with the id of the process, so that drop
    /// targets accept only data dragged inside this application
    /// </summary>
    public static class DragDropUtils
    {
        /// <summary>
        /// The data format of the mark
        /// </summary>
        private const string SourceProcessFormat = "SIMULTAN.UI.SourceProcess";

        /// <summary>
        /// Starts a drag of data marked as dragged inside this application
        /// </summary>
        /// <param name="source">The element the drag starts from</param>
        /// <param name="data">The data (an <see cref="IDataObject"/> or any object)</param>
        /// <param name="allowedEffects">What the drop may do with the data</param>
        /// <returns>What the drop did</returns>
        public static DragDropEffects DoDragDropLocal(DependencyObject source, object data, DragDropEffects allowedEffects)
        {
            var dataObject = data as DataObject ?? new DataObject(data);
            dataObject.SetData(SourceProcessFormat, Process.GetCurrentProcess().Id);
            return DragDrop.DoDragDrop(source, dataObject, allowedEffects);
        }

        /// <summary>
        /// Whether dragged data comes from this application
        /// </summary>
        /// <param name="data">The dragged data</param>
        /// <returns>True when the data was dragged with <see cref="DoDragDropLocal"/> in this process</returns>
        public static bool IsFromCurrentApplication(IDataObject data)
        {
            return data != null && data.GetDataPresent(SourceProcessFormat) &&
                data.GetData(SourceProcessFormat) is int processId && processId == Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// Chooses what a drop does from what the target can do, what the source allows and the pressed keys:
        /// Ctrl+Shift links, Ctrl copies, Shift moves; without keys move is preferred, then copy, then link
        /// </summary>
        /// <param name="possibleEffects">What the drop target can do</param>
        /// <param name="args">The drag event</param>
        /// <returns>The effect, <see cref="DragDropEffects.None"/> when none fits</returns>
        public static DragDropEffects FindBestEffect(DragDropEffects possibleEffects, DragEventArgs args)
        {
            var effects = possibleEffects & args.AllowedEffects;
            bool ctrl = (args.KeyStates & DragDropKeyStates.ControlKey) != 0;
            bool shift = (args.KeyStates & DragDropKeyStates.ShiftKey) != 0;

            if (ctrl && shift)
                return effects.HasFlag(DragDropEffects.Link) ? DragDropEffects.Link : DragDropEffects.None;
            if (ctrl)
                return effects.HasFlag(DragDropEffects.Copy) ? DragDropEffects.Copy : DragDropEffects.None;
            if (shift)
                return effects.HasFlag(DragDropEffects.Move) ? DragDropEffects.Move : DragDropEffects.None;

            foreach (var effect in new[] { DragDropEffects.Move, DragDropEffects.Copy, DragDropEffects.Link })
            {
                if (effects.HasFlag(effect))
                    return effect;
            }
            return DragDropEffects.None;
        }
    }
}
