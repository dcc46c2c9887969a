using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;

namespace SIMULTAN.Data.ValueMappings
{
    /// <summary>
    /// Handler for the <see cref="SimValueMapping.ValueMappingChanged"/> event
    /// </summary>
    /// <param name="sender">The mapping which has changed</param>
    public delegate void ValueMappingChangedEventHandler(object sender);

    /// <summary>
    /// Colors objects (e.g., geometry or buildings) by the values of a table: the index of an object (read from the
    /// component attached to it) selects a column or a row of <see cref="Table"/>, the <see cref="Prefilter"/> reduces
    /// its values to one value and the <see cref="ColorMap"/> turns that value into a color
    /// </summary>
    public class SimValueMapping : SimNamedObject<SimValueMappingCollection>
    {
        #region Properties

        /// <summary>
        /// The table holding the values of the objects
        /// </summary>
        public SimMultiValueBigTable Table { get; }

        /// <summary>
        /// Tells whether the index of an object selects a column or a row of <see cref="Table"/>
        /// </summary>
        public SimComponentIndexUsage ComponentIndexUsage
        {
            get { return componentIndexUsage; }
            set
            {
                if (componentIndexUsage != value)
                {
                    componentIndexUsage = value;
                    NotifyPropertyChanged(nameof(ComponentIndexUsage));
                    NotifyValueMappingChanged();
                }
            }
        }
        private SimComponentIndexUsage componentIndexUsage = SimComponentIndexUsage.Column;

        /// <summary>
        /// Turns the filtered value into a color
        /// </summary>
        public SimColorMap ColorMap
        {
            get { return colorMap; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                if (colorMap != value)
                {
                    colorMap.ColorMapChanged -= ColorMap_ColorMapChanged;
                    colorMap = value;
                    colorMap.ColorMapChanged += ColorMap_ColorMapChanged;
                    NotifyPropertyChanged(nameof(ColorMap));
                    NotifyValueMappingChanged();
                }
            }
        }
        private SimColorMap colorMap;

        /// <summary>
        /// Reduces the values of an object to the value which is colored
        /// </summary>
        public SimPrefilter Prefilter
        {
            get { return prefilter; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                if (prefilter != value)
                {
                    prefilter = value;
                    NotifyPropertyChanged(nameof(Prefilter));
                    NotifyValueMappingChanged();
                }
            }
        }
        private SimPrefilter prefilter;

        #endregion

        #region Events

        /// <summary>
        /// Raised whenever the colors given by this mapping may have changed (settings, markers or table values)
        /// </summary>
        public event ValueMappingChangedEventHandler ValueMappingChanged;

        private void NotifyValueMappingChanged()
        {
            ValueMappingChanged?.Invoke(this);
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimValueMapping class
        /// </summary>
        /// <param name="name">The name of the mapping</param>
        /// <param name="table">The table holding the values of the objects</param>
        /// <param name="prefilter">Reduces the values of an object to one value</param>
        /// <param name="colorMap">Turns the filtered value into a color</param>
        public SimValueMapping(string name, SimMultiValueBigTable table, SimPrefilter prefilter, SimColorMap colorMap)
        {
            this.Name = name;
            this.Table = table ?? throw new ArgumentNullException(nameof(table));
            this.prefilter = prefilter ?? throw new ArgumentNullException(nameof(prefilter));
            this.colorMap = colorMap ?? throw new ArgumentNullException(nameof(colorMap));

            this.colorMap.ColorMapChanged += ColorMap_ColorMapChanged;
            this.Table.ValueChanged += Table_ValueChanged;
        }

        #endregion

        /// <summary>
        /// Returns the color of an object
        /// </summary>
        /// <param name="objectIndex">The index of the object: a column or a row of <see cref="Table"/>, depending on
        /// <see cref="ComponentIndexUsage"/></param>
        /// <param name="timelineIndex">The current position on the timeline (a row or a column, the other way round)</param>
        /// <returns>The color of the object. <see cref="SimColors.Transparent"/> when the table has no such column or row,
        /// or when the filtered value is not a number</returns>
        public SimColor ApplyMapping(int objectIndex, int timelineIndex)
        {
            var values = GetValues(objectIndex);
            if (values == null)
                return SimColors.Transparent;

            return this.ColorMap.Map(this.Prefilter.Filter(values, timelineIndex));
        }

        private List<double> GetValues(int objectIndex)
        {
            int rows = this.Table.RowHeaders.Count;
            int columns = this.Table.ColumnHeaders.Count;

            var values = new List<double>();
            if (this.ComponentIndexUsage == SimComponentIndexUsage.Column)
            {
                if (objectIndex < 0 || objectIndex >= columns)
                    return null;
                for (int row = 0; row < rows; row++)
                    values.Add(ToNumber(this.Table[row, objectIndex]));
            }
            else
            {
                if (objectIndex < 0 || objectIndex >= rows)
                    return null;
                for (int column = 0; column < columns; column++)
                    values.Add(ToNumber(this.Table[objectIndex, column]));
            }
            return values;
        }

        private static double ToNumber(object cell)
        {
            switch (cell)
            {
                case double d:
                    return d;
                case int i:
                    return i;
                case bool b:
                    return b ? 1.0 : 0.0;
                default:
                    return double.NaN;
            }
        }

        private void ColorMap_ColorMapChanged(object sender, EventArgs e)
        {
            NotifyValueMappingChanged();
        }

        private void Table_ValueChanged(object sender, EventArgs e)
        {
            NotifyValueMappingChanged();
        }
    }
}
