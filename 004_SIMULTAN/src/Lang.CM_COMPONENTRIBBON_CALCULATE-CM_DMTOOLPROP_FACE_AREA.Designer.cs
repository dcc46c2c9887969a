namespace SIMULTAN {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Lang {
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate.
        /// </summary>
        public static string CM_COMPONENTRIBBON_CALCULATE {
            get {
                return ResourceManager.GetString("CM_COMPONENTRIBBON_CALCULATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Colorization.
        /// </summary>
        public static string CM_COMPONENTRIBBON_COLORIZATION_HEADER {
            get {
                return ResourceManager.GetString("CM_COMPONENTRIBBON_COLORIZATION_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export selected Library.
        /// </summary>
        public static string CM_COMPONENTRIBBON_EXPORT_COMPLIB_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_COMPONENTRIBBON_EXPORT_COMPLIB_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import all Libraries.
        /// </summary>
        public static string CM_COMPONENTRIBBON_IMPORT_COMPLIB_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_COMPONENTRIBBON_IMPORT_COMPLIB_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import/Export.
        /// </summary>
        public static string CM_COMPONENTRIBBON_IMPORTEXPORT_HEADER {
            get {
                return ResourceManager.GetString("CM_COMPONENTRIBBON_IMPORTEXPORT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create.
        /// </summary>
        public static string CM_COMPONENTRIBBON_NEW {
            get {
                return ResourceManager.GetString("CM_COMPONENTRIBBON_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publish &amp; Supervise.
        /// </summary>
        public static string CM_COMPONENTRIBBON_PUBLISH_AND_SUPERVISE {
            get {
                return ResourceManager.GetString("CM_COMPONENTRIBBON_PUBLISH_AND_SUPERVISE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component Management.
        /// </summary>
        public static string CM_COMPONENTRIBBON_TITLE {
            get {
                return ResourceManager.GetString("CM_COMPONENTRIBBON_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Components.
        /// </summary>
        public static string CM_COMPONENTS_ITEMS {
            get {
                return ResourceManager.GetString("CM_COMPONENTS_ITEMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized header of the components tab.
        /// </summary>
        public static string CM_COMPONENTS_TAB_HEADER {
            get {
                return ResourceManager.GetString("CM_COMPONENTS_TAB_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Placeholder.
        /// </summary>
        public static string CM_COMPPLACEHOLDER_CREATE_COMPONENT {
            get {
                return ResourceManager.GetString("CM_COMPPLACEHOLDER_CREATE_COMPONENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string CM_COMPPLACEHOLDER_REMOVE {
            get {
                return ResourceManager.GetString("CM_COMPPLACEHOLDER_REMOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select component.
        /// </summary>
        public static string CM_COMPSELECT_TITLE {
            get {
                return ResourceManager.GetString("CM_COMPSELECT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Git Library source.
        /// </summary>
        public static string CM_CONNECT_GIT {
            get {
                return ResourceManager.GetString("CM_CONNECT_GIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legacy Data Conversion.
        /// </summary>
        public static string CM_CONVERTDIALOG_TITLE {
            get {
                return ResourceManager.GetString("CM_CONVERTDIALOG_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate.
        /// </summary>
        public static string CM_DATAMAPPING_DUPLICATE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_DUPLICATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write to Excel.
        /// </summary>
        public static string CM_DATAMAPPING_EXECUTEEXCEL {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_EXECUTEEXCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write the data to the Excel file specified by the selected mapping rule..
        /// </summary>
        public static string CM_DATAMAPPING_EXECUTEEXCEL_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_EXECUTEEXCEL_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write whole Mapping Tool.
        /// </summary>
        public static string CM_DATAMAPPING_EXECUTEGROUP {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_EXECUTEGROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write to Table.
        /// </summary>
        public static string CM_DATAMAPPING_EXECUTETABLE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_EXECUTETABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write the data to the SQL database table specified by the selected mapping rule.
        ///The connection to the database is defined in the selected rules&apos;s parent component..
        /// </summary>
        public static string CM_DATAMAPPING_EXECUTETABLE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_EXECUTETABLE_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write to active Tool.
        /// </summary>
        public static string CM_DATAMAPPING_EXECUTETOOL {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_EXECUTETOOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write the data to all rules of the active Mapping Tool..
        /// </summary>
        public static string CM_DATAMAPPING_EXECUTETOOL_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_EXECUTETOOL_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move down.
        /// </summary>
        public static string CM_DATAMAPPING_MOVEDOWN {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_MOVEDOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move up.
        /// </summary>
        public static string CM_DATAMAPPING_MOVEUP {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_MOVEUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview.
        /// </summary>
        public static string CM_DATAMAPPING_PREVIEWRULE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_PREVIEWRULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opens the preview window for the active &lt;DataMapping Tool/&gt;.
        /// </summary>
        public static string CM_DATAMAPPING_PREVIEWRULE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_PREVIEWRULE_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column.
        /// </summary>
        public static string CM_DATAMAPPING_RANGE_COLUMN {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_RANGE_COLUMN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Row.
        /// </summary>
        public static string CM_DATAMAPPING_RANGE_ROW {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_RANGE_ROW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Value.
        /// </summary>
        public static string CM_DATAMAPPING_RANGE_SINGLEVALUE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_RANGE_SINGLEVALUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        public static string CM_DATAMAPPING_RANGE_TABLE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_RANGE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Left.
        /// </summary>
        public static string CM_DATAMAPPING_REFPT_BOTTOMLEFT {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_REFPT_BOTTOMLEFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Left.
        /// </summary>
        public static string CM_DATAMAPPING_REFPT_TOPLEFT {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_REFPT_TOPLEFT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Right.
        /// </summary>
        public static string CM_DATAMAPPING_REFPT_TOPRIGHT {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_REFPT_TOPRIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string CM_DATAMAPPING_REMOVE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_REMOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component.
        /// </summary>
        public static string CM_DATAMAPPING_RIBBON_ADDCOMPONENTRULE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_RIBBON_ADDCOMPONENTRULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FaceData.
        /// </summary>
        public static string CM_DATAMAPPING_RIBBON_ADDFACERULE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_RIBBON_ADDFACERULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instance.
        /// </summary>
        public static string CM_DATAMAPPING_RIBBON_ADDINSTANCERULE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_RIBBON_ADDINSTANCERULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter.
        /// </summary>
        public static string CM_DATAMAPPING_RIBBON_ADDPARAMETERRULE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_RIBBON_ADDPARAMETERRULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume.
        /// </summary>
        public static string CM_DATAMAPPING_RIBBON_ADDVOLUMERULE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_RIBBON_ADDVOLUMERULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string CM_DATAMAPPING_RIBBON_DELETE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_RIBBON_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deletes the selected DM Rule..
        /// </summary>
        public static string CM_DATAMAPPING_RIBBON_DELETE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_RIBBON_DELETE_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component References.
        /// </summary>
        public static string CM_DATAMAPPING_TRAVERSAL_REFERENCES {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_TRAVERSAL_REFERENCES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subtree.
        /// </summary>
        public static string CM_DATAMAPPING_TRAVERSAL_SUBTREE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_TRAVERSAL_SUBTREE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subtree + References.
        /// </summary>
        public static string CM_DATAMAPPING_TRAVERSAL_SUBTREEANDREFERENCES {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_TRAVERSAL_SUBTREEANDREFERENCES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheet &apos;{0}&apos; of &apos;{1}&apos;».
        /// </summary>
        public static string CM_DATAMAPPING_WARNING_FORMAT {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_WARNING_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing data to the file may overwrite existing values..
        /// </summary>
        public static string CM_DATAMAPPING_WARNING_OVERRIDEDATA {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_WARNING_OVERRIDEDATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Mapping.
        /// </summary>
        public static string CM_DATAMAPPING_WARNING_TITLE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPING_WARNING_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Rule.
        /// </summary>
        public static string CM_DATAMAPPINGRIBBON_ADDRULE {
            get {
                return ResourceManager.GetString("CM_DATAMAPPINGRIBBON_ADDRULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adds a new DM Rule for the selected Data Mapping Tool..
        /// </summary>
        public static string CM_DATAMAPPINGRIBBON_ADDRULE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DATAMAPPINGRIBBON_ADDRULE_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rules.
        /// </summary>
        public static string CM_DATAMAPPINGRIBBON_RULEGROUP {
            get {
                return ResourceManager.GetString("CM_DATAMAPPINGRIBBON_RULEGROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Mapping.
        /// </summary>
        public static string CM_DATAMAPPINGRIBBON_TABHEADER {
            get {
                return ResourceManager.GetString("CM_DATAMAPPINGRIBBON_TABHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculation.
        /// </summary>
        public static string CM_DEFAULT_CALC_NAME {
            get {
                return ResourceManager.GetString("CM_DEFAULT_CALC_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ctrl+C.
        /// </summary>
        public static string CM_DEFAULT_KEYBINDING_COPY {
            get {
                return ResourceManager.GetString("CM_DEFAULT_KEYBINDING_COPY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shift+Del.
        /// </summary>
        public static string CM_DEFAULT_KEYBINDING_CUT {
            get {
                return ResourceManager.GetString("CM_DEFAULT_KEYBINDING_CUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Del.
        /// </summary>
        public static string CM_DEFAULT_KEYBINDING_DELETE {
            get {
                return ResourceManager.GetString("CM_DEFAULT_KEYBINDING_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ctrl+V.
        /// </summary>
        public static string CM_DEFAULT_KEYBINDING_PASTE {
            get {
                return ResourceManager.GetString("CM_DEFAULT_KEYBINDING_PASTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ctrl+S.
        /// </summary>
        public static string CM_DEFAULT_KEYBINDING_SAVE {
            get {
                return ResourceManager.GetString("CM_DEFAULT_KEYBINDING_SAVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string CM_DELETEDIALOG_CALCPROBLEM_ACTION_REMOVE {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_CALCPROBLEM_ACTION_REMOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace.
        /// </summary>
        public static string CM_DELETEDIALOG_CALCPROBLEM_ACTION_REPLACE {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_CALCPROBLEM_ACTION_REPLACE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unbind.
        /// </summary>
        public static string CM_DELETEDIALOG_CALCPROBLEM_ACTION_UNBIND {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_CALCPROBLEM_ACTION_UNBIND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value server is only available in read-only mode. The return value is unbound..
        /// </summary>
        public static string CM_DELETEDIALOG_CALCPROBLEM_NOWRITEACCESS {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_CALCPROBLEM_NOWRITEACCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: {1} ({2}).
        /// </summary>
        public static string CM_DELETEDIALOG_CALCPROBLEM_TEXT_FORMAT {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_CALCPROBLEM_TEXT_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input.
        /// </summary>
        public static string CM_DELETEDIALOG_CALCPROBLEM_TYPE_INPUT {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_CALCPROBLEM_TYPE_INPUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Return.
        /// </summary>
        public static string CM_DELETEDIALOG_CALCPROBLEM_TYPE_RETURN {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_CALCPROBLEM_TYPE_RETURN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are going to remove &apos;{0}&apos;. The following objects may be affected..
        /// </summary>
        public static string CM_DELETEDIALOG_HEADER {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep existing Inequality References.
        /// </summary>
        public static string CM_DELETEDIALOG_PARAMINEQ_HEADER {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_PARAMINEQ_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set reference to nil and keep reference position.
        /// </summary>
        public static string CM_DELETEDIALOG_REFPROBLEM_DELETE {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_REFPROBLEM_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep existing reference.
        /// </summary>
        public static string CM_DELETEDIALOG_REFPROBLEM_KEEP {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_REFPROBLEM_KEEP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep existing references.
        /// </summary>
        public static string CM_DELETEDIALOG_REFPROPBLEM_HEADER {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_REFPROPBLEM_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string CM_DELETEDIALOG_TITLE {
            get {
                return ResourceManager.GetString("CM_DELETEDIALOG_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string CM_DIALOG_CLOSE {
            get {
                return ResourceManager.GetString("CM_DIALOG_CLOSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value Pointers are positioned in different coordinate systems. Results may be corrupted..
        /// </summary>
        public static string CM_DIFFERENT_VALUEPOINTER_POSITION {
            get {
                return ResourceManager.GetString("CM_DIFFERENT_VALUEPOINTER_POSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Mapping Tool {0}.
        /// </summary>
        public static string CM_DMEDTITOR_EXTENSIONTOOLTIP {
            get {
                return ResourceManager.GetString("CM_DMEDTITOR_EXTENSIONTOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} &lt;DataMapping Tool/&gt;.
        /// </summary>
        public static string CM_DMEDTITOR_EXTENSIONTOOLTIPFORMAT {
            get {
                return ResourceManager.GetString("CM_DMEDTITOR_EXTENSIONTOOLTIPFORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Mapping Tool copy failed.
        /// </summary>
        public static string CM_DMERRORS_COPYFAILED {
            get {
                return ResourceManager.GetString("CM_DMERRORS_COPYFAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data transfer failed.
        /// </summary>
        public static string CM_DMERRORS_DATATRANSFERFAILED {
            get {
                return ResourceManager.GetString("CM_DMERRORS_DATATRANSFERFAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Executing the macro failed:.
        /// </summary>
        public static string CM_DMERRORS_MACROFAILED {
            get {
                return ResourceManager.GetString("CM_DMERRORS_MACROFAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing Data to Excel file failed:.
        /// </summary>
        public static string CM_DMERRORS_MSGBOX {
            get {
                return ResourceManager.GetString("CM_DMERRORS_MSGBOX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Mapping Tool Warning.
        /// </summary>
        public static string CM_DMERRORS_MSGBOX_TITLE {
            get {
                return ResourceManager.GetString("CM_DMERRORS_MSGBOX_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Mapping Tool failed.
        /// </summary>
        public static string CM_DMERRORS_TOOLFAILED {
            get {
                return ResourceManager.GetString("CM_DMERRORS_TOOLFAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Mapping Preview.
        /// </summary>
        public static string CM_DMPREVIEW_TITLE {
            get {
                return ResourceManager.GetString("CM_DMPREVIEW_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string CM_DMRULE_CATEGORY_GENERAL {
            get {
                return ResourceManager.GetString("CM_DMRULE_CATEGORY_GENERAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Traversal.
        /// </summary>
        public static string CM_DMRULE_CATEGORY_TRAVERSAL {
            get {
                return ResourceManager.GetString("CM_DMRULE_CATEGORY_TRAVERSAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Direction.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_DIRECTION {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_DIRECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Depth.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_MAXDEPTH {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_MAXDEPTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum Matches.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_MAXMATCHES {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_MAXMATCHES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_NAME {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write sequently.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_OFFSETCONSECUTIVE {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_OFFSETCONSECUTIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write group alignment.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_OFFSETPARENT {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_OFFSETPARENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter Range.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_PARAMRANGE {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_PARAMRANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_RANGESIZE {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_RANGESIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_RANGESTART {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_RANGESTART", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use reference point of parameter matrix.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_REFERENCEPOSITION_CONSECUTIVE {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_REFERENCEPOSITION_CONSECUTIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use reference point of parent parameter matrix.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_REFERENCEPOSITION_PARENT {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_REFERENCEPOSITION_PARENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheet Name.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_SHEETNAME {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_SHEETNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Traversal.
        /// </summary>
        public static string CM_DMRULE_PROPERTY_TRAVERSALSTRATEGY {
            get {
                return ResourceManager.GetString("CM_DMRULE_PROPERTY_TRAVERSALSTRATEGY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Filter Property.
        /// </summary>
        public static string CM_DMTOOL_ADD_PROPERTY {
            get {
                return ResourceManager.GetString("CM_DMTOOL_ADD_PROPERTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adds a UI to add another filter property..
        /// </summary>
        public static string CM_DMTOOL_ADD_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DMTOOL_ADD_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Copy.
        /// </summary>
        public static string CM_DMTOOL_CLONENAME {
            get {
                return ResourceManager.GetString("CM_DMTOOL_CLONENAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Copy ({1}).
        /// </summary>
        public static string CM_DMTOOL_CLONENAME_COLLISION {
            get {
                return ResourceManager.GetString("CM_DMTOOL_CLONENAME_COLLISION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}{1}{0}:{2}. ({3} in {4}).
        /// </summary>
        public static string CM_DMTOOL_COLLISIONNAME {
            get {
                return ResourceManager.GetString("CM_DMTOOL_COLLISIONNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicates the whole Data Mapping Tool..
        /// </summary>
        public static string CM_DMTOOL_COPY_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DMTOOL_COPY_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dis&amp;connected Values.
        /// </summary>
        public static string CM_DMTOOL_DEFAULTSHEET {
            get {
                return ResourceManager.GetString("CM_DMTOOL_DEFAULTSHEET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string CM_DMTOOL_EDIT_TITLE {
            get {
                return ResourceManager.GetString("CM_DMTOOL_EDIT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opens this window to allow editing of the selected rule&apos;s properties..
        /// </summary>
        public static string CM_DMTOOL_EDIT_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DMTOOL_EDIT_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sends the Data Mapping Tool to XML..
        /// </summary>
        public static string CM_DMTOOL_EXPORT_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DMTOOL_EXPORT_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Data Mapping Tool.
        /// </summary>
        public static string CM_DMTOOL_HEADER {
            get {
                return ResourceManager.GetString("CM_DMTOOL_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} (Import {1}).
        /// </summary>
        public static string CM_DMTOOL_IMPORT_NAME_FORMAT {
            get {
                return ResourceManager.GetString("CM_DMTOOL_IMPORT_NAME_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imports a Data Mapping Tool contained in another XML file..
        /// </summary>
        public static string CM_DMTOOL_IMPORT_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DMTOOL_IMPORT_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping Rule.
        /// </summary>
        public static string CM_DMTOOL_MAPPINGRULE_DEFAULTNAME {
            get {
                return ResourceManager.GetString("CM_DMTOOL_MAPPINGRULE_DEFAULTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping Rule {0}.
        /// </summary>
        public static string CM_DMTOOL_MAPPINGRULE_DEFAULTNAME_COLLISION {
            get {
                return ResourceManager.GetString("CM_DMTOOL_MAPPINGRULE_DEFAULTNAME_COLLISION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name of New Tool.
        /// </summary>
        public static string CM_DMTOOL_NEWNAME {
            get {
                return ResourceManager.GetString("CM_DMTOOL_NEWNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value will be referenced from values defined in {0}..
        /// </summary>
        public static string CM_DMTOOL_READRULE_DESCRIPTION {
            get {
                return ResourceManager.GetString("CM_DMTOOL_READRULE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Filter Property.
        /// </summary>
        public static string CM_DMTOOL_REMOVE_PROPERTY {
            get {
                return ResourceManager.GetString("CM_DMTOOL_REMOVE_PROPERTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the last Filter Property..
        /// </summary>
        public static string CM_DMTOOL_REMOVE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DMTOOL_REMOVE_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Input for {0}.
        /// </summary>
        public static string CM_DMTOOL_SELECTMAPPED_HEADER {
            get {
                return ResourceManager.GetString("CM_DMTOOL_SELECTMAPPED_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selects the content of the selected mapping rule..
        /// </summary>
        public static string CM_DMTOOL_SELECTMAPPED_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_DMTOOL_SELECTMAPPED_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component.
        /// </summary>
        public static string CM_DMTOOLEDITOR_ADDCOMPONENTRULE {
            get {
                return ResourceManager.GetString("CM_DMTOOLEDITOR_ADDCOMPONENTRULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FaceData.
        /// </summary>
        public static string CM_DMTOOLEDITOR_ADDFACERULE {
            get {
                return ResourceManager.GetString("CM_DMTOOLEDITOR_ADDFACERULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instance.
        /// </summary>
        public static string CM_DMTOOLEDITOR_ADDINSTANCERULE {
            get {
                return ResourceManager.GetString("CM_DMTOOLEDITOR_ADDINSTANCERULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter.
        /// </summary>
        public static string CM_DMTOOLEDITOR_ADDPARAMETERRULE {
            get {
                return ResourceManager.GetString("CM_DMTOOLEDITOR_ADDPARAMETERRULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume.
        /// </summary>
        public static string CM_DMTOOLEDITOR_ADDVOLUMERULE {
            get {
                return ResourceManager.GetString("CM_DMTOOLEDITOR_ADDVOLUMERULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mapping Rules.
        /// </summary>
        public static string CM_DMTOOLEDITOR_MAPPINGRULES {
            get {
                return ResourceManager.GetString("CM_DMTOOLEDITOR_MAPPINGRULES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        public static string CM_DMTOOLEDITOR_NAME {
            get {
                return ResourceManager.GetString("CM_DMTOOLEDITOR_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UnMapping Rules.
        /// </summary>
        public static string CM_DMTOOLEDITOR_UNMAPPINGRULES {
            get {
                return ResourceManager.GetString("CM_DMTOOLEDITOR_UNMAPPINGRULES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatically generated column.
        /// </summary>
        public static string CM_DMTOOLEXECUTE_COLUMNDESCRIPTION {
            get {
                return ResourceManager.GetString("CM_DMTOOLEXECUTE_COLUMNDESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Copy ({1}).
        /// </summary>
        public static string CM_DMTOOLEXECUTE_COPYTARGETNAME_COLLISION_FORMAT {
            get {
                return ResourceManager.GetString("CM_DMTOOLEXECUTE_COPYTARGETNAME_COLLISION_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Copy.
        /// </summary>
        public static string CM_DMTOOLEXECUTE_COPYTARGETNAME_FORMAT {
            get {
                return ResourceManager.GetString("CM_DMTOOLEXECUTE_COPYTARGETNAME_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sheet is not present anymore. A new sheet was created..
        /// </summary>
        public static string CM_DMTOOLEXECUTE_READRULE_SHEETNOTFOUND {
            get {
                return ResourceManager.GetString("CM_DMTOOLEXECUTE_READRULE_SHEETNOTFOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatically generated row.
        /// </summary>
        public static string CM_DMTOOLEXECUTE_ROWDESCRIPTION {
            get {
                return ResourceManager.GetString("CM_DMTOOLEXECUTE_ROWDESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IMPORT_TABLE.
        /// </summary>
        public static string CM_DMTOOLEXECUTE_TABLENAME {
            get {
                return ResourceManager.GetString("CM_DMTOOLEXECUTE_TABLENAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ceiling.
        /// </summary>
        public static string CM_DMTOOLFILTER_FACETYPE_CEILING {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTER_FACETYPE_CEILING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floor.
        /// </summary>
        public static string CM_DMTOOLFILTER_FACETYPE_FLOOR {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTER_FACETYPE_FLOOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Floor or Ceiling.
        /// </summary>
        public static string CM_DMTOOLFILTER_FACETYPE_FLOORORCEILING {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTER_FACETYPE_FLOORORCEILING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wall.
        /// </summary>
        public static string CM_DMTOOLFILTER_FACETYPE_WALL {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTER_FACETYPE_WALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string CM_DMTOOLFILTERPROP_CATEGORY {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTERPROP_CATEGORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Facetype.
        /// </summary>
        public static string CM_DMTOOLFILTERPROP_FACETYPE {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTERPROP_FACETYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Identification.
        /// </summary>
        public static string CM_DMTOOLFILTERPROP_FILEID {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTERPROP_FILEID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Tag.
        /// </summary>
        public static string CM_DMTOOLFILTERPROP_FILETAG {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTERPROP_FILETAG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string CM_DMTOOLFILTERPROP_INSTANCETYPE {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTERPROP_INSTANCETYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Realized.
        /// </summary>
        public static string CM_DMTOOLFILTERPROP_ISREALIZED {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTERPROP_ISREALIZED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string CM_DMTOOLFILTERPROP_NAME {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTERPROP_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Propagation.
        /// </summary>
        public static string CM_DMTOOLFILTERPROP_PROPAGATION {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTERPROP_PROPAGATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slot.
        /// </summary>
        public static string CM_DMTOOLFILTERPROP_SLOT {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTERPROP_SLOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit.
        /// </summary>
        public static string CM_DMTOOLFILTERPROP_UNIT {
            get {
                return ResourceManager.GetString("CM_DMTOOLFILTERPROP_UNIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Library.
        /// </summary>
        public static string CM_DMTOOLLIB_EXPORT_TITLE {
            get {
                return ResourceManager.GetString("CM_DMTOOLLIB_EXPORT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Library.
        /// </summary>
        public static string CM_DMTOOLLIB_IMPORT_TITLE {
            get {
                return ResourceManager.GetString("CM_DMTOOLLIB_IMPORT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component Id.
        /// </summary>
        public static string CM_DMTOOLPROP_COMP_ID {
            get {
                return ResourceManager.GetString("CM_DMTOOLPROP_COMP_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component Name.
        /// </summary>
        public static string CM_DMTOOLPROP_COMP_NAME {
            get {
                return ResourceManager.GetString("CM_DMTOOLPROP_COMP_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component Slot.
        /// </summary>
        public static string CM_DMTOOLPROP_COMP_SLOT {
            get {
                return ResourceManager.GetString("CM_DMTOOLPROP_COMP_SLOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Area.
        /// </summary>
        public static string CM_DMTOOLPROP_FACE_AREA {
            get {
                return ResourceManager.GetString("CM_DMTOOLPROP_FACE_AREA", resourceCulture);
            }
        }
    }
}
