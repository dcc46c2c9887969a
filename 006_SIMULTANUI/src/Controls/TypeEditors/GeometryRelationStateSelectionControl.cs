/*
 * Lets the user pick one geometry relation type for a whole set of bound values. A static table
 * supplies one item per type, and each item holds a reference back to the control. The bound
 * Values list decides which item is checked, whether item states show as realized or network
 * connected, and whether editing is allowed. Picking a type goes through SetValue, which replaces
 * Values with a new list, and that property change reruns the refresh. Both change callbacks do
 * nothing until the control is initialized, so OnInitialized builds the items and does the first
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SIMULTAN.Util;
using ParameterStructure.Geometry;
using Lang = SIMULTAN.UI.SIMULTAN_UI_Lang;

namespace SIMULTAN.UI.Controls.TypeEditors
{
    public class GeometryRelationStateSelectionControl : Control
    {
        /// <summary>
        /// Each entry pairs a type with whether it is offered by default. DESCRIBES_2D and
        /// DESCRIBES_3D appear only while ShowNonSelectableTypes is true, and table order is item
        /// order.
        /// </summary>
        private static readonly List<(GeometryRelationType, bool)> allValues = new List<(GeometryRelationType, bool)>
        {
            (GeometryRelationType.ALIGN_WITH, true),
            (GeometryRelationType.DESCRIBES, true),
            (GeometryRelationType.CONTAINED_IN, true),
            (GeometryRelationType.CONNECTS, true),
            (GeometryRelationType.GROUPS, true),
            (GeometryRelationType.PARAMETERIZES, true),
            (GeometryRelationType.DESCRIBES_2D, false),
            (GeometryRelationType.DESCRIBES_3D, false),
            (GeometryRelationType.NONE, true)
        };

        /// <summary>
        /// Identifies the <see cref="Values"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register(nameof(Values), typeof(IEnumerable<object>), typeof(GeometryRelationStateSelectionControl),
                new PropertyMetadata(default(List<GeometryRelationAndNetworkState>), Values_Changed));

        /// <summary>
        /// Gets or sets the Values property.
        /// </summary>
        public IEnumerable<object> Values
        {
            get { return (IEnumerable<object>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        public IEnumerable<GeometryRelationStateSelectionControlItem> AllValues
        {
            get;
            private set;
        }

        /// <summary>
        /// While true, SetValue ignores its calls, so setting item check marks in UpdateValues
        /// cannot write a new Values list back and start another refresh.
        /// </summary>
        private bool supressWrite = false;
        private List<GeometryRelationAndNetworkState> TypedValues
        {
            get
            {
                // Entries of any other type are skipped, and null Values give an empty list; a new
                // list is built on each read.
                if (Values != null) return Values.Where(x => x is GeometryRelationAndNetworkState).Select(x => (GeometryRelationAndNetworkState)x).ToList();
                return new List<GeometryRelationAndNetworkState>();
            }
        }

        private static void Values_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (GeometryRelationStateSelectionControl)d;

            // Before initialization AllValues is not built yet, so the refresh waits for
            // OnInitialized.
            if (control.IsInitialized)
                control.UpdateValues();
        }

        /// <summary>
        /// Identifies the <see cref="IsEditable"/> dependency property key.
        /// </summary>
        private static readonly DependencyPropertyKey IsEditablePropertyKey
            = DependencyProperty.RegisterReadOnly(nameof(IsEditable), typeof(bool), typeof(GeometryRelationStateSelectionControl), new PropertyMetadata(true));
        /// <summary>
        /// Identifies the <see cref="IsEditable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = IsEditablePropertyKey.DependencyProperty;
        /// <summary>
        /// Gets or sets the IsEditable property. This dependency property 
        /// indicates whether the relation type may be changed (false when any value is realized or network connected).
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            protected set { SetValue(IsEditablePropertyKey, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowStates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowStatesProperty =
            DependencyProperty.Register(nameof(ShowStates), typeof(bool), typeof(GeometryRelationStateSelectionControl),
                new PropertyMetadata(true));

        public bool ShowStates
        {
            get { return (bool)GetValue(ShowStatesProperty); }
            set { SetValue(ShowStatesProperty, value); }
        }


        public static readonly DependencyProperty ShowNonSelectableTypesProperty =
            DependencyProperty.Register(nameof(ShowNonSelectableTypes), typeof(bool), typeof(GeometryRelationStateSelectionControl),
                new PropertyMetadata(false, ShowNonSelectableTypes_Changed));

        public bool ShowNonSelectableTypes
        {
            get { return (bool)GetValue(ShowNonSelectableTypesProperty); }
            set { SetValue(ShowNonSelectableTypesProperty, value); }
        }

        private static void ShowNonSelectableTypes_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (GeometryRelationStateSelectionControl)d;

            if (control.IsInitialized)
                control.UpdateAllValues();
        }


        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // UpdateValues walks AllValues, so the items must be built first.
            this.UpdateAllValues();
            this.UpdateValues();
        }

        /// <summary>
        /// Checks an item only when every value shares one type. Example: three values, all
        /// CONNECTS, one realized, none network connected. The CONNECTS item is checked and gets a
        /// realized state, every other item is unchecked with an unrealized state, and IsEditable
        /// becomes false. Mixed types or an empty list leave every item unchecked. Null Values
        /// change nothing, not even IsEditable.
        /// </summary>
        private void UpdateValues()
        {
            if (this.Values != null)
            {
                this.supressWrite = true;

                var values = this.TypedValues;

                var anyRealized = values.Any(x => x.GeometryState.IsRealized);
                bool areAnyNetworkConnected = values.Any(x => x.IsNetworkConnected);

                if (values.Count > 0 && values.All(x => x.GeometryState.Type == values[0].GeometryState.Type))
                {
                    this.AllValues.ForEach(x =>
                    {
                        x.SetIsChecked(x.State.GeometryState.Type == values[0].GeometryState.Type);
                        // Realized and network flags go only to the checked item, whose type is
                        // the shared type of the values.
                        x.State = new GeometryRelationAndNetworkState(new GeometryRelationState(x.State.GeometryState.Type, x.IsChecked && anyRealized), x.IsChecked && areAnyNetworkConnected);
                    });
                }
                else
                {
                    this.AllValues.ForEach(x => x.SetIsChecked(false));
                }

                // Once any value is realized or tied to the network, the type can no longer be
                // changed here; an empty list stays editable.
                this.IsEditable = !anyRealized && !areAnyNetworkConnected;

                this.supressWrite = false;
            }
        }

        private void UpdateAllValues()
        {
            // Each rebuild makes new items with unrealized, unconnected states; check marks are
            // set only by UpdateValues.
            this.AllValues = allValues.Where(x => x.Item2 || this.ShowNonSelectableTypes).Select(x =>
            new GeometryRelationStateSelectionControlItem(new GeometryRelationAndNetworkState(new GeometryRelationState(x.Item1, false), false), this)).ToList();
        }

        /// <summary>
        /// Gives every value the chosen type. Each GeometryRelationAndNetworkState is replaced by
        /// one that keeps its realized flag and connection state but has its network flag cleared,
        /// and other entries are kept as they are. Assigning the new list raises the Values change,
        /// which refreshes the items.
        /// </summary>
        public void SetValue(GeometryRelationState value)
        {
            if (!this.supressWrite)
            {
                List<object> newValues = new List<object>();
                foreach (var item in Values)
                {
                    if (item is GeometryRelationAndNetworkState cst)
                        newValues.Add(new GeometryRelationAndNetworkState(new GeometryRelationState(value.Type, cst.GeometryState.IsRealized, cst.GeometryState.ConnectionState), false));
                    else
                        newValues.Add(item);
                }
                this.Values = newValues;
            }
        }
    }
}
