// Stands in for AvalonDock.Layout.Serialization.XmlLayoutSerializer of the AvalonDock package.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace AvalonDock.Layout.Serialization
{
    /// <summary>
    /// Saves the layout of a docking manager to an XML file and restores it. The file holds the
    /// panels, panes, sizes and the ids and titles of the contents, not the contents themselves:
    /// on restoring, <see cref="LayoutSerializationCallback"/> supplies the content of each id.
    /// </summary>
    public class XmlLayoutSerializer
    {
        /// <summary>
        /// Raised on restoring, once for each document and anchorable read from the file.
        /// </summary>
        public event EventHandler<LayoutSerializationCallbackEventArgs> LayoutSerializationCallback;

        /// <summary>
        /// The docking manager whose layout is saved and restored.
        /// </summary>
        public DockingManager Manager { get; private set; }

        /// <summary>
        /// Creates a serializer for the layout of a docking manager.
        /// </summary>
        /// <param name="manager">The docking manager</param>
        public XmlLayoutSerializer(DockingManager manager)
        {
            this.Manager = manager;
        }

        #region Save

        /// <summary>
        /// Writes the layout of the manager to a file.
        /// </summary>
        /// <param name="filepath">The path of the file</param>
        public void Serialize(string filepath)
        {
            new XDocument(Write(Manager.Layout)).Save(filepath);
        }

        private static XElement Write(ILayoutElement element)
        {
            var xml = new XElement(element.GetType().Name);

            if (element is LayoutElement layoutElement && !(element is LayoutRoot))
            {
                xml.SetAttributeValue(nameof(LayoutElement.DockWidth), lengthConverter.ConvertToInvariantString(layoutElement.DockWidth));
                xml.SetAttributeValue(nameof(LayoutElement.DockHeight), lengthConverter.ConvertToInvariantString(layoutElement.DockHeight));
            }
            if (element is LayoutPanel panel)
                xml.SetAttributeValue(nameof(LayoutPanel.Orientation), panel.Orientation);
            if (element is LayoutDocumentPane documentPane)
                xml.SetAttributeValue(nameof(LayoutDocumentPane.Name), documentPane.Name);
            if (element is LayoutAnchorablePane anchorablePane)
                xml.SetAttributeValue(nameof(LayoutAnchorablePane.Name), anchorablePane.Name);
            if (element is LayoutContent content)
            {
                xml.SetAttributeValue(nameof(LayoutContent.ContentId), content.ContentId);
                xml.SetAttributeValue(nameof(LayoutContent.Title), content.Title);
                xml.SetAttributeValue(nameof(LayoutContent.IsSelected), content.IsSelected);
            }

            if (element is ILayoutContainer container)
            {
                foreach (var child in container.Children)
                    xml.Add(Write(child));
            }
            return xml;
        }

        #endregion

        #region Restore

        /// <summary>
        /// Reads a layout from a file and shows it in the manager. Each document and anchorable read
        /// gets the content that had its id in the layout shown before, unless
        /// <see cref="LayoutSerializationCallback"/> gives another; those left without content are dropped.
        /// </summary>
        /// <param name="filepath">The path of the file</param>
        public void Deserialize(string filepath)
        {
            var document = XDocument.Load(filepath);

            var root = new LayoutRoot();
            if (document.Root.Elements(nameof(LayoutPanel)).Select(Read).FirstOrDefault() is LayoutPanel rootPanel)
                root.RootPanel = rootPanel;

            var previousContents = Contents(Manager.Layout).Where(x => x.ContentId != null).ToList();
            foreach (var model in Contents(root).ToList())
            {
                var previous = previousContents.FirstOrDefault(x => x.ContentId == model.ContentId);
                var args = new LayoutSerializationCallbackEventArgs(model, previous?.Content);
                this.LayoutSerializationCallback?.Invoke(this, args);

                if (args.Cancel || args.Content == null)
                    model.Parent.RemoveChild(model);
                else
                    model.Content = args.Content;
            }

            Manager.Layout = root;
        }

        private static LayoutElement Read(XElement xml)
        {
            LayoutElement element;
            switch (xml.Name.LocalName)
            {
                case nameof(LayoutPanel):
                    var panel = new LayoutPanel();
                    panel.Orientation = (Orientation)Enum.Parse(typeof(Orientation), (string)xml.Attribute(nameof(LayoutPanel.Orientation)) ?? nameof(Orientation.Horizontal));
                    foreach (var child in xml.Elements().Select(Read).Where(x => x != null))
                        panel.Children.Add(child);
                    element = panel;
                    break;
                case nameof(LayoutDocumentPane):
                    var documentPane = new LayoutDocumentPane { Name = (string)xml.Attribute(nameof(LayoutDocumentPane.Name)) };
                    ReadContents(xml, documentPane.Children);
                    element = documentPane;
                    break;
                case nameof(LayoutAnchorablePane):
                    var anchorablePane = new LayoutAnchorablePane { Name = (string)xml.Attribute(nameof(LayoutAnchorablePane.Name)) };
                    ReadContents(xml, anchorablePane.Children);
                    element = anchorablePane;
                    break;
                case nameof(LayoutDocument):
                    element = new LayoutDocument();
                    break;
                case nameof(LayoutAnchorable):
                    element = new LayoutAnchorable();
                    break;
                default:
                    return null;
            }

            if (xml.Attribute(nameof(LayoutElement.DockWidth)) is XAttribute dockWidth)
                element.DockWidth = (GridLength)lengthConverter.ConvertFromInvariantString(dockWidth.Value);
            if (xml.Attribute(nameof(LayoutElement.DockHeight)) is XAttribute dockHeight)
                element.DockHeight = (GridLength)lengthConverter.ConvertFromInvariantString(dockHeight.Value);
            if (element is LayoutContent content)
            {
                content.ContentId = (string)xml.Attribute(nameof(LayoutContent.ContentId));
                content.Title = (string)xml.Attribute(nameof(LayoutContent.Title));
            }
            return element;
        }

        /// <summary>
        /// Adds the contents of a pane, then selects the one saved as selected.
        /// </summary>
        private static void ReadContents<T>(XElement xml, IList<T> children) where T : LayoutContent
        {
            foreach (var childXml in xml.Elements())
            {
                if (Read(childXml) is T child)
                {
                    children.Add(child);
                    if ((bool?)childXml.Attribute(nameof(LayoutContent.IsSelected)) == true)
                        child.IsSelected = true;
                }
            }
        }

        #endregion

        private static IEnumerable<LayoutContent> Contents(ILayoutContainer container)
        {
            if (container == null)
                yield break;

            foreach (var child in container.Children)
            {
                if (child is LayoutContent content)
                    yield return content;
                if (child is ILayoutContainer childContainer)
                {
                    foreach (var descendant in Contents(childContainer))
                        yield return descendant;
                }
            }
        }

        private static GridLengthConverter lengthConverter = new GridLengthConverter();
    }
}
