namespace SIMULTAN
{
    public partial class Lang {

        public static string CM_SIMNETWEDITOR_NETWORK_PROPERTY_ID {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_NETWORK_PROPERTY_ID", resourceCulture);
            }
        }
        public static string CM_SIMNETWEDITOR_PORT_PROPERTY_ID {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_PORT_PROPERTY_ID", resourceCulture);
            }
        }
        public static string CM_SIMNETWEDITOR_SUBNW_PROPERTY_TITLE {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_SUBNW_PROPERTY_TITLE", resourceCulture);
            }
        }
        public static string CM_SIMNETWEDITOR_UPDATECOMP_WARNING {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_UPDATECOMP_WARNING", resourceCulture);
            }
        }
        public static string CM_SIMNETWEDITOR_UPDATECOMP_WARNING_TITLE {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_UPDATECOMP_WARNING_TITLE", resourceCulture);
            }
        }
        public static string CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_INPORTS_ADD {
            get {
                return ResourceManager.GetString("CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_INPORTS_ADD", resourceCulture);
            }
        }
        public static string CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_INPORTS_DELETE {
            get {
                return ResourceManager.GetString("CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_INPORTS_DELETE", resourceCulture);
            }
        }
        public static string CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_NUMBEROF_PORTS {
            get {
                return ResourceManager.GetString("CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_NUMBEROF_PORTS", resourceCulture);
            }
        }
        public static string CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_NUMBEROF_PORTS_FOOTER {
            get {
                return ResourceManager.GetString("CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_NUMBEROF_PORTS_FOOTER", resourceCulture);
            }
        }
        public static string CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_NUMBEROF_PORTS_HEADER {
            get {
                return ResourceManager.GetString("CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_NUMBEROF_PORTS_HEADER", resourceCulture);
            }
        }
        public static string CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_OUTPORTS_ADD {
            get {
                return ResourceManager.GetString("CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_OUTPORTS_ADD", resourceCulture);
            }
        }
        public static string CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_OUTPORTS_ADDCOMPONENT {
            get {
                return ResourceManager.GetString("CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_OUTPORTS_ADDCOMPONENT", resourceCulture);
            }
        }
        public static string CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_OUTPORTS_DELETE {
            get {
                return ResourceManager.GetString("CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_OUTPORTS_DELETE", resourceCulture);
            }
        }
        public static string CM_SIMNETWORK_NEW_NAME {
            get {
                return ResourceManager.GetString("CM_SIMNETWORK_NEW_NAME", resourceCulture);
            }
        }
        public static string CM_SIMNETWORK_NEW_NAME_COLLISION {
            get {
                return ResourceManager.GetString("CM_SIMNETWORK_NEW_NAME_COLLISION", resourceCulture);
            }
        }
        public static string CM_SIMNETWORK_NEW_NAME_COLLISION_COPY {
            get {
                return ResourceManager.GetString("CM_SIMNETWORK_NEW_NAME_COLLISION_COPY", resourceCulture);
            }
        }
        public static string CM_SIMNETWORK_NEW_NAME_COPY {
            get {
                return ResourceManager.GetString("CM_SIMNETWORK_NEW_NAME_COPY", resourceCulture);
            }
        }
        public static string CM_SIMNETWORKEDITOR_RIBBON_FILTER {
            get {
                return ResourceManager.GetString("CM_SIMNETWORKEDITOR_RIBBON_FILTER", resourceCulture);
            }
        }
        public static string CM_SIMNETWORKS_CREATE_TESTNETWORK {
            get {
                return ResourceManager.GetString("CM_SIMNETWORKS_CREATE_TESTNETWORK", resourceCulture);
            }
        }
        public static string CM_SIMNW_ADDREPLACE_COMPONENT {
            get {
                return ResourceManager.GetString("CM_SIMNW_ADDREPLACE_COMPONENT", resourceCulture);
            }
        }
        public static string CM_SIMNW_CONVERT_TO_GEO {
            get {
                return ResourceManager.GetString("CM_SIMNW_CONVERT_TO_GEO", resourceCulture);
            }
        }
        public static string CM_SIMNW_EDITOR_STATIC_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_SIMNW_EDITOR_STATIC_TOOLTIP", resourceCulture);
            }
        }
        public static string CM_SIMNW_PORTNAME_FORMAT_IN {
            get {
                return ResourceManager.GetString("CM_SIMNW_PORTNAME_FORMAT_IN", resourceCulture);
            }
        }
        public static string CM_SIMNW_PORTNAME_FORMAT_IN_COLLISION {
            get {
                return ResourceManager.GetString("CM_SIMNW_PORTNAME_FORMAT_IN_COLLISION", resourceCulture);
            }
        }
        public static string CM_SIMNW_PORTNAME_FORMAT_OUT {
            get {
                return ResourceManager.GetString("CM_SIMNW_PORTNAME_FORMAT_OUT", resourceCulture);
            }
        }
        public static string CM_SIMNW_PORTNAME_FORMAT_OUT_COLLISION {
            get {
                return ResourceManager.GetString("CM_SIMNW_PORTNAME_FORMAT_OUT_COLLISION", resourceCulture);
            }
        }
        public static string CM_SIMNW_PROPERTYEDITOR_BLOCK_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_SIMNW_PROPERTYEDITOR_BLOCK_MULTIPLE", resourceCulture);
            }
        }
        public static string CM_SIMNW_PROPERTYEDITOR_BLOCK_SINGULAR {
            get {
                return ResourceManager.GetString("CM_SIMNW_PROPERTYEDITOR_BLOCK_SINGULAR", resourceCulture);
            }
        }
        public static string CM_SIMNW_PROPERTYEDITOR_CONNECTOR_NAME_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_SIMNW_PROPERTYEDITOR_CONNECTOR_NAME_MULTIPLE", resourceCulture);
            }
        }
        public static string CM_SIMNW_PROPERTYEDITOR_CONNECTOR_NAME_SINGULAR {
            get {
                return ResourceManager.GetString("CM_SIMNW_PROPERTYEDITOR_CONNECTOR_NAME_SINGULAR", resourceCulture);
            }
        }
        public static string CM_SIMNW_PROPERTYEDITOR_NETWORK_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_SIMNW_PROPERTYEDITOR_NETWORK_MULTIPLE", resourceCulture);
            }
        }
        public static string CM_SIMNW_PROPERTYEDITOR_NETWORK_SINGULAR {
            get {
                return ResourceManager.GetString("CM_SIMNW_PROPERTYEDITOR_NETWORK_SINGULAR", resourceCulture);
            }
        }
        public static string CM_SIMNW_PROPERTYEDITOR_PORT_NAME_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_SIMNW_PROPERTYEDITOR_PORT_NAME_MULTIPLE", resourceCulture);
            }
        }
        public static string CM_SIMNW_PROPERTYEDITOR_PORT_NAME_SINGULAR {
            get {
                return ResourceManager.GetString("CM_SIMNW_PROPERTYEDITOR_PORT_NAME_SINGULAR", resourceCulture);
            }
        }
        public static string CM_SIMNW_WIDGET_TITLE {
            get {
                return ResourceManager.GetString("CM_SIMNW_WIDGET_TITLE", resourceCulture);
            }
        }
        public static string CM_SIMULATION_RATIO_FAILED {
            get {
                return ResourceManager.GetString("CM_SIMULATION_RATIO_FAILED", resourceCulture);
            }
        }
        public static string CM_SIMULATION_RATIO_FAILED_TITLE {
            get {
                return ResourceManager.GetString("CM_SIMULATION_RATIO_FAILED_TITLE", resourceCulture);
            }
        }
        public static string CM_SIMULATIONTOOLS_APPLY_RATIO {
            get {
                return ResourceManager.GetString("CM_SIMULATIONTOOLS_APPLY_RATIO", resourceCulture);
            }
        }
        public static string CM_SIMULATIONTOOLS_APPLY_RATIO_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_SIMULATIONTOOLS_APPLY_RATIO_TOOLTIP", resourceCulture);
            }
        }
        public static string CM_SIMULATIONTOOLS_RIBBONHEADER {
            get {
                return ResourceManager.GetString("CM_SIMULATIONTOOLS_RIBBONHEADER", resourceCulture);
            }
        }
        public static string CM_SLOT_ABGABE {
            get {
                return ResourceManager.GetString("CM_SLOT_ABGABE", resourceCulture);
            }
        }
        public static string CM_SLOT_AREAS {
            get {
                return ResourceManager.GetString("CM_SLOT_AREAS", resourceCulture);
            }
        }
        public static string CM_SLOT_CALCULATION {
            get {
                return ResourceManager.GetString("CM_SLOT_CALCULATION", resourceCulture);
            }
        }
        public static string CM_SLOT_COMMUNICATION {
            get {
                return ResourceManager.GetString("CM_SLOT_COMMUNICATION", resourceCulture);
            }
        }
        public static string CM_SLOT_COMPOSITE {
            get {
                return ResourceManager.GetString("CM_SLOT_COMPOSITE", resourceCulture);
            }
        }
        public static string CM_SLOT_CONNECTED_TO {
            get {
                return ResourceManager.GetString("CM_SLOT_CONNECTED_TO", resourceCulture);
            }
        }
        public static string CM_SLOT_COST {
            get {
                return ResourceManager.GetString("CM_SLOT_COST", resourceCulture);
            }
        }
        public static string CM_SLOT_DISPLAY_FORMAT {
            get {
                return ResourceManager.GetString("CM_SLOT_DISPLAY_FORMAT", resourceCulture);
            }
        }
        public static string CM_SLOT_ENTRY_TOOLTIP_FORMAT {
            get {
                return ResourceManager.GetString("CM_SLOT_ENTRY_TOOLTIP_FORMAT", resourceCulture);
            }
        }
        public static string CM_SLOT_ENTRY_TOOLTIP_FORMAT_NODESC {
            get {
                return ResourceManager.GetString("CM_SLOT_ENTRY_TOOLTIP_FORMAT_NODESC", resourceCulture);
            }
        }
        public static string CM_SLOT_ERZEUGER {
            get {
                return ResourceManager.GetString("CM_SLOT_ERZEUGER", resourceCulture);
            }
        }
        public static string CM_SLOT_IMPORT {
            get {
                return ResourceManager.GetString("CM_SLOT_IMPORT", resourceCulture);
            }
        }
        public static string CM_SLOT_ITEM {
            get {
                return ResourceManager.GetString("CM_SLOT_ITEM", resourceCulture);
            }
        }
        public static string CM_SLOT_JOINT {
            get {
                return ResourceManager.GetString("CM_SLOT_JOINT", resourceCulture);
            }
        }
        public static string CM_SLOT_LAYER {
            get {
                return ResourceManager.GetString("CM_SLOT_LAYER", resourceCulture);
            }
        }
        public static string CM_SLOT_LENGTHS {
            get {
                return ResourceManager.GetString("CM_SLOT_LENGTHS", resourceCulture);
            }
        }
        public static string CM_SLOT_LIST {
            get {
                return ResourceManager.GetString("CM_SLOT_LIST", resourceCulture);
            }
        }
        public static string CM_SLOT_MATERIAL {
            get {
                return ResourceManager.GetString("CM_SLOT_MATERIAL", resourceCulture);
            }
        }
        public static string CM_SLOT_OBJECT {
            get {
                return ResourceManager.GetString("CM_SLOT_OBJECT", resourceCulture);
            }
        }
        public static string CM_SLOT_OPENING {
            get {
                return ResourceManager.GetString("CM_SLOT_OPENING", resourceCulture);
            }
        }
        public static string CM_SLOT_POSITION {
            get {
                return ResourceManager.GetString("CM_SLOT_POSITION", resourceCulture);
            }
        }
        public static string CM_SLOT_REGULATION {
            get {
                return ResourceManager.GetString("CM_SLOT_REGULATION", resourceCulture);
            }
        }
        public static string CM_SLOT_SINGLE_ACOUSTICS {
            get {
                return ResourceManager.GetString("CM_SLOT_SINGLE_ACOUSTICS", resourceCulture);
            }
        }
        public static string CM_SLOT_SINGLE_COOLING {
            get {
                return ResourceManager.GetString("CM_SLOT_SINGLE_COOLING", resourceCulture);
            }
        }
        public static string CM_SLOT_SINGLE_ELECTRICAL {
            get {
                return ResourceManager.GetString("CM_SLOT_SINGLE_ELECTRICAL", resourceCulture);
            }
        }
        public static string CM_SLOT_SINGLE_FIRE_SAFETY {
            get {
                return ResourceManager.GetString("CM_SLOT_SINGLE_FIRE_SAFETY", resourceCulture);
            }
        }
        public static string CM_SLOT_SINGLE_HEATING {
            get {
                return ResourceManager.GetString("CM_SLOT_SINGLE_HEATING", resourceCulture);
            }
        }
        public static string CM_SLOT_SINGLE_HUMIDITY {
            get {
                return ResourceManager.GetString("CM_SLOT_SINGLE_HUMIDITY", resourceCulture);
            }
        }
        public static string CM_SLOT_SINGLE_LIGHT_ARTIF {
            get {
                return ResourceManager.GetString("CM_SLOT_SINGLE_LIGHT_ARTIF", resourceCulture);
            }
        }
        public static string CM_SLOT_SINGLE_LIGHT_NATURAL {
            get {
                return ResourceManager.GetString("CM_SLOT_SINGLE_LIGHT_NATURAL", resourceCulture);
            }
        }
        public static string CM_SLOT_SINGLE_MSR {
            get {
                return ResourceManager.GetString("CM_SLOT_SINGLE_MSR", resourceCulture);
            }
        }
        public static string CM_SLOT_SINGLE_WASTE {
            get {
                return ResourceManager.GetString("CM_SLOT_SINGLE_WASTE", resourceCulture);
            }
        }
        public static string CM_SLOT_SINGLE_WATER {
            get {
                return ResourceManager.GetString("CM_SLOT_SINGLE_WATER", resourceCulture);
            }
        }
        public static string CM_SLOT_SIZE {
            get {
                return ResourceManager.GetString("CM_SLOT_SIZE", resourceCulture);
            }
        }
        public static string CM_SLOT_SPECIFICATION {
            get {
                return ResourceManager.GetString("CM_SLOT_SPECIFICATION", resourceCulture);
            }
        }
        public static string CM_SLOT_SYSTEM {
            get {
                return ResourceManager.GetString("CM_SLOT_SYSTEM", resourceCulture);
            }
        }
        public static string CM_SLOT_TUPLE {
            get {
                return ResourceManager.GetString("CM_SLOT_TUPLE", resourceCulture);
            }
        }
        public static string CM_SLOT_UNDEFINED {
            get {
                return ResourceManager.GetString("CM_SLOT_UNDEFINED", resourceCulture);
            }
        }
        public static string CM_SLOT_VERTEILER {
            get {
                return ResourceManager.GetString("CM_SLOT_VERTEILER", resourceCulture);
            }
        }
        public static string CM_SLOT_VERTEILER_PART {
            get {
                return ResourceManager.GetString("CM_SLOT_VERTEILER_PART", resourceCulture);
            }
        }
        public static string CM_SLOT_VERTEILER_PIPE {
            get {
                return ResourceManager.GetString("CM_SLOT_VERTEILER_PIPE", resourceCulture);
            }
        }
        public static string CM_SLOT_VOLUMES {
            get {
                return ResourceManager.GetString("CM_SLOT_VOLUMES", resourceCulture);
            }
        }
        public static string CM_SORTING_ALPHABETIC {
            get {
                return ResourceManager.GetString("CM_SORTING_ALPHABETIC", resourceCulture);
            }
        }
        public static string CM_SORTING_LOGICAL {
            get {
                return ResourceManager.GetString("CM_SORTING_LOGICAL", resourceCulture);
            }
        }
        public static string CM_STARTUP_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("CM_STARTUP_FILE_NOT_FOUND", resourceCulture);
            }
        }
        public static string CM_STARTUP_FILE_NOT_FOUND_TITLE {
            get {
                return ResourceManager.GetString("CM_STARTUP_FILE_NOT_FOUND_TITLE", resourceCulture);
            }
        }
        public static string CM_STATE_CALC_INVALIDEXPRESSION {
            get {
                return ResourceManager.GetString("CM_STATE_CALC_INVALIDEXPRESSION", resourceCulture);
            }
        }
        public static string CM_STATE_CALC_PARAMNOTBOUND {
            get {
                return ResourceManager.GetString("CM_STATE_CALC_PARAMNOTBOUND", resourceCulture);
            }
        }
        public static string CM_STATE_PARAM_HIDESREFERENCE {
            get {
                return ResourceManager.GetString("CM_STATE_PARAM_HIDESREFERENCE", resourceCulture);
            }
        }
        public static string CM_STATE_PARAM_NAN {
            get {
                return ResourceManager.GetString("CM_STATE_PARAM_NAN", resourceCulture);
            }
        }
        public static string CM_STATE_PARAM_OUTOFRANGE {
            get {
                return ResourceManager.GetString("CM_STATE_PARAM_OUTOFRANGE", resourceCulture);
            }
        }
        public static string CM_STATE_PARAM_REFNOTFOUND {
            get {
                return ResourceManager.GetString("CM_STATE_PARAM_REFNOTFOUND", resourceCulture);
            }
        }
        public static string CM_SUCCESS {
            get {
                return ResourceManager.GetString("CM_SUCCESS", resourceCulture);
            }
        }
        public static string CM_SWITCH_USER {
            get {
                return ResourceManager.GetString("CM_SWITCH_USER", resourceCulture);
            }
        }
        public static string CM_TABLE_RESIZE_SMALLER_WARNING {
            get {
                return ResourceManager.GetString("CM_TABLE_RESIZE_SMALLER_WARNING", resourceCulture);
            }
        }
        public static string CM_TABLE_RESIZE_SMALLER_WARNING_TITLE {
            get {
                return ResourceManager.GetString("CM_TABLE_RESIZE_SMALLER_WARNING_TITLE", resourceCulture);
            }
        }
        public static string CM_TABLE_SIZE_GREATER_0 {
            get {
                return ResourceManager.GetString("CM_TABLE_SIZE_GREATER_0", resourceCulture);
            }
        }
        public static string CM_TABLECSVEXPORT_FAILED {
            get {
                return ResourceManager.GetString("CM_TABLECSVEXPORT_FAILED", resourceCulture);
            }
        }
        public static string CM_TABLECSVEXPORT_FAILED_TITLE {
            get {
                return ResourceManager.GetString("CM_TABLECSVEXPORT_FAILED_TITLE", resourceCulture);
            }
        }
        public static string CM_TITLE {
            get {
                return ResourceManager.GetString("CM_TITLE", resourceCulture);
            }
        }
        public static string CM_TITLE_PROPERTYEDITOR {
            get {
                return ResourceManager.GetString("CM_TITLE_PROPERTYEDITOR", resourceCulture);
            }
        }
        public static string CM_TITLE_WITH_PROJECT {
            get {
                return ResourceManager.GetString("CM_TITLE_WITH_PROJECT", resourceCulture);
            }
        }
        public static string CM_TOGGLE_COLOR {
            get {
                return ResourceManager.GetString("CM_TOGGLE_COLOR", resourceCulture);
            }
        }
        public static string CM_TOOL_TAB_HEADER {
            get {
                return ResourceManager.GetString("CM_TOOL_TAB_HEADER", resourceCulture);
            }
        }
        public static string CM_TRUE {
            get {
                return ResourceManager.GetString("CM_TRUE", resourceCulture);
            }
        }
        public static string CM_UPDATE_ALL {
            get {
                return ResourceManager.GetString("CM_UPDATE_ALL", resourceCulture);
            }
        }
        public static string CM_UPDATE_FAILED {
            get {
                return ResourceManager.GetString("CM_UPDATE_FAILED", resourceCulture);
            }
        }
        public static string CM_UPDATE_FAILED_TITLE {
            get {
                return ResourceManager.GetString("CM_UPDATE_FAILED_TITLE", resourceCulture);
            }
        }
        public static string CM_UPDATE_SERVER_UNREACHABLE {
            get {
                return ResourceManager.GetString("CM_UPDATE_SERVER_UNREACHABLE", resourceCulture);
            }
        }
        public static string CM_UPDATE_UPDATE {
            get {
                return ResourceManager.GetString("CM_UPDATE_UPDATE", resourceCulture);
            }
        }
        public static string CM_UPDATE_UPDATEVERSION {
            get {
                return ResourceManager.GetString("CM_UPDATE_UPDATEVERSION", resourceCulture);
            }
        }
        public static string CM_UPDATER_APP {
            get {
                return ResourceManager.GetString("CM_UPDATER_APP", resourceCulture);
            }
        }
        public static string CM_UPDATER_APP_DONE {
            get {
                return ResourceManager.GetString("CM_UPDATER_APP_DONE", resourceCulture);
            }
        }
        public static string CM_UPDATER_APP_FAILED {
            get {
                return ResourceManager.GetString("CM_UPDATER_APP_FAILED", resourceCulture);
            }
        }
        public static string CM_UPDATER_DOWNLOADING {
            get {
                return ResourceManager.GetString("CM_UPDATER_DOWNLOADING", resourceCulture);
            }
        }
        public static string CM_UPDATER_DOWNLOADING_PROGRESS {
            get {
                return ResourceManager.GetString("CM_UPDATER_DOWNLOADING_PROGRESS", resourceCulture);
            }
        }
        public static string CM_UPDATER_PLUGIN {
            get {
                return ResourceManager.GetString("CM_UPDATER_PLUGIN", resourceCulture);
            }
        }
        public static string CM_UPDATER_PLUGIN_DONE {
            get {
                return ResourceManager.GetString("CM_UPDATER_PLUGIN_DONE", resourceCulture);
            }
        }
        public static string CM_UPDATER_PLUGIN_FAILED {
            get {
                return ResourceManager.GetString("CM_UPDATER_PLUGIN_FAILED", resourceCulture);
            }
        }
        public static string CM_UPDATER_REMOVE_FAILED {
            get {
                return ResourceManager.GetString("CM_UPDATER_REMOVE_FAILED", resourceCulture);
            }
        }
        public static string CM_UPDATER_REMOVED {
            get {
                return ResourceManager.GetString("CM_UPDATER_REMOVED", resourceCulture);
            }
        }
        public static string CM_UPDATER_REMOVEOLD {
            get {
                return ResourceManager.GetString("CM_UPDATER_REMOVEOLD", resourceCulture);
            }
        }
        public static string CM_UPDATER_REMOVEOLD_PROGRESS {
            get {
                return ResourceManager.GetString("CM_UPDATER_REMOVEOLD_PROGRESS", resourceCulture);
            }
        }
        public static string CM_UPDATER_REMOVING {
            get {
                return ResourceManager.GetString("CM_UPDATER_REMOVING", resourceCulture);
            }
        }
        public static string CM_UPDATER_RESTART {
            get {
                return ResourceManager.GetString("CM_UPDATER_RESTART", resourceCulture);
            }
        }
        public static string CM_UPDATER_RESTART_TITLE {
            get {
                return ResourceManager.GetString("CM_UPDATER_RESTART_TITLE", resourceCulture);
            }
        }
        public static string CM_UPDATER_UNZIP {
            get {
                return ResourceManager.GetString("CM_UPDATER_UNZIP", resourceCulture);
            }
        }
        public static string CM_UPDATER_UNZIP_PROGRESS {
            get {
                return ResourceManager.GetString("CM_UPDATER_UNZIP_PROGRESS", resourceCulture);
            }
        }
        public static string CM_UPDATER_UPDATESAVAILABLE {
            get {
                return ResourceManager.GetString("CM_UPDATER_UPDATESAVAILABLE", resourceCulture);
            }
        }
        public static string CM_UPDATER_UPDATESAVAILABLE_TITLE {
            get {
                return ResourceManager.GetString("CM_UPDATER_UPDATESAVAILABLE_TITLE", resourceCulture);
            }
        }
        public static string CM_USER_CANNOT_DELETE_ITSELF {
            get {
                return ResourceManager.GetString("CM_USER_CANNOT_DELETE_ITSELF", resourceCulture);
            }
        }
        public static string CM_USER_CANNOT_DELETE_ITSELF_TITLE {
            get {
                return ResourceManager.GetString("CM_USER_CANNOT_DELETE_ITSELF_TITLE", resourceCulture);
            }
        }
        public static string CM_USER_COMPONENT_LIST_NAME_FORMAT {
            get {
                return ResourceManager.GetString("CM_USER_COMPONENT_LIST_NAME_FORMAT", resourceCulture);
            }
        }
        public static string CM_USER_CONTEXT_ADDUSER {
            get {
                return ResourceManager.GetString("CM_USER_CONTEXT_ADDUSER", resourceCulture);
            }
        }
        public static string CM_USER_CONTEXT_PROPERTIES {
            get {
                return ResourceManager.GetString("CM_USER_CONTEXT_PROPERTIES", resourceCulture);
            }
        }
        public static string CM_USER_CONTEXT_REMOVEUSER {
            get {
                return ResourceManager.GetString("CM_USER_CONTEXT_REMOVEUSER", resourceCulture);
            }
        }
        public static string CM_USER_CONTEXT_RESETPASSWORD {
            get {
                return ResourceManager.GetString("CM_USER_CONTEXT_RESETPASSWORD", resourceCulture);
            }
        }
        public static string CM_USER_DELETE {
            get {
                return ResourceManager.GetString("CM_USER_DELETE", resourceCulture);
            }
        }
        public static string CM_USER_NAME {
            get {
                return ResourceManager.GetString("CM_USER_NAME", resourceCulture);
            }
        }
        public static string CM_USER_NEW {
            get {
                return ResourceManager.GetString("CM_USER_NEW", resourceCulture);
            }
        }
        public static string CM_USER_RESET_PASSWORD {
            get {
                return ResourceManager.GetString("CM_USER_RESET_PASSWORD", resourceCulture);
            }
        }
        public static string CM_USER_ROLE {
            get {
                return ResourceManager.GetString("CM_USER_ROLE", resourceCulture);
            }
        }
        public static string CM_USER_TAB_HEADER {
            get {
                return ResourceManager.GetString("CM_USER_TAB_HEADER", resourceCulture);
            }
        }
        public static string CM_USERLIST_FILTER_PLACEHOLDER {
            get {
                return ResourceManager.GetString("CM_USERLIST_FILTER_PLACEHOLDER", resourceCulture);
            }
        }
        public static string CM_USERLIST_TITLE {
            get {
                return ResourceManager.GetString("CM_USERLIST_TITLE", resourceCulture);
            }
        }
        public static string CM_USERRIBBON_TITLE {
            get {
                return ResourceManager.GetString("CM_USERRIBBON_TITLE", resourceCulture);
            }
        }
        public static string CM_UTIL_INT_MAX {
            get {
                return ResourceManager.GetString("CM_UTIL_INT_MAX", resourceCulture);
            }
        }
        public static string CM_UTIL_INT_MIN {
            get {
                return ResourceManager.GetString("CM_UTIL_INT_MIN", resourceCulture);
            }
        }
        public static string CM_VALUEFIELD_TITLE {
            get {
                return ResourceManager.GetString("CM_VALUEFIELD_TITLE", resourceCulture);
            }
        }
        public static string CM_VALUEFIELDS_BULKEDITCOLHEADERS_TITLE {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_BULKEDITCOLHEADERS_TITLE", resourceCulture);
            }
        }
        public static string CM_VALUEFIELDS_BULKEDITHEADERS_EDITORPARAMS {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_BULKEDITHEADERS_EDITORPARAMS", resourceCulture);
            }
        }
        public static string CM_VALUEFIELDS_BULKEDITHEADERS_HEADERNAME {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_BULKEDITHEADERS_HEADERNAME", resourceCulture);
            }
        }
        public static string CM_VALUEFIELDS_BULKEDITHEADERS_INCREMENT {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_BULKEDITHEADERS_INCREMENT", resourceCulture);
            }
        }
        public static string CM_VALUEFIELDS_BULKEDITHEADERS_SELECTEDITOR {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_BULKEDITHEADERS_SELECTEDITOR", resourceCulture);
            }
        }
        public static string CM_VALUEFIELDS_BULKEDITHEADERS_STARTINGVALUE {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_BULKEDITHEADERS_STARTINGVALUE", resourceCulture);
            }
        }
        public static string CM_VALUEFIELDS_BULKEDITHEADERS_TITLE {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_BULKEDITHEADERS_TITLE", resourceCulture);
            }
        }
        public static string CM_VALUEFIELDS_BULKEDITHEADERS_VALUEFORALL {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_BULKEDITHEADERS_VALUEFORALL", resourceCulture);
            }
        }
        public static string CM_VALUEFIELDS_BULKEDITOR_COLINCRE {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_BULKEDITOR_COLINCRE", resourceCulture);
            }
        }
        public static string CM_VALUEFIELDS_BULKEDITOR_COLSAMEFORALL {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_BULKEDITOR_COLSAMEFORALL", resourceCulture);
            }
        }
        public static string CM_VALUEFIELDS_BULKEDITOR_OPEN {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_BULKEDITOR_OPEN", resourceCulture);
            }
        }
    }
}
