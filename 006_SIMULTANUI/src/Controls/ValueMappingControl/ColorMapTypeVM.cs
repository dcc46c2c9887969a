using SIMULTAN.Data.ValueMappings;
using System;

namespace SIMULTAN.UI.Controls.ValueMappingControl
{
    /// <summary>
    /// A kind of color map to choose from in the <see cref="ValueMappingControl"/>
    /// </summary>
    public class ColorMapTypeVM
    {
        /// <summary>
        /// The type of the color map
        /// </summary>
        public Type ColorMapType { get; }

        /// <summary>
        /// The name shown (the type's name)
        /// </summary>
        public string Name => this.ColorMapType.Name;

        private Func<SimColorMap> create;

        /// <summary>
        /// Creates a new <see cref="ColorMapTypeVM"/>
        /// </summary>
        /// <param name="colorMapType">The type of the color map</param>
        /// <param name="create">Creates a new color map of the type</param>
        public ColorMapTypeVM(Type colorMapType, Func<SimColorMap> create)
        {
            this.ColorMapType = colorMapType;
            this.create = create;
        }

        /// <summary>
        /// Creates a new color map of the type
        /// </summary>
        /// <returns>The color map</returns>
        public SimColorMap Create()
        {
            return this.create();
        }
    }

    /// <summary>
    /// A kind of prefilter to choose from in the <see cref="ValueMappingControl"/>
    /// </summary>
    public class PrefilterTypeVM
    {
        /// <summary>
        /// The type of the prefilter
        /// </summary>
        public Type PrefilterType { get; }

        /// <summary>
        /// The name shown (the type's name)
        /// </summary>
        public string Name => this.PrefilterType.Name;

        private Func<SimPrefilter> create;

        /// <summary>
        /// Creates a new <see cref="PrefilterTypeVM"/>
        /// </summary>
        /// <param name="prefilterType">The type of the prefilter</param>
        /// <param name="create">Creates a new prefilter of the type</param>
        public PrefilterTypeVM(Type prefilterType, Func<SimPrefilter> create)
        {
            this.PrefilterType = prefilterType;
            this.create = create;
        }

        /// <summary>
        /// Creates a new prefilter of the type
        /// </summary>
        /// <returns>The prefilter</returns>
        public SimPrefilter Create()
        {
            return this.create();
        }
    }
}
