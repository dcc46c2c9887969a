/*
 * Presents one selected SimValueMapping for editing. Its color map type, prefilter, component
 * index usage and color markers are exposed as plain properties: the getters read the mapping and
 * the setters write to it. Changes the mapping reports are forwarded through a static name table
 * so bindings on the derived properties refresh. A change of index usage also rebuilds
 * TimelineData from the mapping's table. The subscription to the mapping's PropertyChanged follows
 * the loaded state: Loaded subscribes, Unloaded unsubscribes, and a selection change while loaded
 * moves it from the old mapping to the new one.
 */
using SIMULTAN.Data.ValueMappings;
using SIMULTAN.UI.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls.ValueMappingControl
{
    /// <summary>
    /// Setting ValueMappings selects its first entry; the selection can then be changed through
    /// SelectedValueMapping.
    /// </summary>
    public class ValueMappingControl : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field of TimelineData, which is a plain notifying property rather than a
        /// dependency property.
        /// </summary>
        private ITimelineData timelineData;

        /// <summary>
        /// The getter returns the AvailableColorMaps entry whose type equals the runtime type of
        /// the mapping's color map, or null when none matches or nothing is selected. The setter
        /// does nothing when the requested type is already in use, and it raises no change itself.
        /// Bindings refresh when the mapping reports a ColorMap change, which
        /// ValueMapping_PropertyChanged translates.
        /// </summary>
        public ColorMapTypeVM SelectedColorMap
        {
            get => this.SelectedValueMapping == null ? null : this.AvailableColorMaps.FirstOrDefault(x => x.ColorMapType == this.SelectedValueMapping.ColorMap.GetType());
            set
            {
                if (this.SelectedValueMapping != null && this.SelectedValueMapping.ColorMap.GetType() != value.ColorMapType)
                {
                    // Created maps are cached per type for the selected mapping, so switching back
                    // reuses the earlier map with its markers. The mapping's initial map is never added.
                    if (!this.colorMapCache.TryGetValue(value.ColorMapType, out var newColorMap))
                    {
                        // The cache is keyed by the created map's runtime type, and lookups assume
                        // this equals value.ColorMapType.
                        newColorMap = value.Create();
                        this.colorMapCache.Add(newColorMap.GetType(), newColorMap);
                    }

                    this.SelectedValueMapping.ColorMap = newColorMap;
                }
            }
        }
        /// <summary>
        /// Works like SelectedColorMap but without a cache, so each type switch assigns a newly
        /// created prefilter.
        /// </summary>
        public PrefilterTypeVM SelectedPrefilter
        {
            get => this.SelectedValueMapping == null ? null : this.AvailablePrefilter.FirstOrDefault(x => x.PrefilterType == this.SelectedValueMapping.Prefilter.GetType());
            set
            {
                if (this.SelectedValueMapping != null && this.SelectedValueMapping.Prefilter.GetType() != value.PrefilterType)
                {
                    this.SelectedValueMapping.Prefilter = value.Create();
                }
            }
        }

        public bool IsValueMappingSelected => this.SelectedValueMapping != null;

        public SimComponentIndexUsage ComponentIndexUsage
        {
            // Without a selection, the getter reports Column and the setter ignores writes.
            get => this.SelectedValueMapping == null ? SimComponentIndexUsage.Column : this.SelectedValueMapping.ComponentIndexUsage;
            set
            {
                if (this.SelectedValueMapping != null && this.SelectedValueMapping.ComponentIndexUsage != value)
                {
                    this.SelectedValueMapping.ComponentIndexUsage = value;
                }
            }
        }

        /// <summary>
        /// Threshold is also returned when nothing is selected or the map is of another type.
        /// </summary>
        public ColorMapControl.Mode ColorMapMarkerMode
        {
            get
            {
                if (this.SelectedValueMapping != null)
                {
                    if (this.SelectedValueMapping.ColorMap is SimThresholdColorMap)
                        return ColorMapControl.Mode.Threshold;
                    else if (this.SelectedValueMapping.ColorMap is SimLinearGradientColorMap)
                        return ColorMapControl.Mode.Gradient;
                }

                return ColorMapControl.Mode.Threshold;
            }
        }

        /// <summary>
        /// Returns the selected map's own marker collection, so edits to it change the map
        /// directly. Returns null without a selection or for other map types.
        /// </summary>
        public ObservableCollection<SimColorMarker> ColorMarkers
        {
            get
            {
                if (this.SelectedValueMapping != null)
                {
                    if (this.SelectedValueMapping.ColorMap is SimThresholdColorMap thr)
                        return thr.ColorMarkers;
                    else if (this.SelectedValueMapping.ColorMap is SimLinearGradientColorMap grad)
                        return grad.ColorMarkers;
                }

                return null;
            }
        }

        /// <summary>
        /// The setter resets TimelineCurrent to 0 when the new data is null or too short: with
        /// Count 3, index 3 is reset and index 2 stays. The comparison is by reference, so each new
        /// object from UpdateTimeline raises a notification.
        /// </summary>
        public ITimelineData TimelineData
        {
            get => this.timelineData;
            set
            {
                if (this.timelineData != value)
                {
                    this.timelineData = value;
                    if (this.timelineData == null || this.timelineData.Count <= this.TimelineCurrent)
                        this.TimelineCurrent = 0;

                    this.NotifyPropertyChanged(nameof(this.TimelineData));
                }
            }
        }

        #region Dependency Properties

        public static readonly DependencyProperty ValueMappingsProperty =
            DependencyProperty.Register("ValueMappings", typeof(object), typeof(ValueMappingControl), new PropertyMetadata(null, ValueMappings_Changed));

        public object ValueMappings
        {
            get { return GetValue(ValueMappingsProperty); }
            set { SetValue(ValueMappingsProperty, value); }
        }

        private static void ValueMappings_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inst = (ValueMappingControl)d;

            // Anything that is not an enumerable of SimValueMapping leaves the selection
            // unchanged; an empty enumerable selects null.
            if (inst.ValueMappings is IEnumerable<SimValueMapping> mappings)
            {
                inst.SelectedValueMapping = mappings.FirstOrDefault();
            }
        }



        public static readonly DependencyProperty SelectedValueMappingProperty =
            DependencyProperty.Register("SelectedValueMapping", typeof(SimValueMapping), typeof(ValueMappingControl), new PropertyMetadata(null, SelectedValueMapping_Changed));

        public SimValueMapping SelectedValueMapping
        {
            get { return (SimValueMapping)GetValue(SelectedValueMappingProperty); }
            set { SetValue(SelectedValueMappingProperty, value); }
        }

        private static void SelectedValueMapping_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var inst = (ValueMappingControl)d;

            // The per-type cache belongs to one mapping, so it is emptied on every selection
            // change, whether the control is loaded or not.
            inst.colorMapCache.Clear();

            // While the control is unloaded, nothing is notified or subscribed here;
            // ValueMappingControl_Loaded does both later for whatever is selected at that point.
            if (inst.IsLoaded)
            {
                inst.NotifyPropertyChanged(nameof(IsValueMappingSelected));
                inst.NotifyPropertyChanged(nameof(ComponentIndexUsage));
                inst.NotifyPropertyChanged(nameof(SelectedColorMap));
                inst.NotifyPropertyChanged(nameof(SelectedPrefilter));
                inst.NotifyPropertyChanged(nameof(ColorMapMarkerMode));
                inst.NotifyPropertyChanged(nameof(ColorMarkers));

                // The old mapping is unsubscribed so its changes no longer reach this control.
                if (e.OldValue is SimValueMapping oldMap)
                {
                    oldMap.PropertyChanged -= inst.ValueMapping_PropertyChanged;
                }

                if (e.NewValue is SimValueMapping newMap)
                {
                    newMap.PropertyChanged += inst.ValueMapping_PropertyChanged;
                }
                // Rebuilds TimelineData; with a null selection it becomes null.
                inst.UpdateTimeline();
            }
        }

        public static readonly DependencyProperty NewMappingCommandProperty =
            DependencyProperty.Register("NewMappingCommand", typeof(ICommand), typeof(ValueMappingControl), new PropertyMetadata(null));

        public ICommand NewMappingCommand
        {
            get { return (ICommand)GetValue(NewMappingCommandProperty); }
            set { SetValue(NewMappingCommandProperty, value); }
        }


        public static readonly DependencyProperty RemoveMappingCommandProperty =
            DependencyProperty.Register("RemoveMappingCommand", typeof(ICommand), typeof(ValueMappingControl), new PropertyMetadata(null));

        public ICommand RemoveMappingCommand
        {
            get { return (ICommand)GetValue(RemoveMappingCommandProperty); }
            set { SetValue(RemoveMappingCommandProperty, value); }
        }

        public static readonly DependencyProperty IsValueMappingEnabledProperty =
            DependencyProperty.Register("IsValueMappingEnabled", typeof(bool), typeof(ValueMappingControl), new PropertyMetadata(false));

        public bool IsValueMappingEnabled
        {
            get { return (bool)GetValue(IsValueMappingEnabledProperty); }
            set { SetValue(IsValueMappingEnabledProperty, value); }
        }


        public static readonly DependencyProperty TimelineCurrentProperty =
            DependencyProperty.Register("TimelineCurrent", typeof(int), typeof(ValueMappingControl), new PropertyMetadata(0));

        /// <summary>
        /// Nothing here keeps this index in range except the reset in the TimelineData setter.
        /// </summary>
        public int TimelineCurrent
        {
            get { return (int)GetValue(TimelineCurrentProperty); }
            set { SetValue(TimelineCurrentProperty, value); }
        }

        #endregion

        #region Property Changed Events

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Maps each SimValueMapping property name to the properties of this control that derive
        /// from it; a ColorMap change affects three of them. Names missing from the table are not
        /// forwarded.
        /// </summary>
        private static Dictionary<string, List<string>> propertyChangedTranslation = new Dictionary<string, List<string>>()
        {
            {nameof(SimValueMapping.ComponentIndexUsage), new List<string>() { nameof(ComponentIndexUsage) } },
            { nameof(SimValueMapping.ColorMap), new List<string>() { nameof(SelectedColorMap), nameof(ColorMapMarkerMode), nameof(ColorMarkers) } },
            { nameof(SimValueMapping.Prefilter), new List<string>() { nameof(SelectedPrefilter) } },
        };

        private void NotifyPropertyChanged(string prop)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        #endregion

        /// <summary>
        /// A color map whose type is not in this list makes the SelectedColorMap getter return
        /// null.
        /// </summary>
        public List<ColorMapTypeVM> AvailableColorMaps { get; } = new List<ColorMapTypeVM>()
        {
            new ColorMapTypeVM(typeof(SimLinearGradientColorMap), () => new SimLinearGradientColorMap()),
            new ColorMapTypeVM(typeof(SimThresholdColorMap), () => new SimThresholdColorMap()),
        };

        /// <summary>
        /// Holds the maps created by the SelectedColorMap setter for the current selection, one per
        /// type.
        /// </summary>
        private Dictionary<Type, SimColorMap> colorMapCache = new Dictionary<Type, SimColorMap>();

        public List<PrefilterTypeVM> AvailablePrefilter { get; } = new List<PrefilterTypeVM>()
        {
            new PrefilterTypeVM(typeof(SimDefaultPrefilter), () => new SimDefaultPrefilter()),
            new PrefilterTypeVM(typeof(SimMinimumPrefilter), () => new SimMinimumPrefilter()),
            new PrefilterTypeVM(typeof(SimMaximumPrefilter), () => new SimMaximumPrefilter()),
            new PrefilterTypeVM(typeof(SimAveragePrefilter), () => new SimAveragePrefilter()),
        };

        /// <summary>
        /// Loaded and Unloaded drive the subscription to the selected mapping, so it follows the
        /// control in and out of the visual tree.
        /// </summary>
        public ValueMappingControl()
        {
            this.Unloaded += ValueMappingControl_Unloaded;
            this.Loaded += ValueMappingControl_Loaded;
        }



        /// <summary>
        /// Raises the same notifications as a selection change, because
        /// SelectedValueMapping_Changed skips them while the control is not loaded.
        /// </summary>
        private void ValueMappingControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.SelectedValueMapping != null)
            {
                this.NotifyPropertyChanged(nameof(IsValueMappingSelected));
                this.NotifyPropertyChanged(nameof(ComponentIndexUsage));
                this.NotifyPropertyChanged(nameof(SelectedColorMap));
                this.NotifyPropertyChanged(nameof(SelectedPrefilter));
                this.NotifyPropertyChanged(nameof(ColorMapMarkerMode));
                this.NotifyPropertyChanged(nameof(ColorMarkers));

                this.SelectedValueMapping.PropertyChanged += ValueMapping_PropertyChanged;
                this.UpdateTimeline();
            }
        }

        /// <summary>
        /// Only the mapping selected at unload time is unsubscribed; selection changes while
        /// unloaded do not touch subscriptions.
        /// </summary>
        private void ValueMappingControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.SelectedValueMapping != null)
            {
                this.SelectedValueMapping.PropertyChanged -= ValueMapping_PropertyChanged;
            }
        }

        /// <summary>
        /// Builds a new BigTableTimelineData on every call from the mapping's table and current
        /// index usage, so a just-changed ComponentIndexUsage is picked up.
        /// </summary>
        private void UpdateTimeline()
        {
            if (this.SelectedValueMapping != null)
                this.TimelineData = new BigTableTimelineData(this.SelectedValueMapping.Table, this.ComponentIndexUsage);
            else
                this.TimelineData = null;
        }

        /// <summary>
        /// Forwards the translated names first, then rebuilds the timeline when the index usage
        /// changes, since BigTableTimelineData is constructed with that usage.
        /// </summary>
        private void ValueMapping_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyChangedTranslation.TryGetValue(e.PropertyName, out var propList))
            {
                propList.ForEach(x => NotifyPropertyChanged(x));
            }

            if (e.PropertyName == nameof(SimValueMapping.ComponentIndexUsage))
            {
                UpdateTimeline();
            }
        }
    }
}
