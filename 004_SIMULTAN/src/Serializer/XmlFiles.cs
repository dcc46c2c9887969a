using System;
using System.Xml.Linq;

namespace SIMULTAN.Serializer
{
    /// <summary>
    /// What the XML data files of a project share: the version attribute of their root element and its check
    /// </summary>
    internal static class XmlFiles
    {
        /// <summary>
        /// The attribute of a root element that holds the version of its file format
        /// </summary>
        internal const string VersionAttribute = "Version";

        /// <summary>
        /// Checks that a root element is the one of a file format, written by a version of the format that is not newer
        /// than <paramref name="version"/>
        /// </summary>
        /// <param name="root">The root element, null for a document without one</param>
        /// <param name="rootName">The name of the format's root element</param>
        /// <param name="notThisFormatMessage">The message when the file is not of this format</param>
        /// <param name="version">The newest version of the format that can be read</param>
        /// <exception cref="FormatException">Thrown when the file is not of this format or was written by a newer version</exception>
        internal static void CheckRoot(XElement root, string rootName, int version, string notThisFormatMessage)
        {
            if (root == null || root.Name != rootName)
                throw new FormatException(notThisFormatMessage);
            if ((int?)root.Attribute(VersionAttribute) > version)
                throw new FormatException("The file was written by a newer version");
        }
    }
}
