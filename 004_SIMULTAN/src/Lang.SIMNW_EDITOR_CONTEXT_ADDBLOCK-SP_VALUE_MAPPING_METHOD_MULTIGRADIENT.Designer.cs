namespace SIMULTAN {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Lang {
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_CONTEXT_ADDBLOCK {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_CONTEXT_ADDBLOCK", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_CONTEXT_ADDSIMNW {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_CONTEXT_ADDSIMNW", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_CONTEXT_GOUP {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_CONTEXT_GOUP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_CONTEXT_PASTE {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_CONTEXT_PASTE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_FILTER_SHOWALL_NAME {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_FILTER_SHOWALL_NAME", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_FILTER_SHOWALLTAXS_NAME {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_FILTER_SHOWALLTAXS_NAME", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_FILTER_SHOWEMPTYBLOCKS_NAME {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_FILTER_SHOWEMPTYBLOCKS_NAME", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_FILTER_SHOWSUBNETWORKS_NAME {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_FILTER_SHOWSUBNETWORKS_NAME", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_NETWORKS_DELETE_TOOLTIP {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_NETWORKS_DELETE_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_PORTCONTXT_ADDCOMPONENT {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_PORTCONTXT_ADDCOMPONENT", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_PORTCONTXT_REMOVE {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_PORTCONTXT_REMOVE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_PORTCONTXT_REMOVECOMP {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_PORTCONTXT_REMOVECOMP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_PORTCONTXT_REMOVECONNECTION {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_PORTCONTXT_REMOVECONNECTION", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_PORTCONTXT_REPOSITIONPORT {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_PORTCONTXT_REPOSITIONPORT", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_RIBBON_ACTIONS {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_RIBBON_ACTIONS", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_RIBBON_CANVAS_SIZE {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_RIBBON_CANVAS_SIZE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_RIBBON_CANVAS_SIZE_SET_HEADER {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_RIBBON_CANVAS_SIZE_SET_HEADER", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_RIBBON_CANVAS_SIZE_SET_TOOLTIP {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_RIBBON_CANVAS_SIZE_SET_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_RIBBON_EDIT {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_RIBBON_EDIT", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_RIBBON_LINEW_WIDTH {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_RIBBON_LINEW_WIDTH", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_RIBBON_NEW {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_RIBBON_NEW", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_SUBNWCONTEXT_ADDINPORT {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_SUBNWCONTEXT_ADDINPORT", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_SUBNWCONTEXT_ADDOUTPORT {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_SUBNWCONTEXT_ADDOUTPORT", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_SUBNWCONTEXT_COPY {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_SUBNWCONTEXT_COPY", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_SUBNWCONTEXT_CUT {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_SUBNWCONTEXT_CUT", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_SUBNWCONTEXT_DELETESUBNW {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_SUBNWCONTEXT_DELETESUBNW", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_EDITOR_SUBNWCONTEXT_OPEN {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_SUBNWCONTEXT_OPEN", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_NEWBLOCK_NAME {
            get {
                return ResourceManager.GetString("SIMNW_NEWBLOCK_NAME", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_NEWBLOCK_NAME_COLLISION {
            get {
                return ResourceManager.GetString("SIMNW_NEWBLOCK_NAME_COLLISION", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_SIMNETWORK_NAME {
            get {
                return ResourceManager.GetString("SIMNW_SIMNETWORK_NAME", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNW_SIMNETWORK_NAME_COLLISION {
            get {
                return ResourceManager.GetString("SIMNW_SIMNETWORK_NAME_COLLISION", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNWE_HEADER {
            get {
                return ResourceManager.GetString("SIMNWE_HEADER", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SIMNWEDITOR_SELECT_PORT_TOOLTIP {
            get {
                return ResourceManager.GetString("SIMNWEDITOR_SELECT_PORT_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static System.Drawing.Bitmap size_AssignB {
            get {
                object obj = ResourceManager.GetObject("size_AssignB", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static System.Drawing.Bitmap size_AssignHxB {
            get {
                object obj = ResourceManager.GetObject("size_AssignHxB", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static System.Drawing.Bitmap size_AssignL {
            get {
                object obj = ResourceManager.GetObject("size_AssignL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static System.Drawing.Bitmap size_AssignLo {
            get {
                object obj = ResourceManager.GetObject("size_AssignLo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static System.Drawing.Bitmap size_B {
            get {
                object obj = ResourceManager.GetObject("size_B", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static System.Drawing.Bitmap size_btn {
            get {
                object obj = ResourceManager.GetObject("size_btn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static System.Drawing.Bitmap size_Copy_btn {
            get {
                object obj = ResourceManager.GetObject("size_Copy_btn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static System.Drawing.Bitmap size_H {
            get {
                object obj = ResourceManager.GetObject("size_H", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static System.Drawing.Bitmap size_L {
            get {
                object obj = ResourceManager.GetObject("size_L", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string snap_point {
            get {
                return ResourceManager.GetString("snap_point", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string sort_alphabetic {
            get {
                return ResourceManager.GetString("sort_alphabetic", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string sort_logical {
            get {
                return ResourceManager.GetString("sort_logical", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_ADD_GEOMETRY_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_ADD_GEOMETRY_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_BUILDING {
            get {
                return ResourceManager.GetString("SP_BUILDING", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_BUILDING_MISSING {
            get {
                return ResourceManager.GetString("SP_BUILDING_MISSING", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_BUILDING_MISSING_Duplicate_1_ {
            get {
                return ResourceManager.GetString("SP_BUILDING_MISSING_Duplicate[1]", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_BUILDING_MISSING_TITLE {
            get {
                return ResourceManager.GetString("SP_BUILDING_MISSING_TITLE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_BUILDING_MISSING_TITLE_Duplicate_1_ {
            get {
                return ResourceManager.GetString("SP_BUILDING_MISSING_TITLE_Duplicate[1]", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_BUILDING_NO_COMPONENT_ATTACHED {
            get {
                return ResourceManager.GetString("SP_BUILDING_NO_COMPONENT_ATTACHED", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_CLEAR_CACHE {
            get {
                return ResourceManager.GetString("SP_CLEAR_CACHE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_CLEAR_CACHE_SUCCESS {
            get {
                return ResourceManager.GetString("SP_CLEAR_CACHE_SUCCESS", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_COLOR_MAP_MARKER_ADD {
            get {
                return ResourceManager.GetString("SP_COLOR_MAP_MARKER_ADD", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_COLOR_MAP_MARKER_REMOVE {
            get {
                return ResourceManager.GetString("SP_COLOR_MAP_MARKER_REMOVE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_COLOR_MAP_MARKER_SET_COLOR {
            get {
                return ResourceManager.GetString("SP_COLOR_MAP_MARKER_SET_COLOR", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_DIALOG_DELETE_CACHE {
            get {
                return ResourceManager.GetString("SP_DIALOG_DELETE_CACHE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_DISPLAY_BUILDING_NAMES_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_DISPLAY_BUILDING_NAMES_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string sp_display_names {
            get {
                return ResourceManager.GetString("sp_display_names", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_DO_YOU_WANT_TO_SAVE {
            get {
                return ResourceManager.GetString("SP_DO_YOU_WANT_TO_SAVE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_DO_YOU_WANT_TO_SAVE_TITLE {
            get {
                return ResourceManager.GetString("SP_DO_YOU_WANT_TO_SAVE_TITLE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_ELEVATION_PROVIDER_NOT_FOUND {
            get {
                return ResourceManager.GetString("SP_ELEVATION_PROVIDER_NOT_FOUND", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_ERROR_ELEVATION_NOT_FOUND {
            get {
                return ResourceManager.GetString("SP_ERROR_ELEVATION_NOT_FOUND", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_ERROR_UNKNOWN {
            get {
                return ResourceManager.GetString("SP_ERROR_UNKNOWN", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string sp_geo_add {
            get {
                return ResourceManager.GetString("sp_geo_add", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP {
            get {
                return ResourceManager.GetString("SP_GEOMAP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string sp_geomap_add {
            get {
                return ResourceManager.GetString("sp_geomap_add", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_ALREADY_CONTAINED {
            get {
                return ResourceManager.GetString("SP_GEOMAP_ALREADY_CONTAINED", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_FILE {
            get {
                return ResourceManager.GetString("SP_GEOMAP_FILE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_GEOREFERENCES_NOT_SUFFICIENT {
            get {
                return ResourceManager.GetString("SP_GEOMAP_GEOREFERENCES_NOT_SUFFICIENT", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_GEOREFS {
            get {
                return ResourceManager.GetString("SP_GEOMAP_GEOREFS", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_IMAGE_MISSING {
            get {
                return ResourceManager.GetString("SP_GEOMAP_IMAGE_MISSING", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_INVALID_CONTROL_POINTS {
            get {
                return ResourceManager.GetString("SP_GEOMAP_INVALID_CONTROL_POINTS", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string sp_geomap_load {
            get {
                return ResourceManager.GetString("sp_geomap_load", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_MAP {
            get {
                return ResourceManager.GetString("SP_GEOMAP_MAP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_MAP_FILE {
            get {
                return ResourceManager.GetString("SP_GEOMAP_MAP_FILE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_MAP_FILTER {
            get {
                return ResourceManager.GetString("SP_GEOMAP_MAP_FILTER", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_MAP_FILTER_EXT {
            get {
                return ResourceManager.GetString("SP_GEOMAP_MAP_FILTER_EXT", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_MAP_LOAD {
            get {
                return ResourceManager.GetString("SP_GEOMAP_MAP_LOAD", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_MAP_LOAD_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_GEOMAP_MAP_LOAD_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_OFD_TITLE {
            get {
                return ResourceManager.GetString("SP_GEOMAP_OFD_TITLE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_OVERRIDE_MAP {
            get {
                return ResourceManager.GetString("SP_GEOMAP_OVERRIDE_MAP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_PROPERTY_NAME {
            get {
                return ResourceManager.GetString("SP_GEOMAP_PROPERTY_NAME", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_REF_NEW_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_GEOMAP_REF_NEW_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_REF_REMOVE_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_GEOMAP_REF_REMOVE_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_RIBBON_HEADER {
            get {
                return ResourceManager.GetString("SP_GEOMAP_RIBBON_HEADER", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMAP_TITLE {
            get {
                return ResourceManager.GetString("SP_GEOMAP_TITLE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMETRY {
            get {
                return ResourceManager.GetString("SP_GEOMETRY", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOMETRY_OFD_TITLE {
            get {
                return ResourceManager.GetString("SP_GEOMETRY_OFD_TITLE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string sp_georef_add {
            get {
                return ResourceManager.GetString("sp_georef_add", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOREF_EMPTY {
            get {
                return ResourceManager.GetString("SP_GEOREF_EMPTY", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOREF_ERROR_TITLE {
            get {
                return ResourceManager.GetString("SP_GEOREF_ERROR_TITLE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOREF_GENERATION_ERROR {
            get {
                return ResourceManager.GetString("SP_GEOREF_GENERATION_ERROR", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOREF_HEIGHT {
            get {
                return ResourceManager.GetString("SP_GEOREF_HEIGHT", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOREF_INCONSISTENT {
            get {
                return ResourceManager.GetString("SP_GEOREF_INCONSISTENT", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOREF_INVALID_OBJECT {
            get {
                return ResourceManager.GetString("SP_GEOREF_INVALID_OBJECT", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOREF_LATITUDE {
            get {
                return ResourceManager.GetString("SP_GEOREF_LATITUDE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GEOREF_LONGITUDE {
            get {
                return ResourceManager.GetString("SP_GEOREF_LONGITUDE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string sp_georef_remove {
            get {
                return ResourceManager.GetString("sp_georef_remove", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static System.Drawing.Bitmap sp_gmdxf_48 {
            get {
                object obj = ResourceManager.GetObject("sp_gmdxf_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GRID {
            get {
                return ResourceManager.GetString("SP_GRID", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GRID_HEIGHT_LABEL {
            get {
                return ResourceManager.GetString("SP_GRID_HEIGHT_LABEL", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GRID_SPACING_LABEL {
            get {
                return ResourceManager.GetString("SP_GRID_SPACING_LABEL", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_GRID_VISIBLE {
            get {
                return ResourceManager.GetString("SP_GRID_VISIBLE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_LOAD_GEOMAP {
            get {
                return ResourceManager.GetString("SP_LOAD_GEOMAP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_LOAD_GEOMAP_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_LOAD_GEOMAP_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_OPEN_VALUE_MAPPING_TOOL {
            get {
                return ResourceManager.GetString("SP_OPEN_VALUE_MAPPING_TOOL", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_OPEN_VALUE_MAPPING_TOOL_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_OPEN_VALUE_MAPPING_TOOL_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_POSITIONWINDOW_ABSOLUTE {
            get {
                return ResourceManager.GetString("SP_POSITIONWINDOW_ABSOLUTE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_POSITIONWINDOW_ABSOLUTE_TIP {
            get {
                return ResourceManager.GetString("SP_POSITIONWINDOW_ABSOLUTE_TIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_POSITIONWINDOW_RELATIVE {
            get {
                return ResourceManager.GetString("SP_POSITIONWINDOW_RELATIVE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_POSITIONWINDOW_RELATIVE_E {
            get {
                return ResourceManager.GetString("SP_POSITIONWINDOW_RELATIVE_E", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_POSITIONWINDOW_RELATIVE_E_TIP {
            get {
                return ResourceManager.GetString("SP_POSITIONWINDOW_RELATIVE_E_TIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_POSITIONWINDOW_RELATIVE_N {
            get {
                return ResourceManager.GetString("SP_POSITIONWINDOW_RELATIVE_N", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_POSITIONWINDOW_RELATIVE_N_TIP {
            get {
                return ResourceManager.GetString("SP_POSITIONWINDOW_RELATIVE_N_TIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_POSITIONWINDOW_RELATIVE_TIP {
            get {
                return ResourceManager.GetString("SP_POSITIONWINDOW_RELATIVE_TIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_PREFILTERING_METHOD_AVG {
            get {
                return ResourceManager.GetString("SP_PREFILTERING_METHOD_AVG", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_PREFILTERING_METHOD_MAX {
            get {
                return ResourceManager.GetString("SP_PREFILTERING_METHOD_MAX", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_PREFILTERING_METHOD_MIN {
            get {
                return ResourceManager.GetString("SP_PREFILTERING_METHOD_MIN", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_PREFILTERING_METHOD_TIMELINE {
            get {
                return ResourceManager.GetString("SP_PREFILTERING_METHOD_TIMELINE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_PROP_BUILDING_CATEGORY_GENERAL {
            get {
                return ResourceManager.GetString("SP_PROP_BUILDING_CATEGORY_GENERAL", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_PROP_BUILDING_COLOR {
            get {
                return ResourceManager.GetString("SP_PROP_BUILDING_COLOR", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_PROP_BUILDING_COMPONENT {
            get {
                return ResourceManager.GetString("SP_PROP_BUILDING_COMPONENT", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_PROP_BUILDING_GEOMETRY_FILE {
            get {
                return ResourceManager.GetString("SP_PROP_BUILDING_GEOMETRY_FILE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_PROP_GEOMAP_ELEVATION {
            get {
                return ResourceManager.GetString("SP_PROP_GEOMAP_ELEVATION", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_PROP_GEOMAP_GRID_SIZE {
            get {
                return ResourceManager.GetString("SP_PROP_GEOMAP_GRID_SIZE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_PROP_MAP_CATEGORY_GENERAL {
            get {
                return ResourceManager.GetString("SP_PROP_MAP_CATEGORY_GENERAL", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_REMOVE_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_REMOVE_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_RESET_CAMERA {
            get {
                return ResourceManager.GetString("SP_RESET_CAMERA", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_RESOURCE_NOT_COMPATIBLE {
            get {
                return ResourceManager.GetString("SP_RESOURCE_NOT_COMPATIBLE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_RIBBON_GENERAL {
            get {
                return ResourceManager.GetString("SP_RIBBON_GENERAL", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_RIBBON_HEADER {
            get {
                return ResourceManager.GetString("SP_RIBBON_HEADER", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_ROTATEWINDOW_RELATIVE {
            get {
                return ResourceManager.GetString("SP_ROTATEWINDOW_RELATIVE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_ROTATEWINDOW_RELATIVE_TIP {
            get {
                return ResourceManager.GetString("SP_ROTATEWINDOW_RELATIVE_TIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_SEARCHBOX_EMPTY {
            get {
                return ResourceManager.GetString("SP_SEARCHBOX_EMPTY", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_SIMGEO_ALREADY_CONTAINED {
            get {
                return ResourceManager.GetString("SP_SIMGEO_ALREADY_CONTAINED", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static System.Drawing.Bitmap sp_spdxf_48 {
            get {
                object obj = ResourceManager.GetObject("sp_spdxf_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_SYNC_BUILDING_GEOREF_FAILED {
            get {
                return ResourceManager.GetString("SP_SYNC_BUILDING_GEOREF_FAILED", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_SYNC_GEOREF_FAILED_TITLE {
            get {
                return ResourceManager.GetString("SP_SYNC_GEOREF_FAILED_TITLE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_SYNC_MAP_GEOREF_FAILED {
            get {
                return ResourceManager.GetString("SP_SYNC_MAP_GEOREF_FAILED", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TERRAIN {
            get {
                return ResourceManager.GetString("SP_TERRAIN", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TERRAIN_ENABLED {
            get {
                return ResourceManager.GetString("SP_TERRAIN_ENABLED", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TERRAIN_ERROR {
            get {
                return ResourceManager.GetString("SP_TERRAIN_ERROR", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TERRAIN_PROVIDER {
            get {
                return ResourceManager.GetString("SP_TERRAIN_PROVIDER", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TIMELINE_INTERVAL_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_TIMELINE_INTERVAL_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TIMELINE_PAUSE_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_TIMELINE_PAUSE_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TIMELINE_PLAY_INTERVAL {
            get {
                return ResourceManager.GetString("SP_TIMELINE_PLAY_INTERVAL", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TIMELINE_PLAY_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_TIMELINE_PLAY_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TIMELINE_STEPBWD_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_TIMELINE_STEPBWD_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TIMELINE_STEPFWD_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_TIMELINE_STEPFWD_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TIMELINE_TOEND_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_TIMELINE_TOEND_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TIMELINE_TOSTART_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_TIMELINE_TOSTART_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_TITLE {
            get {
                return ResourceManager.GetString("SP_TITLE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_VALUE_MAPPING {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_VALUE_MAPPING_DELETE_ASSOCIATION {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_DELETE_ASSOCIATION", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_VALUE_MAPPING_DELETE_ASSOCIATION_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_DELETE_ASSOCIATION_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_VALUE_MAPPING_ENABLED {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_ENABLED", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_VALUE_MAPPING_ERROR_INDEX_NOT_FOUND {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_ERROR_INDEX_NOT_FOUND", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_VALUE_MAPPING_ERROR_INDEX_NOT_FOUND_TITLE {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_ERROR_INDEX_NOT_FOUND_TITLE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_VALUE_MAPPING_LOAD_TABLE {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_LOAD_TABLE", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_VALUE_MAPPING_LOAD_TABLE_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_LOAD_TABLE_TOOLTIP", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_VALUE_MAPPING_METHOD_LABEL {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_METHOD_LABEL", resourceCulture);
            }
        }
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string SP_VALUE_MAPPING_METHOD_MULTIGRADIENT {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_METHOD_MULTIGRADIENT", resourceCulture);
            }
        }
    }
}
