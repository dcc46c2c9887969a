using System;

namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// Base class for all value fields. A value field is stored in a <see cref="SimMultiValueCollection"/>
    /// and parameters point into it through a <see cref="SimMultiValueParameterSource"/>
    /// </summary>
    public abstract class SimMultiValue : SimNamedObject<SimMultiValueCollection>
    {
        #region Properties

        /// <summary>
        /// The kind of the value field
        /// </summary>
        public abstract SimMultiValueType MVType { get; }

        /// <summary>
        /// The unit (or description) of the X axis
        /// </summary>
        public string UnitX
        {
            get { return unitX; }
            set
            {
                if (unitX != value)
                {
                    unitX = value;
                    NotifyPropertyChanged(nameof(UnitX));
                }
            }
        }
        private string unitX;

        /// <summary>
        /// The unit (or description) of the Y axis
        /// </summary>
        public string UnitY
        {
            get { return unitY; }
            set
            {
                if (unitY != value)
                {
                    unitY = value;
                    NotifyPropertyChanged(nameof(UnitY));
                }
            }
        }
        private string unitY;

        /// <summary>
        /// The unit (or description) of the Z axis
        /// </summary>
        public string UnitZ
        {
            get { return unitZ; }
            set
            {
                if (unitZ != value)
                {
                    unitZ = value;
                    NotifyPropertyChanged(nameof(UnitZ));
                }
            }
        }
        private string unitZ;

        #endregion

        #region Events

        /// <summary>
        /// Raised when one or more values of the field have changed (also when the field was resized or its data replaced)
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Invokes the <see cref="ValueChanged"/> event
        /// </summary>
        protected void NotifyValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimMultiValue class
        /// </summary>
        /// <param name="name">The name of the field</param>
        /// <param name="unitX">The unit of the X axis</param>
        /// <param name="unitY">The unit of the Y axis</param>
        /// <param name="unitZ">The unit of the Z axis</param>
        protected SimMultiValue(string name, string unitX, string unitY, string unitZ) : base()
        {
            this.Name = name;
            this.unitX = unitX;
            this.unitY = unitY;
            this.unitZ = unitZ;
        }

        /// <summary>
        /// Initializes a new instance of the SimMultiValue class with a given id (used while loading)
        /// </summary>
        /// <param name="id">The id of the field</param>
        /// <param name="name">The name of the field</param>
        /// <param name="unitX">The unit of the X axis</param>
        /// <param name="unitY">The unit of the Y axis</param>
        /// <param name="unitZ">The unit of the Z axis</param>
        protected SimMultiValue(SimId id, string name, string unitX, string unitY, string unitZ) : base(id)
        {
            this.Name = name;
            this.unitX = unitX;
            this.unitY = unitY;
            this.unitZ = unitZ;
        }

        #endregion

        /// <summary>
        /// Creates a deep copy of the field. The copy has no id and is not part of a collection
        /// </summary>
        /// <returns>The copy</returns>
        public abstract SimMultiValue Clone();

        /// <summary>
        /// Creates a pointer to the default position of this field (the first cell, the origin of the axes)
        /// </summary>
        /// <returns>A new pointer into this field</returns>
        public abstract SimMultiValueParameterSource CreateNewPointer();

        /// <summary>
        /// Creates a pointer into this field that points to the same position as <paramref name="source"/>.
        /// When <paramref name="source"/> points into another kind of field, the default pointer is returned
        /// </summary>
        /// <param name="source">The pointer whose position is taken over</param>
        /// <returns>A new pointer into this field</returns>
        public abstract SimMultiValueParameterSource CreateNewPointer(SimMultiValueParameterSource source);
    }
}
