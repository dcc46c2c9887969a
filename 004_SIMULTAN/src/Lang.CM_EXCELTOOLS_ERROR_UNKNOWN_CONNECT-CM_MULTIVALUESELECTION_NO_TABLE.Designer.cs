namespace SIMULTAN {
    public partial class Lang {
        
        public static string CM_EXCELTOOLS_ERROR_UNKNOWN_CONNECT {
            get {
                return ResourceManager.GetString("CM_EXCELTOOLS_ERROR_UNKNOWN_CONNECT", resourceCulture);
            }
        }
        
        public static string CM_EXCELTOOLS_GENERATED_RANGE_TABLE_FORMAT {
            get {
                return ResourceManager.GetString("CM_EXCELTOOLS_GENERATED_RANGE_TABLE_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_EXCELTOOLS_GENERATED_UNMAPPING_TABLE_FORMAT {
            get {
                return ResourceManager.GetString("CM_EXCELTOOLS_GENERATED_UNMAPPING_TABLE_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_EXIT {
            get {
                return ResourceManager.GetString("CM_EXIT", resourceCulture);
            }
        }
        
        public static string CM_EXPORT_COMPONENT_TITLE {
            get {
                return ResourceManager.GetString("CM_EXPORT_COMPONENT_TITLE", resourceCulture);
            }
        }
        
        public static string CM_EXPORT_GEOMETRY_DEFAULT_NAME {
            get {
                return ResourceManager.GetString("CM_EXPORT_GEOMETRY_DEFAULT_NAME", resourceCulture);
            }
        }
        
        public static string CM_EXPORT_LIB {
            get {
                return ResourceManager.GetString("CM_EXPORT_LIB", resourceCulture);
            }
        }
        
        public static string CM_EXPORT_LIB_DEFAULT_NAME {
            get {
                return ResourceManager.GetString("CM_EXPORT_LIB_DEFAULT_NAME", resourceCulture);
            }
        }
        
        public static string CM_EXPORT_MULTIVALUE_DEFAULT_NAME {
            get {
                return ResourceManager.GetString("CM_EXPORT_MULTIVALUE_DEFAULT_NAME", resourceCulture);
            }
        }
        
        public static string CM_EXPORT_MVLIB_TITLE {
            get {
                return ResourceManager.GetString("CM_EXPORT_MVLIB_TITLE", resourceCulture);
            }
        }
        
        public static string CM_EXPORT_TO_TABLE {
            get {
                return ResourceManager.GetString("CM_EXPORT_TO_TABLE", resourceCulture);
            }
        }
        
        public static string CM_EXPORT_TO_TABLE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_EXPORT_TO_TABLE_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_EXPORTERS_COOLING_EXPORTERSUCCESS {
            get {
                return ResourceManager.GetString("CM_EXPORTERS_COOLING_EXPORTERSUCCESS", resourceCulture);
            }
        }
        
        public static string CM_EXPORTERS_COOLINGSYS_EXPORTERROR {
            get {
                return ResourceManager.GetString("CM_EXPORTERS_COOLINGSYS_EXPORTERROR", resourceCulture);
            }
        }
        
        public static string CM_EXPORTERS_SELECTFOLDERTITLE {
            get {
                return ResourceManager.GetString("CM_EXPORTERS_SELECTFOLDERTITLE", resourceCulture);
            }
        }
        
        public static string CM_EXPORTJSON_DIAG_TITLE {
            get {
                return ResourceManager.GetString("CM_EXPORTJSON_DIAG_TITLE", resourceCulture);
            }
        }
        
        public static string CM_EXPORTJSON_EXPORTALL_HEADER {
            get {
                return ResourceManager.GetString("CM_EXPORTJSON_EXPORTALL_HEADER", resourceCulture);
            }
        }
        
        public static string CM_EXPORTJSON_EXPORTNETWORKS_HEADER {
            get {
                return ResourceManager.GetString("CM_EXPORTJSON_EXPORTNETWORKS_HEADER", resourceCulture);
            }
        }
        
        public static string CM_EXPORTXMI {
            get {
                return ResourceManager.GetString("CM_EXPORTXMI", resourceCulture);
            }
        }
        
        public static string CM_EXPRESSION_HELP {
            get {
                return ResourceManager.GetString("CM_EXPRESSION_HELP", resourceCulture);
            }
        }
        
        public static string CM_FAILED_TO_CREATE_PROJECT {
            get {
                return ResourceManager.GetString("CM_FAILED_TO_CREATE_PROJECT", resourceCulture);
            }
        }
        
        public static string CM_FAILED_TO_CREATE_PROJECT_TITLE {
            get {
                return ResourceManager.GetString("CM_FAILED_TO_CREATE_PROJECT_TITLE", resourceCulture);
            }
        }
        
        public static string CM_FAILED_TO_OPEN_RESOURCE {
            get {
                return ResourceManager.GetString("CM_FAILED_TO_OPEN_RESOURCE", resourceCulture);
            }
        }
        
        public static string CM_FAILED_TO_OPEN_RESOURCE_TITLE {
            get {
                return ResourceManager.GetString("CM_FAILED_TO_OPEN_RESOURCE_TITLE", resourceCulture);
            }
        }
        
        public static string CM_FALSE {
            get {
                return ResourceManager.GetString("CM_FALSE", resourceCulture);
            }
        }
        
        public static string CM_FILE_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("CM_FILE_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        public static string CM_FILE_TIMEOUT_ERROR_TITLE {
            get {
                return ResourceManager.GetString("CM_FILE_TIMEOUT_ERROR_TITLE", resourceCulture);
            }
        }
        
        public static string CM_FOLDER_NEW_NAME_FORMAT {
            get {
                return ResourceManager.GetString("CM_FOLDER_NEW_NAME_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_FUNCTIONFIELD_GROUP_EXPORT {
            get {
                return ResourceManager.GetString("CM_FUNCTIONFIELD_GROUP_EXPORT", resourceCulture);
            }
        }
        
        public static string CM_FUNCTIONFIELDRIBBON_GROUP_TITLE {
            get {
                return ResourceManager.GetString("CM_FUNCTIONFIELDRIBBON_GROUP_TITLE", resourceCulture);
            }
        }
        
        public static string CM_GENERAL_TAB_HEADER {
            get {
                return ResourceManager.GetString("CM_GENERAL_TAB_HEADER", resourceCulture);
            }
        }
        
        public static string CM_GEO_IMPORT_ERROR_TITLE {
            get {
                return ResourceManager.GetString("CM_GEO_IMPORT_ERROR_TITLE", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_ALIGNWITH {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_ALIGNWITH", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_CONNECTS {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_CONNECTS", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_CONTAINEDIN {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_CONTAINEDIN", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_DESCRIBES {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_DESCRIBES", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_DESCRIBES2D {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_DESCRIBES2D", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_DESCRIBES3D {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_DESCRIBES3D", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_GEOEDGE {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_GEOEDGE", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_GEOPOINT {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_GEOPOINT", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_GROUPS {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_GROUPS", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_NONE {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_NONE", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_PARAMETERIZES {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_PARAMETERIZES", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_PORTIN {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_PORTIN", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_PORTOUT {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_PORTOUT", resourceCulture);
            }
        }
        
        public static string CM_GEOMRELATION_SIMNWBLOCK {
            get {
                return ResourceManager.GetString("CM_GEOMRELATION_SIMNWBLOCK", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_CREATE {
            get {
                return ResourceManager.GetString("CM_GEOSRC_CREATE", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_EDGE {
            get {
                return ResourceManager.GetString("CM_GEOSRC_EDGE", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_EDGELENGTH {
            get {
                return ResourceManager.GetString("CM_GEOSRC_EDGELENGTH", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_FACE {
            get {
                return ResourceManager.GetString("CM_GEOSRC_FACE", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_FACEAREA {
            get {
                return ResourceManager.GetString("CM_GEOSRC_FACEAREA", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_FACEINCLINE {
            get {
                return ResourceManager.GetString("CM_GEOSRC_FACEINCLINE", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_FACEORIENTATION {
            get {
                return ResourceManager.GetString("CM_GEOSRC_FACEORIENTATION", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_SOURCE {
            get {
                return ResourceManager.GetString("CM_GEOSRC_SOURCE", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_SOURCE_DIFFERENT {
            get {
                return ResourceManager.GetString("CM_GEOSRC_SOURCE_DIFFERENT", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_UNIT_EDGELENGTH {
            get {
                return ResourceManager.GetString("CM_GEOSRC_UNIT_EDGELENGTH", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_UNIT_FACEAREA {
            get {
                return ResourceManager.GetString("CM_GEOSRC_UNIT_FACEAREA", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_UNIT_FACEINCLINE {
            get {
                return ResourceManager.GetString("CM_GEOSRC_UNIT_FACEINCLINE", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_UNIT_FACEORIENTATION {
            get {
                return ResourceManager.GetString("CM_GEOSRC_UNIT_FACEORIENTATION", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_UNIT_VOLUMECEILINGHEIGHT {
            get {
                return ResourceManager.GetString("CM_GEOSRC_UNIT_VOLUMECEILINGHEIGHT", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_UNIT_VOLUMEFLOORAREA {
            get {
                return ResourceManager.GetString("CM_GEOSRC_UNIT_VOLUMEFLOORAREA", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_UNIT_VOLUMEFLOORHEIGHT {
            get {
                return ResourceManager.GetString("CM_GEOSRC_UNIT_VOLUMEFLOORHEIGHT", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_UNIT_VOLUMEHEIGHT {
            get {
                return ResourceManager.GetString("CM_GEOSRC_UNIT_VOLUMEHEIGHT", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_UNIT_VOLUMEVOLUME {
            get {
                return ResourceManager.GetString("CM_GEOSRC_UNIT_VOLUMEVOLUME", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_VOLUME {
            get {
                return ResourceManager.GetString("CM_GEOSRC_VOLUME", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_VOLUMECEILINGELEVATION {
            get {
                return ResourceManager.GetString("CM_GEOSRC_VOLUMECEILINGELEVATION", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_VOLUMEFLOORAREA {
            get {
                return ResourceManager.GetString("CM_GEOSRC_VOLUMEFLOORAREA", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_VOLUMEFLOORELEVATION {
            get {
                return ResourceManager.GetString("CM_GEOSRC_VOLUMEFLOORELEVATION", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_VOLUMEHEIGHT {
            get {
                return ResourceManager.GetString("CM_GEOSRC_VOLUMEHEIGHT", resourceCulture);
            }
        }
        
        public static string CM_GEOSRC_VOLUMEVOLUME {
            get {
                return ResourceManager.GetString("CM_GEOSRC_VOLUMEVOLUME", resourceCulture);
            }
        }
        
        public static string CM_GOTO_MULTIVALUE {
            get {
                return ResourceManager.GetString("CM_GOTO_MULTIVALUE", resourceCulture);
            }
        }
        
        public static string CM_GR_CLEARALL {
            get {
                return ResourceManager.GetString("CM_GR_CLEARALL", resourceCulture);
            }
        }
        
        public static string CM_HELP_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_HELP_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_HELP_URI {
            get {
                return ResourceManager.GetString("CM_HELP_URI", resourceCulture);
            }
        }
        
        public static string CM_IMPORT_COMPONENT_TITLE {
            get {
                return ResourceManager.GetString("CM_IMPORT_COMPONENT_TITLE", resourceCulture);
            }
        }
        
        public static string CM_IMPORT_DESCRIPTION {
            get {
                return ResourceManager.GetString("CM_IMPORT_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string CM_IMPORT_GEOMETRY_DIALOG_TITILE {
            get {
                return ResourceManager.GetString("CM_IMPORT_GEOMETRY_DIALOG_TITILE", resourceCulture);
            }
        }
        
        public static string CM_IMPORT_LIB {
            get {
                return ResourceManager.GetString("CM_IMPORT_LIB", resourceCulture);
            }
        }
        
        public static string CM_IMPORT_MVLIB_TITLE {
            get {
                return ResourceManager.GetString("CM_IMPORT_MVLIB_TITLE", resourceCulture);
            }
        }
        
        public static string CM_INFOFLOW_CALC_IN {
            get {
                return ResourceManager.GetString("CM_INFOFLOW_CALC_IN", resourceCulture);
            }
        }
        
        public static string CM_INFOFLOW_EXTERNAL_IN {
            get {
                return ResourceManager.GetString("CM_INFOFLOW_EXTERNAL_IN", resourceCulture);
            }
        }
        
        public static string CM_INFOFLOW_INPUT {
            get {
                return ResourceManager.GetString("CM_INFOFLOW_INPUT", resourceCulture);
            }
        }
        
        public static string CM_INFOFLOW_MIXED {
            get {
                return ResourceManager.GetString("CM_INFOFLOW_MIXED", resourceCulture);
            }
        }
        
        public static string CM_INFOFLOW_OUTPUT {
            get {
                return ResourceManager.GetString("CM_INFOFLOW_OUTPUT", resourceCulture);
            }
        }
        
        public static string CM_INFOFLOW_REF_IN {
            get {
                return ResourceManager.GetString("CM_INFOFLOW_REF_IN", resourceCulture);
            }
        }
        
        public static string CM_INST_FILTER_PLACEHOLDER {
            get {
                return ResourceManager.GetString("CM_INST_FILTER_PLACEHOLDER", resourceCulture);
            }
        }
        
        public static string CM_INST_GROUP_EDGE {
            get {
                return ResourceManager.GetString("CM_INST_GROUP_EDGE", resourceCulture);
            }
        }
        
        public static string CM_INST_GROUP_FACE {
            get {
                return ResourceManager.GetString("CM_INST_GROUP_FACE", resourceCulture);
            }
        }
        
        public static string CM_INST_GROUP_INPORT {
            get {
                return ResourceManager.GetString("CM_INST_GROUP_INPORT", resourceCulture);
            }
        }
        
        public static string CM_INST_GROUP_NETWORKEDGE {
            get {
                return ResourceManager.GetString("CM_INST_GROUP_NETWORKEDGE", resourceCulture);
            }
        }
        
        public static string CM_INST_GROUP_NETWORKNODE {
            get {
                return ResourceManager.GetString("CM_INST_GROUP_NETWORKNODE", resourceCulture);
            }
        }
        
        public static string CM_INST_GROUP_OUTPORT {
            get {
                return ResourceManager.GetString("CM_INST_GROUP_OUTPORT", resourceCulture);
            }
        }
        
        public static string CM_INST_GROUP_SIMNETWORKBLOCK {
            get {
                return ResourceManager.GetString("CM_INST_GROUP_SIMNETWORKBLOCK", resourceCulture);
            }
        }
        
        public static string CM_INST_GROUP_VERTEX {
            get {
                return ResourceManager.GetString("CM_INST_GROUP_VERTEX", resourceCulture);
            }
        }
        
        public static string CM_INST_GROUP_VOLUME {
            get {
                return ResourceManager.GetString("CM_INST_GROUP_VOLUME", resourceCulture);
            }
        }
        
        public static string CM_INSTALLDEP_HEADEREND {
            get {
                return ResourceManager.GetString("CM_INSTALLDEP_HEADEREND", resourceCulture);
            }
        }
        
        public static string CM_INSTALLDEP_HEADERSTART {
            get {
                return ResourceManager.GetString("CM_INSTALLDEP_HEADERSTART", resourceCulture);
            }
        }
        
        public static string CM_INSTALLDEP_TITLE {
            get {
                return ResourceManager.GetString("CM_INSTALLDEP_TITLE", resourceCulture);
            }
        }
        
        public static string CM_INSTALLDEP_TOINSTALL {
            get {
                return ResourceManager.GetString("CM_INSTALLDEP_TOINSTALL", resourceCulture);
            }
        }
        
        public static string CM_INSTALLDEP_TOUPDATE {
            get {
                return ResourceManager.GetString("CM_INSTALLDEP_TOUPDATE", resourceCulture);
            }
        }
        
        public static string CM_INSTANCE_GEOPLACEMENT_FORMAT {
            get {
                return ResourceManager.GetString("CM_INSTANCE_GEOPLACEMENT_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_INSTANCE_NETWORKNODE_FORMAT {
            get {
                return ResourceManager.GetString("CM_INSTANCE_NETWORKNODE_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_INSTANCE_SIMNETWORKBLOCK_FORMAT {
            get {
                return ResourceManager.GetString("CM_INSTANCE_SIMNETWORKBLOCK_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_DELETE {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_DELETE", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_FILENOTFOUND {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_FILENOTFOUND", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_GOTOGEOMETRY {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_GOTOGEOMETRY", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_GOTOGEOMETRYORNETWORK {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_GOTOGEOMETRYORNETWORK", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_GOTONETWORK {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_GOTONETWORK", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_NOINSTANCES {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_NOINSTANCES", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_PROP_CATEGORY_PROPERTIES {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_PROP_CATEGORY_PROPERTIES", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_PROPS_GEOMETRYID {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_PROPS_GEOMETRYID", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_PROPS_ID {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_PROPS_ID", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_PROPS_NAME {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_PROPS_NAME", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_PROPS_NETWORKELEMENTNAME {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_PROPS_NETWORKELEMENTNAME", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_PROPS_NETWORKNAME {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_PROPS_NETWORKNAME", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_PROPS_PROPAGATE {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_PROPS_PROPAGATE", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_PROPS_RESOURCE {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_PROPS_RESOURCE", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_SEARCH_PLACEHOLDER {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_SEARCH_PLACEHOLDER", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_TITLE {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_TITLE", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVIEWER_UNKNOWN_FILE {
            get {
                return ResourceManager.GetString("CM_INSTANCEVIEWER_UNKNOWN_FILE", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVWR_GROUPTYPE_INVALIDGEOM {
            get {
                return ResourceManager.GetString("CM_INSTANCEVWR_GROUPTYPE_INVALIDGEOM", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVWR_GROUPTYPE_NOALIDNW {
            get {
                return ResourceManager.GetString("CM_INSTANCEVWR_GROUPTYPE_NOALIDNW", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVWR_GROUPTYPE_SIMNETWORK {
            get {
                return ResourceManager.GetString("CM_INSTANCEVWR_GROUPTYPE_SIMNETWORK", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVWR_GROUPTYPE_VALIDGEOM {
            get {
                return ResourceManager.GetString("CM_INSTANCEVWR_GROUPTYPE_VALIDGEOM", resourceCulture);
            }
        }
        
        public static string CM_INSTANCEVWR_GROUPTYPE_VALIDNW {
            get {
                return ResourceManager.GetString("CM_INSTANCEVWR_GROUPTYPE_VALIDNW", resourceCulture);
            }
        }
        
        public static string CM_INTINDEX2D_LABELX {
            get {
                return ResourceManager.GetString("CM_INTINDEX2D_LABELX", resourceCulture);
            }
        }
        
        public static string CM_INTINDEX2D_LABELY {
            get {
                return ResourceManager.GetString("CM_INTINDEX2D_LABELY", resourceCulture);
            }
        }
        
        public static string CM_JSONEXPORT_HEADER_EXPORT {
            get {
                return ResourceManager.GetString("CM_JSONEXPORT_HEADER_EXPORT", resourceCulture);
            }
        }
        
        public static string CM_JSONEXPORT_HEADER_EXPORT_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_JSONEXPORT_HEADER_EXPORT_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_JSONOEXPORT_RIBBON_HEADER {
            get {
                return ResourceManager.GetString("CM_JSONOEXPORT_RIBBON_HEADER", resourceCulture);
            }
        }
        
        public static string CM_LOGIN_ERROR {
            get {
                return ResourceManager.GetString("CM_LOGIN_ERROR", resourceCulture);
            }
        }
        
        public static string CM_LOGIN_HEADER {
            get {
                return ResourceManager.GetString("CM_LOGIN_HEADER", resourceCulture);
            }
        }
        
        public static string CM_LOGIN_PASSWORD_PLACEHOLDER {
            get {
                return ResourceManager.GetString("CM_LOGIN_PASSWORD_PLACEHOLDER", resourceCulture);
            }
        }
        
        public static string CM_LOGIN_REMEMBER {
            get {
                return ResourceManager.GetString("CM_LOGIN_REMEMBER", resourceCulture);
            }
        }
        
        public static string CM_LOGIN_TITLE {
            get {
                return ResourceManager.GetString("CM_LOGIN_TITLE", resourceCulture);
            }
        }
        
        public static string CM_LOGIN_USERNAME_PLACEHOLDER {
            get {
                return ResourceManager.GetString("CM_LOGIN_USERNAME_PLACEHOLDER", resourceCulture);
            }
        }
        
        public static string CM_LOGOUT {
            get {
                return ResourceManager.GetString("CM_LOGOUT", resourceCulture);
            }
        }
        
        public static string CM_MAPPINGSUBJECT_COMPONENT {
            get {
                return ResourceManager.GetString("CM_MAPPINGSUBJECT_COMPONENT", resourceCulture);
            }
        }
        
        public static string CM_MAPPINGSUBJECT_GEOMETRY {
            get {
                return ResourceManager.GetString("CM_MAPPINGSUBJECT_GEOMETRY", resourceCulture);
            }
        }
        
        public static string CM_MAPPINGSUBJECT_GEOMETRYAREA {
            get {
                return ResourceManager.GetString("CM_MAPPINGSUBJECT_GEOMETRYAREA", resourceCulture);
            }
        }
        
        public static string CM_MAPPINGSUBJECT_GEOMETRYINCLINE {
            get {
                return ResourceManager.GetString("CM_MAPPINGSUBJECT_GEOMETRYINCLINE", resourceCulture);
            }
        }
        
        public static string CM_MAPPINGSUBJECT_GEOMETRYORIENTATION {
            get {
                return ResourceManager.GetString("CM_MAPPINGSUBJECT_GEOMETRYORIENTATION", resourceCulture);
            }
        }
        
        public static string CM_MAPPINGSUBJECT_GEOMETRYPOINT {
            get {
                return ResourceManager.GetString("CM_MAPPINGSUBJECT_GEOMETRYPOINT", resourceCulture);
            }
        }
        
        public static string CM_MAPPINGSUBJECT_INSTANCE {
            get {
                return ResourceManager.GetString("CM_MAPPINGSUBJECT_INSTANCE", resourceCulture);
            }
        }
        
        public static string CM_MAPPINGSUBJECT_PARAMETER {
            get {
                return ResourceManager.GetString("CM_MAPPINGSUBJECT_PARAMETER", resourceCulture);
            }
        }
        
        public static string CM_MBT_DEFAULT_ROW_FORMAT {
            get {
                return ResourceManager.GetString("CM_MBT_DEFAULT_ROW_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_MBT_NEW_COLUMN_FORMAT {
            get {
                return ResourceManager.GetString("CM_MBT_NEW_COLUMN_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_MBT_NEW_COLUMN_UNIT {
            get {
                return ResourceManager.GetString("CM_MBT_NEW_COLUMN_UNIT", resourceCulture);
            }
        }
        
        public static string CM_MBT_NEW_ROW_FORMAT {
            get {
                return ResourceManager.GetString("CM_MBT_NEW_ROW_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_MBT_NEW_ROW_UNIT {
            get {
                return ResourceManager.GetString("CM_MBT_NEW_ROW_UNIT", resourceCulture);
            }
        }
        
        public static string CM_MOVE_COMPONENT_FAILED {
            get {
                return ResourceManager.GetString("CM_MOVE_COMPONENT_FAILED", resourceCulture);
            }
        }
        
        public static string CM_MOVEDIALOG_HEADER {
            get {
                return ResourceManager.GetString("CM_MOVEDIALOG_HEADER", resourceCulture);
            }
        }
        
        public static string CM_MOVEDIALOG_TITLE {
            get {
                return ResourceManager.GetString("CM_MOVEDIALOG_TITLE", resourceCulture);
            }
        }
        
        public static string CM_MULTICATEGORY_APPEND_FORMAT {
            get {
                return ResourceManager.GetString("CM_MULTICATEGORY_APPEND_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_MULTISHORTCUT_FORMAT {
            get {
                return ResourceManager.GetString("CM_MULTISHORTCUT_FORMAT", resourceCulture);
            }
        }
        
        public static string CM_MULTISLOTS_EDITOR_MAINTAXONOMY_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MULTISLOTS_EDITOR_MAINTAXONOMY_TOOLTIP", resourceCulture);
            }
        }
        
        public static string CM_MULTISLOTS_EDITOR_ORDERBACKWARDS {
            get {
                return ResourceManager.GetString("CM_MULTISLOTS_EDITOR_ORDERBACKWARDS", resourceCulture);
            }
        }
        
        public static string CM_MULTISLOTS_EDITOR_ORDERFORWARD {
            get {
                return ResourceManager.GetString("CM_MULTISLOTS_EDITOR_ORDERFORWARD", resourceCulture);
            }
        }
        
        public static string CM_MULTISLOTS_EDITOR_REMOVESLOT {
            get {
                return ResourceManager.GetString("CM_MULTISLOTS_EDITOR_REMOVESLOT", resourceCulture);
            }
        }
        
        public static string CM_MULTISLOTS_EDITOR_SETMAIN {
            get {
                return ResourceManager.GetString("CM_MULTISLOTS_EDITOR_SETMAIN", resourceCulture);
            }
        }
        
        public static string CM_MULTIVALUESELECTION_NO_TABLE {
            get {
                return ResourceManager.GetString("CM_MULTIVALUESELECTION_NO_TABLE", resourceCulture);
            }
        }
    }
}
