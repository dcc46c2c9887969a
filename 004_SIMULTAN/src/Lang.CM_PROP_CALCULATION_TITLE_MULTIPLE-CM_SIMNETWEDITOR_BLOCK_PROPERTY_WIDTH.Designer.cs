namespace SIMULTAN
{
    public partial class Lang
    {
        public static string CM_PROP_CALCULATION_TITLE_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_TITLE_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_PROP_CALCULATION_TITLE_SINGLE {
            get {
                return ResourceManager.GetString("CM_PROP_CALCULATION_TITLE_SINGLE", resourceCulture);
            }
        }

        public static string CM_PROP_CLEAR_TAGS {
            get {
                return ResourceManager.GetString("CM_PROP_CLEAR_TAGS", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_ACCESSPROFILE {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_ACCESSPROFILE", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_CALCULATOR_MAPPINGS {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_CALCULATOR_MAPPINGS", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_CATEGORY_ACCESS {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_CATEGORY_ACCESS", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_CATEGORY_EVALUATION {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_CATEGORY_EVALUATION", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_CATEGORY_GENERAL {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_CATEGORY_GENERAL", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_CATEGORY_MAPPINGS {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_CATEGORY_MAPPINGS", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_CATEGORY_REFERENCE {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_CATEGORY_REFERENCE", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_CATEGORY_RULE {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_CATEGORY_RULE", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_COLOR {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_COLOR", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_COPYTOCHILDREN {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_COPYTOCHILDREN", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_DESCRIPTION {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_DESCRIPTION", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_EXTENSION {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_EXTENSION", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_FROMPARENT {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_FROMPARENT", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_FROMSLOT {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_FROMSLOT", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_GEOMRELATION {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_GEOMRELATION", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_GOTO {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_GOTO", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_NAME {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_NAME", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_NOREFERENCES {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_NOREFERENCES", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_PLACEHOLDER_TITLE_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_PLACEHOLDER_TITLE_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_PLACEHOLDER_TITLE_SINGLE {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_PLACEHOLDER_TITLE_SINGLE", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_PROPAGATION_ACTIVATE_ALL {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_PROPAGATION_ACTIVATE_ALL", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_PROPAGATION_DISABLE_ALL {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_PROPAGATION_DISABLE_ALL", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_REFERENCED_BY {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_REFERENCED_BY", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_REFERENCED_BY_COMPONENT {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_REFERENCED_BY_COMPONENT", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_SLOT {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_SLOT", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_SORTMODE {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_SORTMODE", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_SORTMODE_BYNAME {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_SORTMODE_BYNAME", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_SORTMODE_BYSLOT {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_SORTMODE_BYSLOT", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_TITLE_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_TITLE_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_PROP_COMPONENT_TITLE_SINGLE {
            get {
                return ResourceManager.GetString("CM_PROP_COMPONENT_TITLE_SINGLE", resourceCulture);
            }
        }

        public static string CM_PROP_DATETIME_NEVER {
            get {
                return ResourceManager.GetString("CM_PROP_DATETIME_NEVER", resourceCulture);
            }
        }

        public static string CM_PROP_DEBUGCATEGORY {
            get {
                return ResourceManager.GetString("CM_PROP_DEBUGCATEGORY", resourceCulture);
            }
        }

        public static string CM_PROP_DIFFERENT_TITLE {
            get {
                return ResourceManager.GetString("CM_PROP_DIFFERENT_TITLE", resourceCulture);
            }
        }

        public static string CM_PROP_GEOPLACEMENT_TITLE_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_PROP_GEOPLACEMENT_TITLE_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_PROP_GEOPLACEMENT_TITLE_SINGLE {
            get {
                return ResourceManager.GetString("CM_PROP_GEOPLACEMENT_TITLE_SINGLE", resourceCulture);
            }
        }

        public static string CM_PROP_GEOREF_CATEGORY_GENERAL {
            get {
                return ResourceManager.GetString("CM_PROP_GEOREF_CATEGORY_GENERAL", resourceCulture);
            }
        }

        public static string CM_PROP_GEOREF_POSITION_NAME {
            get {
                return ResourceManager.GetString("CM_PROP_GEOREF_POSITION_NAME", resourceCulture);
            }
        }

        public static string CM_PROP_ID {
            get {
                return ResourceManager.GetString("CM_PROP_ID", resourceCulture);
            }
        }

        public static string CM_PROP_INSTANCE_TITLE_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_PROP_INSTANCE_TITLE_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_PROP_INSTANCE_TITLE_SINGLE {
            get {
                return ResourceManager.GetString("CM_PROP_INSTANCE_TITLE_SINGLE", resourceCulture);
            }
        }

        public static string CM_PROP_ISPUBLIC {
            get {
                return ResourceManager.GetString("CM_PROP_ISPUBLIC", resourceCulture);
            }
        }

        public static string CM_PROP_LASTACCESS_BY {
            get {
                return ResourceManager.GetString("CM_PROP_LASTACCESS_BY", resourceCulture);
            }
        }

        public static string CM_PROP_LASTRELEASEACCESS {
            get {
                return ResourceManager.GetString("CM_PROP_LASTRELEASEACCESS", resourceCulture);
            }
        }

        public static string CM_PROP_LASTSUPERVISEACCESS {
            get {
                return ResourceManager.GetString("CM_PROP_LASTSUPERVISEACCESS", resourceCulture);
            }
        }

        public static string CM_PROP_LASTWRITEACCESS {
            get {
                return ResourceManager.GetString("CM_PROP_LASTWRITEACCESS", resourceCulture);
            }
        }

        public static string CM_PROP_NO_SLOTS {
            get {
                return ResourceManager.GetString("CM_PROP_NO_SLOTS", resourceCulture);
            }
        }

        public static string CM_PROP_NO_TAGS {
            get {
                return ResourceManager.GetString("CM_PROP_NO_TAGS", resourceCulture);
            }
        }

        public static string CM_PROP_PARAM_NOCALC {
            get {
                return ResourceManager.GetString("CM_PROP_PARAM_NOCALC", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_CALCULATIONS {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_CALCULATIONS", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_CATEGORY {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_CATEGORY", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_CATEGORY_GENERAL {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_CATEGORY_GENERAL", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_CATEGORY_VALUE {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_CATEGORY_VALUE", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_GOTO_CALCULATION {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_GOTO_CALCULATION", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_MAXVALUE {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_MAXVALUE", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_MINVALUE {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_MINVALUE", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_NAME {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_NAME", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_PROPAGATION {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_PROPAGATION", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_REFBY {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_REFBY", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_SOURCE {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_SOURCE", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_TAXONOMY_ENTRY {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_TAXONOMY_ENTRY", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_TEXTVALUE {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_TEXTVALUE", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_TITLE_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_TITLE_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_TITLE_SINGLE {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_TITLE_SINGLE", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_UNIT {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_UNIT", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_VALUE {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_VALUE", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMETER_VALUE_FILTER {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMETER_VALUE_FILTER", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMRULE_CATEGORY {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMRULE_CATEGORY", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMRULE_TITLE_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMRULE_TITLE_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_PROP_PARAMRULE_TITLE_SINGLE {
            get {
                return ResourceManager.GetString("CM_PROP_PARAMRULE_TITLE_SINGLE", resourceCulture);
            }
        }

        public static string CM_PROP_RANGERULE_CATEGORY_TEXTRANGE {
            get {
                return ResourceManager.GetString("CM_PROP_RANGERULE_CATEGORY_TEXTRANGE", resourceCulture);
            }
        }

        public static string CM_PROP_RANGERULE_CATEGORY_VALUERANGE {
            get {
                return ResourceManager.GetString("CM_PROP_RANGERULE_CATEGORY_VALUERANGE", resourceCulture);
            }
        }

        public static string CM_PROP_REFERENCE_TARGETNAME {
            get {
                return ResourceManager.GetString("CM_PROP_REFERENCE_TARGETNAME", resourceCulture);
            }
        }

        public static string CM_PROP_REFERENCE_TITLE_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_PROP_REFERENCE_TITLE_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_PROP_REFERENCE_TITLE_SINGLE {
            get {
                return ResourceManager.GetString("CM_PROP_REFERENCE_TITLE_SINGLE", resourceCulture);
            }
        }

        public static string CM_PROP_REFERENCEPLACEHOLDER_TITLE_SINGLE {
            get {
                return ResourceManager.GetString("CM_PROP_REFERENCEPLACEHOLDER_TITLE_SINGLE", resourceCulture);
            }
        }

        public static string CM_PROP_RESOURCE_CATEGORY {
            get {
                return ResourceManager.GetString("CM_PROP_RESOURCE_CATEGORY", resourceCulture);
            }
        }

        public static string CM_PROP_RESOURCE_EXISTS {
            get {
                return ResourceManager.GetString("CM_PROP_RESOURCE_EXISTS", resourceCulture);
            }
        }

        public static string CM_PROP_RESOURCE_NAME {
            get {
                return ResourceManager.GetString("CM_PROP_RESOURCE_NAME", resourceCulture);
            }
        }

        public static string CM_PROP_RESOURCE_OWNER {
            get {
                return ResourceManager.GetString("CM_PROP_RESOURCE_OWNER", resourceCulture);
            }
        }

        public static string CM_PROP_RESOURCE_PATH {
            get {
                return ResourceManager.GetString("CM_PROP_RESOURCE_PATH", resourceCulture);
            }
        }

        public static string CM_PROP_RESOURCE_RELPATH {
            get {
                return ResourceManager.GetString("CM_PROP_RESOURCE_RELPATH", resourceCulture);
            }
        }

        public static string CM_PROP_RESOURCE_TYPE {
            get {
                return ResourceManager.GetString("CM_PROP_RESOURCE_TYPE", resourceCulture);
            }
        }

        public static string CM_PROP_ROLE {
            get {
                return ResourceManager.GetString("CM_PROP_ROLE", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_MAXDEPTH {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_MAXDEPTH", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_MAXELEMENTS {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_MAXELEMENTS", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_NAME {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_NAME", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_OFFSETPARENT {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_OFFSETPARENT", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_OFFSETSAME {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_OFFSETSAME", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_ORIENTATION {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_ORIENTATION", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_PREPEND {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_PREPEND", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_RANGE {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_RANGE", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_RANGESIZE {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_RANGESIZE", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_RANGESTART {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_RANGESTART", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_SHEETNAME {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_SHEETNAME", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_TARGETSTART {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_TARGETSTART", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_TITLE_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_TITLE_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_TITLE_SINGLE {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_TITLE_SINGLE", resourceCulture);
            }
        }

        public static string CM_PROP_RULE_VERSION {
            get {
                return ResourceManager.GetString("CM_PROP_RULE_VERSION", resourceCulture);
            }
        }

        public static string CM_PROP_TAX_ENTRY_CLEAR {
            get {
                return ResourceManager.GetString("CM_PROP_TAX_ENTRY_CLEAR", resourceCulture);
            }
        }

        public static string CM_PROP_USERNAME {
            get {
                return ResourceManager.GetString("CM_PROP_USERNAME", resourceCulture);
            }
        }

        public static string CM_PROPAGATION_ALWAYS {
            get {
                return ResourceManager.GetString("CM_PROPAGATION_ALWAYS", resourceCulture);
            }
        }

        public static string CM_PROPAGATION_IF_INSTANCE {
            get {
                return ResourceManager.GetString("CM_PROPAGATION_IF_INSTANCE", resourceCulture);
            }
        }

        public static string CM_PROPAGATION_NEVER {
            get {
                return ResourceManager.GetString("CM_PROPAGATION_NEVER", resourceCulture);
            }
        }

        public static string CM_PROPCATEGORY_USER {
            get {
                return ResourceManager.GetString("CM_PROPCATEGORY_USER", resourceCulture);
            }
        }

        public static string CM_PROPERTYGROUP_USERTITLE_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_PROPERTYGROUP_USERTITLE_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_PROPERTYGROUP_USERTITLE_SINGLE {
            get {
                return ResourceManager.GetString("CM_PROPERTYGROUP_USERTITLE_SINGLE", resourceCulture);
            }
        }

        public static string CM_RANGERULE_DEFAULT_NAME {
            get {
                return ResourceManager.GetString("CM_RANGERULE_DEFAULT_NAME", resourceCulture);
            }
        }

        public static string CM_RECENT {
            get {
                return ResourceManager.GetString("CM_RECENT", resourceCulture);
            }
        }

        public static string CM_RECENT_PROJECTS {
            get {
                return ResourceManager.GetString("CM_RECENT_PROJECTS", resourceCulture);
            }
        }

        public static string CM_REFERENCE_NEW {
            get {
                return ResourceManager.GetString("CM_REFERENCE_NEW", resourceCulture);
            }
        }

        public static string CM_REFERENCE_NONMATCHINGSLOT_ERROR_MESSAGE {
            get {
                return ResourceManager.GetString("CM_REFERENCE_NONMATCHINGSLOT_ERROR_MESSAGE", resourceCulture);
            }
        }

        public static string CM_REFEXPORT_FAILED {
            get {
                return ResourceManager.GetString("CM_REFEXPORT_FAILED", resourceCulture);
            }
        }

        public static string CM_REFEXPORT_FAILED_TITLE {
            get {
                return ResourceManager.GetString("CM_REFEXPORT_FAILED_TITLE", resourceCulture);
            }
        }

        public static string CM_REFIMPORT_FAILED {
            get {
                return ResourceManager.GetString("CM_REFIMPORT_FAILED", resourceCulture);
            }
        }

        public static string CM_REFIMPORT_FAILED_TITLE {
            get {
                return ResourceManager.GetString("CM_REFIMPORT_FAILED_TITLE", resourceCulture);
            }
        }

        public static string CM_REFPLACEHOLDER_REMOVE {
            get {
                return ResourceManager.GetString("CM_REFPLACEHOLDER_REMOVE", resourceCulture);
            }
        }

        public static string CM_REFPLACEHOLDER_SELECT_COMPONENT {
            get {
                return ResourceManager.GetString("CM_REFPLACEHOLDER_SELECT_COMPONENT", resourceCulture);
            }
        }

        public static string CM_RESETPASSWORD_HEADER {
            get {
                return ResourceManager.GetString("CM_RESETPASSWORD_HEADER", resourceCulture);
            }
        }

        public static string CM_RESETPASSWORD_OLDPASSWORD {
            get {
                return ResourceManager.GetString("CM_RESETPASSWORD_OLDPASSWORD", resourceCulture);
            }
        }

        public static string CM_RESETPASSWORD_TITLE {
            get {
                return ResourceManager.GetString("CM_RESETPASSWORD_TITLE", resourceCulture);
            }
        }

        public static string CM_RESETPASSWORD_WRONGPASSWORD {
            get {
                return ResourceManager.GetString("CM_RESETPASSWORD_WRONGPASSWORD", resourceCulture);
            }
        }

        public static string CM_RESOURCE_CONTAINED {
            get {
                return ResourceManager.GetString("CM_RESOURCE_CONTAINED", resourceCulture);
            }
        }

        public static string CM_RESOURCE_FOLDER {
            get {
                return ResourceManager.GetString("CM_RESOURCE_FOLDER", resourceCulture);
            }
        }

        public static string CM_RESOURCE_GROUP_MULTIPLE {
            get {
                return ResourceManager.GetString("CM_RESOURCE_GROUP_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_RESOURCE_GROUP_SINGLE {
            get {
                return ResourceManager.GetString("CM_RESOURCE_GROUP_SINGLE", resourceCulture);
            }
        }

        public static string CM_RESOURCE_LINKED {
            get {
                return ResourceManager.GetString("CM_RESOURCE_LINKED", resourceCulture);
            }
        }

        public static string CM_SAVE {
            get {
                return ResourceManager.GetString("CM_SAVE", resourceCulture);
            }
        }

        public static string CM_SAVE_RESOURCE_EXITS {
            get {
                return ResourceManager.GetString("CM_SAVE_RESOURCE_EXITS", resourceCulture);
            }
        }

        public static string CM_SAVE_RESOURCE_EXITS_TITLE {
            get {
                return ResourceManager.GetString("CM_SAVE_RESOURCE_EXITS_TITLE", resourceCulture);
            }
        }

        public static string CM_SAVEAS {
            get {
                return ResourceManager.GetString("CM_SAVEAS", resourceCulture);
            }
        }

        public static string CM_SAVEAS_DIAG_TITLE {
            get {
                return ResourceManager.GetString("CM_SAVEAS_DIAG_TITLE", resourceCulture);
            }
        }

        public static string CM_SAVEAS_FAILED {
            get {
                return ResourceManager.GetString("CM_SAVEAS_FAILED", resourceCulture);
            }
        }

        public static string CM_SAVEAS_FAILED_TITLE {
            get {
                return ResourceManager.GetString("CM_SAVEAS_FAILED_TITLE", resourceCulture);
            }
        }

        public static string CM_SAVECOPY {
            get {
                return ResourceManager.GetString("CM_SAVECOPY", resourceCulture);
            }
        }

        public static string CM_SELECT_PAGE_NOT_A_NUMBER_ERROR {
            get {
                return ResourceManager.GetString("CM_SELECT_PAGE_NOT_A_NUMBER_ERROR", resourceCulture);
            }
        }

        public static string CM_SELECT_PAGE_PLACEHOLDER {
            get {
                return ResourceManager.GetString("CM_SELECT_PAGE_PLACEHOLDER", resourceCulture);
            }
        }

        public static string CM_SELECT_PAGE_TEXT {
            get {
                return ResourceManager.GetString("CM_SELECT_PAGE_TEXT", resourceCulture);
            }
        }

        public static string CM_SELECT_PAGE_TITLE {
            get {
                return ResourceManager.GetString("CM_SELECT_PAGE_TITLE", resourceCulture);
            }
        }

        public static string CM_SELECT_RESOURCE_TITLE {
            get {
                return ResourceManager.GetString("CM_SELECT_RESOURCE_TITLE", resourceCulture);
            }
        }

        public static string CM_SELECTCOMP_PICKCOMP {
            get {
                return ResourceManager.GetString("CM_SELECTCOMP_PICKCOMP", resourceCulture);
            }
        }

        public static string CM_SELECTVERSION_TITLE {
            get {
                return ResourceManager.GetString("CM_SELECTVERSION_TITLE", resourceCulture);
            }
        }

        public static string CM_SELECTVERSION_VERSION {
            get {
                return ResourceManager.GetString("CM_SELECTVERSION_VERSION", resourceCulture);
            }
        }

        public static string CM_SIM_ELECTRICERROR_MISSINGPARAM {
            get {
                return ResourceManager.GetString("CM_SIM_ELECTRICERROR_MISSINGPARAM", resourceCulture);
            }
        }

        public static string CM_SIM_NETWORKEXPORT_EMPTYNETWORK {
            get {
                return ResourceManager.GetString("CM_SIM_NETWORKEXPORT_EMPTYNETWORK", resourceCulture);
            }
        }

        public static string CM_SIM_NETWORKEXPORT_EMPTYNODESEDGES {
            get {
                return ResourceManager.GetString("CM_SIM_NETWORKEXPORT_EMPTYNODESEDGES", resourceCulture);
            }
        }

        public static string CM_SIM_NETWORKEXPORT_NOCHILLERNODE {
            get {
                return ResourceManager.GetString("CM_SIM_NETWORKEXPORT_NOCHILLERNODE", resourceCulture);
            }
        }

        public static string CM_SIM_NETWORKEXPORT_NOSUMMPARAMINNODE {
            get {
                return ResourceManager.GetString("CM_SIM_NETWORKEXPORT_NOSUMMPARAMINNODE", resourceCulture);
            }
        }

        public static string CM_SIMCOMPONENTS_SLOTS_PROPERTY_NAME {
            get {
                return ResourceManager.GetString("CM_SIMCOMPONENTS_SLOTS_PROPERTY_NAME", resourceCulture);
            }
        }

        public static string CM_SIMCOMPONENTS_SLOTS_PROPERTY_SLOTS {
            get {
                return ResourceManager.GetString("CM_SIMCOMPONENTS_SLOTS_PROPERTY_SLOTS", resourceCulture);
            }
        }

        public static string CM_SIMNETWEDITOR_BLOCK_COMPONENTS_TITLE {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_BLOCK_COMPONENTS_TITLE", resourceCulture);
            }
        }

        public static string CM_SIMNETWEDITOR_BLOCK_PORT_TITLE {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_BLOCK_PORT_TITLE", resourceCulture);
            }
        }

        public static string CM_SIMNETWEDITOR_BLOCK_PROPERTY_HEIGHT {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_BLOCK_PROPERTY_HEIGHT", resourceCulture);
            }
        }

        public static string CM_SIMNETWEDITOR_BLOCK_PROPERTY_ID {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_BLOCK_PROPERTY_ID", resourceCulture);
            }
        }

        public static string CM_SIMNETWEDITOR_BLOCK_PROPERTY_ISSTATIC {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_BLOCK_PROPERTY_ISSTATIC", resourceCulture);
            }
        }

        public static string CM_SIMNETWEDITOR_BLOCK_PROPERTY_POSITIONX {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_BLOCK_PROPERTY_POSITIONX", resourceCulture);
            }
        }

        public static string CM_SIMNETWEDITOR_BLOCK_PROPERTY_POSITIONY {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_BLOCK_PROPERTY_POSITIONY", resourceCulture);
            }
        }

        public static string CM_SIMNETWEDITOR_BLOCK_PROPERTY_TITLE {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_BLOCK_PROPERTY_TITLE", resourceCulture);
            }
        }

        public static string CM_SIMNETWEDITOR_BLOCK_PROPERTY_WIDTH {
            get {
                return ResourceManager.GetString("CM_SIMNETWEDITOR_BLOCK_PROPERTY_WIDTH", resourceCulture);
            }
        }
    }
}
