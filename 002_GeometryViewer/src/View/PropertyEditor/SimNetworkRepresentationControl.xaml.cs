/*
 * Shows the network relations of a selection of values. When Values changes, a callback filters it
 * to SimNetworkRelationVM items and compares each item's NetworkElement with the first item's. If
 * all match, the relations themselves go to DisplayedNetworkRelations. Otherwise a single
 * DifferentRelationsVM placeholder is shown instead. HasSameValue, which only this control can
 * set, tells bindings which of the two cases applies.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GeometryViewer.View.PropertyEditor
{
    /// <summary>
    /// Interaction logic for SimNetworkRepresentationControl.xaml
    /// </summary>
    public partial class SimNetworkRepresentationControl : UserControl
    {
        /// <summary>
        /// Holds either the matching relations or a one-item placeholder list.
        /// </summary>
        public static readonly DependencyProperty DisplayedNetworkRelationsProperty =
            DependencyProperty.Register(
            nameof(DisplayedNetworkRelations),
            typeof(IEnumerable<BaseSimNetworkRelationVM>),
            typeof(SimNetworkRepresentationControl));

        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register(
            nameof(Values),
            typeof(IEnumerable),
            typeof(SimNetworkRepresentationControl),
            new PropertyMetadata(new PropertyChangedCallback(ValuesPropertyChanged)));

        /// <summary>
        /// The key stays private so only this control can write HasSameValue. The default of true
        /// matches the state set for an empty selection.
        /// </summary>
        private static readonly DependencyPropertyKey HasSameValuePropertyKey =
           DependencyProperty.RegisterReadOnly(
               nameof(HasSameValue),
               typeof(bool),
               typeof(SimNetworkRepresentationControl),
               new PropertyMetadata(true));

        /// <summary>
        /// Public identifier that bindings read; writing the value needs the private key.
        /// </summary>
        public static readonly DependencyProperty HasSameValueProperty = HasSameValuePropertyKey.DependencyProperty;

        public IEnumerable<BaseSimNetworkRelationVM> DisplayedNetworkRelations
        {
            get { return (IEnumerable<BaseSimNetworkRelationVM>)GetValue(DisplayedNetworkRelationsProperty); }
            set { SetValue(DisplayedNetworkRelationsProperty, value); }
        }

        public IEnumerable Values
        {
            get { return (IEnumerable<object>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        /// <summary>
        /// Skips items that are not SimNetworkRelationVM and yields null when Values is null. Each
        /// access builds a new deferred query over the current Values.
        /// </summary>
        private IEnumerable<SimNetworkRelationVM> TypedValues => Values?.OfType<SimNetworkRelationVM>();

        public bool HasSameValue
        {
            get { return (bool)GetValue(HasSameValueProperty); }
            protected set { SetValue(HasSameValuePropertyKey, value); }
        }

        public SimNetworkRepresentationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Static callback; d is the control whose Values changed.
        /// </summary>
        private static void ValuesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Starts true, so a selection with a single relation counts as all the same.
            bool allSameValue = true;
            // With no typed relations, DisplayedNetworkRelations is emptied and HasSameValue
            // returns to its default.
            if ((d as SimNetworkRepresentationControl).TypedValues?.FirstOrDefault() == null)
            {
                (d as SimNetworkRepresentationControl).DisplayedNetworkRelations = new List<BaseSimNetworkRelationVM>();
                (d as SimNetworkRepresentationControl).HasSameValue = true;
                return;
            }

            (d as SimNetworkRepresentationControl).Values = e.NewValue as IEnumerable;

            // For example, elements A, A, B: the third differs from the first, so the flag turns
            // false and the loop stops early.
            foreach (SimNetworkRelationVM item in (d as SimNetworkRepresentationControl).TypedValues)
            {
                if (item.NetworkElement != (d as SimNetworkRepresentationControl).TypedValues.FirstOrDefault().NetworkElement)
                {
                    allSameValue = false;
                    break;
                }
            }

            // In the matching case the deferred TypedValues query itself is stored, so it is
            // evaluated against Values whenever it is enumerated.
            if (allSameValue) (d as SimNetworkRepresentationControl).DisplayedNetworkRelations = (d as SimNetworkRepresentationControl).TypedValues;
            else (d as SimNetworkRepresentationControl).DisplayedNetworkRelations = new List<BaseSimNetworkRelationVM>() { new DifferentRelationsVM()};
            (d as SimNetworkRepresentationControl).HasSameValue = allSameValue;
        }
    }
}
