/*
 * A WPF control that holds one calculation parameter view model in Value and lets the user assign
 * a single SimBaseParameter to it by dragging. Drag enter and drag over both ask CanDrop, which
 * sets the drag effect and fills HasValidDrop and DropMessage for the control template to show.
 * HasDropMessage follows DropMessage through a change callback. OnDrop checks assignability again
 * before assigning. Leaving and dropping both clear the feedback state, and IsReadOnly blocks
 * every drop.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Utils;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Components.Calculations
{
    /// <summary>
    /// A control that shows a parameter that can be dragged into/dropped from (drop enabled when selected)
    /// </summary>
    public class CalculationParameterEditorControl : Control
    {
        /// <summary>
        /// The actual value
        /// </summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// The underlying property
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(CalculationParameterEditorControl));


        /// <summary>
        /// Typed view of Value. It is null when Value holds anything other than a
        /// BaseCalculationParameterPropertyVM, and OnDrop checks for that before assigning.
        /// </summary>
        private BaseCalculationParameterPropertyVM ValueTyped
        {
            get { return Value as BaseCalculationParameterPropertyVM; }
        }

        /// <summary>
        /// true if a type from the drag list is valid as a drop
        /// </summary>
        public bool HasValidDrop
        {
            get { return (bool)GetValue(HasValidDropProperty); }
            set { SetValue(HasValidDropProperty, value); }
        }
        /// <summary>
        /// The underlying property
        /// </summary>
        public static readonly DependencyProperty HasValidDropProperty =
            DependencyProperty.Register("HasValidDrop", typeof(bool), typeof(CalculationParameterEditorControl), new PropertyMetadata(false));

        /// <summary>
        /// Custom drop message
        /// </summary>
        public string DropMessage
        {
            get { return (string)GetValue(DropMessageProperty); }
            set { SetValue(DropMessageProperty, value); }
        }
        /// <summary>
        /// The underlying property
        /// </summary>
        public static readonly DependencyProperty DropMessageProperty =
            DependencyProperty.Register("DropMessage", typeof(string), typeof(CalculationParameterEditorControl), new PropertyMetadata(null, DropMessage_Changed));
        /// <summary>
        /// Keeps HasDropMessage in step with DropMessage: any non-null message sets it true.
        /// Setting DropMessage back to null on leave or drop sets it false.
        /// </summary>
        private static void DropMessage_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cpec = d as CalculationParameterEditorControl;
            cpec.HasDropMessage = e.NewValue != null;
        }

        /// <summary>
        /// True if a droch message is present
        /// </summary>
        public bool HasDropMessage
        {
            get { return (bool)GetValue(HasDropMessageProperty); }
            set { SetValue(HasDropMessageProperty, value); }
        }
        /// <summary>
        /// The underlying property
        /// </summary>
        public static readonly DependencyProperty HasDropMessageProperty =
            DependencyProperty.Register("HasDropMessage", typeof(bool), typeof(CalculationParameterEditorControl), new PropertyMetadata(false));


        /// <summary>
        /// True if read-only. Default false
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        /// <summary>
        /// The underlying property
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(CalculationParameterEditorControl), new PropertyMetadata(false));



        #region Custom Drag And Drop

        /// <inheritdoc/>
        protected override void OnDragEnter(DragEventArgs e)
        {
            // Mark the event as handled, so TreeViewItem's Drag events don't interfere
            e.Handled = true;

            // A read-only control refuses every drop and leaves HasValidDrop and DropMessage as
            // they were.
            if (!this.IsReadOnly)
            {
                var dropTuple = this.CanDrop(e.Data);
                // Item1 only means the data is a parameter list from this application. Item2 can
                // still be None when the parameter can't be assigned, so HasValidDrop can be true
                // while the cursor shows no effect.
                if (dropTuple.Item1)
                {
                    // The message comes from CanAssignParameter, so the template can show why a
                    // drop is or isn't accepted.
                    this.DropMessage = dropTuple.Item3;

                    e.Effects = dropTuple.Item2;
                    this.HasValidDrop = true;
                    return;
                }
                else
                {
                    this.HasValidDrop = false;
                    e.Effects = DragDropEffects.None;
                    return;
                }
            }
            else
            {
                e.Effects = DragDropEffects.None;
                return;
            }
        }

        /// <inheritdoc/>
        protected override void OnDragOver(DragEventArgs e)
        {
            // Mark the event as handled, so TreeViewItem's Drag events don't interfere
            e.Handled = true;

            // Same checks as OnDragEnter, run again on every drag-over event so the effect stays
            // correct while the pointer moves across the control.
            if (!this.IsReadOnly)
            {
                var dropTuple = this.CanDrop(e.Data);
                if (dropTuple.Item1)
                {
                    this.DropMessage = dropTuple.Item3;

                    e.Effects = dropTuple.Item2;
                    this.HasValidDrop = true;
                    return;
                }
                else
                {
                    this.HasValidDrop = false;
                    e.Effects = DragDropEffects.None;
                    return;
                }
            }
            else
            {
                e.Effects = DragDropEffects.None;
                return;
            }
        }

        /// <inheritdoc/>
        protected override void OnDragLeave(DragEventArgs e)
        {
            // Mark the event as handled, so TreeViewItem's Drag events don't interfere
            e.Handled = true;

            base.OnDragLeave(e);

            // Clears the feedback once the pointer leaves; the null message also resets
            // HasDropMessage through its change callback.
            this.HasValidDrop = false;
            this.DropMessage = null;
        }

        /// <inheritdoc/>
        protected override void OnDrop(DragEventArgs e)
        {
            if (!this.IsReadOnly)
            {
                var valueTyped = this.ValueTyped;
                // Nothing is assigned without a typed value and data in the parameter list format.
                if (valueTyped != null && e.Data.GetDataPresent(typeof(List<SimBaseParameter>)))
                {
                    var parameterList = e.Data.GetData(typeof(List<SimBaseParameter>)) as List<SimBaseParameter>;
                    string dropMessage;

                    // Assignment needs exactly one dragged parameter, the Link effect set during
                    // drag over, and a fresh CanAssignParameter check. The check is repeated at
                    // drop time instead of relying on the drag-over result.
                    if (parameterList.Count == 1 &&
                        e.Effects.HasFlag(DragDropEffects.Link) &&
                        valueTyped.CanAssignParameter(parameterList[0], out dropMessage))
                    {
                        valueTyped.AssignParameter(parameterList[0]);
                    }
                }
            }
            // The feedback is reset whether or not anything was assigned, including when the
            // control is read-only.
            this.HasValidDrop = false;
            this.DropMessage = null;

            base.OnDrop(e);
        }

        /// <summary>
        /// Returns (recognized, effect, message). Recognized is true for any parameter list from
        /// this application. The effect is Link only when the list holds exactly one parameter that
        /// the value accepts. For example, two dragged parameters give (true, None, initial
        /// message), and CanAssignParameter is never called.
        /// </summary>
        private (bool, DragDropEffects, string) CanDrop(IDataObject data)
        {
            // Check if the data actually is from this application
            if (DragDropUtils.IsFromCurrentApplication(data) && data.GetDataPresent(typeof(List<SimBaseParameter>)))
            {
                var parameterList = data.GetData(typeof(List<SimBaseParameter>)) as List<SimBaseParameter>;
                string dropMessage = "";

                DragDropEffects effects;
                // Because of short-circuiting, CanAssignParameter runs, and may replace the
                // message, only for a one-item list.
                if (parameterList.Count == 1 && this.ValueTyped.CanAssignParameter(parameterList[0], out dropMessage))
                {
                    effects = DragDropEffects.Link;
                }
                else
                {
                    effects = DragDropEffects.None;
                }

                return (true, effects, dropMessage);

            }
            // Foreign or non-parameter data gives a null message, which clears HasDropMessage.
            return (false, DragDropEffects.None, null);
        }


        #endregion

    }
}
