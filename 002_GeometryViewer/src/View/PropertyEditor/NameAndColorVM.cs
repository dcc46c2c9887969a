/*
 * An immutable name-and-color pair used to show a geometry's layer. Equality compares both values,
 * and the hash combines both. Color editing is not supported, so ChangeColor throws
 * NotSupportedException.
 */
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.UndoRedo;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;

namespace GeometryViewer.View.PropertyEditor
{
    public class NameAndColorVM : ViewModelBase, IColorPickerButtonItem, IEquatable<NameAndColorVM>
    {
        public string Name { get; }
        public DerivedColor Color { get; }

        public NameAndColorVM(string name, DerivedColor color)
        {
            Name = name;
            Color = color;
        }

        public IUndoItem ChangeColor(DerivedColor color)
        {
            throw new NotSupportedException();
        }

        public override bool Equals(object obj)
        {
            var vm = obj as NameAndColorVM;
            // The as cast turns a non-NameAndColorVM argument into null, which yields false.
            return vm != null && Equals(vm);
        }

        public bool Equals(NameAndColorVM other)
        {
            return other.Name == Name && other.Color == Color;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash is a seed multiplied by a constant plus each field's hash, in turn. The
                // unchecked block lets the multiplication wrap on overflow instead of throwing.
                // EqualityComparer<string>.Default gives 0 for a null Name.
                var hashCode = 97887982;
                hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
                hashCode = hashCode * -1521134295 + EqualityComparer<DerivedColor>.Default.GetHashCode(Color);
                return hashCode;
            }
        }
    }
}
