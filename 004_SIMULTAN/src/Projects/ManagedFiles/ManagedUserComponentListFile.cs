using SIMULTAN.Data;
using SIMULTAN.Data.Components;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SIMULTAN.Projects.ManagedFiles
{
    /// <summary>
    /// The file with the user-defined component lists of a project. A list stores the ids of its root components,
    /// so it is read after the components
    /// </summary>
    internal class ManagedUserComponentListFile : ManagedDataFile
    {
        #region Names

        private const string RootElement = "UserComponentLists";
        private const string ListElement = "List";
        private const string ComponentElement = "Component";
        private const string NameAttribute = "Name";
        private const string IdAttribute = "Id";

        #endregion

        /// <summary>
        /// Initializes a new instance of the ManagedUserComponentListFile class
        /// </summary>
        /// <param name="owner">The collection this file belongs to</param>
        /// <param name="file">The file</param>
        internal ManagedUserComponentListFile(ManagedFileCollection owner, FileInfo file) : base(owner, file) { }

        /// <inheritdoc />
        public override void Save()
        {
            var root = new XElement(RootElement);
            foreach (var list in this.Owner.Project.AllProjectDataManagers.UserComponentLists)
            {
                root.Add(new XElement(ListElement, new XAttribute(NameAttribute, list.Name ?? string.Empty),
                    list.RootComponents.Select(x => new XElement(ComponentElement, new XAttribute(IdAttribute, x.Id.LocalId)))));
            }
            new XDocument(root).Save(this.File.FullName);
        }

        /// <inheritdoc />
        public override void Open()
        {
            this.File.Refresh();
            if (!this.File.Exists)
                return;

            var root = XDocument.Load(this.File.FullName).Root;
            if (root == null || root.Name != RootElement)
                throw new FormatException("The file contains no user component lists");

            var projectData = this.Owner.Project.AllProjectDataManagers;
            foreach (var element in root.Elements(ListElement))
            {
                // Components which no longer exist are left out of the list
                var components = element.Elements(ComponentElement)
                    .Select(x => projectData.IdGenerator.GetById<SimComponent>(new SimId(this.Owner.Project, (long)x.Attribute(IdAttribute))))
                    .Where(x => x != null);
                projectData.UserComponentLists.Add(new SimUserComponentList((string)element.Attribute(NameAttribute), components));
            }
        }
    }
}
