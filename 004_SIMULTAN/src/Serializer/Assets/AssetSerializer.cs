/*
 * Stores the resource tree of an asset manager as XML and rebuilds it from that file. Write puts
 * one ResourceDirectory element per resource directory path under the Assets root, then one
 * element per top-level resource. WriteResource nests the children of each directory inside its
 * element, so the file mirrors the tree. Read first collects the directory paths, then hands every
 * other root element to ReadResource. ReadResource creates the entry, adds it to the asset manager
 * under its parent and recurses into its child elements. Tags are stored as taxonomy entry ids and
 * are only restored when taxonomies are passed to Read.
 */
using SIMULTAN.Data;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using static SIMULTAN.Serializer.XmlFiles;

namespace SIMULTAN.Serializer.Assets
{
    /// <summary>
    /// Writes the resources of a project (<see cref="AssetManager"/>: resource tree and resource directories) into an
    /// XML file and reads them back
    /// </summary>
    public static class AssetSerializer
    {
        #region Names

        private const string RootElement = "Assets";
        /// <summary>
        /// Written into the root element and checked by CheckRoot in Read, together with the root
        /// element name.
        /// </summary>
        private const int Version = 1;

        private const string ResourceDirectoryElement = "ResourceDirectory";
        private const string DirectoryElement = "Directory";
        private const string ContainedFileElement = "ContainedFile";
        private const string LinkedFileElement = "LinkedFile";
        private const string TagElement = "Tag";

        private const string PathAttribute = "Path";
        private const string KeyAttribute = "Key";
        private const string NameAttribute = "Name";
        private const string OwnerAttribute = "Owner";
        private const string VisibilityAttribute = "Visibility";
        private const string IdAttribute = "Id";

        #endregion

        /// <summary>
        /// Writes the resources and resource directories of an asset manager into a file
        /// </summary>
        /// <param name="file">The file, an existing file is overwritten</param>
        /// <param name="assetManager">The asset manager</param>
        public static void Write(FileInfo file, AssetManager assetManager)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (assetManager == null)
                throw new ArgumentNullException(nameof(assetManager));

            var root = new XElement(RootElement, new XAttribute(VersionAttribute, Version));
            foreach (var path in assetManager.PathsToResourceFiles)
                root.Add(new XElement(ResourceDirectoryElement, new XAttribute(PathAttribute, path)));
            // Only the top level is iterated here; WriteResource writes the children of
            // directories itself.
            foreach (var resource in assetManager.Resources)
                root.Add(WriteResource(resource));

            new XDocument(root).Save(file.FullName);
        }

        /// <summary>
        /// Reads the resources and resource directories of a file into an asset manager
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="assetManager">The asset manager the resources are added to</param>
        /// <param name="taxonomies">The (loaded) taxonomies of the project: the tags of the resources refer to their entries</param>
        /// <exception cref="FormatException">Thrown when the file is no asset file</exception>
        public static void Read(FileInfo file, AssetManager assetManager, SimTaxonomyCollection taxonomies)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (assetManager == null)
                throw new ArgumentNullException(nameof(assetManager));

            var root = XDocument.Load(file.FullName).Root;
            XmlFiles.CheckRoot(root, RootElement, Version, "The file contains no resources");

            foreach (var element in root.Elements(ResourceDirectoryElement))
                assetManager.PathsToResourceFiles.Add((string)element.Attribute(PathAttribute));

