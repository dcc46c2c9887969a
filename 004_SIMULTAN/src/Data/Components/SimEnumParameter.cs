using SIMULTAN.Data.Taxonomy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// A parameter whose value is one of the children of a taxonomy entry
    /// </summary>
    public class SimEnumParameter : SimBaseParameter<SimTaxonomyEntryReference>
    {
        #region Properties

        /// <summary>
        /// The taxonomy entry whose children are the possible values
        /// </summary>
        public SimTaxonomyEntryReference ParentTaxonomyEntryRef
        {
            get { return parentTaxonomyEntryRef; }
            set
            {
                if (parentTaxonomyEntryRef != value)
                {
                    parentTaxonomyEntryRef = value;
                    NotifyChanged(nameof(ParentTaxonomyEntryRef));
                    NotifyChanged(nameof(Items));
                    if (Value != null && !Items.Contains(Value.Target))
                        Value = null;
                }
            }
        }
        private SimTaxonomyEntryReference parentTaxonomyEntryRef;

        /// <summary>
        /// The possible values (the children of <see cref="ParentTaxonomyEntryRef"/>)
        /// </summary>
        public IEnumerable<SimTaxonomyEntry> Items
        {
            get
            {
                if (ParentTaxonomyEntryRef?.Target == null)
                    return Enumerable.Empty<SimTaxonomyEntry>();
                return ParentTaxonomyEntryRef.Target.Children;
            }
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimEnumParameter class
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="parentEntry">The taxonomy entry whose children are the possible values</param>
        /// <param name="value">The initial value (one of the children), or null</param>
        /// <param name="allowedOperations">The allowed operations</param>
        public SimEnumParameter(string name, SimTaxonomyEntry parentEntry, SimTaxonomyEntry value,
            SimParameterOperations allowedOperations = SimParameterOperations.All)
            : base(name, value == null ? null : new SimTaxonomyEntryReference(value), allowedOperations)
        {
            if (parentEntry == null)
                throw new ArgumentNullException(nameof(parentEntry));
            this.parentTaxonomyEntryRef = new SimTaxonomyEntryReference(parentEntry);
            if (value != null && !parentEntry.Children.Contains(value))
                throw new ArgumentException("The value has to be a child of the parent entry");
        }

        /// <summary>
        /// Initializes a new instance of the SimEnumParameter class as a copy of another parameter
        /// </summary>
        /// <param name="original">The parameter to copy</param>
        protected SimEnumParameter(SimEnumParameter original) : base(original)
        {
            if (original.parentTaxonomyEntryRef != null)
                this.parentTaxonomyEntryRef = new SimTaxonomyEntryReference(original.parentTaxonomyEntryRef.Target);
            if (original.Value != null)
                this.Value = new SimTaxonomyEntryReference(original.Value.Target);
        }

        #endregion

        /// <inheritdoc />
        public override SimBaseParameter Clone()
        {
            return new SimEnumParameter(this);
        }

        /// <inheritdoc />
        protected override SimParameterState AcceptValue(SimTaxonomyEntryReference value)
        {
            if (value != null && ParentTaxonomyEntryRef != null && !Items.Contains(value.Target))
                return SimParameterState.ValueCouldNotBeSet_OutOfRange;
            return SimParameterState.Valid;
        }

        /// <inheritdoc />
        protected override SimTaxonomyEntryReference ConvertValue(object value)
        {
            switch (value)
            {
                case SimTaxonomyEntryReference reference:
                    return new SimTaxonomyEntryReference(reference.Target);
                case SimTaxonomyEntry entry:
                    return new SimTaxonomyEntryReference(entry);
                case string key:
                    var match = Items.FirstOrDefault(x => x.Key == key || x.Name == key);
                    return match == null ? null : new SimTaxonomyEntryReference(match);
                default:
                    return null;
            }
        }
    }
}
