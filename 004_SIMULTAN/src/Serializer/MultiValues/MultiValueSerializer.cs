/*
 * Converts value fields of three kinds (big tables, functions and 3D fields) to and from a
 * versioned XML file. Write dispatches each field on its runtime type to a writer. Each writer
 * starts from WriteBase, which writes the id, name and three units, and then appends content
 * specific to its kind. Read validates the root with XmlFiles.CheckRoot, dispatches on element
 * name to the matching reader and optionally restores the stored ids. It hands the fields to the
 * target collection only after every element has been parsed. Numbers use the round-trip "R"
 * format and the invariant culture, so values read back exactly on any locale.
 */
using SIMULTAN.Data;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using static SIMULTAN.Serializer.XmlFiles;

namespace SIMULTAN.Serializer.MultiValues
{
    /// <summary>
    /// Writes value fields (<see cref="SimMultiValue"/>) into an XML file and reads them back.
    /// Used for the value field file of a project and for value field libraries
    /// </summary>
    public static class MultiValueSerializer
    {
        #region Names

        private const string RootElement = "ValueFields";
        /// <summary>
        /// Written on the root element and passed to CheckRoot when reading.
        /// </summary>
        private const int Version = 1;

        private const string BigTableElement = "BigTable";
        private const string FunctionElement = "Function";
        private const string Field3DElement = "Field3D";

        private const string IdAttribute = "Id";
        private const string NameAttribute = "Name";
        private const string UnitXAttribute = "UnitX";
        private const string UnitYAttribute = "UnitY";
        private const string UnitZAttribute = "UnitZ";
        private const string UnitAttribute = "Unit";

        private const string ColumnElement = "Column";
        private const string RowElement = "Row";
        private const string CellElement = "Cell";
        private const string TypeAttribute = "Type";

        private const string BoundsAttribute = "Bounds";
        private const string ZElement = "Z";
        private const string GraphElement = "Graph";
        private const string PointElement = "Point";

        private const string XAxisElement = "XAxis";
        private const string YAxisElement = "YAxis";
        private const string ZAxisElement = "ZAxis";
        private const string ValuesElement = "Values";
        private const string CanInterpolateAttribute = "CanInterpolate";

        #endregion

        /// <summary>
        /// Writes value fields into a file. The local ids of the fields are stored with them
        /// </summary>
        /// <param name="file">The file, an existing file is overwritten</param>
        /// <param name="fields">The fields to write</param>
        public static void Write(FileInfo file, IEnumerable<SimMultiValue> fields)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (fields == null)
                throw new ArgumentNullException(nameof(fields));

            // VersionAttribute comes from XmlFiles through the static import.
            var root = new XElement(RootElement, new XAttribute(VersionAttribute, Version));
            foreach (var field in fields)
            {
                switch (field)
                {
                    case SimMultiValueBigTable table:
                        root.Add(WriteBigTable(table));
                        break;
                    case SimMultiValueFunction function:
                        root.Add(WriteFunction(function));
                        break;
                    case SimMultiValueField3D field3D:
                        root.Add(WriteField3D(field3D));
                        break;
                    default:
                        // One unsupported field aborts the whole write. Nothing is saved, because
                        // saving comes last.
                        throw new NotSupportedException("Unsupported value field type");
                }
            }

            // XDocument.Save replaces an existing file.
            new XDocument(root).Save(file.FullName);
        }

        /// <summary>
        /// Reads the value fields of a file and adds them to a collection
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="target">The collection the fields are added to</param>
        /// <param name="keepIds">When True, the fields keep the local ids stored in the file (loading a project).
        /// When False, they get new ids from the collection (importing a library into another project)</param>
        /// <returns>The read fields</returns>
        /// <exception cref="FormatException">Thrown when the file is no value field file</exception>
        public static List<SimMultiValue> Read(FileInfo file, SimMultiValueCollection target, bool keepIds)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            var root = XDocument.Load(file.FullName).Root;
            // Rejects files whose root name or version does not match, with the given message.
            XmlFiles.CheckRoot(root, RootElement, Version, "The file contains no value fields");

            var fields = new List<SimMultiValue>();
            foreach (var element in root.Elements())
            {
                SimMultiValue field;
                switch (element.Name.LocalName)
                {
                    case BigTableElement:
                        field = ReadBigTable(element);
                        break;
                    case FunctionElement:
                        field = ReadFunction(element);
                        break;
                    case Field3DElement:
                        field = ReadField3D(element);
                        break;
                    default:
                        // An unknown element aborts reading. Because fields are only added after
                        // the loop, the target stays unchanged.
                        throw new FormatException(string.Format("Unknown value field type {0}", element.Name.LocalName));
                }

                // The stored Id attribute is cast to long, so with keepIds a missing attribute
                // fails here.
                if (keepIds)
                    field.Id = new SimId((long)element.Attribute(IdAttribute));
                fields.Add(field);
            }

