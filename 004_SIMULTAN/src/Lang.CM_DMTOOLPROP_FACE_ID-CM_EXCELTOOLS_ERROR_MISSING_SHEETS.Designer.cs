namespace SIMULTAN
{
    /// <summary>
    /// Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class Lang
    {
        public static string CM_DMTOOLPROP_FACE_ID
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_FACE_ID", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_FACE_INCLINE
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_FACE_INCLINE", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_FACE_NAME
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_FACE_NAME", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_FACE_ORIENTATION
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_FACE_ORIENTATION", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_GROUP
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_GROUP", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_GROUP_MULTIPLE
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_GROUP_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_INST_ID
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_INST_ID", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_INST_NAME
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_INST_NAME", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_PARAM_ID
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_PARAM_ID", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_PARAM_MAX
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_PARAM_MAX", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_PARAM_MIN
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_PARAM_MIN", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_PARAM_NAME
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_PARAM_NAME", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_PARAM_TEXTVALUE
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_PARAM_TEXTVALUE", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_PARAM_UNIT
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_PARAM_UNIT", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_PARAM_VALUE
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_PARAM_VALUE", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_UNMAPGROUP
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_UNMAPGROUP", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_UNMAPGROUP_MULTIPLE
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_UNMAPGROUP_MULTIPLE", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_VOLUME_CEILINGELEVATION
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_VOLUME_CEILINGELEVATION", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_VOLUME_FLOORAREA
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_VOLUME_FLOORAREA", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_VOLUME_FLOORELEVATION
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_VOLUME_FLOORELEVATION", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_VOLUME_HEIGHT
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_VOLUME_HEIGHT", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_VOLUME_ID
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_VOLUME_ID", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_VOLUME_NAME
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_VOLUME_NAME", resourceCulture);
            }
        }

        public static string CM_DMTOOLPROP_VOLUME_VOLUME
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLPROP_VOLUME_VOLUME", resourceCulture);
            }
        }

        public static string CM_DMTOOLRIBBON_OVERRIDEFILES
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLRIBBON_OVERRIDEFILES", resourceCulture);
            }
        }

        public static string CM_DMTOOLRIBBON_OVERRIDERESULTS
        {
            get
            {
                return ResourceManager.GetString("CM_DMTOOLRIBBON_OVERRIDERESULTS", resourceCulture);
            }
        }

        public static string CM_DMTTOLEDITOR_ADDTOPRULE
        {
            get
            {
                return ResourceManager.GetString("CM_DMTTOLEDITOR_ADDTOPRULE", resourceCulture);
            }
        }

        public static string CM_DMTTOOLEDITOR_ADD
        {
            get
            {
                return ResourceManager.GetString("CM_DMTTOOLEDITOR_ADD", resourceCulture);
            }
        }

        public static string CM_DMTTOOLEDITOR_ADDRULE
        {
            get
            {
                return ResourceManager.GetString("CM_DMTTOOLEDITOR_ADDRULE", resourceCulture);
            }
        }

        public static string CM_DMUNMAPRULE_CATEGORY_GENERAL
        {
            get
            {
                return ResourceManager.GetString("CM_DMUNMAPRULE_CATEGORY_GENERAL", resourceCulture);
            }
        }

        public static string CM_DO_YOU_WANT_TO_SAVE
        {
            get
            {
                return ResourceManager.GetString("CM_DO_YOU_WANT_TO_SAVE", resourceCulture);
            }
        }

        public static string CM_DO_YOU_WANT_TO_SAVE_TITLE
        {
            get
            {
                return ResourceManager.GetString("CM_DO_YOU_WANT_TO_SAVE_TITLE", resourceCulture);
            }
        }

        public static string CM_DROP_WRONG_SLOT
        {
            get
            {
                return ResourceManager.GetString("CM_DROP_WRONG_SLOT", resourceCulture);
            }
        }

        public static string CM_ENUMPARAM_NOVALUE
        {
            get
            {
                return ResourceManager.GetString("CM_ENUMPARAM_NOVALUE", resourceCulture);
            }
        }

        public static string CM_ENUMPARAM_SELECTBASETAXONOMY
        {
            get
            {
                return ResourceManager.GetString("CM_ENUMPARAM_SELECTBASETAXONOMY", resourceCulture);
            }
        }

        public static string CM_ENUMPARAM_UNSET_VALUE
        {
            get
            {
                return ResourceManager.GetString("CM_ENUMPARAM_UNSET_VALUE", resourceCulture);
            }
        }

        public static string CM_ENUMPARAM_UNSETVALUE
        {
            get
            {
                return ResourceManager.GetString("CM_ENUMPARAM_UNSETVALUE", resourceCulture);
            }
        }

        public static string CM_ERR_NOT_FILES_ONLY
        {
            get
            {
                return ResourceManager.GetString("CM_ERR_NOT_FILES_ONLY", resourceCulture);
            }
        }

        public static string CM_ERROR
        {
            get
            {
                return ResourceManager.GetString("CM_ERROR", resourceCulture);
            }
        }

        public static string CM_ERRORMENUBUTTON_GOTO
        {
            get
            {
                return ResourceManager.GetString("CM_ERRORMENUBUTTON_GOTO", resourceCulture);
            }
        }

        public static string CM_EXC_INVALID_SLOT
        {
            get
            {
                return ResourceManager.GetString("CM_EXC_INVALID_SLOT", resourceCulture);
            }
        }

        public static string CM_EXC_PROP_WRONG_TYPE
        {
            get
            {
                return ResourceManager.GetString("CM_EXC_PROP_WRONG_TYPE", resourceCulture);
            }
        }

        public static string CM_EXC_RESOURCE_NOT_FOUND
        {
            get
            {
                return ResourceManager.GetString("CM_EXC_RESOURCE_NOT_FOUND", resourceCulture);
            }
        }

        public static string CM_EXCEL_ADD_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_ADD_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCEL_ASSIGN_RULES
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_ASSIGN_RULES", resourceCulture);
            }
        }

        public static string CM_EXCEL_ASSIGN_RULES_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_ASSIGN_RULES_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCEL_COPY_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_COPY_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCEL_DEBUGGING_TITLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_DEBUGGING_TITLE", resourceCulture);
            }
        }

        public static string CM_EXCEL_EDIT_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_EDIT_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCEL_EXPORT_TITLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_EXPORT_TITLE", resourceCulture);
            }
        }

        public static string CM_EXCEL_EXPORT_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_EXPORT_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCEL_FILE_IN_USE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_FILE_IN_USE", resourceCulture);
            }
        }

        public static string CM_EXCEL_FILE_IN_USE_TITLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_FILE_IN_USE_TITLE", resourceCulture);
            }
        }

        public static string CM_EXCEL_GROUPNAME
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_GROUPNAME", resourceCulture);
            }
        }

        public static string CM_EXCEL_IMPORT_NAME_FORMAT
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_IMPORT_NAME_FORMAT", resourceCulture);
            }
        }

        public static string CM_EXCEL_IMPORT_TITLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_IMPORT_TITLE", resourceCulture);
            }
        }

        public static string CM_EXCEL_IMPORT_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_IMPORT_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCEL_NEW_NAME
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_NEW_NAME", resourceCulture);
            }
        }

        public static string CM_EXCEL_OPEN_FILTER
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_OPEN_FILTER", resourceCulture);
            }
        }

        public static string CM_EXCEL_OPEN_TITLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_OPEN_TITLE", resourceCulture);
            }
        }

        public static string CM_EXCEL_OVERWRITE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_OVERWRITE", resourceCulture);
            }
        }

        public static string CM_EXCEL_REMOVE_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_REMOVE_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCEL_RUN
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_RUN", resourceCulture);
            }
        }

        public static string CM_EXCEL_RUN_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_RUN_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCEL_SELECTMAPPED_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_SELECTMAPPED_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCEL_TOOL_FAILED
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_TOOL_FAILED", resourceCulture);
            }
        }

        public static string CM_EXCEL_TOOL_FAILED_TITLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCEL_TOOL_FAILED_TITLE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_ADDPROPERTY
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_ADDPROPERTY", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_CM_ADD
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_CM_ADD", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_CM_ADDTOP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_CM_ADDTOP", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_CM_DUPLICATE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_CM_DUPLICATE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_CM_REMOVE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_CM_REMOVE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_COLUMNCOUNT
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_COLUMNCOUNT", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_FILTER
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_FILTER", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_FILTER_ADD
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_FILTER_ADD", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_FILTER_REMOVE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_FILTER_REMOVE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_FROMEXCELRULES_FILTER
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_FROMEXCELRULES_FILTER", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_FROMEXCELRULES_PARAMETER
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_FROMEXCELRULES_PARAMETER", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_FROMEXCELRULES_VALUEFIELD
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_FROMEXCELRULES_VALUEFIELD", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_GROUP_RULES
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_GROUP_RULES", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_HEADER
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_HEADER", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_HEADER_COMPFILTER
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_HEADER_COMPFILTER", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_HEADER_FILTER
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_HEADER_FILTER", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_HEADER_NAME
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_HEADER_NAME", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_HEADER_PARAMETER
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_HEADER_PARAMETER", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_HEADER_PARAMFILTER
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_HEADER_PARAMFILTER", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_HEADER_PROPERTIES
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_HEADER_PROPERTIES", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_HEADER_RANGE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_HEADER_RANGE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_HEADER_RANGESTART
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_HEADER_RANGESTART", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_HEADER_SHEETNAME
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_HEADER_SHEETNAME", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_HEADER_SOURCE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_HEADER_SOURCE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_HEADER_TYPE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_HEADER_TYPE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_MACRONAME
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_MACRONAME", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_MOVEDOWN
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_MOVEDOWN", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_MOVEUP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_MOVEUP", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_NAME
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_NAME", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_NORULES
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_NORULES", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_ORDER_HORIZONTAL
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_ORDER_HORIZONTAL", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_ORDER_VERTICAL
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_ORDER_VERTICAL", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_PROPERTYFORMAT
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_PROPERTYFORMAT", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_RANGE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_RANGE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_RANGE_MATRIX
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_RANGE_MATRIX", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_RANGE_SINGLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_RANGE_SINGLE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_RANGE_VECTOR
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_RANGE_VECTOR", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_REMOVEPROPERTY
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_REMOVEPROPERTY", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_RIBBON_ADDRULE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_RIBBON_ADDRULE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_RIBBON_DEBUG
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_RIBBON_DEBUG", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_RIBBON_PREVIEW
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_RIBBON_PREVIEW", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_RIBBON_REMOVERULES
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_RIBBON_REMOVERULES", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_ROWCOUNT
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_ROWCOUNT", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_SLOT
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_SLOT", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_SLOTEXTENSION
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_SLOTEXTENSION", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_STARTCOLUMN
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_STARTCOLUMN", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_STARTROW
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_STARTROW", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TEXTRANGE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TEXTRANGE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TITLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TITLE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TOEXCELRULES
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TOEXCELRULES", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TYPE_BOOL
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TYPE_BOOL", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TYPE_CATEGORY
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TYPE_CATEGORY", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TYPE_COLLECTION
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TYPE_COLLECTION", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TYPE_DATETIME
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TYPE_DATETIME", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TYPE_DICTSTRINGDOUBLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TYPE_DICTSTRINGDOUBLE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TYPE_DOUBLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TYPE_DOUBLE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TYPE_GEOMETRY
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TYPE_GEOMETRY", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TYPE_INFOFLOW
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TYPE_INFOFLOW", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TYPE_INT
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TYPE_INT", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TYPE_LONG
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TYPE_LONG", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_TYPE_STRING
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_TYPE_STRING", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_VALUERANGE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_VALUERANGE", resourceCulture);
            }
        }

        public static string CM_EXCELEDIT_WRITERULE_INFO
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELEDIT_WRITERULE_INFO", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_CLEARALL
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_CLEARALL", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_DEPTH
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_DEPTH", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_HIERARCHICALLEVEL
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_HIERARCHICALLEVEL", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_HIERARCHICALLEVEL_REF
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_HIERARCHICALLEVEL_REF", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_MAPMULTIPLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_MAPMULTIPLE", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_MAPPING_TIMEOUT
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_MAPPING_TIMEOUT", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_REFDEPTH
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_REFDEPTH", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_REFERENCED
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_REFERENCED", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_SEARCH
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_SEARCH", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_SHOW
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_SHOW", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_SHOW_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_SHOW_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_STRUCTURE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_STRUCTURE", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_SUBCOMPONENT
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_SUBCOMPONENT", resourceCulture);
            }
        }

        public static string CM_EXCELMAP_TITLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELMAP_TITLE", resourceCulture);
            }
        }

        public static string CM_EXCELPREVIEW_ITERATIONCOUNT
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELPREVIEW_ITERATIONCOUNT", resourceCulture);
            }
        }

        public static string CM_EXCELPREVIEW_ITERATIONCOUNT_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELPREVIEW_ITERATIONCOUNT_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCELPREVIEW_REFRESH_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELPREVIEW_REFRESH_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCELPREVIEW_SELECT_COMPONENT_TOOLTIP
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELPREVIEW_SELECT_COMPONENT_TOOLTIP", resourceCulture);
            }
        }

        public static string CM_EXCELPREVIEW_TITLE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELPREVIEW_TITLE", resourceCulture);
            }
        }

        public static string CM_EXCELRULE_COLUMN
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELRULE_COLUMN", resourceCulture);
            }
        }

        public static string CM_EXCELRULE_ROW
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELRULE_ROW", resourceCulture);
            }
        }

        public static string CM_EXCELTOOL_ERROR_OUTPUT_RULE_NOT_MATCHING_COLUMNS
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELTOOL_ERROR_OUTPUT_RULE_NOT_MATCHING_COLUMNS", resourceCulture);
            }
        }

        public static string CM_EXCELTOOL_ERROR_OUTPUT_RULE_WRONG_NUMBER
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELTOOL_ERROR_OUTPUT_RULE_WRONG_NUMBER", resourceCulture);
            }
        }

        public static string CM_EXCELTOOL_ERROR_WHILE_SENDING
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELTOOL_ERROR_WHILE_SENDING", resourceCulture);
            }
        }

        public static string CM_EXCELTOOL_ERROR_WRONG_OUTPUT_RULE_TYPE
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELTOOL_ERROR_WRONG_OUTPUT_RULE_TYPE", resourceCulture);
            }
        }

        public static string CM_EXCELTOOL_MISSING_TARGET_ERROR
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELTOOL_MISSING_TARGET_ERROR", resourceCulture);
            }
        }

        public static string CM_EXCELTOOL_RANGE_READ_FAILED
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELTOOL_RANGE_READ_FAILED", resourceCulture);
            }
        }

        public static string CM_EXCELTOOL_UNMAPPING_FAILED
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELTOOL_UNMAPPING_FAILED", resourceCulture);
            }
        }

        public static string CM_EXCELTOOLS_ERROR_MACRO_NOT_FOUND
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELTOOLS_ERROR_MACRO_NOT_FOUND", resourceCulture);
            }
        }

        public static string CM_EXCELTOOLS_ERROR_MISSING_OUTPUT_SHEETS
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELTOOLS_ERROR_MISSING_OUTPUT_SHEETS", resourceCulture);
            }
        }

        public static string CM_EXCELTOOLS_ERROR_MISSING_SHEETS
        {
            get
            {
                return ResourceManager.GetString("CM_EXCELTOOLS_ERROR_MISSING_SHEETS", resourceCulture);
            }
        }
    }
}