            // Every root element that is not a ResourceDirectory is read as a top-level resource
            // with no parent; an element with any other unknown name makes ReadResource throw a
            // FormatException.
            foreach (var element in root.Elements())
            {
                if (element.Name != ResourceDirectoryElement)
                    ReadResource(element, assetManager, null, taxonomies);
            }
        }

        private static XElement WriteResource(ResourceEntry resource)
        {
            XElement element;
            // The element name encodes the entry type; ReadResource switches on the same three
            // names to pick the constructor.
            switch (resource)
            {
                case ResourceDirectoryEntry directory:
                    element = new XElement(DirectoryElement, new XAttribute(NameAttribute, directory.Name));
                    break;
                case ContainedResourceFileEntry contained:
                    element = new XElement(ContainedFileElement, new XAttribute(NameAttribute, contained.Name));
                    break;
                case LinkedResourceFileEntry linked:
                    // Linked files store their relative path instead of a name, in the Path
                    // attribute that ResourceDirectory elements also use.
                    element = new XElement(LinkedFileElement, new XAttribute(PathAttribute, linked.CurrentRelativePath));
                    break;
                default:
                    throw new NotSupportedException("Unsupported resource type");
            }

            // Owner and visibility are written as enum values, whose text form is the member name
            // that ReadResource parses back with Enum.Parse.
            element.Add(new XAttribute(KeyAttribute, resource.Key),
                new XAttribute(OwnerAttribute, resource.UserWithWritingAccess),
                new XAttribute(VisibilityAttribute, resource.Visibility));
            // Only the local part of each tag's taxonomy entry id is written; reading builds a
            // SimId from this number alone.
            foreach (var tag in resource.Tags)
                element.Add(new XElement(TagElement, new XAttribute(IdAttribute, tag.TaxonomyEntryId.LocalId)));

            if (resource is ResourceDirectoryEntry parent)
            {
                foreach (var child in parent.Children)
                    element.Add(WriteResource(child));
            }
            return element;
        }

        private static void ReadResource(XElement element, AssetManager assetManager, ResourceDirectoryEntry parent,
            SimTaxonomyCollection taxonomies)
        {
            // A missing or non-integer Key attribute makes this cast throw.
            int key = (int)element.Attribute(KeyAttribute);
            // The owner is required: without the attribute, Enum.Parse receives null and throws.
            var owner = (SimUserRole)Enum.Parse(typeof(SimUserRole), (string)element.Attribute(OwnerAttribute));

            ResourceEntry resource;
            switch (element.Name.LocalName)
            {
                case DirectoryElement:
                    resource = new ResourceDirectoryEntry(key, (string)element.Attribute(NameAttribute), owner);
                    break;
                case ContainedFileElement:
                    resource = new ContainedResourceFileEntry(key, (string)element.Attribute(NameAttribute), owner);
                    break;
                case LinkedFileElement:
                    resource = new LinkedResourceFileEntry(key, (string)element.Attribute(PathAttribute), owner);
                    break;
                default:
                    throw new FormatException(string.Format("Unknown resource type {0}", element.Name.LocalName));
            }

            // Visibility is optional; without the attribute, the entry keeps the visibility its
            // constructor set.
            var visibility = (string)element.Attribute(VisibilityAttribute);
            if (visibility != null)
                resource.Visibility = (SimComponentVisibility)Enum.Parse(typeof(SimComponentVisibility), visibility);

            foreach (var tag in element.Elements(TagElement))
            {
                var reference = new SimTaxonomyEntryReference(new SimId((long)tag.Attribute(IdAttribute)));
                // A tag is kept only when taxonomies were passed and the reference resolves
                // against them; otherwise it is dropped without error, so reading with null
                // taxonomies loses all tags.
                if (taxonomies != null && reference.RestoreReferences(taxonomies))
                    resource.Tags.Add(reference);
            }

            // The entry is added before its children are read, so each child's parent is already
            // part of the asset manager when the recursive call adds the child.
            assetManager.AddResource(resource, parent);

            if (resource is ResourceDirectoryEntry directory)
            {
                foreach (var child in element.Elements())
                {
                    // Tag elements sit beside the child entries inside a directory element, so
                    // every child element that is not a Tag is read as a nested resource with this
                    // directory as its parent.
                    if (child.Name != TagElement)
                        ReadResource(child, assetManager, directory, taxonomies);
                }
            }
        }
    }
}
