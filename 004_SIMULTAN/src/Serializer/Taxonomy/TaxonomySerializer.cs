using SIMULTAN.Data;
using SIMULTAN.Data.Taxonomy;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using static SIMULTAN.Serializer.XmlFiles;

namespace SIMULTAN.Serializer.Taxonomy
{
    /// <summary>
    /// Writes taxonomies (<see cref="SimTaxonomy"/>) with their entries and localizations into an XML file and reads
    /// them back. Used for the taxonomy file of a project and for exported taxonomies
    /// </summary>
    public static class TaxonomySerializer
    {
        #region Names

        private const string RootElement = "Taxonomies";
        private const int Version = 1;

        private const string TaxonomyElement = "Taxonomy";
        private const string EntryElement = "Entry";
        private const string LanguageElement = "Language";
        private const string LocalizationElement = "Localization";

        private const string IdAttribute = "Id";
        private const string KeyAttribute = "Key";
        private const string IsReadonlyAttribute = "IsReadonly";
        private const string IsDeletableAttribute = "IsDeletable";
        private const string CultureAttribute = "Culture";
        private const string NameAttribute = "Name";
        private const string DescriptionAttribute = "Description";

        #endregion

        /// <summary>
        /// Writes taxonomies into a file. The local ids of the taxonomies and entries are stored with them
        /// </summary>
        /// <param name="file">The file, an existing file is overwritten</param>
        /// <param name="taxonomies">The taxonomies to write</param>
        public static void Write(FileInfo file, IEnumerable<SimTaxonomy> taxonomies)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (taxonomies == null)
                throw new ArgumentNullException(nameof(taxonomies));

            var root = new XElement(RootElement, new XAttribute(VersionAttribute, Version));
            foreach (var taxonomy in taxonomies)
            {
                var element = new XElement(TaxonomyElement,
                    new XAttribute(IdAttribute, taxonomy.Id.LocalId),
                    new XAttribute(IsReadonlyAttribute, taxonomy.IsReadonly),
                    new XAttribute(IsDeletableAttribute, taxonomy.IsDeletable));
                if (taxonomy.Key != null)
                    element.Add(new XAttribute(KeyAttribute, taxonomy.Key));

                foreach (var culture in taxonomy.Languages)
                    element.Add(new XElement(LanguageElement, new XAttribute(CultureAttribute, culture.Name)));
                WriteLocalization(element, taxonomy.Localization);
                foreach (var entry in taxonomy.Entries)
                    element.Add(WriteEntry(entry));

                root.Add(element);
            }

            new XDocument(root).Save(file.FullName);
        }

        /// <summary>
        /// Reads the taxonomies of a file and adds them to a collection
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="target">The collection the taxonomies are added to</param>
        /// <param name="keepIds">When True, taxonomies and entries keep the local ids stored in the file (loading a
        /// project). When False, they get new ids (importing taxonomies into another project); a taxonomy which cannot
        /// be deleted (a default taxonomy) is then skipped when the collection has a taxonomy with the same key</param>
        /// <returns>The taxonomies added to the collection</returns>
        /// <exception cref="FormatException">Thrown when the file is no taxonomy file</exception>
        public static List<SimTaxonomy> Read(FileInfo file, SimTaxonomyCollection target, bool keepIds)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            var root = XDocument.Load(file.FullName).Root;
            XmlFiles.CheckRoot(root, RootElement, Version, "The file contains no taxonomies");

            var result = new List<SimTaxonomy>();
            foreach (var element in root.Elements(TaxonomyElement))
            {
                var key = (string)element.Attribute(KeyAttribute);
                var isDeletable = (bool?)element.Attribute(IsDeletableAttribute) ?? true;
                if (!keepIds && !isDeletable && target.Any(x => x.Key == key))
                    continue;

                var taxonomy = new SimTaxonomy(keepIds ? ReadId(element) : SimId.Empty, key);
                foreach (var language in element.Elements(LanguageElement))
                    taxonomy.Languages.Add(CultureInfo.GetCultureInfo((string)language.Attribute(CultureAttribute) ?? string.Empty));
                ReadLocalization(element, taxonomy.Localization);
                foreach (var entryElement in element.Elements(EntryElement))
                    taxonomy.Entries.Add(ReadEntry(entryElement, keepIds));

                taxonomy.IsReadonly = (bool?)element.Attribute(IsReadonlyAttribute) ?? false;
                taxonomy.IsDeletable = isDeletable;

                target.Add(taxonomy);
                result.Add(taxonomy);
            }

            return result;
        }

        private static XElement WriteEntry(SimTaxonomyEntry entry)
        {
            var element = new XElement(EntryElement, new XAttribute(IdAttribute, entry.Id.LocalId));
            if (entry.Key != null)
                element.Add(new XAttribute(KeyAttribute, entry.Key));

            WriteLocalization(element, entry.Localization);
            foreach (var child in entry.Children)
                element.Add(WriteEntry(child));
            return element;
        }

        private static SimTaxonomyEntry ReadEntry(XElement element, bool keepIds)
        {
            var entry = new SimTaxonomyEntry(keepIds ? ReadId(element) : SimId.Empty, (string)element.Attribute(KeyAttribute));
            ReadLocalization(element, entry.Localization);
            foreach (var child in element.Elements(EntryElement))
                entry.Children.Add(ReadEntry(child, keepIds));
            return entry;
        }

        private static void WriteLocalization(XElement parent, SimTaxonomyLocalization localization)
        {
            foreach (var entry in localization.Entries.Values)
            {
                parent.Add(new XElement(LocalizationElement,
                    new XAttribute(CultureAttribute, entry.Culture.Name),
                    new XAttribute(NameAttribute, entry.Name),
                    new XAttribute(DescriptionAttribute, entry.Description)));
            }
        }

        private static void ReadLocalization(XElement parent, SimTaxonomyLocalization localization)
        {
            foreach (var element in parent.Elements(LocalizationElement))
            {
                localization.SetLanguage(CultureInfo.GetCultureInfo((string)element.Attribute(CultureAttribute) ?? string.Empty),
                    (string)element.Attribute(NameAttribute), (string)element.Attribute(DescriptionAttribute));
            }
        }

        private static SimId ReadId(XElement element)
        {
            return new SimId((long?)element.Attribute(IdAttribute) ?? 0);
        }
    }
}
