using ComponentBuilder.ViewNEW.Components.Parameters;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.Components.Mappings
{
    /// <summary>
    /// A view model of a single mapping line
    /// </summary>
    public class MappingLineVM : SIMULTAN.UI.ViewModelBase
    {
        /// <summary>
        /// The mapping's data parameter
        /// </summary>
        public ComponentListDoubleParameterVM DataParameter { get; set; }
        /// <summary>
        /// The mapping's calculator parameter
        /// </summary>
        public ComponentListDoubleParameterVM CalculatorParameter { get; set; }
        /// <summary>
        /// The direction of the mapping line
        /// </summary>
        public MappingLineDirection Direction { get; }

        /// <summary>
        /// Only read through RemoveCommand, so a line built with a null parent fails when that
        /// command is bound, not at construction.
        /// </summary>
        private EditMappingWindowVM parentVM;

        private bool isSelected;
        /// <summary>
        /// Is this element currently selected?
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    // HighlightData and HighlightCalculator both OR in IsSelected, so their values
                    // change with selection and must be re-announced here even though their own
                    // fields are untouched.
                    NotifyPropertyChanged(nameof(IsSelected));
                    NotifyPropertyChanged(nameof(HighlightData));
                    NotifyPropertyChanged(nameof(HighlightCalculator));
                }
            }
        }
        private bool isHighlighted;
        /// <summary>
        /// Is this element highlighted?
        /// </summary>
        public bool IsHighlighted
        {
            get { return this.isHighlighted; }
            set
            {
                if (value != this.isHighlighted)
                {
                    this.isHighlighted = value;
                    NotifyPropertyChanged(nameof(IsHighlighted));
                }
            }
        }
        /// <summary>
        /// The starting point of the line
        /// </summary>
        public Point StartPoint => Points == null || Points.Count == 0 ?
            new Point(double.NegativeInfinity, double.NegativeInfinity) :
            Points.First();
        /// <summary>
        /// The ending point of the line
        /// </summary>
        public Point EndPoint => Points == null || Points.Count == 0 ?
            new Point(double.NegativeInfinity, double.NegativeInfinity) :
            Points.Last();

        private PointCollection points;
        /// <summary>
        /// The points defining the path of the line
        /// </summary>
        public PointCollection Points
        {
            get { return this.points; }
            set
            {
                // No equality check here: assigning the same collection still raises all three
                // notifications, which lets a caller force StartPoint and EndPoint to refresh
                // after editing the points.
                this.points = value;
                NotifyPropertyChanged(nameof(Points));
                // StartPoint and EndPoint are derived from Points, so they must be notified
                // together; with a null or empty collection both fall back to (-inf, -inf).
                NotifyPropertyChanged(nameof(StartPoint));
                NotifyPropertyChanged(nameof(EndPoint));
            }
        }

        /// <summary>
        /// Both ends start collapsed; only the part between the first and last split point shows
        /// until a caller expands them.
        /// </summary>
        private bool isStartCollapsed = true;
        /// <summary>
        /// Are the start points (the points before the first split point) collapsed?
        /// </summary>
        public bool IsStartCollapsed
        {
            get { return this.isStartCollapsed; }
            set
            {
                if (value != this.isStartCollapsed)
                {
                    this.isStartCollapsed = value;
                    NotifyPropertyChanged(nameof(IsStartCollapsed));
                }
            }
        }
        private bool isEndCollapsed = true;
        /// <summary>
        /// Are the end points (the points after the last split point) collapsed?
        /// </summary>
        public bool IsEndCollapsed
        {
            get { return this.isEndCollapsed; }
            set
            {
                if (value != this.isEndCollapsed)
                {
                    this.isEndCollapsed = value;
                    NotifyPropertyChanged(nameof(IsEndCollapsed));
                }
            }
        }
        
        private int index;
        /// <summary>
        /// The index of this item used for refreshing after reordering
        /// </summary>
        public int Index
        {
            get { return this.index; }
            set
            {
                if (value != index)
                {
                    index = value;
                    NotifyPropertyChanged(nameof(Index));
                }
            }
        }

        /// <summary>
        /// Rect.Empty until a layout pass assigns a box, so a consumer must expect an empty rect
        /// before the line has been measured.
        /// </summary>
        private Rect dataRect = Rect.Empty;

        /// <summary>
        /// The bounding box of the data side
        /// </summary>
        public Rect DataRect
        {
            get { return this.dataRect; }
            set
            {
                if (dataRect != value)
                {
                    dataRect = value;
                    NotifyPropertyChanged(nameof(DataRect));
                }
            }
        }

        private Rect calculatorRect = Rect.Empty;
        /// <summary>
        /// The bounding box of the calculator side
        /// </summary>
        public Rect CalculatorRect
        {
            get { return this.calculatorRect; }
            set
            {
                if (calculatorRect != value)
                {
                    calculatorRect = value;
                    NotifyPropertyChanged(nameof(CalculatorRect));
                }
            }
        }

        private bool highlightData;
        /// <summary>
        /// Should the opposing Data/Calculator node be highlighted?
        /// </summary>
        public bool HighlightData
        {
            // True while selected even if the field is false; setting false on a selected line
            // changes nothing visible until it is deselected.
            get { return highlightData || IsSelected; }
            set
            {
                if (highlightData != value)
                {
                    highlightData = value;
                    NotifyPropertyChanged(nameof(HighlightData));
                }
            }
        }

        private bool highlightCalculator;
        /// <summary>
        /// Should the opposing Data/Calculator node be highlighted?
        /// </summary>
        public bool HighlightCalculator
        {
            // Same rule as HighlightData: selection forces the calculator side highlighted
            // regardless of the stored flag.
            get { return highlightCalculator || IsSelected; }
            set
            {
                if (highlightCalculator != value)
                {
                    highlightCalculator = value;
                    NotifyPropertyChanged(nameof(HighlightCalculator));
                }
            }
        }

        /// <summary>
        /// Every line shares the parent's single remove command instead of owning one.
        /// </summary>
        public ICommand RemoveCommand => parentVM.RemoveCommand;

        /// <summary>
        /// An arbitrary point which will be drawn on the screen
        /// </summary>
        public Point DrawingPoint { get; set; }


        /// <summary>
        /// Creates a new MappingLineVM instance
        /// </summary>
        /// <param name="dataParameter">The data parameter</param>
        /// <param name="calculatorParameter">The calculator parameter</param>
        /// <param name="direction">The direction of the line</param>
        /// <param name="parentVM">The owning mapping window view model</param>
        public MappingLineVM(ComponentListDoubleParameterVM dataParameter, ComponentListDoubleParameterVM calculatorParameter, MappingLineDirection direction, EditMappingWindowVM parentVM)
        {
            this.parentVM = parentVM;
            this.DataParameter = dataParameter;
            this.CalculatorParameter = calculatorParameter;
            this.Direction = direction;
        }
    }
}
