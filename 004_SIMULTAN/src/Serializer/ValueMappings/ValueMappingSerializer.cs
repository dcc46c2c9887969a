using SIMULTAN.Data;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.ValueMappings;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using static SIMULTAN.Serializer.XmlFiles;

namespace SIMULTAN.Serializer.ValueMappings
{
    /// <summary>
    /// Writes the value mappings (<see cref="SimValueMapping"/>) of a project into an XML file and reads them back.
    /// The tables are stored by their local id, so the value fields have to be read first. Prefilters and color maps are
    /// stored by the name of their type
    /// </summary>
    public static class ValueMappingSerializer
    {
        #region Names

        private const string RootElement = "ValueMappings";
        private const int Version = 1;

        private const string ValueMappingElement = "ValueMapping";
        private const string IdAttribute = "Id";
        private const string NameAttribute = "Name";
        private const string TableAttribute = "Table";
        private const string ComponentIndexUsageAttribute = "ComponentIndexUsage";
        private const string PrefilterAttribute = "Prefilter";
        private const string ColorMapAttribute = "ColorMap";
        private const string MarkerElement = "Marker";
        private const string ValueAttribute = "Value";
        private const string ColorAttribute = "Color";

        #endregion

        private static readonly Dictionary<string, Func<SimPrefilter>> prefilters = new Dictionary<string, Func<SimPrefilter>>
        {
            { nameof(SimDefaultPrefilter), () => new SimDefaultPrefilter() },
            { nameof(SimMinimumPrefilter), () => new SimMinimumPrefilter() },
            { nameof(SimMaximumPrefilter), () => new SimMaximumPrefilter() },
            { nameof(SimAveragePrefilter), () => new SimAveragePrefilter() },
        };

        private static readonly Dictionary<string, Func<IEnumerable<SimColorMarker>, SimColorMap>> colorMaps =
            new Dictionary<string, Func<IEnumerable<SimColorMarker>, SimColorMap>>
        {
            { nameof(SimLinearGradientColorMap), x => new SimLinearGradientColorMap(x) },
            { nameof(SimThresholdColorMap), x => new SimThresholdColorMap(x) },
        };

        /// <summary>
        /// Writes value mappings into a file
        /// </summary>
        /// <param name="file">The file, an existing file is overwritten</param>
        /// <param name="mappings">The mappings to write</param>
        public static void Write(FileInfo file, IEnumerable<SimValueMapping> mappings)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (mappings == null)
                throw new ArgumentNullException(nameof(mappings));

            var root = new XElement(RootElement, new XAttribute(VersionAttribute, Version));
            foreach (var mapping in mappings)
            {
                var element = new XElement(ValueMappingElement,
                    new XAttribute(IdAttribute, mapping.Id.LocalId),
                    new XAttribute(NameAttribute, mapping.Name ?? string.Empty),
                    new XAttribute(TableAttribute, mapping.Table.Id.LocalId),
                    new XAttribute(ComponentIndexUsageAttribute, mapping.ComponentIndexUsage),
                    new XAttribute(PrefilterAttribute, mapping.Prefilter.GetType().Name),
                    new XAttribute(ColorMapAttribute, mapping.ColorMap.GetType().Name));
                element.Add(mapping.ColorMap.ColorMarkers.Select(x => new XElement(MarkerElement,
                    new XAttribute(ValueAttribute, x.Value.ToString("R", CultureInfo.InvariantCulture)),
                    new XAttribute(ColorAttribute, x.Color.ToString()))));
                root.Add(element);
            }
            new XDocument(root).Save(file.FullName);
        }

        /// <summary>
        /// Reads the value mappings of a file and adds them, with the ids stored in the file, to a collection.
        /// Their tables are looked up in the value fields of the collection's project data; a mapping whose table no longer
        /// exists is dropped
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="target">The collection the mappings are added to</param>
        /// <returns>The read mappings</returns>
        /// <exception cref="FormatException">Thrown when the file is no value mapping file</exception>
        public static List<SimValueMapping> Read(FileInfo file, SimValueMappingCollection target)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            var root = XDocument.Load(file.FullName).Root;
            XmlFiles.CheckRoot(root, RootElement, Version, "The file contains no value mappings");

            var projectData = target.ProjectData;
            var mappings = new List<SimValueMapping>();
            foreach (var element in root.Elements(ValueMappingElement))
            {
                var tableId = new SimId(projectData.Owner, (long)element.Attribute(TableAttribute));
                var table = projectData.IdGenerator.GetById<SimMultiValueBigTable>(tableId);
                // A mapping whose table has been deleted from the project is dropped
                if (table == null)
                    continue;

                if (!prefilters.TryGetValue((string)element.Attribute(PrefilterAttribute), out var prefilter) ||
                    !colorMaps.TryGetValue((string)element.Attribute(ColorMapAttribute), out var colorMap))
                    throw new FormatException("Unknown prefilter or color map");

                var markers = element.Elements(MarkerElement).Select(x => new SimColorMarker(
                    double.Parse((string)x.Attribute(ValueAttribute), CultureInfo.InvariantCulture),
                    ParseColor((string)x.Attribute(ColorAttribute)))).ToList();

                var mapping = new SimValueMapping((string)element.Attribute(NameAttribute), table, prefilter(), colorMap(markers));
                mapping.ComponentIndexUsage = (SimComponentIndexUsage)Enum.Parse(typeof(SimComponentIndexUsage),
                    (string)element.Attribute(ComponentIndexUsageAttribute));
                mapping.Id = new SimId((long)element.Attribute(IdAttribute));
                mappings.Add(mapping);
            }

            foreach (var mapping in mappings)
                target.Add(mapping);
            return mappings;
        }

        /// <summary>
        /// Parses a color written as "#AARRGGBB" (<see cref="SimColor.ToString"/>)
        /// </summary>
        /// <param name="text">The text</param>
        /// <returns>The color</returns>
        internal static SimColor ParseColor(string text)
        {
            uint argb = Convert.ToUInt32(text.TrimStart('#'), 16);
            return SimColor.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }
    }
}
