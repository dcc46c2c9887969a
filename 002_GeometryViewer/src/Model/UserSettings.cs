using SIMULTAN.Data.Geometry;
using SIMULTAN.UI.Gestures;
using SIMULTAN;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace GeometryViewer.Model
{
    /// <summary>
    /// Contains the user preferences for his GeometryViewer Instance
    /// </summary>
    public class UserSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Created by the static field initializer, so the constructor runs on first use of the
        /// type. That also sets the static gestures before anything can read them through the
        /// class. No handler can be attached yet, so the setter calls in the constructor raise no
        /// PropertyChanged events.
        /// </summary>
        private static UserSettings instance = new UserSettings();

        /// <summary/>
        public static UserSettings Instance { get { return instance; } }

        /// <summary>
        /// The left offset of the window
        /// </summary>
        public double WindowLeft { get; set; }
        /// <summary>
        /// The top offset of the window
        /// </summary>
        public double WindowTop { get; set; }
        /// <summary>
        /// The width of the window
        /// </summary>
        public double WindowWidth { get; set; }
        /// <summary>
        /// The height of the window
        /// </summary>
        public double WindowHeight { get; set; }
        /// <summary>
        /// True if the window is maximized
        /// </summary>
        public bool WindowMaximized { get; set; }

        /// <summary>
        /// Binding for "Select all"
        /// </summary>
        public static InputGesture SelectAllGesture { get; set; }

        /// <summary>
        /// Binding for "Select all (no filter)"
        /// </summary>
        public static InputGesture SelectAllNoFilterGesture { get; set; }

        /// <summary>
        /// Binding for "Move"
        /// </summary>
        public static InputGesture MoveGesture { get; set; }

        /// <summary>
        /// Binding for "Move (partial)"
        /// </summary>
        public static InputGesture PartialMoveGesture { get; set; }

        /// <summary>
        /// Binding for "Scale"
        /// </summary>
        public static InputGesture ScaleGesture { get; set; }

        /// <summary>
        /// Binding for "Rotate"
        /// </summary>
        public static InputGesture RotateGesture { get; set; }

        /// <summary>
        /// Binding for "Rotate (partial)"
        /// </summary>
        public static InputGesture PartialRotateGesture { get; set; }

        /// <summary>
        /// Binding for "Accept geometry operations"
        /// </summary>
        public static InputGesture AcceptGesture { get; set; }

        /// <summary>
        /// Binding for "Cancel geometry operations"
        /// </summary>
        public static InputGesture CancelGesture { get; set; }

        /// <summary>
        /// Binding for "Set reference point"
        /// </summary>
        public static InputGesture SetReferencePointGesture { get; set; }

        /// <summary>
        /// Binding for "Select all Vertices"
        /// </summary>
        public static InputGesture SelectVerticesGesture { get; set; }

        /// <summary>
        /// Binding for "Select all Edges"
        /// </summary>
        public static InputGesture SelectEdgesGesture { get; set; }

        /// <summary>
        /// Binding for "Select all Faces"
        /// </summary>
        public static InputGesture SelectFacesGesture { get; set; }

        /// <summary>
        /// Binding for "Select all Volumes"
        /// </summary>
        public static InputGesture SelectVolumesGesture { get; set; }

        /// <summary>
        /// Binding for "Extrude"
        /// </summary>
        public static InputGesture ExtrudeGesture { get; set; }

        /// <summary>
        /// Binding for "Connect"
        /// </summary>
        public static InputGesture ConnectGesture { get; set; }

        /// <summary>
        /// Binding for "DrawPolyline"
        /// </summary>
        public static InputGesture DrawPolylineGesture { get; set; }

        /// <summary>
        /// Binding for "Align view to geometry"
        /// </summary>
        public static InputGesture AlignViewGesture { get; set; }

        /// <summary>
        /// Binding for deleting selected geometry
        /// </summary>
        public static InputGesture DeleteGesture { get; set; }

        /// <summary>
        /// Binding for copying selected geometry to buffer
        /// </summary>
        public static InputGesture CopyGesture { get; set; }

        /// <summary>
        /// Binding for pasting copied geometry from buffer
        /// </summary>
        public static InputGesture PasteGesture { get; set; }

        /// <summary>
        /// Binding for aligned pasting copied geometry from buffer
        /// </summary>
        public static InputGesture PasteAlignedGesture { get; set; }

        /// <summary>
        /// Binding for saving .simgeo
        /// </summary>
        public static InputGesture SaveGesture { get; set; }

        /// <summary>
        /// Binding for creating parameter relations
        /// </summary>
        public static InputGesture CreateRelationGesture { get; set; }

        /// <summary>
        /// Binding for pasting copied geometry from buffer
        /// </summary>
        public static InputGesture PasteSpecialGesture { get; set; }

        /// <summary>
        /// Binding for pasting copied geometry from buffer
        /// </summary>
        public static InputGesture PasteSpecialGeometryGesture { get; set; }

        /// <summary>
        /// Binding for pasting copied geometry from buffer
        /// </summary>
        public static InputGesture PasteSpecialAlignedGesture { get; set; }

        /// <summary>
        /// Binding for pasting copied geometry from buffer
        /// </summary>
        public static InputGesture PasteSpecialComponentGesture { get; set; }

        /// <summary>
        /// Binding for pasting copied geometry from buffer
        /// </summary>
        public static InputGesture PasteSpecialInstanceGesture { get; set; }

        /// <summary>
        /// The distance in screen-coordinates around the mouse until a point is tried to snap
        /// </summary>
        public double SnapPointDistance { get; set; }
        /// <summary>
        /// The distance in screen-coordinates around the mouse until a line is tried to snap
        /// </summary>
        public double SnapLineDistance { get; set; }
        /// <summary>
        /// The distance in screen-coordinates around the line until it is tried to snap an axis aligned to the line
        /// </summary>
        public double SnapDirectionDistance { get; set; }

        /// <summary>
        /// Unlike the geometry-list flags, the snap flags raise PropertyChanged on every
        /// assignment, even when the value does not change. Listeners can therefore run again for
        /// an unchanged flag.
        /// </summary>
        private bool isPointSnapEnabled;
        /// <summary>
        /// True if snapping to points is enabled
        /// </summary>
        public bool IsPointSnapEnabled { get { return isPointSnapEnabled; } set { isPointSnapEnabled = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsPointSnapEnabled))); } }

        private bool isMiddleSnapEnabled;
        /// <summary>
        /// True if snapping to middle points (edge/face center) is enabled
        /// </summary>
        public bool IsMiddleSnapEnabled { get { return isMiddleSnapEnabled; } set { isMiddleSnapEnabled = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsMiddleSnapEnabled))); } }

        private bool isLineSnapEnabled;
        /// <summary>
        /// True if snapping to on lines is enabled
        /// </summary>
        public bool IsLineSnapEnabled { get { return isLineSnapEnabled; } set { isLineSnapEnabled = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLineSnapEnabled))); } }

        private bool isDirectionSnapEnabled;
        /// <summary>
        /// True if snapping to lines axes aligned to other lines is enabled
        /// </summary>
        public bool IsDirectionSnapEnabled { get { return isDirectionSnapEnabled; } set { isDirectionSnapEnabled = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsDirectionSnapEnabled))); } }

        /// <summary>
        /// The initializer matches the constructor default. The constructor's assignment therefore
        /// changes nothing and raises nothing.
        /// </summary>
        private bool geometryListShowVertices = false;

        /// <summary>
        /// True if we show vertices in the geometry list control
        /// </summary>
        public bool GeometryListShowVertices
        {
            get { return geometryListShowVertices; }
            set
            {
                // The equality guard keeps reassigning the same value from notifying listeners.
                // Only a real toggle of the list filter raises the event.
                if (geometryListShowVertices != value)
                {
                    geometryListShowVertices = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GeometryListShowVertices)));
                }
            }
        }

        private bool geometryListShowEdges;
        /// <summary>
        /// True if we show edges in the geometry list control
        /// </summary>
        public bool GeometryListShowEdges
        {
            get { return geometryListShowEdges; }
            set
            {
                if (geometryListShowEdges != value)
                {
                    geometryListShowEdges = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GeometryListShowEdges)));
                }
            }
        }

        private bool geometryListShowFaces;
        /// <summary>
        /// True if we show faces in the geometry list control
        /// </summary>
        public bool GeometryListShowFaces
        {
            get { return geometryListShowFaces; }
            set
            {
                if (geometryListShowFaces != value)
                {
                    geometryListShowFaces = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GeometryListShowFaces)));
                }
            }
        }

        private bool geometryListShowVolumes;
        /// <summary>
        /// True if we show volumes in the geometry list control
        /// </summary>
        public bool GeometryListShowVolumes
        {
            get { return geometryListShowVolumes; }
            set
            {
                if (geometryListShowVolumes != value)
                {
                    geometryListShowVolumes = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GeometryListShowVolumes)));
                }
            }
        }

        private bool geometryListShowProxyGeometries;
        /// <summary>
        /// True if we show proxy geometries in the geometry list control
        /// </summary>
        public bool GeometryListShowProxyGeometries
        {
            get { return geometryListShowProxyGeometries; }
            set
            {
                if (geometryListShowProxyGeometries != value)
                {
                    geometryListShowProxyGeometries = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GeometryListShowProxyGeometries)));
                }
            }
        }

        private bool geometryListShowPolyLines;
        /// <summary>
        /// True if we show poly-lines in the geometry list control
        /// </summary>
        public bool GeometryListShowPolyLines
        {
            get { return geometryListShowPolyLines; }
            set
            {
                if (geometryListShowPolyLines != value)
                {
                    geometryListShowPolyLines = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GeometryListShowPolyLines)));
                }
            }
        }

        private bool geometryListShowEdgeLoops;
        /// <summary>
        /// True if we show the poly-line edges in the geometry list control
        /// </summary>
        public bool GeometryListShowEdgeLoops
        {
            get { return geometryListShowEdgeLoops; }
            set
            {
                if (geometryListShowEdgeLoops != value)
                {
                    geometryListShowEdgeLoops = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GeometryListShowEdgeLoops)));
                }
            }
        }

        /// <summary>
        /// Shows the offset surfaces only on request; the default stays false. The setter raises
        /// PropertyChanged on every assignment.
        /// </summary>
        private bool showOffsetSurfaces = false;

        /// <summary>
        /// True if we show the offset-surfaces for edges
        /// </summary>
        public bool ShowOffsetSurfaces
        {
            get { return showOffsetSurfaces; }
            // No equality check here, so every assignment notifies listeners.
            set { showOffsetSurfaces = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowOffsetSurfaces))); }
        }

        /// <summary>
        /// The delay in [ms] until the offset-surfaces are recalculated when a boundary edge changes.
        /// </summary>
        public int OffsetSurfaceRecalcDelay { get { return GeometrySettings.Instance.OffsetSurfaceRecalcDelay; } set { GeometrySettings.Instance.OffsetSurfaceRecalcDelay = value; } }


        /// <summary>
        /// The initializer and the constructor both use 9 x 9. Size compares by width and height,
        /// so the constructor's assignment is equal and raises nothing.
        /// </summary>
        private Size pointSize = new Size(9, 9);
        /// <summary>
        /// The world size of vertices/points
        /// </summary>
        public Size PointSize
        {
            get { return pointSize; }
            set
            {
                // Size compares both width and height here. Changing either dimension raises the
                // event.
                if (pointSize != value)
                {
                    pointSize = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PointSize)));
                }
            }
        }


        /// <summary>
        /// Only raises when the value differs. A NaN assignment raises every time, because NaN
        /// never compares equal to itself. The code does not limit the range, so any float is
        /// stored as given.
        /// </summary>
        private float geometryTransparency = 0.5f;
        /// <summary>
        /// The transparency of the geometry model
        /// </summary>
        public float GeometryTransparency
        {
            get { return geometryTransparency; }
            set
            {
                if (geometryTransparency != value)
                {
                    geometryTransparency = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GeometryTransparency)));
                }
            }
        }

        /// <summary>
        /// Starts enabled. The constructor assigns true again, which the equality guard turns into
        /// a no-op.
        /// </summary>
        private bool isInfiniteZoomEnabled = true;
        /// <summary>
        /// Determines if the view matrix is updated after zooming to counter accumulated floating point errors
        /// </summary>
        public bool IsInfiniteZoomEnabled
        {
            get { return isInfiniteZoomEnabled; }
            // Raises only when the flag actually flips.
            set { if (isInfiniteZoomEnabled != value) { isInfiniteZoomEnabled = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsInfiniteZoomEnabled))); } }
        }

        /// <summary>
        /// Not set in the constructor, so it starts at the enum's zero value. The setter always
        /// raises PropertyChanged, even when the mode is unchanged.
        /// </summary>
        private GeometrySelectionMode selectionMode;
        /// <summary>
        /// The current selection mode. Determines how geometry is chosen when clicking onto them
        /// </summary>
        public GeometrySelectionMode SelectionMode { get { return selectionMode; }
            // Raises on every assignment, with no equality check.
            set { selectionMode = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectionMode))); } }

        /// <summary>
        /// Starts false, because the constructor never assigns it. Every assignment raises
        /// PropertyChanged.
        /// </summary>
        private bool showSelectionMenu;
        /// <summary>
        /// True if the selection menu should be shown
        /// </summary>
        public bool ShowSelectionMenu { get { return showSelectionMenu; } set { showSelectionMenu = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowSelectionMenu))); } }

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Movement speed in n*RadiusFarPlane/sec
        /// (how long will it take to cross one world in one direction, full speed)
        /// </summary>
        public double ForwardMoveSpeed { get; set; }

        /// <summary>
        /// Creates a new UserSettings Instance with the default settings
        /// </summary>
        public UserSettings()
        {
            // The window and snap-distance values are plain auto-properties. They raise no
            // PropertyChanged, so bindings only see the value present when they first read it. The
            // default window is a 1280 x 768 rectangle at screen offset (100, 100) and is not
            // maximized.
            this.WindowLeft = 100;
            this.WindowTop = 100;
            this.WindowWidth = 1280;
            this.WindowHeight = 768;
            this.WindowMaximized = false;

            // The snap distances are in screen coordinates around the mouse. A point snaps within
            // 15, a line within 7, and an axis aligned to a line within 30. With the point radius
            // larger than the line radius, points are tried over a wider area than lines.
            this.SnapPointDistance = 15;
            this.IsPointSnapEnabled = true;

            this.SnapLineDistance = 7;
            // Middle-point snapping shares no distance setting of its own in this class. Only
            // point, line and direction snapping have separate radii.
            this.IsMiddleSnapEnabled = true;
            this.IsLineSnapEnabled = true;

            this.SnapDirectionDistance = 30;
            this.IsDirectionSnapEnabled = true;

            this.ShowOffsetSurfaces = false;
            this.PointSize = new Size(9, 9);

            this.GeometryTransparency = 0.5f;
            this.IsInfiniteZoomEnabled = true;

            //---
            // Keybindings

            UserSettings.SelectAllGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_SELECTALL);
            // The gesture properties are static and shared by every UserSettings object. Each
            // constructor call overwrites all of them with the defaults parsed from the Lang
            // resources, including any gesture changed earlier through another instance. Changing
            // a default means editing its Lang string, which must stay in the invariant form that
            // CustomGestureConverter.FromInvariantString reads.
            UserSettings.SelectAllNoFilterGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_SELECTALLNOFILTER);
            UserSettings.MoveGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_MOVE);
            UserSettings.PartialMoveGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_PARTIALMOVE);
            UserSettings.ScaleGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_SCALE);
            UserSettings.RotateGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_ROTATE);
            UserSettings.PartialRotateGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_PARTIALROTATE);
            UserSettings.ExtrudeGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_EXTRUDE);
            UserSettings.ConnectGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_CONNECT);
            UserSettings.DrawPolylineGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_DRAWPOLYLINE);
            UserSettings.AcceptGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_ACCEPT);
            UserSettings.CancelGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_CANCEL);
            UserSettings.SetReferencePointGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_SETREFERENCE);
            UserSettings.AlignViewGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_ALIGNVIEW);
            UserSettings.DeleteGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_DELETE);
            UserSettings.CopyGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_COPY);
            UserSettings.PasteGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_PASTE);
            UserSettings.PasteAlignedGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_PASTE_ALIGNED);
            UserSettings.PasteSpecialGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_PASTE_SPECIAL);
            UserSettings.PasteSpecialGeometryGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_PASTE_SPECIAL_GEOMETRY);
            UserSettings.PasteSpecialAlignedGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_PASTE_SPECIAL_ALIGNED);
            UserSettings.PasteSpecialComponentGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_PASTE_SPECIAL_COMPONENT);
            UserSettings.PasteSpecialInstanceGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_PASTE_SPECIAL_INSTANCE);
            UserSettings.SelectVerticesGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_SELECTVERTICES);
            UserSettings.SelectEdgesGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_SELECTEDGES);
            UserSettings.SelectFacesGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_SELECTFACES);
            UserSettings.SelectVolumesGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_SELECTVOLUMES);
            UserSettings.SaveGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_SAVE);
            UserSettings.CreateRelationGesture = CustomGestureConverter.FromInvariantString(Lang.GEO_DEFAULT_KEYBINDING_CREATEGEOMETRYRELATION);

            // A plain auto-property with no change notification. The unit is a multiple of
            // RadiusFarPlane per second, so 1.5 scales the speed relative to the far-plane radius
            // rather than to a fixed world distance.
            this.ForwardMoveSpeed = 1.5;

            // Vertices are hidden from the geometry list by default, and every other element kind
            // is shown. The field already holds false, so this assignment passes the equality
            // guard without raising an event.
            this.GeometryListShowVertices = false;
            this.GeometryListShowEdges = true;
            this.GeometryListShowFaces = true;
            this.GeometryListShowVolumes = true;
            this.GeometryListShowProxyGeometries = true;
            this.GeometryListShowPolyLines = true;
            this.GeometryListShowEdgeLoops = true;
        }
    }
}