            // Adding only after all elements parsed means a malformed element anywhere in the file
            // leaves the collection untouched.
            foreach (var field in fields)
                target.Add(field);

            return fields;
        }

        #region BigTable

        /// <summary>
        /// Layout: one Column element per column header, then one Row per row header. Each Row
        /// carries that row's cells in column order. For example, 2 rows and 3 columns give two Row
        /// elements with three Cell children each.
        /// </summary>
        private static XElement WriteBigTable(SimMultiValueBigTable table)
        {
            var element = WriteBase(BigTableElement, table);
            element.Add(table.ColumnHeaders.Select(x => new XElement(ColumnElement, new XAttribute(NameAttribute, x.Name ?? string.Empty),
                new XAttribute(UnitAttribute, x.Unit ?? string.Empty))));

            for (int r = 0; r < table.RowHeaders.Count; r++)
            {
                var row = new XElement(RowElement, new XAttribute(NameAttribute, table.RowHeaders[r].Name ?? string.Empty),
                    new XAttribute(UnitAttribute, table.RowHeaders[r].Unit ?? string.Empty));
                for (int c = 0; c < table.ColumnHeaders.Count; c++)
                    row.Add(WriteCell(table[r, c]));
                element.Add(row);
            }
            return element;
        }

        /// <summary>
        /// Each cell carries a one-letter type code so ReadCell can restore its type. A null cell
        /// is a Cell without a Type attribute.
        /// </summary>
        private static XElement WriteCell(object value)
        {
            switch (value)
            {
                case null:
                    return new XElement(CellElement);
                case double d:
                    // "R" keeps enough digits for the parsed double to equal the written one.
                    return new XElement(CellElement, new XAttribute(TypeAttribute, "d"), d.ToString("R", CultureInfo.InvariantCulture));
                case int i:
                    return new XElement(CellElement, new XAttribute(TypeAttribute, "i"), i.ToString(CultureInfo.InvariantCulture));
                case bool b:
                    // Booleans are written as 1 or 0, and ReadCell treats only "1" as true.
                    return new XElement(CellElement, new XAttribute(TypeAttribute, "b"), b ? "1" : "0");
                default:
                    // Any other value is written as text with type "s" and comes back as a string,
                    // not its original type.
                    return new XElement(CellElement, new XAttribute(TypeAttribute, "s"), Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        private static SimMultiValueBigTable ReadBigTable(XElement element)
        {
            // Column headers and row headers share the Name/Unit attribute layout read by
            // ReadHeader.
            var columns = element.Elements(ColumnElement).Select(ReadHeader).ToList();
            // The row elements are used twice: once for the row headers and once for their cells.
            var rows = element.Elements(RowElement).ToList();

            return new SimMultiValueBigTable((string)element.Attribute(NameAttribute), (string)element.Attribute(UnitXAttribute),
                (string)element.Attribute(UnitYAttribute), columns, rows.Select(ReadHeader).ToList(),
                rows.Select(r => r.Elements(CellElement).Select(ReadCell).ToList()).ToList());
        }

        private static SimMultiValueBigTableHeader ReadHeader(XElement element)
        {
            return new SimMultiValueBigTableHeader((string)element.Attribute(NameAttribute), (string)element.Attribute(UnitAttribute));
        }

        private static object ReadCell(XElement element)
        {
            // A Cell without Type returns null, mirroring how WriteCell writes null.
            switch ((string)element.Attribute(TypeAttribute))
            {
                case null:
                    return null;
                case "d":
                    return double.Parse(element.Value, CultureInfo.InvariantCulture);
                case "i":
                    return int.Parse(element.Value, CultureInfo.InvariantCulture);
                case "b":
                    return element.Value == "1";
                default:
                    // Type "s", or any unknown code, returns the raw text.
                    return element.Value;
            }
        }

        #endregion

        #region Function

        private static XElement WriteFunction(SimMultiValueFunction function)
        {
            var element = WriteBase(FunctionElement, function);
            // Bounds stores min X, min Y, max X and max Y separated by spaces. For example, a
            // range from (0,0) to (10,5) is written as "0 0 10 5".
            element.Add(new XAttribute(BoundsAttribute, string.Join(" ", new[] {
                function.Range.Minimum.X, function.Range.Minimum.Y, function.Range.Maximum.X, function.Range.Maximum.Y }.Select(WriteDouble))));
            // Each Z axis value gets its own Z element, in axis order.
            element.Add(function.ZAxis.Select(z => new XElement(ZElement, WriteDouble(z))));
            // Each graph point is one Point element with the text "x y z".
            element.Add(function.Graphs.Select(g => new XElement(GraphElement, new XAttribute(NameAttribute, g.Name ?? string.Empty),
                g.Points.Select(p => new XElement(PointElement, string.Join(" ", WriteDouble(p.X), WriteDouble(p.Y), WriteDouble(p.Z)))))));
            return element;
        }

        private static SimMultiValueFunction ReadFunction(XElement element)
        {
            // Indexes 0 to 3 follow the order written by WriteFunction, so fewer than four numbers
            // throws.
            var bounds = ReadDoubles((string)element.Attribute(BoundsAttribute));
            // Graphs are a lazy query: points are parsed only when the sequence is enumerated.
            var graphs = element.Elements(GraphElement).Select(g => new SimMultiValueFunctionGraph((string)g.Attribute(NameAttribute),
                g.Elements(PointElement).Select(p =>
                {
                    var coordinates = ReadDoubles(p.Value);
                    // Only the first three numbers of a point are used.
                    return new SimPoint3D(coordinates[0], coordinates[1], coordinates[2]);
                })));

            return new SimMultiValueFunction((string)element.Attribute(NameAttribute), (string)element.Attribute(UnitXAttribute),
                (string)element.Attribute(UnitYAttribute), (string)element.Attribute(UnitZAttribute),
                new SimRect(new SimPoint(bounds[0], bounds[1]), new SimPoint(bounds[2], bounds[3])),
                element.Elements(ZElement).Select(z => ReadDouble(z.Value)), graphs);
        }

        #endregion

        #region Field3D

        private static XElement WriteField3D(SimMultiValueField3D field)
        {
            var element = WriteBase(Field3DElement, field);
            // CanInterpolate is stored as an XML boolean and read back with a bool cast.
            element.Add(new XAttribute(CanInterpolateAttribute, field.CanInterpolate));
            element.Add(new XElement(XAxisElement, string.Join(" ", field.XAxis.Select(WriteDouble))));
            element.Add(new XElement(YAxisElement, string.Join(" ", field.YAxis.Select(WriteDouble))));
            element.Add(new XElement(ZAxisElement, string.Join(" ", field.ZAxis.Select(WriteDouble))));

            var values = new List<string>();
            // Values are flattened with x changing fastest, then y, then z. For example, 2
            // x-values, 2 y-values and 1 z-value give the order (0,0,0), (1,0,0), (0,1,0),
            // (1,1,0).
            for (int z = 0; z < field.ZAxis.Count; z++)
                for (int y = 0; y < field.YAxis.Count; y++)
                    for (int x = 0; x < field.XAxis.Count; x++)
                        values.Add(WriteDouble(field[x, y, z]));
            element.Add(new XElement(ValuesElement, string.Join(" ", values)));
            return element;
        }

        private static SimMultiValueField3D ReadField3D(XElement element)
        {
            // The axes and the flat value list are passed to the constructor in the order
            // WriteField3D wrote them.
            return new SimMultiValueField3D((string)element.Attribute(NameAttribute),
                ReadDoubles(element.Element(XAxisElement).Value), (string)element.Attribute(UnitXAttribute),
                ReadDoubles(element.Element(YAxisElement).Value), (string)element.Attribute(UnitYAttribute),
                ReadDoubles(element.Element(ZAxisElement).Value), (string)element.Attribute(UnitZAttribute),
                ReadDoubles(element.Element(ValuesElement).Value), (bool)element.Attribute(CanInterpolateAttribute));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Null name and units are written as empty strings, so they read back as "" rather than
        /// null.
        /// </summary>
        private static XElement WriteBase(string elementName, SimMultiValue field)
        {
            return new XElement(elementName,
                new XAttribute(IdAttribute, field.Id.LocalId),
                new XAttribute(NameAttribute, field.Name ?? string.Empty),
                new XAttribute(UnitXAttribute, field.UnitX ?? string.Empty),
                new XAttribute(UnitYAttribute, field.UnitY ?? string.Empty),
                new XAttribute(UnitZAttribute, field.UnitZ ?? string.Empty));
        }

        private static string WriteDouble(double value)
        {
            // Round-trip format in the invariant culture, matching ReadDouble.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static double ReadDouble(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        private static List<double> ReadDoubles(string text)
        {
            // Empty entries are removed, so repeated spaces are harmless and empty text gives an
            // empty list.
            return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(ReadDouble).ToList();
        }

        #endregion
    }
}
