using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace SIMULTAN.UI.Utils
{
    /// <summary>
    /// Searches through the visual and logical trees of WPF elements
    /// </summary>
    public static class XamlUtils
    {
        #region Parents

        /// <summary>
        /// Returns the first visual (or, for content elements, logical) parent of the given type
        /// </summary>
        /// <typeparam name="T">The type of the parent</typeparam>
        /// <param name="child">The element from which the search starts (not part of the search)</param>
        /// <returns>The parent, or null when no parent has the type</returns>
        public static T FindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            if (child == null)
                return null;

            DependencyObject parent = GetParent(child);
            while (parent != null)
            {
                if (parent is T typed)
                    return typed;
                parent = GetParent(parent);
            }
            return null;
        }

        /// <summary>
        /// Returns the first parent of the given type whose name is the given name
        /// </summary>
        /// <typeparam name="T">The type of the parent</typeparam>
        /// <param name="child">The element from which the search starts (not part of the search)</param>
        /// <param name="name">The name of the parent</param>
        /// <returns>The parent, or null when no parent matches</returns>
        public static T FindParentByName<T>(this DependencyObject child, string name) where T : FrameworkElement
        {
            T parent = FindParent<T>(child);
            while (parent != null && parent.Name != name)
                parent = FindParent<T>(parent);
            return parent;
        }

        /// <summary>
        /// Returns the first parent of the given type, continuing from a popup's content to the
        /// element that the popup belongs to
        /// </summary>
        /// <typeparam name="T">The type of the parent</typeparam>
        /// <param name="child">The element from which the search starts</param>
        /// <returns>The parent, or null when no parent has the type</returns>
        public static T FindParentWithPopup<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject current = child;
            while (current != null)
            {
                if (current is T typed)
                    return typed;

                DependencyObject parent = GetParent(current);
                if (parent == null && current is FrameworkElement element)
                {
                    // The root of a popup's content has no visual parent: continue at the popup
                    if (element.Parent is Popup popup)
                        parent = popup;
                    else if (element.TemplatedParent != null)
                        parent = element.TemplatedParent;
                }
                current = parent;
            }
            return null;
        }

        /// <summary>
        /// Returns the element itself when it is a visual, otherwise the first parent that is a visual
        /// (for example the text block of a run)
        /// </summary>
        /// <param name="element">The element</param>
        /// <returns>The element or its first visual parent</returns>
        public static DependencyObject FindParentOrSelfVisual(this DependencyObject element)
        {
            while (element != null && !(element is Visual || element is Visual3D))
                element = LogicalTreeHelper.GetParent(element);
            return element;
        }

        private static DependencyObject GetParent(DependencyObject child)
        {
            if (child is Visual || child is Visual3D)
            {
                var parent = VisualTreeHelper.GetParent(child);
                if (parent != null)
                    return parent;
            }
            if (child is FrameworkContentElement contentElement)
                return contentElement.Parent;
            return LogicalTreeHelper.GetParent(child);
        }

        #endregion

        #region Children

        /// <summary>
        /// Returns the first visual child of the given type (with the given name, when a name is given)
        /// </summary>
        /// <typeparam name="T">The type of the child</typeparam>
        /// <param name="parent">The element whose children are searched</param>
        /// <param name="childName">The name of the child, or null to take any name</param>
        /// <returns>The first matching child in a depth first search, or null</returns>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            return Descendants(parent).OfType<T>().FirstOrDefault(x => childName == null || (x is FrameworkElement fe && fe.Name == childName));
        }

        /// <summary>
        /// Returns the first visual child of the given type for which the predicate is true
        /// </summary>
        /// <typeparam name="T">The type of the child</typeparam>
        /// <param name="parent">The element whose children are searched</param>
        /// <param name="predicate">Decides whether a child matches</param>
        /// <returns>The first matching child in a depth first search, or null</returns>
        public static T FindFirstMatch<T>(DependencyObject parent, Func<T, bool> predicate) where T : class
        {
            return Descendants(parent).OfType<T>().FirstOrDefault(predicate);
        }

        /// <summary>
        /// Returns all visual descendants of an element, depth first
        /// </summary>
        /// <param name="parent">The element</param>
        /// <returns>The descendants (the element itself is not part of it)</returns>
        public static IEnumerable<DependencyObject> Descendants(DependencyObject parent)
        {
            if (parent == null || !(parent is Visual || parent is Visual3D))
                yield break;

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                yield return child;
                foreach (var descendant in Descendants(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// Returns all logical descendants of the given type
        /// </summary>
        /// <typeparam name="T">The type of the children</typeparam>
        /// <param name="parent">The element whose logical children are searched</param>
        /// <returns>The matching logical descendants</returns>
        public static IEnumerable<T> FindLogicalChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                yield break;

            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                if (child is T typed)
                    yield return typed;
                foreach (var descendant in FindLogicalChildren<T>(child))
                    yield return descendant;
            }
        }

        #endregion

        /// <summary>
        /// Escapes the characters that WPF texts treat specially: an underscore marks an access key
        /// and is doubled to show as an underscore
        /// </summary>
        /// <param name="text">The text</param>
        /// <returns>The text as it is to be shown</returns>
        public static string ReplaceSpecialCharacters(string text)
        {
            return text?.Replace("_", "__");
        }
    }
}
