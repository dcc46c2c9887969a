namespace SIMULTAN {
    public partial class Lang {
        
        public static string SIM_RP_AREA_MIN {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_MIN", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_MIN_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_MIN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_MIN_TOTAL {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_MIN_TOTAL", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_MIN_TOTAL_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_MIN_TOTAL_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_NF {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_NF", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_NF_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_NF_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_NGF {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_NGF", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_NGF_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_NGF_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_OUT_BRANCH {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_OUT_BRANCH", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_OUT_BRANCH_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_OUT_BRANCH_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_OUT_MAIN {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_OUT_MAIN", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_OUT_MAIN_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_OUT_MAIN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_SUGGESTION {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_SUGGESTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_AREA_SUGGESTION_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_AREA_SUGGESTION_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_CATEGORY_BUILDINGPHYSICS {
            get {
                return ResourceManager.GetString("SIM_RP_CATEGORY_BUILDINGPHYSICS", resourceCulture);
            }
        }
        
        public static string SIM_RP_CATEGORY_COST {
            get {
                return ResourceManager.GetString("SIM_RP_CATEGORY_COST", resourceCulture);
            }
        }
        
        public static string SIM_RP_CATEGORY_GENERAL {
            get {
                return ResourceManager.GetString("SIM_RP_CATEGORY_GENERAL", resourceCulture);
            }
        }
        
        public static string SIM_RP_CATEGORY_GEOMETRY {
            get {
                return ResourceManager.GetString("SIM_RP_CATEGORY_GEOMETRY", resourceCulture);
            }
        }
        
        public static string SIM_RP_COST_NET {
            get {
                return ResourceManager.GetString("SIM_RP_COST_NET", resourceCulture);
            }
        }
        
        public static string SIM_RP_COST_NET_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_COST_NET_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_COST_POSITION {
            get {
                return ResourceManager.GetString("SIM_RP_COST_POSITION", resourceCulture);
            }
        }
        
        public static string SIM_RP_COST_POSITION_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_COST_POSITION_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_COST_TOTAL {
            get {
                return ResourceManager.GetString("SIM_RP_COST_TOTAL", resourceCulture);
            }
        }
        
        public static string SIM_RP_COST_TOTAL_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_COST_TOTAL_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_COUNT {
            get {
                return ResourceManager.GetString("SIM_RP_COUNT", resourceCulture);
            }
        }
        
        public static string SIM_RP_COUNT_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_COUNT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_DIAMETER {
            get {
                return ResourceManager.GetString("SIM_RP_DIAMETER", resourceCulture);
            }
        }
        
        public static string SIM_RP_DIAMETER_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_DIAMETER_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_DIAMETER_MAX {
            get {
                return ResourceManager.GetString("SIM_RP_DIAMETER_MAX", resourceCulture);
            }
        }
        
        public static string SIM_RP_DIAMETER_MAX_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_DIAMETER_MAX_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_DIAMETER_MIN {
            get {
                return ResourceManager.GetString("SIM_RP_DIAMETER_MIN", resourceCulture);
            }
        }
        
        public static string SIM_RP_DIAMETER_MIN_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_DIAMETER_MIN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_FLOW {
            get {
                return ResourceManager.GetString("SIM_RP_FLOW", resourceCulture);
            }
        }
        
        public static string SIM_RP_FLOW_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_FLOW_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_H_AXES {
            get {
                return ResourceManager.GetString("SIM_RP_H_AXES", resourceCulture);
            }
        }
        
        public static string SIM_RP_H_AXES_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_H_AXES_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_H_GROSS {
            get {
                return ResourceManager.GetString("SIM_RP_H_GROSS", resourceCulture);
            }
        }
        
        public static string SIM_RP_H_GROSS_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_H_GROSS_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_H_NET {
            get {
                return ResourceManager.GetString("SIM_RP_H_NET", resourceCulture);
            }
        }
        
        public static string SIM_RP_H_NET_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_H_NET_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_HEIGHT {
            get {
                return ResourceManager.GetString("SIM_RP_HEIGHT", resourceCulture);
            }
        }
        
        public static string SIM_RP_HEIGHT_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_HEIGHT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_HEIGHT_MAX {
            get {
                return ResourceManager.GetString("SIM_RP_HEIGHT_MAX", resourceCulture);
            }
        }
        
        public static string SIM_RP_HEIGHT_MAX_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_HEIGHT_MAX_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_HEIGHT_MIN {
            get {
                return ResourceManager.GetString("SIM_RP_HEIGHT_MIN", resourceCulture);
            }
        }
        
        public static string SIM_RP_HEIGHT_MIN_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_HEIGHT_MIN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_INST_PROPAGATE {
            get {
                return ResourceManager.GetString("SIM_RP_INST_PROPAGATE", resourceCulture);
            }
        }
        
        public static string SIM_RP_INST_PROPAGATE_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_INST_PROPAGATE_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_K_D_AXES {
            get {
                return ResourceManager.GetString("SIM_RP_K_D_AXES", resourceCulture);
            }
        }
        
        public static string SIM_RP_K_D_AXES_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_K_D_AXES_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_K_DUK {
            get {
                return ResourceManager.GetString("SIM_RP_K_DUK", resourceCulture);
            }
        }
        
        public static string SIM_RP_K_DUK_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_K_DUK_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_K_DUK_ROH {
            get {
                return ResourceManager.GetString("SIM_RP_K_DUK_ROH", resourceCulture);
            }
        }
        
        public static string SIM_RP_K_DUK_ROH_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_K_DUK_ROH_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_K_F_AXES {
            get {
                return ResourceManager.GetString("SIM_RP_K_F_AXES", resourceCulture);
            }
        }
        
        public static string SIM_RP_K_F_AXES_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_K_F_AXES_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_K_FOK {
            get {
                return ResourceManager.GetString("SIM_RP_K_FOK", resourceCulture);
            }
        }
        
        public static string SIM_RP_K_FOK_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_K_FOK_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_K_FOK_ROH {
            get {
                return ResourceManager.GetString("SIM_RP_K_FOK_ROH", resourceCulture);
            }
        }
        
        public static string SIM_RP_K_FOK_ROH_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_K_FOK_ROH_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_L_PERIMETER {
            get {
                return ResourceManager.GetString("SIM_RP_L_PERIMETER", resourceCulture);
            }
        }
        
        public static string SIM_RP_L_PERIMETER_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_L_PERIMETER_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_LABEL_SOURCE {
            get {
                return ResourceManager.GetString("SIM_RP_LABEL_SOURCE", resourceCulture);
            }
        }
        
        public static string SIM_RP_LABEL_SOURCE_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_LABEL_SOURCE_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_LENGTH {
            get {
                return ResourceManager.GetString("SIM_RP_LENGTH", resourceCulture);
            }
        }
        
        public static string SIM_RP_LENGTH_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_LENGTH_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_LENGTH_MAX {
            get {
                return ResourceManager.GetString("SIM_RP_LENGTH_MAX", resourceCulture);
            }
        }
        
        public static string SIM_RP_LENGTH_MAX_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_LENGTH_MAX_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_LENGTH_MAX_TOTAL {
            get {
                return ResourceManager.GetString("SIM_RP_LENGTH_MAX_TOTAL", resourceCulture);
            }
        }
        
        public static string SIM_RP_LENGTH_MAX_TOTAL_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_LENGTH_MAX_TOTAL_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_LENGTH_MIN {
            get {
                return ResourceManager.GetString("SIM_RP_LENGTH_MIN", resourceCulture);
            }
        }
        
        public static string SIM_RP_LENGTH_MIN_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_LENGTH_MIN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_LENGTH_MIN_TOTAL {
            get {
                return ResourceManager.GetString("SIM_RP_LENGTH_MIN_TOTAL", resourceCulture);
            }
        }
        
        public static string SIM_RP_LENGTH_MIN_TOTAL_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_LENGTH_MIN_TOTAL_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_MATERIAL_COMPOSITE_D_IN {
            get {
                return ResourceManager.GetString("SIM_RP_MATERIAL_COMPOSITE_D_IN", resourceCulture);
            }
        }
        
        public static string SIM_RP_MATERIAL_COMPOSITE_D_IN_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_MATERIAL_COMPOSITE_D_IN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_MATERIAL_COMPOSITE_D_OUT {
            get {
                return ResourceManager.GetString("SIM_RP_MATERIAL_COMPOSITE_D_OUT", resourceCulture);
            }
        }
        
        public static string SIM_RP_MATERIAL_COMPOSITE_D_OUT_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_MATERIAL_COMPOSITE_D_OUT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_ORIENTATION_HRZ {
            get {
                return ResourceManager.GetString("SIM_RP_ORIENTATION_HRZ", resourceCulture);
            }
        }
        
        public static string SIM_RP_ORIENTATION_HRZ_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_ORIENTATION_HRZ_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_PARAM_TO_GEOMETRY {
            get {
                return ResourceManager.GetString("SIM_RP_PARAM_TO_GEOMETRY", resourceCulture);
            }
        }
        
        public static string SIM_RP_PARAM_TO_GEOMETRY_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_PARAM_TO_GEOMETRY_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_PRESS_IN {
            get {
                return ResourceManager.GetString("SIM_RP_PRESS_IN", resourceCulture);
            }
        }
        
        public static string SIM_RP_PRESS_IN_BRANCH {
            get {
                return ResourceManager.GetString("SIM_RP_PRESS_IN_BRANCH", resourceCulture);
            }
        }
        
        public static string SIM_RP_PRESS_IN_BRANCH_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_PRESS_IN_BRANCH_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_PRESS_IN_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_PRESS_IN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_PRESS_IN_MAIN {
            get {
                return ResourceManager.GetString("SIM_RP_PRESS_IN_MAIN", resourceCulture);
            }
        }
        
        public static string SIM_RP_PRESS_IN_MAIN_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_PRESS_IN_MAIN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_PRESS_OUT {
            get {
                return ResourceManager.GetString("SIM_RP_PRESS_OUT", resourceCulture);
            }
        }
        
        public static string SIM_RP_PRESS_OUT_BRANCH {
            get {
                return ResourceManager.GetString("SIM_RP_PRESS_OUT_BRANCH", resourceCulture);
            }
        }
        
        public static string SIM_RP_PRESS_OUT_BRANCH_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_PRESS_OUT_BRANCH_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_PRESS_OUT_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_PRESS_OUT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_PRESS_OUT_MAIN {
            get {
                return ResourceManager.GetString("SIM_RP_PRESS_OUT_MAIN", resourceCulture);
            }
        }
        
        public static string SIM_RP_PRESS_OUT_MAIN_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_PRESS_OUT_MAIN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_RES_CORRECTION {
            get {
                return ResourceManager.GetString("SIM_RP_RES_CORRECTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_RES_CORRECTION_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_RES_CORRECTION_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_SPEED {
            get {
                return ResourceManager.GetString("SIM_RP_SPEED", resourceCulture);
            }
        }
        
        public static string SIM_RP_SPEED_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_SPEED_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_SPEED_IN {
            get {
                return ResourceManager.GetString("SIM_RP_SPEED_IN", resourceCulture);
            }
        }
        
        public static string SIM_RP_SPEED_IN_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_SPEED_IN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_SPEED_OUT_BRANCH {
            get {
                return ResourceManager.GetString("SIM_RP_SPEED_OUT_BRANCH", resourceCulture);
            }
        }
        
        public static string SIM_RP_SPEED_OUT_BRANCH_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_SPEED_OUT_BRANCH_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_SPEED_OUT_MAIN {
            get {
                return ResourceManager.GetString("SIM_RP_SPEED_OUT_MAIN", resourceCulture);
            }
        }
        
        public static string SIM_RP_SPEED_OUT_MAIN_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_SPEED_OUT_MAIN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_TABLE_POINTER {
            get {
                return ResourceManager.GetString("SIM_RP_TABLE_POINTER", resourceCulture);
            }
        }
        
        public static string SIM_RP_TABLE_POINTER_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_TABLE_POINTER_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_VOLUME_AXES {
            get {
                return ResourceManager.GetString("SIM_RP_VOLUME_AXES", resourceCulture);
            }
        }
        
        public static string SIM_RP_VOLUME_AXES_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_VOLUME_AXES_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_VOLUME_BRI {
            get {
                return ResourceManager.GetString("SIM_RP_VOLUME_BRI", resourceCulture);
            }
        }
        
        public static string SIM_RP_VOLUME_BRI_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_VOLUME_BRI_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_VOLUME_MAX_TOTAL {
            get {
                return ResourceManager.GetString("SIM_RP_VOLUME_MAX_TOTAL", resourceCulture);
            }
        }
        
        public static string SIM_RP_VOLUME_MAX_TOTAL_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_VOLUME_MAX_TOTAL_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_VOLUME_MIN_TOTAL {
            get {
                return ResourceManager.GetString("SIM_RP_VOLUME_MIN_TOTAL", resourceCulture);
            }
        }
        
        public static string SIM_RP_VOLUME_MIN_TOTAL_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_VOLUME_MIN_TOTAL_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_VOLUME_NRI {
            get {
                return ResourceManager.GetString("SIM_RP_VOLUME_NRI", resourceCulture);
            }
        }
        
        public static string SIM_RP_VOLUME_NRI_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_VOLUME_NRI_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_VOLUME_NRI_NF {
            get {
                return ResourceManager.GetString("SIM_RP_VOLUME_NRI_NF", resourceCulture);
            }
        }
        
        public static string SIM_RP_VOLUME_NRI_NF_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_VOLUME_NRI_NF_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_WIDTH {
            get {
                return ResourceManager.GetString("SIM_RP_WIDTH", resourceCulture);
            }
        }
        
        public static string SIM_RP_WIDTH_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_WIDTH_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_WIDTH_MAX {
            get {
                return ResourceManager.GetString("SIM_RP_WIDTH_MAX", resourceCulture);
            }
        }
        
        public static string SIM_RP_WIDTH_MAX_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_WIDTH_MAX_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RP_WIDTH_MIN {
            get {
                return ResourceManager.GetString("SIM_RP_WIDTH_MIN", resourceCulture);
            }
        }
        
        public static string SIM_RP_WIDTH_MIN_DESCRIPTION {
            get {
                return ResourceManager.GetString("SIM_RP_WIDTH_MIN_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string SIM_RULE_NEWNAME {
            get {
                return ResourceManager.GetString("SIM_RULE_NEWNAME", resourceCulture);
            }
        }
        
        public static string SIM_RULE_NEWNAME_Duplicate_1_ {
            get {
                return ResourceManager.GetString("SIM_RULE_NEWNAME_Duplicate[1]", resourceCulture);
            }
        }
        
        public static string SIM_STRINGPROP_NOTSAMEVALUE {
            get {
                return ResourceManager.GetString("SIM_STRINGPROP_NOTSAMEVALUE", resourceCulture);
            }
        }
        
        public static string SIM_TRAVERSALSTRATEGY_REFERENESONLY {
            get {
                return ResourceManager.GetString("SIM_TRAVERSALSTRATEGY_REFERENESONLY", resourceCulture);
            }
        }
        
        public static string SIM_TRAVERSALSTRATEGY_REFERENESONLY_Duplicate_1_ {
            get {
                return ResourceManager.GetString("SIM_TRAVERSALSTRATEGY_REFERENESONLY_Duplicate[1]", resourceCulture);
            }
        }
        
        public static string SIM_TRAVERSALSTRATEGY_SUBTREEANDREFERENCES {
            get {
                return ResourceManager.GetString("SIM_TRAVERSALSTRATEGY_SUBTREEANDREFERENCES", resourceCulture);
            }
        }
        
        public static string SIM_TRAVERSALSTRATEGY_SUBTREEANDREFERENCES_Duplicate_1_ {
            get {
                return ResourceManager.GetString("SIM_TRAVERSALSTRATEGY_SUBTREEANDREFERENCES_Duplicate[1]", resourceCulture);
            }
        }
        
        public static string SIM_TRAVERSALSTRATEGY_SUBTREEONLY {
            get {
                return ResourceManager.GetString("SIM_TRAVERSALSTRATEGY_SUBTREEONLY", resourceCulture);
            }
        }
        
        public static string SIM_TRAVERSALSTRATEGY_SUBTREEONLY_Duplicate_1_ {
            get {
                return ResourceManager.GetString("SIM_TRAVERSALSTRATEGY_SUBTREEONLY_Duplicate[1]", resourceCulture);
            }
        }
        
        public static string SIMDE_ERROR_IMPORTING_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("SIMDE_ERROR_IMPORTING_FILE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string SIMDE_ERROR_IMPORTING_GEOMETRY {
            get {
                return ResourceManager.GetString("SIMDE_ERROR_IMPORTING_GEOMETRY", resourceCulture);
            }
        }
        
        public static string SIMNETWORK_EDITOR_PROPS_PORT_CATEGORY {
            get {
                return ResourceManager.GetString("SIMNETWORK_EDITOR_PROPS_PORT_CATEGORY", resourceCulture);
            }
        }
        
        public static string SIMNW_ADDPORT_WARNING_EFFECTS {
            get {
                return ResourceManager.GetString("SIMNW_ADDPORT_WARNING_EFFECTS", resourceCulture);
            }
        }
        
        public static string SIMNW_ADDPORT_WARNING_EFFECTS_BLOCKSELSEWHERE {
            get {
                return ResourceManager.GetString("SIMNW_ADDPORT_WARNING_EFFECTS_BLOCKSELSEWHERE", resourceCulture);
            }
        }
        
        public static string SIMNW_ADDPORT_WARNING_EFFECTS_BLOCKSINTHIS {
            get {
                return ResourceManager.GetString("SIMNW_ADDPORT_WARNING_EFFECTS_BLOCKSINTHIS", resourceCulture);
            }
        }
        
        public static string SIMNW_ADDPORT_WARNING_EFFECTS_COMPEFFECTED {
            get {
                return ResourceManager.GetString("SIMNW_ADDPORT_WARNING_EFFECTS_COMPEFFECTED", resourceCulture);
            }
        }
        
        public static string SIMNW_DELETEPORT_WARNING_EFFECTS {
            get {
                return ResourceManager.GetString("SIMNW_DELETEPORT_WARNING_EFFECTS", resourceCulture);
            }
        }
        
        public static string SIMNW_DELETEPORT_WARNING_EFFECTS_BLOCKSELSEWHERE {
            get {
                return ResourceManager.GetString("SIMNW_DELETEPORT_WARNING_EFFECTS_BLOCKSELSEWHERE", resourceCulture);
            }
        }
        
        public static string SIMNW_DELETEPORT_WARNING_EFFECTS_BLOCKSINTHIS {
            get {
                return ResourceManager.GetString("SIMNW_DELETEPORT_WARNING_EFFECTS_BLOCKSINTHIS", resourceCulture);
            }
        }
        
        public static string SIMNW_DELETEPORT_WARNING_EFFECTS_COMPEFFECTED {
            get {
                return ResourceManager.GetString("SIMNW_DELETEPORT_WARNING_EFFECTS_COMPEFFECTED", resourceCulture);
            }
        }
        
        public static string SIMNW_EDITOR_BLOCKCONTEXT_CONVERT_STATIC {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_BLOCKCONTEXT_CONVERT_STATIC", resourceCulture);
            }
        }
        
        public static string SIMNW_EDITOR_BLOCKCONTXT_ADDCOMP {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_BLOCKCONTXT_ADDCOMP", resourceCulture);
            }
        }
        
        public static string SIMNW_EDITOR_BLOCKCONTXT_ADDINPORT {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_BLOCKCONTXT_ADDINPORT", resourceCulture);
            }
        }
        
        public static string SIMNW_EDITOR_BLOCKCONTXT_ADDINSTANCE {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_BLOCKCONTXT_ADDINSTANCE", resourceCulture);
            }
        }
        
        public static string SIMNW_EDITOR_BLOCKCONTXT_ADDOUTPORT {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_BLOCKCONTXT_ADDOUTPORT", resourceCulture);
            }
        }
        
        public static string SIMNW_EDITOR_BLOCKCONTXT_CONVERTSUBNETWORK {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_BLOCKCONTXT_CONVERTSUBNETWORK", resourceCulture);
            }
        }
        
        public static string SIMNW_EDITOR_BLOCKCONTXT_COPY {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_BLOCKCONTXT_COPY", resourceCulture);
            }
        }
        
        public static string SIMNW_EDITOR_BLOCKCONTXT_CUT {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_BLOCKCONTXT_CUT", resourceCulture);
            }
        }
        
        public static string SIMNW_EDITOR_BLOCKCONTXT_DELETE {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_BLOCKCONTXT_DELETE", resourceCulture);
            }
        }
        
        public static string SIMNW_EDITOR_BLOCKCONTXT_REMOVECOPONENT {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_BLOCKCONTXT_REMOVECOPONENT", resourceCulture);
            }
        }
        
        public static string SIMNW_EDITOR_CONNECTOR_NEWCONTROLPOINT {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_CONNECTOR_NEWCONTROLPOINT", resourceCulture);
            }
        }
        
        public static string SIMNW_EDITOR_CONNECTOR_REMOVE_CONTROLPOINT {
            get {
                return ResourceManager.GetString("SIMNW_EDITOR_CONNECTOR_REMOVE_CONTROLPOINT", resourceCulture);
            }
        }
    }
}
