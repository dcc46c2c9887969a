namespace SIMULTAN {
    
    
    public partial class Lang {

        public static string CM_NETWORKS_PROPERTY_ADDINPORT {
            get {
                return ResourceManager.GetString("CM_NETWORKS_PROPERTY_ADDINPORT", resourceCulture);
            }
        }
        
        public static string CM_NETWORKS_PROPERTY_ADDOUTPORT {
            get {
                return ResourceManager.GetString("CM_NETWORKS_PROPERTY_ADDOUTPORT", resourceCulture);
            }
        }
        
        public static string CM_NETWORKS_PROPERTY_DELETEPORT {
            get {
                return ResourceManager.GetString("CM_NETWORKS_PROPERTY_DELETEPORT", resourceCulture);
            }
        }
        
        public static string CM_NETWORKS_PROPERTY_JUMPTO {
            get {
                return ResourceManager.GetString("CM_NETWORKS_PROPERTY_JUMPTO", resourceCulture);
            }
        }
        
        public static string CM_NETWORKS_RIBBON_HEADER {
            get {
                return ResourceManager.GetString("CM_NETWORKS_RIBBON_HEADER", resourceCulture);
            }
        }
        
        public static string CM_NETWORKSELECTION {
            get {
                return ResourceManager.GetString("CM_NETWORKSELECTION", resourceCulture);
            }
        }
        
        public static string CM_NEW_GEOMAP_RESOURCE_FILENAME {
            get {
                return ResourceManager.GetString("CM_NEW_GEOMAP_RESOURCE_FILENAME", resourceCulture);
            }
        }
        
        public static string CM_NEW_GM_RESOURCE_FILENAME {
            get {
                return ResourceManager.GetString("CM_NEW_GM_RESOURCE_FILENAME", resourceCulture);
            }
        }
        
        public static string CM_NEW_PROJECT {
            get {
                return ResourceManager.GetString("CM_NEW_PROJECT", resourceCulture);
            }
        }
        
        public static string CM_NEW_PROJECT_DIAG_TITLE {
            get {
                return ResourceManager.GetString("CM_NEW_PROJECT_DIAG_TITLE", resourceCulture);
            }
        }
        
        public static string CM_NEW_PROJECT_USERDIAG_TITLE {
            get {
                return ResourceManager.GetString("CM_NEW_PROJECT_USERDIAG_TITLE", resourceCulture);
            }
        }
        
        public static string CM_NEW_SP_RESOURCE_FILENAME {
            get {
                return ResourceManager.GetString("CM_NEW_SP_RESOURCE_FILENAME", resourceCulture);
            }
        }
        
        public static string CM_NEWPARAMETER_NAME_FORMAT {
            get {
                return ResourceManager.GetString("CM_NEWPARAMETER_NAME_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_NEWPARAMETER_UNIT {
            get {
                return ResourceManager.GetString("CM_NEWPARAMETER_UNIT", resourceCulture);
            }
        }
        
        public static string CM_NEWUSER_HEADER {
            get {
                return ResourceManager.GetString("CM_NEWUSER_HEADER", resourceCulture);
            }
        }
        
        public static string CM_NEWUSER_PASSWORD {
            get {
                return ResourceManager.GetString("CM_NEWUSER_PASSWORD", resourceCulture);
            }
        }
        
        public static string CM_NEWUSER_PASSWORD_EMPTY {
            get {
                return ResourceManager.GetString("CM_NEWUSER_PASSWORD_EMPTY", resourceCulture);
            }
        }
        
        public static string CM_NEWUSER_PASSWORD_NOT_EQUAL {
            get {
                return ResourceManager.GetString("CM_NEWUSER_PASSWORD_NOT_EQUAL", resourceCulture);
            }
        }
        
        public static string CM_NEWUSER_REPEATPASSWORD {
            get {
                return ResourceManager.GetString("CM_NEWUSER_REPEATPASSWORD", resourceCulture);
            }
        }
        
        public static string CM_NEWUSER_ROLE_EMPTY {
            get {
                return ResourceManager.GetString("CM_NEWUSER_ROLE_EMPTY", resourceCulture);
            }
        }
        
        public static string CM_NEWUSER_ROLE_PLACEHOLDER {
            get {
                return ResourceManager.GetString("CM_NEWUSER_ROLE_PLACEHOLDER", resourceCulture);
            }
        }
        
        public static string CM_NEWUSER_TITLE {
            get {
                return ResourceManager.GetString("CM_NEWUSER_TITLE", resourceCulture);
            }
        }
        
        public static string CM_NEWUSER_USERNAME {
            get {
                return ResourceManager.GetString("CM_NEWUSER_USERNAME", resourceCulture);
            }
        }
        
        public static string CM_NEWUSER_USERNAME_EMPTY {
            get {
                return ResourceManager.GetString("CM_NEWUSER_USERNAME_EMPTY", resourceCulture);
            }
        }
        
        public static string CM_NEWUSER_USERNAME_IN_USE {
            get {
                return ResourceManager.GetString("CM_NEWUSER_USERNAME_IN_USE", resourceCulture);
            }
        }
        
        public static string CM_NO_PASSWORD_PERMISSION {
            get {
                return ResourceManager.GetString("CM_NO_PASSWORD_PERMISSION", resourceCulture);
            }
        }
        
        public static string CM_NO_RECENT_PROJECTS {
            get {
                return ResourceManager.GetString("CM_NO_RECENT_PROJECTS", resourceCulture);
            }
        }
        
        public static string CM_NOPROJECTLOADED {
            get {
                return ResourceManager.GetString("CM_NOPROJECTLOADED", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_ADAPTCANVASTODRAWING {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_ADAPTCANVASTODRAWING", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_ADDEDGE {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_ADDEDGE", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_ADDNETWORK {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_ADDNETWORK", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_ADDNODE {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_ADDNODE", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_ALIGNOBJECTS {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_ALIGNOBJECTS", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_ALWAYSINFOREGROUND {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_ALWAYSINFOREGROUND", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_CALCULATEFLOWBACKW {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_CALCULATEFLOWBACKW", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_CALCULATEFLOWFORW {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_CALCULATEFLOWFORW", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_CALCULATEFLOWONESTEPBACK {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_CALCULATEFLOWONESTEPBACK", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_CALCULATEFLOWONESTEPFORW {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_CALCULATEFLOWONESTEPFORW", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_DEFINEFIRSTNODE {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_DEFINEFIRSTNODE", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_DEFINELASTNODE {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_DEFINELASTNODE", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_DEFINEOPS {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_DEFINEOPS", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_DIRECTEDCHECKBOX {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_DIRECTEDCHECKBOX", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_EDITEDGE {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_EDITEDGE", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_EXTENDCANVDOWN {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_EXTENDCANVDOWN", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_EXTENDCANVLEFT {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_EXTENDCANVLEFT", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_EXTENDCANVRIGHT {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_EXTENDCANVRIGHT", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_EXTENDCANVUP {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_EXTENDCANVUP", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_GOTOPARENTNW {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_GOTOPARENTNW", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_HIGHLIGHTALLINSTANESTHISCOMPONENTONNW {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_HIGHLIGHTALLINSTANESTHISCOMPONENTONNW", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_MAKEINTEGRATEDCOMPSVISIBLEINLIST {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_MAKEINTEGRATEDCOMPSVISIBLEINLIST", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_NOTALWAYSINFOREGROUND {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_NOTALWAYSINFOREGROUND", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_REMOVECONNECTIONS {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_REMOVECONNECTIONS", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_REMOVEELEMENT {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_REMOVEELEMENT", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_RESETCALC {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_RESETCALC", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_SAVEGRAPH {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_SAVEGRAPH", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_SELECTRELATEDOBJCTS {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_SELECTRELATEDOBJCTS", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_SIZEOFLOCATEDCOMP {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_SIZEOFLOCATEDCOMP", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_TRANSFEROPSTONODESWITHSAMECOMP {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_TRANSFEROPSTONODESWITHSAMECOMP", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_TRANSFSIZEOFELEMENTSWITHSAMECOMP {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_TRANSFSIZEOFELEMENTSWITHSAMECOMP", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_BUTTONS_UNHIGHLIGHTALLINSTANESTHISCOMPONENTONNW {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_BUTTONS_UNHIGHLIGHTALLINSTANESTHISCOMPONENTONNW", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_CAPTION_DESCRIPTION {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_CAPTION_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_CAPTION_NAME {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_CAPTION_NAME", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_CAPTION_SHOWSUFFIX {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_CAPTION_SHOWSUFFIX", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_CONTEXTMENU {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_CONTEXTMENU", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_EDGEVIS_CONTEXTM_EDIT {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_EDGEVIS_CONTEXTM_EDIT", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_EDGEVIS_CONTEXTM_SELECTCOMP {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_EDGEVIS_CONTEXTM_SELECTCOMP", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_EDGEVIS_CONTEXTM_SHOWEDGE {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_EDGEVIS_CONTEXTM_SHOWEDGE", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_FIRSTNODE {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_FIRSTNODE", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_LASTNODE {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_LASTNODE", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_MESSAGE_CONVERTTONW {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_MESSAGE_CONVERTTONW", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_MESSAGE_EDITNODE {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_MESSAGE_EDITNODE", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_NODEVIS_CONTEXTM_CONVERTNODE {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_NODEVIS_CONTEXTM_CONVERTNODE", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_NODEVIS_CONTEXTM_EDIT {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_NODEVIS_CONTEXTM_EDIT", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_NODEVIS_CONTEXTM_SELECTCOMP {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_NODEVIS_CONTEXTM_SELECTCOMP", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_NODEVIS_CONTEXTM_SHOWNODELOC {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_NODEVIS_CONTEXTM_SHOWNODELOC", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_NODEVIS_CONTEXTM_SHOWNODELOC2 {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_NODEVIS_CONTEXTM_SHOWNODELOC2", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_NWVIS_CONTEXTM_CONVERT {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_NWVIS_CONTEXTM_CONVERT", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_NWVIS_CONTEXTM_SHOWNW {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_NWVIS_CONTEXTM_SHOWNW", resourceCulture);
            }
        }
        
        public static string CM_NW_EDITOR_NWVIS_CONTEXTM_SOPENSUBNW {
            get {
                return ResourceManager.GetString("CM_NW_EDITOR_NWVIS_CONTEXTM_SOPENSUBNW", resourceCulture);
            }
        }
        
        public static string CM_NW_FILTER_PLACEHOLDER {
            get {
                return ResourceManager.GetString("CM_NW_FILTER_PLACEHOLDER", resourceCulture);
            }
        }
        
        public static string CM_NW_LIST_TOOLTIP_GEOMREP {
            get {
                return ResourceManager.GetString("CM_NW_LIST_TOOLTIP_GEOMREP", resourceCulture);
            }
        }
        
        public static string CM_NW_LIST_TOOLTIP_HASCOMP {
            get {
                return ResourceManager.GetString("CM_NW_LIST_TOOLTIP_HASCOMP", resourceCulture);
            }
        }
        
        public static string CM_NW_LIST_TOOLTIP_ISREALIZED {
            get {
                return ResourceManager.GetString("CM_NW_LIST_TOOLTIP_ISREALIZED", resourceCulture);
            }
        }
        
        public static string CM_NW_LIST_TOOLTIP_NOREFERENCE {
            get {
                return ResourceManager.GetString("CM_NW_LIST_TOOLTIP_NOREFERENCE", resourceCulture);
            }
        }
        
        public static string CM_NW_SIZEWINDOW_AVAILABLEVALIDPATH {
            get {
                return ResourceManager.GetString("CM_NW_SIZEWINDOW_AVAILABLEVALIDPATH", resourceCulture);
            }
        }
        
        public static string CM_NWLIST_REMOVEGEOMETRICRELATION {
            get {
                return ResourceManager.GetString("CM_NWLIST_REMOVEGEOMETRICRELATION", resourceCulture);
            }
        }
        
        public static string CM_NWPROPEDITOR_LABEL_PERSISTENT {
            get {
                return ResourceManager.GetString("CM_NWPROPEDITOR_LABEL_PERSISTENT", resourceCulture);
            }
        }
        
        public static string CM_NWPROPEDITOR_LABEL_TRANSIENT {
            get {
                return ResourceManager.GetString("CM_NWPROPEDITOR_LABEL_TRANSIENT", resourceCulture);
            }
        }
        
        public static string CM_NWPROPEDITOR_TITLE {
            get {
                return ResourceManager.GetString("CM_NWPROPEDITOR_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_CONVERT_MASTERFILE {
            get {
                return ResourceManager.GetString("CM_OLDUI_CONVERT_MASTERFILE", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_CONVERT_MASTERFILE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_OLDUI_CONVERT_MASTERFILE_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_EXPORT_COMP2VALUES {
            get {
                return ResourceManager.GetString("CM_OLDUI_EXPORT_COMP2VALUES", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_EXPORT_COMP2VALUES_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_OLDUI_EXPORT_COMP2VALUES_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_EXPORT_COMP2VALUES_VERBOSE {
            get {
                return ResourceManager.GetString("CM_OLDUI_EXPORT_COMP2VALUES_VERBOSE", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_EXPORT_COOLING {
            get {
                return ResourceManager.GetString("CM_OLDUI_EXPORT_COOLING", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_EXPORT_COOLING_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_OLDUI_EXPORT_COOLING_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_FAILED_TO_CONVERT {
            get {
                return ResourceManager.GetString("CM_OLDUI_FAILED_TO_CONVERT", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_FAILED_TO_CONVERT_TITLE {
            get {
                return ResourceManager.GetString("CM_OLDUI_FAILED_TO_CONVERT_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_GROUP_HEADER {
            get {
                return ResourceManager.GetString("CM_OLDUI_GROUP_HEADER", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_IMPORT_COMP2VALUES {
            get {
                return ResourceManager.GetString("CM_OLDUI_IMPORT_COMP2VALUES", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_IMPORT_COMP2VALUES_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_OLDUI_IMPORT_COMP2VALUES_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_IMPORT_COMP2VALUES_VERBOSE {
            get {
                return ResourceManager.GetString("CM_OLDUI_IMPORT_COMP2VALUES_VERBOSE", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_IMPORT_REFS_FILTER {
            get {
                return ResourceManager.GetString("CM_OLDUI_IMPORT_REFS_FILTER", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_IMPORT_REFS_TITLE {
            get {
                return ResourceManager.GetString("CM_OLDUI_IMPORT_REFS_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_OPENFILE_FILTER {
            get {
                return ResourceManager.GetString("CM_OLDUI_OPENFILE_FILTER", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_OPENFILE_TITLE {
            get {
                return ResourceManager.GetString("CM_OLDUI_OPENFILE_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OLDUI_TARGETFILE_TITLE {
            get {
                return ResourceManager.GetString("CM_OLDUI_TARGETFILE_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OPEN {
            get {
                return ResourceManager.GetString("CM_OPEN", resourceCulture);
            }
        }
        
        public static string CM_OPEN_FAILED {
            get {
                return ResourceManager.GetString("CM_OPEN_FAILED", resourceCulture);
            }
        }
        
        public static string CM_OPEN_FAILED_TITLE {
            get {
                return ResourceManager.GetString("CM_OPEN_FAILED_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OPEN_PROJECT_TITLE {
            get {
                return ResourceManager.GetString("CM_OPEN_PROJECT_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OPT_BRANCHES {
            get {
                return ResourceManager.GetString("CM_OPT_BRANCHES", resourceCulture);
            }
        }
        
        public static string CM_OPT_CLEAR_CREDENTIALS {
            get {
                return ResourceManager.GetString("CM_OPT_CLEAR_CREDENTIALS", resourceCulture);
            }
        }
        
        public static string CM_OPT_CLEAR_SETTINGS {
            get {
                return ResourceManager.GetString("CM_OPT_CLEAR_SETTINGS", resourceCulture);
            }
        }
        
        public static string CM_OPT_CLEAR_SETTINGS_TITLE {
            get {
                return ResourceManager.GetString("CM_OPT_CLEAR_SETTINGS_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OPT_GROUP_VISUAL {
            get {
                return ResourceManager.GetString("CM_OPT_GROUP_VISUAL", resourceCulture);
            }
        }
        
        public static string CM_OPT_LANGUAGE {
            get {
                return ResourceManager.GetString("CM_OPT_LANGUAGE", resourceCulture);
            }
        }
        
        public static string CM_OPT_LICENSE_TITLE {
            get {
                return ResourceManager.GetString("CM_OPT_LICENSE_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OPT_RESET_LAYOUT {
            get {
                return ResourceManager.GetString("CM_OPT_RESET_LAYOUT", resourceCulture);
            }
        }
        
        public static string CM_OPT_THEME {
            get {
                return ResourceManager.GetString("CM_OPT_THEME", resourceCulture);
            }
        }
        
        public static string CM_OPT_THEME_LIGHT_BLUE {
            get {
                return ResourceManager.GetString("CM_OPT_THEME_LIGHT_BLUE", resourceCulture);
            }
        }
        
        public static string CM_OPT_THEME_ORANGE {
            get {
                return ResourceManager.GetString("CM_OPT_THEME_ORANGE", resourceCulture);
            }
        }
        
        public static string CM_OPT_THEME_ORCHID {
            get {
                return ResourceManager.GetString("CM_OPT_THEME_ORCHID", resourceCulture);
            }
        }
        
        public static string CM_OPT_THEMES_TITLE {
            get {
                return ResourceManager.GetString("CM_OPT_THEMES_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OPT_TITLE {
            get {
                return ResourceManager.GetString("CM_OPT_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OPT_UILANGUAGE {
            get {
                return ResourceManager.GetString("CM_OPT_UILANGUAGE", resourceCulture);
            }
        }
        
        public static string CM_OPT_VERSION {
            get {
                return ResourceManager.GetString("CM_OPT_VERSION", resourceCulture);
            }
        }
        
        public static string CM_OPT_VERSION_CONFORM {
            get {
                return ResourceManager.GetString("CM_OPT_VERSION_CONFORM", resourceCulture);
            }
        }
        
        public static string CM_OPT_VERSION_CONFORM_UPDATE {
            get {
                return ResourceManager.GetString("CM_OPT_VERSION_CONFORM_UPDATE", resourceCulture);
            }
        }
        
        public static string CM_OPT_VERSION_CONFORM_UPDATE_TITLE {
            get {
                return ResourceManager.GetString("CM_OPT_VERSION_CONFORM_UPDATE_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OPT_VERSION_FORMAT {
            get {
                return ResourceManager.GetString("CM_OPT_VERSION_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_OPT_VERSION_FORMAT_LATEST {
            get {
                return ResourceManager.GetString("CM_OPT_VERSION_FORMAT_LATEST", resourceCulture);
            }
        }
        
        public static string CM_OPT_VERSION_SERVER_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("CM_OPT_VERSION_SERVER_NOT_AVAILABLE", resourceCulture);
            }
        }
        
        public static string CM_OPT_VERSION_TITLE {
            get {
                return ResourceManager.GetString("CM_OPT_VERSION_TITLE", resourceCulture);
            }
        }
        
        public static string CM_OPT_VERSION_WARN_SETTINGS {
            get {
                return ResourceManager.GetString("CM_OPT_VERSION_WARN_SETTINGS", resourceCulture);
            }
        }
        
        public static string CM_PARAM_CALC_FORMAT {
            get {
                return ResourceManager.GetString("CM_PARAM_CALC_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_PARAM_CALC_FORMAT_INPUT {
            get {
                return ResourceManager.GetString("CM_PARAM_CALC_FORMAT_INPUT", resourceCulture);
            }
        }
        
        public static string CM_PARAM_CALC_FORMAT_OUTPUT {
            get {
                return ResourceManager.GetString("CM_PARAM_CALC_FORMAT_OUTPUT", resourceCulture);
            }
        }
        
        public static string CM_PARAM_CLEAR_TAXONOMY_ENTRY {
            get {
                return ResourceManager.GetString("CM_PARAM_CLEAR_TAXONOMY_ENTRY", resourceCulture);
            }
        }
        
        public static string CM_PARAM_CONTEXT_DELETE {
            get {
                return ResourceManager.GetString("CM_PARAM_CONTEXT_DELETE", resourceCulture);
            }
        }
        
        public static string CM_PARAM_CONVERT {
            get {
                return ResourceManager.GetString("CM_PARAM_CONVERT", resourceCulture);
            }
        }
        
        public static string CM_PARAM_DUPLICATEMV {
            get {
                return ResourceManager.GetString("CM_PARAM_DUPLICATEMV", resourceCulture);
            }
        }
        
        public static string CM_PARAM_SET_TAXONOMY_ENTRY {
            get {
                return ResourceManager.GetString("CM_PARAM_SET_TAXONOMY_ENTRY", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_CONVERT_BOOL {
            get {
                return ResourceManager.GetString("CM_PARAMETER_CONVERT_BOOL", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_CONVERT_DOUBLE {
            get {
                return ResourceManager.GetString("CM_PARAMETER_CONVERT_DOUBLE", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_CONVERT_INT {
            get {
                return ResourceManager.GetString("CM_PARAMETER_CONVERT_INT", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_CONVERT_STRING {
            get {
                return ResourceManager.GetString("CM_PARAMETER_CONVERT_STRING", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_ISDECRYPTED {
            get {
                return ResourceManager.GetString("CM_PARAMETER_ISDECRYPTED", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_NEW {
            get {
                return ResourceManager.GetString("CM_PARAMETER_NEW", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_NEW_BOOL {
            get {
                return ResourceManager.GetString("CM_PARAMETER_NEW_BOOL", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_NEW_DOUBLE {
            get {
                return ResourceManager.GetString("CM_PARAMETER_NEW_DOUBLE", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_NEW_ENUM {
            get {
                return ResourceManager.GetString("CM_PARAMETER_NEW_ENUM", resourceCulture);
            }
        }
    }
}
