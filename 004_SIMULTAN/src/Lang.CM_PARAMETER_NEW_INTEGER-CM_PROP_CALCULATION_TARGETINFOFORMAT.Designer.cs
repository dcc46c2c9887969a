namespace SIMULTAN {
    public partial class Lang {
        
        public static string CM_PARAMETER_NEW_INTEGER {
            get {
                return ResourceManager.GetString("CM_PARAMETER_NEW_INTEGER", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_NEW_STRING {
            get {
                return ResourceManager.GetString("CM_PARAMETER_NEW_STRING", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_SYMBOL_BIGTABLE {
            get {
                return ResourceManager.GetString("CM_PARAMETER_SYMBOL_BIGTABLE", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_SYMBOL_FUNCTIONFIELD {
            get {
                return ResourceManager.GetString("CM_PARAMETER_SYMBOL_FUNCTIONFIELD", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_SYMBOL_TABLE {
            get {
                return ResourceManager.GetString("CM_PARAMETER_SYMBOL_TABLE", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_SYMBOL_USER {
            get {
                return ResourceManager.GetString("CM_PARAMETER_SYMBOL_USER", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_TAXONOMY_TOOLTIP_FORMAT {
            get {
                return ResourceManager.GetString("CM_PARAMETER_TAXONOMY_TOOLTIP_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_PARAMETER_TOOLTIP_FORMAT {
            get {
                return ResourceManager.GetString("CM_PARAMETER_TOOLTIP_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_CONTEXT_DELETE {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_CONTEXT_DELETE", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_CONTEXT_DUPLICATE {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_CONTEXT_DUPLICATE", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_COPYRESERVEDPARAMNAME {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_COPYRESERVEDPARAMNAME", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_CREATEANDEDIT_HEADER {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_CREATEANDEDIT_HEADER", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_FILTER_PLACEHOLDER {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_FILTER_PLACEHOLDER", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_HEADER {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_HEADER", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RESERVEDPARAMS_TITLE {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RESERVEDPARAMS_TITLE", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_ADD {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_ADD", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_ADD_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_ADD_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_DELETE {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_DELETE", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_DELETE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_DELETE_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_DUPLICATE {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_DUPLICATE", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_DUPLICATE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_DUPLICATE_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_EXPORT {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_EXPORT", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_EXPORT_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_EXPORT_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_EXPORT_UTILITIES {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_EXPORT_UTILITIES", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_HEADER {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_HEADER", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_IMPEXP_HEADER {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_IMPEXP_HEADER", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_IMPORT {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_IMPORT", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_IMPORT_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_IMPORT_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_RESERVEDPARAMS {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_RESERVEDPARAMS", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RIBBON_RESERVEDPARAMS_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RIBBON_RESERVEDPARAMS_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RSERVEDPARAMETERS_DESC {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RSERVEDPARAMETERS_DESC", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_RSERVEDPARAMETERS_SYMBOL {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_RSERVEDPARAMETERS_SYMBOL", resourceCulture);
            }
        }
        
        public static string CM_PARAMETERS_VALUESOURCE_TYPEMISMATCH {
            get {
                return ResourceManager.GetString("CM_PARAMETERS_VALUESOURCE_TYPEMISMATCH", resourceCulture);
            }
        }
        
        public static string CM_PARAMLIST_DXFEXPORTFAILED {
            get {
                return ResourceManager.GetString("CM_PARAMLIST_DXFEXPORTFAILED", resourceCulture);
            }
        }
        
        public static string CM_PARAMLIST_DXFEXPORTFAILED_TITLE {
            get {
                return ResourceManager.GetString("CM_PARAMLIST_DXFEXPORTFAILED_TITLE", resourceCulture);
            }
        }
        
        public static string CM_PARAMLIST_DXFLOADFAILED {
            get {
                return ResourceManager.GetString("CM_PARAMLIST_DXFLOADFAILED", resourceCulture);
            }
        }
        
        public static string CM_PARAMLIST_DXFLOADFAILED_TITLE {
            get {
                return ResourceManager.GetString("CM_PARAMLIST_DXFLOADFAILED_TITLE", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_ALREADYINSTALLED {
            get {
                return ResourceManager.GetString("CM_PLUGIN_ALREADYINSTALLED", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_ASK_REMOVE {
            get {
                return ResourceManager.GetString("CM_PLUGIN_ASK_REMOVE", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_ASK_REMOVE_TITLE {
            get {
                return ResourceManager.GetString("CM_PLUGIN_ASK_REMOVE_TITLE", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_ASK_REMOVESTILLNEEDED {
            get {
                return ResourceManager.GetString("CM_PLUGIN_ASK_REMOVESTILLNEEDED", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_AUTHOR {
            get {
                return ResourceManager.GetString("CM_PLUGIN_AUTHOR", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_DISABLE {
            get {
                return ResourceManager.GetString("CM_PLUGIN_DISABLE", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_ENABLE {
            get {
                return ResourceManager.GetString("CM_PLUGIN_ENABLE", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_FAILEDTOINIT {
            get {
                return ResourceManager.GetString("CM_PLUGIN_FAILEDTOINIT", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_FAILEDTOINIT_TITLE {
            get {
                return ResourceManager.GetString("CM_PLUGIN_FAILEDTOINIT_TITLE", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_HOMEPAGE {
            get {
                return ResourceManager.GetString("CM_PLUGIN_HOMEPAGE", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_HOMEPAGE_URI {
            get {
                return ResourceManager.GetString("CM_PLUGIN_HOMEPAGE_URI", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_INSTALL {
            get {
                return ResourceManager.GetString("CM_PLUGIN_INSTALL", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_INSTALL_FAILED_TITLE {
            get {
                return ResourceManager.GetString("CM_PLUGIN_INSTALL_FAILED_TITLE", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_INSTALL_NOTFOUND {
            get {
                return ResourceManager.GetString("CM_PLUGIN_INSTALL_NOTFOUND", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_INSTALL_UNKNOWNERROR {
            get {
                return ResourceManager.GetString("CM_PLUGIN_INSTALL_UNKNOWNERROR", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_INSTALL_WRONGPATH {
            get {
                return ResourceManager.GetString("CM_PLUGIN_INSTALL_WRONGPATH", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_LICENSE {
            get {
                return ResourceManager.GetString("CM_PLUGIN_LICENSE", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_LICENSE_URI {
            get {
                return ResourceManager.GetString("CM_PLUGIN_LICENSE_URI", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_REMOVE {
            get {
                return ResourceManager.GetString("CM_PLUGIN_REMOVE", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_SERVERINSTALL_FAILED {
            get {
                return ResourceManager.GetString("CM_PLUGIN_SERVERINSTALL_FAILED", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_UPDATE {
            get {
                return ResourceManager.GetString("CM_PLUGIN_UPDATE", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_UPDATE_TO_VERSION {
            get {
                return ResourceManager.GetString("CM_PLUGIN_UPDATE_TO_VERSION", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_VERSION {
            get {
                return ResourceManager.GetString("CM_PLUGIN_VERSION", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_ZIPINSTALL_DONE {
            get {
                return ResourceManager.GetString("CM_PLUGIN_ZIPINSTALL_DONE", resourceCulture);
            }
        }
        
        public static string CM_PLUGIN_ZIPINSTALL_FAILED {
            get {
                return ResourceManager.GetString("CM_PLUGIN_ZIPINSTALL_FAILED", resourceCulture);
            }
        }
        
        public static string CM_PLUGINGROUP_APPLICATION {
            get {
                return ResourceManager.GetString("CM_PLUGINGROUP_APPLICATION", resourceCulture);
            }
        }
        
        public static string CM_PLUGINGROUP_DEPENDENDCIES {
            get {
                return ResourceManager.GetString("CM_PLUGINGROUP_DEPENDENDCIES", resourceCulture);
            }
        }
        
        public static string CM_PLUGINGROUP_INSTALLEDPLUGIN {
            get {
                return ResourceManager.GetString("CM_PLUGINGROUP_INSTALLEDPLUGIN", resourceCulture);
            }
        }
        
        public static string CM_PLUGINMANAGER_ADD {
            get {
                return ResourceManager.GetString("CM_PLUGINMANAGER_ADD", resourceCulture);
            }
        }
        
        public static string CM_PLUGINMANAGER_FROMSERVER {
            get {
                return ResourceManager.GetString("CM_PLUGINMANAGER_FROMSERVER", resourceCulture);
            }
        }
        
        public static string CM_PLUGINMANAGER_FROMZIP {
            get {
                return ResourceManager.GetString("CM_PLUGINMANAGER_FROMZIP", resourceCulture);
            }
        }
        
        public static string CM_PLUGINMANAGER_INSTALL {
            get {
                return ResourceManager.GetString("CM_PLUGINMANAGER_INSTALL", resourceCulture);
            }
        }
        
        public static string CM_PLUGINMANAGER_INSTALLED {
            get {
                return ResourceManager.GetString("CM_PLUGINMANAGER_INSTALLED", resourceCulture);
            }
        }
        
        public static string CM_PLUGINMANAGER_INSTALLNAME {
            get {
                return ResourceManager.GetString("CM_PLUGINMANAGER_INSTALLNAME", resourceCulture);
            }
        }
        
        public static string CM_PLUGINMANAGER_PATH {
            get {
                return ResourceManager.GetString("CM_PLUGINMANAGER_PATH", resourceCulture);
            }
        }
        
        public static string CM_PLUGINMANAGER_PICKPATH {
            get {
                return ResourceManager.GetString("CM_PLUGINMANAGER_PICKPATH", resourceCulture);
            }
        }
        
        public static string CM_PLUGINMANAGER_TITLE {
            get {
                return ResourceManager.GetString("CM_PLUGINMANAGER_TITLE", resourceCulture);
            }
        }
        
        public static string CM_PLUGINS_PLUGINNOTFOUND {
            get {
                return ResourceManager.GetString("CM_PLUGINS_PLUGINNOTFOUND", resourceCulture);
            }
        }
        
        public static string CM_PM_APPAUTHOR {
            get {
                return ResourceManager.GetString("CM_PM_APPAUTHOR", resourceCulture);
            }
        }
        
        public static string CM_PM_APPDESCRIPTION {
            get {
                return ResourceManager.GetString("CM_PM_APPDESCRIPTION", resourceCulture);
            }
        }
        
        public static string CM_PM_APPNAME {
            get {
                return ResourceManager.GetString("CM_PM_APPNAME", resourceCulture);
            }
        }
        
        public static string CM_PM_CREATEDBY {
            get {
                return ResourceManager.GetString("CM_PM_CREATEDBY", resourceCulture);
            }
        }
        
        public static string CM_PM_VERSION {
            get {
                return ResourceManager.GetString("CM_PM_VERSION", resourceCulture);
            }
        }
        
        public static string CM_PROJECT_CLOSE_UNKNOWNERROR {
            get {
                return ResourceManager.GetString("CM_PROJECT_CLOSE_UNKNOWNERROR", resourceCulture);
            }
        }
        
        public static string CM_PROJECT_ERR_CLOSE {
            get {
                return ResourceManager.GetString("CM_PROJECT_ERR_CLOSE", resourceCulture);
            }
        }
        
        public static string CM_PROJECT_ERR_CODE_GENERIC {
            get {
                return ResourceManager.GetString("CM_PROJECT_ERR_CODE_GENERIC", resourceCulture);
            }
        }
        
        public static string CM_PROJECT_ERR_CODE_LOCKED {
            get {
                return ResourceManager.GetString("CM_PROJECT_ERR_CODE_LOCKED", resourceCulture);
            }
        }
        
        public static string CM_PROJECT_ERR_CODE_NOT_FOUND {
            get {
                return ResourceManager.GetString("CM_PROJECT_ERR_CODE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string CM_PROJECT_LOAD_CHECKLOG {
            get {
                return ResourceManager.GetString("CM_PROJECT_LOAD_CHECKLOG", resourceCulture);
            }
        }
        
        public static string CM_PROJECT_LOAD_CHECKLOG_TITLE {
            get {
                return ResourceManager.GetString("CM_PROJECT_LOAD_CHECKLOG_TITLE", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_ADD_LINKEDRESOURCE {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_ADD_LINKEDRESOURCE", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_ADD_RESOURCE {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_ADD_RESOURCE", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_ADD_RESOURCE_DIR {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_ADD_RESOURCE_DIR", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_ADD_USER_COMPONENT_LIST {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_ADD_USER_COMPONENT_LIST", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_ADDSUBPROJECT {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_ADDSUBPROJECT", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_ADDSUBPROJECT_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_ADDSUBPROJECT_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_CHILD_DELETE_CONFIRM {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_CHILD_DELETE_CONFIRM", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_COMPONENTLIST {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_COMPONENTLIST", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_CONTEXT_COPYCLIPBOARD {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_CONTEXT_COPYCLIPBOARD", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_CONTEXT_MAKECONTAINED {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_CONTEXT_MAKECONTAINED", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_CONTEXT_MAKELINKED {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_CONTEXT_MAKELINKED", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_CONTEXT_NEW {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_CONTEXT_NEW", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_CONTEXT_NEW_GEOMETRY {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_CONTEXT_NEW_GEOMETRY", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_CONTEXT_NEW_MAP {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_CONTEXT_NEW_MAP", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_CONTEXT_NEW_SITEPLANNER {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_CONTEXT_NEW_SITEPLANNER", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_CONTEXT_OPEN {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_CONTEXT_OPEN", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_CONTEXT_REMOVE {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_CONTEXT_REMOVE", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_CONTEXT_RENAME {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_CONTEXT_RENAME", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_CONTEXT_REPLACE {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_CONTEXT_REPLACE", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_EXPORT_GEOMETRY_WITH_RELATIONS {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_EXPORT_GEOMETRY_WITH_RELATIONS", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_EXTENSION_CHANGE_CONFIRM {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_EXTENSION_CHANGE_CONFIRM", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_FILE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_MISSING_CHILD {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_MISSING_CHILD", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_NEW_GEOMETRYRESOURCE {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_NEW_GEOMETRYRESOURCE", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_NEW_MAP {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_NEW_MAP", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_NEW_SITEPLANNER {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_NEW_SITEPLANNER", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_PLUSADDITIONAL {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_PLUSADDITIONAL", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_REMOVE {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_REMOVE", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_REMOVE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_REMOVE_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_DELETE_CONFIRM {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_DELETE_CONFIRM", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_CONTAINED_NOT_IN_WORKING_DIR {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_CONTAINED_NOT_IN_WORKING_DIR", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_DELETE_FAILED_DUE_TO_MISSING {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_DELETE_FAILED_DUE_TO_MISSING", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_DELETE_FAILED_DUE_TO_OPEN {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_DELETE_FAILED_DUE_TO_OPEN", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_DUPLICATE_LINKED {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_DUPLICATE_LINKED", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_LINKED_IN_WORKING_DIR {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_LINKED_IN_WORKING_DIR", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_LINKED_IN_WORKING_DIR_1 {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_LINKED_IN_WORKING_DIR_1", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_LINKED_NOT_IN_FALLBACKS {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_LINKED_NOT_IN_FALLBACKS", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_MISMATCH_EXT {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_MISMATCH_EXT", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_RENAME_INVALID {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_RENAME_INVALID", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_CANNOT_BE_LOOKED_FOR {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_CANNOT_BE_LOOKED_FOR", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_FOLDER_ERR {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_FOLDER_ERR", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_IN_UNFAMILIAR_DIR {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_IN_UNFAMILIAR_DIR", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_NOT_FOUND {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCE_ERR_WARN {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCE_ERR_WARN", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_RESOURCEFOLDER {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_RESOURCEFOLDER", resourceCulture);
            }
        }
        
        public static string CM_PROJECTEXPLORER_TITLE {
            get {
                return ResourceManager.GetString("CM_PROJECTEXPLORER_TITLE", resourceCulture);
            }
        }
        
        public static string CM_PROJEXPL_MOVEFAILED {
            get {
                return ResourceManager.GetString("CM_PROJEXPL_MOVEFAILED", resourceCulture);
            }
        }
        
        public static string CM_PROJEXPL_MOVEFAILED_TITLE {
            get {
                return ResourceManager.GetString("CM_PROJEXPL_MOVEFAILED_TITLE", resourceCulture);
            }
        }
        
        public static string CM_PROP_ADD_TAG {
            get {
                return ResourceManager.GetString("CM_PROP_ADD_TAG", resourceCulture);
            }
        }
        
        public static string CM_PROP_CALC_CATEGORY_GENERAL {
            get {
                return ResourceManager.GetString("CM_PROP_CALC_CATEGORY_GENERAL", resourceCulture);
            }
        }
        
        public static string CM_PROP_CALCULATION_EXPRESSION {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_EXPRESSION", resourceCulture);
            }
        }
        
        public static string CM_PROP_CALCULATION_GOTO_PARAMETER {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_GOTO_PARAMETER", resourceCulture);
            }
        }
        
        public static string CM_PROP_CALCULATION_INPUTPARAM {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_INPUTPARAM", resourceCulture);
            }
        }
        
        public static string CM_PROP_CALCULATION_NAME {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_NAME", resourceCulture);
            }
        }
        
        public static string CM_PROP_CALCULATION_REMOVE_BINDING {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_REMOVE_BINDING", resourceCulture);
            }
        }
        
        public static string CM_PROP_CALCULATION_REMOVE_OUTPUT {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_REMOVE_OUTPUT", resourceCulture);
            }
        }
        
        public static string CM_PROP_CALCULATION_RETURN_NAME_FORMAT {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_RETURN_NAME_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_PROP_CALCULATION_RETURNPARAM {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_RETURNPARAM", resourceCulture);
            }
        }
        
        public static string CM_PROP_CALCULATION_RETURNPARAM_ADD {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_RETURNPARAM_ADD", resourceCulture);
            }
        }
        
        public static string CM_PROP_CALCULATION_SELECT_PARAM {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_SELECT_PARAM", resourceCulture);
            }
        }
        
        public static string CM_PROP_CALCULATION_TARGETINFOFORMAT {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_TARGETINFOFORMAT", resourceCulture);
            }
        }
    }
}
