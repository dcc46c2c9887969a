/*
 * A WPF user control shows the geometry relations of the property editor's current selection, and
 * a read-only property descriptor exposes one fixed relation view model as a property value. When
 * Values changes, a static callback keeps only the SimGeometryRelationVM items and clears the
 * display if none remain. Otherwise it checks whether every item refers to the first item's
 * Geometry. A uniform selection is shown directly through DisplayedGeometricRelations, a mixed one
 * is replaced by a single DifferentRelationsVM placeholder, and HasSameValue records which case
 * applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor
{
    /// <summary>
    /// Describes a read-only property whose value is the single SimGeometryRelationVM given to the
    /// constructor; the component passed to its methods is never consulted.
    /// </summary>
    internal class SimNetworkGeometryConnectionPropertyDescriptor : PropertyDescriptor, INotifyPropertyChanged
    {
        private SimGeometryRelationVM value;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override Type ComponentType
        {
            get { return typeof(object); }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override Type PropertyType
        {
            get { return typeof(SimGeometryRelationVM); }
        }

        public SimNetworkGeometryConnectionPropertyDescriptor(SimGeometryRelationVM value, string name, params Attribute[] attributes) : base(name, attributes)
        {
            this.value = value;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Returns the stored relation for any component, null included.
        /// </summary>
        public override object GetValue(object component)
        {
            return this.value;
        }

        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Writes are ignored, which matches IsReadOnly returning true.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
    /// <summary>
    /// Interaction logic for SimNetworkGeometryRelationControl.xaml
    /// </summary>
    public partial class SimNetworkGeometryRelationControl : UserControl
    {
        /// <summary>
        /// Holds what the control lists: either the typed selection itself or a one-item list with
        /// a DifferentRelationsVM, both assigned in ValuesPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty DisplayedGeometricRelationsProperty =
            DependencyProperty.Register("DisplayedGeometricRelations", typeof(IEnumerable<BaseSimGeometryRelationVM>), typeof(SimNetworkGeometryRelationControl));
        /// <summary>
        /// Gets or sets the current values of the relations
        /// </summary>
        public IEnumerable<BaseSimGeometryRelationVM> DisplayedGeometricRelations
        {
            get { return (IEnumerable<BaseSimGeometryRelationVM>)GetValue(DisplayedGeometricRelationsProperty); }
            set { SetValue(DisplayedGeometricRelationsProperty, value); }
        }

        /// <summary>
        /// Dependency Property for <see cref="Values"/>
        /// </summary>
        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register("Values", typeof(IEnumerable), typeof(SimNetworkGeometryRelationControl), new PropertyMetadata(null, ValuesPropertyChanged));
        /// <summary>
        /// The DependencyPropertyKey for <see cref="HasSameValue"/>
        /// </summary>
        private static readonly DependencyPropertyKey HasSameValuePropertyKey =
            DependencyProperty.RegisterReadOnly("HasSameValue", typeof(bool), typeof(SimNetworkGeometryRelationControl), new PropertyMetadata(true));

        /// <summary>
        /// Dependency Property for <see cref="HasSameValue"/>
        /// </summary>
        public static readonly DependencyProperty HasSameValueProperty = HasSameValuePropertyKey.DependencyProperty;

        /// <summary>
        /// The selected Properties in the Editor
        /// </summary>
        public IEnumerable Values
        {
            get { return (IEnumerable)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        /// <summary>
        /// The selected Properties as SimGeometryRelationVM
        /// </summary>
        private IEnumerable<SimGeometryRelationVM> TypedValues
        {
            // Returns null only when Values itself is null; a selection without any
            // SimGeometryRelationVM gives an empty sequence instead. The OfType query is lazy, so
            // each enumeration reads Values again.
            get
            {
                var valueCollection = Values;

                if (valueCollection == null)
                {
                    return null;
                }

                return valueCollection.OfType<SimGeometryRelationVM>();
            }
        }

        /// <summary>
        /// Sets when the Selected Properties all have the same relation to a Geometry
        /// </summary>
        public bool HasSameValue
        {
            get { return (bool)GetValue(HasSameValueProperty); }
            // The setter goes through the private key, so code outside the class hierarchy can
            // only read the flag.
            protected set { SetValue(HasSameValuePropertyKey, value); }
        }

        /// <summary>
        /// Constructs a new instance of SimNetworkGeometryRelationControl
        /// </summary>
        public SimNetworkGeometryRelationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// WPF calls this after Values has changed, so Values and TypedValues already reflect
        /// e.NewValue when it runs.
        /// </summary>
        private static void ValuesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Starts as true and only turns false on the first geometry that differs from the
            // first item's.
            bool sameSelectedList = true;

            // When Values holds no relation, the display is cleared and HasSameValue returns to
            // its default.
            if (((SimNetworkGeometryRelationControl)d).TypedValues?.FirstOrDefault() == null)
            {
                // Clearing instead of assigning lets DisplayedGeometricRelations fall back to its
                // default and HasSameValue to the true set in its registered metadata.
                d.ClearValue(DisplayedGeometricRelationsProperty);
                d.ClearValue(HasSameValuePropertyKey);
                return;
            }

            ((SimNetworkGeometryRelationControl)d).Values = e.NewValue as IEnumerable;

            // Each pass compares with the first relation's Geometry, re-running the lazy query.
            // For example, with relations on geometries A, A, B, the first two match and the third
            // sets the flag to false and ends the loop.
            foreach(var referencedGeo in ((SimNetworkGeometryRelationControl)d).TypedValues)
            {
                if (referencedGeo.Geometry != ((SimNetworkGeometryRelationControl)d).TypedValues.FirstOrDefault().Geometry)
                {
                    sameSelectedList = false;
                    break;
                }
            }

            // A mixed selection is represented by the placeholder alone, so relations from
            // different geometries are never listed together.
            if (sameSelectedList)
            {
                ((SimNetworkGeometryRelationControl)d).DisplayedGeometricRelations = ((SimNetworkGeometryRelationControl)d).TypedValues;
            }
            else
            {
                ((SimNetworkGeometryRelationControl)d).DisplayedGeometricRelations = new List<BaseSimGeometryRelationVM>() { new DifferentRelationsVM() };
            }

            ((SimNetworkGeometryRelationControl)d).HasSameValue = sameSelectedList;
        }
    }
}
