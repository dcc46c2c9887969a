namespace SIMULTAN {
    using System;
    
    
    public partial class Lang {
        
        public static string GEO_REF_CONSISTENCY_TEXT {
            get {
                return ResourceManager.GetString("GEO_REF_CONSISTENCY_TEXT", resourceCulture);
            }
        }

        public static string GEO_REF_CONSISTENTCY_FAILED {
            get {
                return ResourceManager.GetString("GEO_REF_CONSISTENTCY_FAILED", resourceCulture);
            }
        }

        public static string GEO_REFERENCELISTBUTTON {
            get {
                return ResourceManager.GetString("GEO_REFERENCELISTBUTTON", resourceCulture);
            }
        }

        public static string GEO_REFERENCETOOLS {
            get {
                return ResourceManager.GetString("GEO_REFERENCETOOLS", resourceCulture);
            }
        }

        public static string GEO_RELATION_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("GEO_RELATION_ALREADY_EXISTS", resourceCulture);
            }
        }

        public static string GEO_RELATION_EXACTLY_TWO {
            get {
                return ResourceManager.GetString("GEO_RELATION_EXACTLY_TWO", resourceCulture);
            }
        }

        public static string GEO_RELATION_GOTO {
            get {
                return ResourceManager.GetString("GEO_RELATION_GOTO", resourceCulture);
            }
        }

        public static string GEO_RELATION_NOT_LOADED_NAME_FORMAT {
            get {
                return ResourceManager.GetString("GEO_RELATION_NOT_LOADED_NAME_FORMAT", resourceCulture);
            }
        }
        
        public static string GEO_RELATIONS {
            get {
                return ResourceManager.GetString("GEO_RELATIONS", resourceCulture);
            }
        }

        public static string GEO_RELATIONS_FROM {
            get {
                return ResourceManager.GetString("GEO_RELATIONS_FROM", resourceCulture);
            }
        }

        public static string GEO_RELATIONS_TO {
            get {
                return ResourceManager.GetString("GEO_RELATIONS_TO", resourceCulture);
            }
        }

        public static string GEO_REMOVE {
            get {
                return ResourceManager.GetString("GEO_REMOVE", resourceCulture);
            }
        }
        
        public static string GEO_REMOVE_DEGEN_FACES {
            get {
                return ResourceManager.GetString("GEO_REMOVE_DEGEN_FACES", resourceCulture);
            }
        }

        public static string GEO_REMOVE_DUPLICATE_EDGES {
            get {
                return ResourceManager.GetString("GEO_REMOVE_DUPLICATE_EDGES", resourceCulture);
            }
        }

        public static string GEO_REMOVE_DUPLICATE_FACES {
            get {
                return ResourceManager.GetString("GEO_REMOVE_DUPLICATE_FACES", resourceCulture);
            }
        }

        public static string GEO_REMOVE_DUPLICATE_VERTICES {
            get {
                return ResourceManager.GetString("GEO_REMOVE_DUPLICATE_VERTICES", resourceCulture);
            }
        }

        public static string GEO_REMOVE_DUPLICATE_VOLUMES {
            get {
                return ResourceManager.GetString("GEO_REMOVE_DUPLICATE_VOLUMES", resourceCulture);
            }
        }
        
        public static string GEO_ROTATE {
            get {
                return ResourceManager.GetString("GEO_ROTATE", resourceCulture);
            }
        }

        public static string GEO_ROTATEWINDOW_ABSOLUTE {
            get {
                return ResourceManager.GetString("GEO_ROTATEWINDOW_ABSOLUTE", resourceCulture);
            }
        }

        public static string GEO_ROTATEWINDOW_ABSOLUTE_TEXT {
            get {
                return ResourceManager.GetString("GEO_ROTATEWINDOW_ABSOLUTE_TEXT", resourceCulture);
            }
        }

        public static string GEO_ROTATEWINDOW_ABSOLUTE_TIP {
            get {
                return ResourceManager.GetString("GEO_ROTATEWINDOW_ABSOLUTE_TIP", resourceCulture);
            }
        }

        public static string GEO_ROTATEWINDOW_FROMTO {
            get {
                return ResourceManager.GetString("GEO_ROTATEWINDOW_FROMTO", resourceCulture);
            }
        }

        public static string GEO_ROTATEWINDOW_FROMTO_TEXT {
            get {
                return ResourceManager.GetString("GEO_ROTATEWINDOW_FROMTO_TEXT", resourceCulture);
            }
        }

        public static string GEO_ROTATEWINDOW_FROMTO_TIP {
            get {
                return ResourceManager.GetString("GEO_ROTATEWINDOW_FROMTO_TIP", resourceCulture);
            }
        }

        public static string GEO_ROTATEWINDOW_VIEWROT {
            get {
                return ResourceManager.GetString("GEO_ROTATEWINDOW_VIEWROT", resourceCulture);
            }
        }

        public static string GEO_ROTATEWINDOW_VIEWROT_TEXT {
            get {
                return ResourceManager.GetString("GEO_ROTATEWINDOW_VIEWROT_TEXT", resourceCulture);
            }
        }

        public static string GEO_ROTATEWINDOW_VIEWROT_TIP {
            get {
                return ResourceManager.GetString("GEO_ROTATEWINDOW_VIEWROT_TIP", resourceCulture);
            }
        }
        
        public static string GEO_SAVE {
            get {
                return ResourceManager.GetString("GEO_SAVE", resourceCulture);
            }
        }

        public static string GEO_SAVE_GEO_AT {
            get {
                return ResourceManager.GetString("GEO_SAVE_GEO_AT", resourceCulture);
            }
        }

        public static string GEO_SAVE_GEO_OPERATION_FAILED {
            get {
                return ResourceManager.GetString("GEO_SAVE_GEO_OPERATION_FAILED", resourceCulture);
            }
        }

        public static string GEO_SAVE_LINKED_NETWORK_TITLE {
            get {
                return ResourceManager.GetString("GEO_SAVE_LINKED_NETWORK_TITLE", resourceCulture);
            }
        }

        public static string GEO_SAVE_MODEL_INCONSISTENT {
            get {
                return ResourceManager.GetString("GEO_SAVE_MODEL_INCONSISTENT", resourceCulture);
            }
        }

        public static string GEO_SAVE_MODEL_INCONSISTENT_TITLE {
            get {
                return ResourceManager.GetString("GEO_SAVE_MODEL_INCONSISTENT_TITLE", resourceCulture);
            }
        }

        public static string GEO_SAVE_OPERATION_FAILED {
            get {
                return ResourceManager.GetString("GEO_SAVE_OPERATION_FAILED", resourceCulture);
            }
        }

        public static string GEO_SAVED_AT {
            get {
                return ResourceManager.GetString("GEO_SAVED_AT", resourceCulture);
            }
        }

        public static string GEO_SCALE {
            get {
                return ResourceManager.GetString("GEO_SCALE", resourceCulture);
            }
        }

        public static string GEO_SCALEWINDOW_NONUNIFORM {
            get {
                return ResourceManager.GetString("GEO_SCALEWINDOW_NONUNIFORM", resourceCulture);
            }
        }

        public static string GEO_SCALEWINDOW_NONUNIFORM_TEXT {
            get {
                return ResourceManager.GetString("GEO_SCALEWINDOW_NONUNIFORM_TEXT", resourceCulture);
            }
        }

        public static string GEO_SCALEWINDOW_NONUNIFORM_TIP {
            get {
                return ResourceManager.GetString("GEO_SCALEWINDOW_NONUNIFORM_TIP", resourceCulture);
            }
        }

        public static string GEO_SCALEWINDOW_UNIFORM {
            get {
                return ResourceManager.GetString("GEO_SCALEWINDOW_UNIFORM", resourceCulture);
            }
        }

        public static string GEO_SCALEWINDOW_UNIFORM_TEXT {
            get {
                return ResourceManager.GetString("GEO_SCALEWINDOW_UNIFORM_TEXT", resourceCulture);
            }
        }

        public static string GEO_SCALEWINDOW_UNIFORM_TIP {
            get {
                return ResourceManager.GetString("GEO_SCALEWINDOW_UNIFORM_TIP", resourceCulture);
            }
        }

        public static string GEO_SCALEWINDOW_UNIFORM2D {
            get {
                return ResourceManager.GetString("GEO_SCALEWINDOW_UNIFORM2D", resourceCulture);
            }
        }

        public static string GEO_SCALEWINDOW_UNIFORM2D_TEXT {
            get {
                return ResourceManager.GetString("GEO_SCALEWINDOW_UNIFORM2D_TEXT", resourceCulture);
            }
        }

        public static string GEO_SCALEWINDOW_UNIFORM2D_TIP {
            get {
                return ResourceManager.GetString("GEO_SCALEWINDOW_UNIFORM2D_TIP", resourceCulture);
            }
        }

        public static string GEO_SELECT_ALL {
            get {
                return ResourceManager.GetString("GEO_SELECT_ALL", resourceCulture);
            }
        }
        
        public static string GEO_SELECT_AUTOGENERATED_RELATION {
            get {
                return ResourceManager.GetString("GEO_SELECT_AUTOGENERATED_RELATION", resourceCulture);
            }
        }

        public static string GEO_SELECT_FACEWITHOUTCOMPONENT {
            get {
                return ResourceManager.GetString("GEO_SELECT_FACEWITHOUTCOMPONENT", resourceCulture);
            }
        }

        public static string GEO_SELECT_HOLE_LOOPS {
            get {
                return ResourceManager.GetString("GEO_SELECT_HOLE_LOOPS", resourceCulture);
            }
        }

        public static string GEO_SELECT_INCONSISTENT_VOLUME {
            get {
                return ResourceManager.GetString("GEO_SELECT_INCONSISTENT_VOLUME", resourceCulture);
            }
        }

        public static string GEO_SELECT_INCONSISTENT_VOLUME_Duplicate_1_ {
            get {
                return ResourceManager.GetString("GEO_SELECT_INCONSISTENT_VOLUME_Duplicate[1]", resourceCulture);
            }
        }

        public static string GEO_SELECT_MISSING_RELATIONS {
            get {
                return ResourceManager.GetString("GEO_SELECT_MISSING_RELATIONS", resourceCulture);
            }
        }
        
        public static string GEO_SELECT_NON_AUTOGENERATED_RELATION {
            get {
                return ResourceManager.GetString("GEO_SELECT_NON_AUTOGENERATED_RELATION", resourceCulture);
            }
        }

        public static string GEO_SELECT_SPECIAL {
            get {
                return ResourceManager.GetString("GEO_SELECT_SPECIAL", resourceCulture);
            }
        }

        public static string GEO_SELECT_SPECIAL_Duplicate_1_ {
            get {
                return ResourceManager.GetString("GEO_SELECT_SPECIAL_Duplicate[1]", resourceCulture);
            }
        }

        public static string GEO_SELECT_UNCLOSED_EDGES {
            get {
                return ResourceManager.GetString("GEO_SELECT_UNCLOSED_EDGES", resourceCulture);
            }
        }

        public static string GEO_SELECT_UNCLOSED_EDGES_TOOLTIP {
            get {
                return ResourceManager.GetString("GEO_SELECT_UNCLOSED_EDGES_TOOLTIP", resourceCulture);
            }
        }

        public static string GEO_SELECT_VOLUMEWITHOUTCOMPONENT {
            get {
                return ResourceManager.GetString("GEO_SELECT_VOLUMEWITHOUTCOMPONENT", resourceCulture);
            }
        }

        public static string GEO_SELECT_VOLUMEWITHOUTCOMPONENT_Duplicate_1_ {
            get {
                return ResourceManager.GetString("GEO_SELECT_VOLUMEWITHOUTCOMPONENT_Duplicate[1]", resourceCulture);
            }
        }
        
        public static string GEO_SELECTION_MENU_TOOLTIP {
            get {
                return ResourceManager.GetString("GEO_SELECTION_MENU_TOOLTIP", resourceCulture);
            }
        }

        public static string GEO_SELECTIONMODE_EDGE {
            get {
                return ResourceManager.GetString("GEO_SELECTIONMODE_EDGE", resourceCulture);
            }
        }

        public static string GEO_SELECTIONMODE_FACE {
            get {
                return ResourceManager.GetString("GEO_SELECTIONMODE_FACE", resourceCulture);
            }
        }

        public static string GEO_SELECTIONMODE_VERTEX {
            get {
                return ResourceManager.GetString("GEO_SELECTIONMODE_VERTEX", resourceCulture);
            }
        }

        public static string GEO_SELECTIONMODE_VOLUME {
            get {
                return ResourceManager.GetString("GEO_SELECTIONMODE_VOLUME", resourceCulture);
            }
        }
        
        public static string GEO_SELECTREFERENCEDVOLUMES {
            get {
                return ResourceManager.GetString("GEO_SELECTREFERENCEDVOLUMES", resourceCulture);
            }
        }

        public static string GEO_SET_CUSTOM_GRID_TOOLTIP {
            get {
                return ResourceManager.GetString("GEO_SET_CUSTOM_GRID_TOOLTIP", resourceCulture);
            }
        }

        public static string GEO_SET_PARENT {
            get {
                return ResourceManager.GetString("GEO_SET_PARENT", resourceCulture);
            }
        }

        public static string GEO_SETREFERENCE_TITLE {
            get {
                return ResourceManager.GetString("GEO_SETREFERENCE_TITLE", resourceCulture);
            }
        }

        public static string GEO_SHORTCUT_BUTTON_FORMAT {
            get {
                return ResourceManager.GetString("GEO_SHORTCUT_BUTTON_FORMAT", resourceCulture);
            }
        }

        public static string GEO_SHORTCUT_PROPERTY_NOT_FOUND {
            get {
                return ResourceManager.GetString("GEO_SHORTCUT_PROPERTY_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string GEO_SHOW_INSTANCE {
            get {
                return ResourceManager.GetString("GEO_SHOW_INSTANCE", resourceCulture);
            }
        }

        public static string GEO_SHOW_ONLY_SELECTED {
            get {
                return ResourceManager.GetString("GEO_SHOW_ONLY_SELECTED", resourceCulture);
            }
        }

        public static string GEO_SHOW_SELECTED {
            get {
                return ResourceManager.GetString("GEO_SHOW_SELECTED", resourceCulture);
            }
        }

        public static string GEO_SIMNETWORKRELATION_DIFFERNETTEXT {
            get {
                return ResourceManager.GetString("GEO_SIMNETWORKRELATION_DIFFERNETTEXT", resourceCulture);
            }
        }
        
        public static string GEO_SNAP_TO_CENTER {
            get {
                return ResourceManager.GetString("GEO_SNAP_TO_CENTER", resourceCulture);
            }
        }

        public static string GEO_SNAP_TO_DIRECTION {
            get {
                return ResourceManager.GetString("GEO_SNAP_TO_DIRECTION", resourceCulture);
            }
        }

        public static string GEO_SNAP_TO_GRID_PLANE {
            get {
                return ResourceManager.GetString("GEO_SNAP_TO_GRID_PLANE", resourceCulture);
            }
        }

        public static string GEO_SNAP_TO_GRID_POINTS {
            get {
                return ResourceManager.GetString("GEO_SNAP_TO_GRID_POINTS", resourceCulture);
            }
        }

        public static string GEO_SNAP_TO_LINE {
            get {
                return ResourceManager.GetString("GEO_SNAP_TO_LINE", resourceCulture);
            }
        }

        public static string GEO_SNAP_TO_ORTHOGONAL {
            get {
                return ResourceManager.GetString("GEO_SNAP_TO_ORTHOGONAL", resourceCulture);
            }
        }

        public static string GEO_SNAP_TO_PERP_END {
            get {
                return ResourceManager.GetString("GEO_SNAP_TO_PERP_END", resourceCulture);
            }
        }

        public static string GEO_SNAP_TO_PERP_START {
            get {
                return ResourceManager.GetString("GEO_SNAP_TO_PERP_START", resourceCulture);
            }
        }

        public static string GEO_SNAP_TO_POINT {
            get {
                return ResourceManager.GetString("GEO_SNAP_TO_POINT", resourceCulture);
            }
        }

        public static string GEO_SOME_LAYERS_NOT_SET {
            get {
                return ResourceManager.GetString("GEO_SOME_LAYERS_NOT_SET", resourceCulture);
            }
        }
        
        public static string GEO_SPECIAL_CHARACTERISTICS {
            get {
                return ResourceManager.GetString("GEO_SPECIAL_CHARACTERISTICS", resourceCulture);
            }
        }

        public static string GEO_SPLIT {
            get {
                return ResourceManager.GetString("GEO_SPLIT", resourceCulture);
            }
        }

        public static string GEO_SPLIT_FACE_NAME_FORMAT {
            get {
                return ResourceManager.GetString("GEO_SPLIT_FACE_NAME_FORMAT", resourceCulture);
            }
        }

        public static string GEO_SPLIT_FACES {
            get {
                return ResourceManager.GetString("GEO_SPLIT_FACES", resourceCulture);
            }
        }

        public static string GEO_SPLIT_FACES_Duplicate_1_ {
            get {
                return ResourceManager.GetString("GEO_SPLIT_FACES_Duplicate[1]", resourceCulture);
            }
        }

        public static string GEO_TIME_FORMAT {
            get {
                return ResourceManager.GetString("GEO_TIME_FORMAT", resourceCulture);
            }
        }

        public static string GEO_TOGGLE_GRID_POINT_SNAP_TOOLTIP {
            get {
                return ResourceManager.GetString("GEO_TOGGLE_GRID_POINT_SNAP_TOOLTIP", resourceCulture);
            }
        }

        public static string GEO_TOGGLE_ORTHOGRAPHIC_TOOLTIP {
            get {
                return ResourceManager.GetString("GEO_TOGGLE_ORTHOGRAPHIC_TOOLTIP", resourceCulture);
            }
        }

        public static string GEO_TRANSFORMRANGE_ALL {
            get {
                return ResourceManager.GetString("GEO_TRANSFORMRANGE_ALL", resourceCulture);
            }
        }

        public static string GEO_TRANSFORMRANGE_NOPROXY {
            get {
                return ResourceManager.GetString("GEO_TRANSFORMRANGE_NOPROXY", resourceCulture);
            }
        }

        public static string GEO_UNDO {
            get {
                return ResourceManager.GetString("GEO_UNDO", resourceCulture);
            }
        }
        
        public static string GEO_UNSPLIT {
            get {
                return ResourceManager.GetString("GEO_UNSPLIT", resourceCulture);
            }
        }

        public static string GEO_UNSPLIT_INVALID_VERTEX {
            get {
                return ResourceManager.GetString("GEO_UNSPLIT_INVALID_VERTEX", resourceCulture);
            }
        }

        public static string GEO_UPDATE_MERGE {
            get {
                return ResourceManager.GetString("GEO_UPDATE_MERGE", resourceCulture);
            }
        }

        public static string GEO_UPDATE_MERGE_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("GEO_UPDATE_MERGE_DIALOG_TITLE", resourceCulture);
            }
        }

        public static string GEO_UPDATE_MERGE_FAILED {
            get {
                return ResourceManager.GetString("GEO_UPDATE_MERGE_FAILED", resourceCulture);
            }
        }

        public static string GEO_UPDATE_MERGE_MISSING_PERMISSION {
            get {
                return ResourceManager.GetString("GEO_UPDATE_MERGE_MISSING_PERMISSION", resourceCulture);
            }
        }

        public static string GEO_USERSETTINGS_WRONG_VERSION {
            get {
                return ResourceManager.GetString("GEO_USERSETTINGS_WRONG_VERSION", resourceCulture);
            }
        }
        
        public static string GEO_VALUEMAPPING_TITLE {
            get {
                return ResourceManager.GetString("GEO_VALUEMAPPING_TITLE", resourceCulture);
            }
        }

        public static string GEO_VEC3_FORMAT {
            get {
                return ResourceManager.GetString("GEO_VEC3_FORMAT", resourceCulture);
            }
        }

        public static string GEO_VERTEX_CUBENAME {
            get {
                return ResourceManager.GetString("GEO_VERTEX_CUBENAME", resourceCulture);
            }
        }

        public static string GEO_VERTEX_DEFAULTNAME {
            get {
                return ResourceManager.GetString("GEO_VERTEX_DEFAULTNAME", resourceCulture);
            }
        }

        public static string GEO_VIEW_GEOMETRY_NORMAL_LENGTH {
            get {
                return ResourceManager.GetString("GEO_VIEW_GEOMETRY_NORMAL_LENGTH", resourceCulture);
            }
        }

        public static string GEO_VIEW_GEOMETRY_SHOW_NORMALS {
            get {
                return ResourceManager.GetString("GEO_VIEW_GEOMETRY_SHOW_NORMALS", resourceCulture);
            }
        }

        public static string GEO_VIEW_GEOMETRY_TRANSPARENCY {
            get {
                return ResourceManager.GetString("GEO_VIEW_GEOMETRY_TRANSPARENCY", resourceCulture);
            }
        }
        
        public static string GEO_VIEW_INFINITE_ZOOM {
            get {
                return ResourceManager.GetString("GEO_VIEW_INFINITE_ZOOM", resourceCulture);
            }
        }

        public static string GEO_VIEW_INFINITE_ZOOM_TOOLTIP {
            get {
                return ResourceManager.GetString("GEO_VIEW_INFINITE_ZOOM_TOOLTIP", resourceCulture);
            }
        }

        public static string GEO_VIEW_POINT_SIZE {
            get {
                return ResourceManager.GetString("GEO_VIEW_POINT_SIZE", resourceCulture);
            }
        }

        public static string GEO_VOLUME_DEFAULTNAME {
            get {
                return ResourceManager.GetString("GEO_VOLUME_DEFAULTNAME", resourceCulture);
            }
        }

        public static string GEO_WIDTH_ABBREV {
            get {
                return ResourceManager.GetString("GEO_WIDTH_ABBREV", resourceCulture);
            }
        }

        public static string GEO_ZOOM_ALL {
            get {
                return ResourceManager.GetString("GEO_ZOOM_ALL", resourceCulture);
            }
        }

        public static string GEO_ZOOM_SELECTED {
            get {
                return ResourceManager.GetString("GEO_ZOOM_SELECTED", resourceCulture);
            }
        }
        
        public static string geom_edit_clean {
            get {
                return ResourceManager.GetString("geom_edit_clean", resourceCulture);
            }
        }

        public static string geom_edit_connect {
            get {
                return ResourceManager.GetString("geom_edit_connect", resourceCulture);
            }
        }

        public static string geom_edit_delete {
            get {
                return ResourceManager.GetString("geom_edit_delete", resourceCulture);
            }
        }

        public static string geom_edit_extrude {
            get {
                return ResourceManager.GetString("geom_edit_extrude", resourceCulture);
            }
        }

        public static string geom_edit_move {
            get {
                return ResourceManager.GetString("geom_edit_move", resourceCulture);
            }
        }

        public static string geometric_relation {
            get {
                return ResourceManager.GetString("geometric_relation", resourceCulture);
            }
        }

        public static string GEOP_PROP_RELATION_MISSING {
            get {
                return ResourceManager.GetString("GEOP_PROP_RELATION_MISSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] grid_custom {
            get {
                object obj = ResourceManager.GetObject("grid_custom", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] grid_point_snap {
            get {
                object obj = ResourceManager.GetObject("grid_point_snap", resourceCulture);
                return ((byte[])(obj));
            }
        }

        public static string help {
            get {
                return ResourceManager.GetString("help", resourceCulture);
            }
        }

        public static string icon_chevron_down {
            get {
                return ResourceManager.GetString("icon_chevron_down", resourceCulture);
            }
        }

        public static string icon_chevron_up {
            get {
                return ResourceManager.GetString("icon_chevron_up", resourceCulture);
            }
        }

        public static string Instance_propagation_always {
            get {
                return ResourceManager.GetString("Instance_propagation_always", resourceCulture);
            }
        }

        public static string Instance_propagation_if_instance {
            get {
                return ResourceManager.GetString("Instance_propagation_if_instance", resourceCulture);
            }
        }

        public static string Instance_propagation_never {
            get {
                return ResourceManager.GetString("Instance_propagation_never", resourceCulture);
            }
        }

        public static string instance_type_error {
            get {
                return ResourceManager.GetString("instance_type_error", resourceCulture);
            }
        }

        public static string instancetype_building {
            get {
                return ResourceManager.GetString("instancetype_building", resourceCulture);
            }
        }

        public static string instancetype_building_active {
            get {
                return ResourceManager.GetString("instancetype_building_active", resourceCulture);
            }
        }

        public static string instancetype_building_disabled {
            get {
                return ResourceManager.GetString("instancetype_building_disabled", resourceCulture);
            }
        }

        public static string instancetype_edge {
            get {
                return ResourceManager.GetString("instancetype_edge", resourceCulture);
            }
        }

        public static string instancetype_edge_active {
            get {
                return ResourceManager.GetString("instancetype_edge_active", resourceCulture);
            }
        }

        public static string instancetype_edge_disabled {
            get {
                return ResourceManager.GetString("instancetype_edge_disabled", resourceCulture);
            }
        }

        public static string instancetype_face {
            get {
                return ResourceManager.GetString("instancetype_face", resourceCulture);
            }
        }

        public static string instancetype_face_active {
            get {
                return ResourceManager.GetString("instancetype_face_active", resourceCulture);
            }
        }

        public static string instancetype_face_disabled {
            get {
                return ResourceManager.GetString("instancetype_face_disabled", resourceCulture);
            }
        }

        public static string instancetype_geometric_face {
            get {
                return ResourceManager.GetString("instancetype_geometric_face", resourceCulture);
            }
        }

        public static string instancetype_geometric_face_active {
            get {
                return ResourceManager.GetString("instancetype_geometric_face_active", resourceCulture);
            }
        }

        public static string instancetype_geometric_face_disabled {
            get {
                return ResourceManager.GetString("instancetype_geometric_face_disabled", resourceCulture);
            }
        }

        public static string instancetype_geometric_volume {
            get {
                return ResourceManager.GetString("instancetype_geometric_volume", resourceCulture);
            }
        }

        public static string instancetype_geometric_volume_active {
            get {
                return ResourceManager.GetString("instancetype_geometric_volume_active", resourceCulture);
            }
        }

        public static string instancetype_geometric_volume_disabled {
            get {
                return ResourceManager.GetString("instancetype_geometric_volume_disabled", resourceCulture);
            }
        }

        public static string instancetype_group {
            get {
                return ResourceManager.GetString("instancetype_group", resourceCulture);
            }
        }

        public static string instancetype_group_active {
            get {
                return ResourceManager.GetString("instancetype_group_active", resourceCulture);
            }
        }

        public static string instancetype_group_disabled {
            get {
                return ResourceManager.GetString("instancetype_group_disabled", resourceCulture);
            }
        }

        public static string instancetype_network_edge {
            get {
                return ResourceManager.GetString("instancetype_network_edge", resourceCulture);
            }
        }

        public static string instancetype_network_edge_active {
            get {
                return ResourceManager.GetString("instancetype_network_edge_active", resourceCulture);
            }
        }

        public static string instancetype_network_edge_disabled {
            get {
                return ResourceManager.GetString("instancetype_network_edge_disabled", resourceCulture);
            }
        }

        public static string instancetype_network_edge_networkconnected {
            get {
                return ResourceManager.GetString("instancetype_network_edge_networkconnected", resourceCulture);
            }
        }

        public static string instancetype_network_edge_networkconnected_active {
            get {
                return ResourceManager.GetString("instancetype_network_edge_networkconnected_active", resourceCulture);
            }
        }

        public static string instancetype_network_edge_networkconnected_disabled {
            get {
                return ResourceManager.GetString("instancetype_network_edge_networkconnected_disabled", resourceCulture);
            }
        }

        public static string instancetype_network_node {
            get {
                return ResourceManager.GetString("instancetype_network_node", resourceCulture);
            }
        }

        public static string instancetype_network_node_active {
            get {
                return ResourceManager.GetString("instancetype_network_node_active", resourceCulture);
            }
        }

        public static string instancetype_network_node_disabled {
            get {
                return ResourceManager.GetString("instancetype_network_node_disabled", resourceCulture);
            }
        }

        public static string instancetype_network_node_networkconnected {
            get {
                return ResourceManager.GetString("instancetype_network_node_networkconnected", resourceCulture);
            }
        }

        public static string instancetype_network_node_networkconnected_active {
            get {
                return ResourceManager.GetString("instancetype_network_node_networkconnected_active", resourceCulture);
            }
        }

        public static string instancetype_network_node_networkconnected_disabled {
            get {
                return ResourceManager.GetString("instancetype_network_node_networkconnected_disabled", resourceCulture);
            }
        }

        public static string instancetype_none {
            get {
                return ResourceManager.GetString("instancetype_none", resourceCulture);
            }
        }

        public static string instancetype_none_active {
            get {
                return ResourceManager.GetString("instancetype_none_active", resourceCulture);
            }
        }

        public static string instancetype_none_disabled {
            get {
                return ResourceManager.GetString("instancetype_none_disabled", resourceCulture);
            }
        }

        public static string instancetype_simnw_connector {
            get {
                return ResourceManager.GetString("instancetype_simnw_connector", resourceCulture);
            }
        }

        public static string instancetype_simnw_icon {
            get {
                return ResourceManager.GetString("instancetype_simnw_icon", resourceCulture);
            }
        }

        public static string instancetype_simnw_portin {
            get {
                return ResourceManager.GetString("instancetype_simnw_portin", resourceCulture);
            }
        }

        public static string instancetype_simnw_portin_disabled {
            get {
                return ResourceManager.GetString("instancetype_simnw_portin_disabled", resourceCulture);
            }
        }

        public static string instancetype_simnw_portin_networkconnected {
            get {
                return ResourceManager.GetString("instancetype_simnw_portin_networkconnected", resourceCulture);
            }
        }

        public static string instancetype_simnw_portin_networkconnected_disabled {
            get {
                return ResourceManager.GetString("instancetype_simnw_portin_networkconnected_disabled", resourceCulture);
            }
        }

        public static string instancetype_simnw_portout {
            get {
                return ResourceManager.GetString("instancetype_simnw_portout", resourceCulture);
            }
        }

        public static string instancetype_simnw_portout_disabled {
            get {
                return ResourceManager.GetString("instancetype_simnw_portout_disabled", resourceCulture);
            }
        }

        public static string instancetype_simnw_portout_networkconnected {
            get {
                return ResourceManager.GetString("instancetype_simnw_portout_networkconnected", resourceCulture);
            }
        }

        public static string instancetype_simnw_portout_networkconnected_disabled {
            get {
                return ResourceManager.GetString("instancetype_simnw_portout_networkconnected_disabled", resourceCulture);
            }
        }

        public static string instancetype_simnw_simnwblock {
            get {
                return ResourceManager.GetString("instancetype_simnw_simnwblock", resourceCulture);
            }
        }

        public static string instancetype_simnw_simnwblock_disabled {
            get {
                return ResourceManager.GetString("instancetype_simnw_simnwblock_disabled", resourceCulture);
            }
        }

        public static string instancetype_simnw_simnwblock_networkconnected {
            get {
                return ResourceManager.GetString("instancetype_simnw_simnwblock_networkconnected", resourceCulture);
            }
        }

        public static string instancetype_simnw_simnwblock_networkconnected_disabled {
            get {
                return ResourceManager.GetString("instancetype_simnw_simnwblock_networkconnected_disabled", resourceCulture);
            }
        }

        public static string instancetype_simnwblock_icon_static {
            get {
                return ResourceManager.GetString("instancetype_simnwblock_icon_static", resourceCulture);
            }
        }

        public static string instancetype_vertex {
            get {
                return ResourceManager.GetString("instancetype_vertex", resourceCulture);
            }
        }

        public static string instancetype_vertex_active {
            get {
                return ResourceManager.GetString("instancetype_vertex_active", resourceCulture);
            }
        }
    }
}
