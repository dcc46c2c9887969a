using SIMULTAN.Data.SimMath;
using System.ComponentModel;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// A color which is either stored locally or taken from a parent color (e.g. the color of the layer)
    /// </summary>
    public class DerivedColor : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The color which is in effect: the parent's color when <see cref="IsFromParent"/> is True and a parent exists,
        /// otherwise the <see cref="LocalColor"/>. Setting the color sets the <see cref="LocalColor"/>.
        /// </summary>
        public SimColor Color
        {
            get
            {
                if (IsFromParent && Parent != null)
                    return Parent.Color;
                return LocalColor;
            }
            set { LocalColor = value; }
        }

        /// <summary>
        /// The color stored in this object (used when the color does not come from the parent)
        /// </summary>
        public SimColor LocalColor
        {
            get { return localColor; }
            set
            {
                if (localColor != value)
                {
                    localColor = value;
                    NotifyPropertyChanged(nameof(LocalColor));
                    NotifyPropertyChanged(nameof(Color));
                }
            }
        }
        private SimColor localColor;

        /// <summary>
        /// When True, the color is taken from the <see cref="Parent"/>
        /// </summary>
        public bool IsFromParent
        {
            get { return isFromParent; }
            set
            {
                if (isFromParent != value)
                {
                    isFromParent = value;
                    NotifyPropertyChanged(nameof(IsFromParent));
                    NotifyPropertyChanged(nameof(Color));
                }
            }
        }
        private bool isFromParent;

        /// <summary>
        /// The color from which this color is derived. May be null
        /// </summary>
        public DerivedColor Parent
        {
            get { return parent; }
            set
            {
                if (parent != value)
                {
                    if (parent != null)
                        parent.PropertyChanged -= Parent_PropertyChanged;
                    parent = value;
                    if (parent != null)
                        parent.PropertyChanged += Parent_PropertyChanged;
                    NotifyPropertyChanged(nameof(Parent));
                    NotifyPropertyChanged(nameof(Color));
                }
            }
        }
        private DerivedColor parent;

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the DerivedColor class
        /// </summary>
        /// <param name="color">The local color</param>
        /// <param name="isFromParent">When True, the color is taken from the parent</param>
        public DerivedColor(SimColor color, bool isFromParent = true)
        {
            this.localColor = color;
            this.isFromParent = isFromParent;
        }

        /// <summary>
        /// Initializes a new instance of the DerivedColor class by copying the local color and the
        /// <see cref="IsFromParent"/> setting of another color (the parent is not copied)
        /// </summary>
        /// <param name="original">The color to copy</param>
        public DerivedColor(DerivedColor original)
        {
            this.localColor = original.LocalColor;
            this.isFromParent = original.IsFromParent;
        }

        #endregion

        private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsFromParent && e.PropertyName == nameof(Color))
                NotifyPropertyChanged(nameof(Color));
        }
    }
}
