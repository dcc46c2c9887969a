namespace SIMULTAN {
    using System;
    
    
    public partial class Lang {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Multithreshold ähnelt.
        /// </summary>
        public static string SP_VALUE_MAPPING_METHOD_MULTITHRESHOLD {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_METHOD_MULTITHRESHOLD", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No Valuemappings found ähnelt.
        /// </summary>
        public static string SP_VALUE_MAPPING_NO_MAPPINGS {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_NO_MAPPINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Prefilter applied: ähnelt.
        /// </summary>
        public static string SP_VALUE_MAPPING_PREFILTER {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_PREFILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Valuemapping ähnelt.
        /// </summary>
        public static string SP_VALUE_MAPPING_TOOL_TITLE {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_TOOL_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Table Index is used ähnelt.
        /// </summary>
        public static string SP_VALUE_MAPPING_WIDGET_INDEX_USAGE {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_WIDGET_INDEX_USAGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Column index: ähnelt.
        /// </summary>
        public static string SP_VALUE_MAPPING_WIDGET_INDEX_USAGE_COLUMN {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_WIDGET_INDEX_USAGE_COLUMN", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Row index: ähnelt.
        /// </summary>
        public static string SP_VALUE_MAPPING_WIDGET_INDEX_USAGE_ROW {
            get {
                return ResourceManager.GetString("SP_VALUE_MAPPING_WIDGET_INDEX_USAGE_ROW", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Value Mapping ähnelt.
        /// </summary>
        public static string sp_valuemapping {
            get {
                return ResourceManager.GetString("sp_valuemapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zooms the current view to the selected SpaceFunction geometry ähnelt.
        /// </summary>
        public static string SP_ZOOMTO_GEOMETRY_TOOLTIP {
            get {
                return ResourceManager.GetString("SP_ZOOMTO_GEOMETRY_TOOLTIP", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die split ähnelt.
        /// </summary>
        public static string split {
            get {
                return ResourceManager.GetString("split", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die string param icon ähnelt.
        /// </summary>
        public static string string_param_icon {
            get {
                return ResourceManager.GetString("string_param_icon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export Current Taxonomies ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_EXPORT {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_EXPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die JSON files|*.json ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_EXPORT_FILTER {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_EXPORT_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy Taxonomy JSON content to clipboard ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_EXPORT_JSON_CLIPBOARD {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_EXPORT_JSON_CLIPBOARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Import ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_IMPORT {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_IMPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invalid file ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_IMPORT_ERROR {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_IMPORT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die JSON files (*.json)|*.json ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_IMPORT_FILTER {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_IMPORT_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Import Taxonomy JSON from clipboard ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_IMPORT_JSON_CLIPBOARD {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_IMPORT_JSON_CLIPBOARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Key not found ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_IMPORT_KEY_NOT_FOUND {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_IMPORT_KEY_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Import and merge into existing taxonomies ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_IMPORT_MERGE {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_IMPORT_MERGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Imported ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_IMPORT_SUCCESS {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_IMPORT_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Imported, but there were some problems ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_IMPORT_SUCCESS_SKIP {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_IMPORT_SUCCESS_SKIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Save Taxonomy ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_UPDATE {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Copy Taxonomy JSON content to clipboard ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_UPDATE_CLIPBOARD {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_UPDATE_CLIPBOARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Save Taxonomy to JSON ähnelt.
        /// </summary>
        public static string TAX_TAXONOMY_UPDATE_FILE {
            get {
                return ResourceManager.GetString("TAX_TAXONOMY_UPDATE_FILE", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die taxonomy ähnelt.
        /// </summary>
        public static string taxonomy {
            get {
                return ResourceManager.GetString("taxonomy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die taxonomy entry ähnelt.
        /// </summary>
        public static string taxonomy_entry {
            get {
                return ResourceManager.GetString("taxonomy_entry", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die taxonomy entry disabled ähnelt.
        /// </summary>
        public static string taxonomy_entry_disabled {
            get {
                return ResourceManager.GetString("taxonomy_entry_disabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die taxonomy entry selected ähnelt.
        /// </summary>
        public static string taxonomy_entry_selected {
            get {
                return ResourceManager.GetString("taxonomy_entry_selected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die FN_TAXONOMY_Terms ähnelt.
        /// </summary>
        public static string TermsDocument {
            get {
                return ResourceManager.GetString("TermsDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ToEnd ähnelt.
        /// </summary>
        public static string ToEnd_16x {
            get {
                return ResourceManager.GetString("ToEnd_16x", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ToStart ähnelt.
        /// </summary>
        public static string ToStart_16x {
            get {
                return ResourceManager.GetString("ToStart_16x", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap trace_backw {
            get {
                object obj = ResourceManager.GetObject("trace_backw", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap trace_backw_comp {
            get {
                object obj = ResourceManager.GetObject("trace_backw_comp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap trace_forw {
            get {
                object obj = ResourceManager.GetObject("trace_forw", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap trace_forw_comp {
            get {
                object obj = ResourceManager.GetObject("trace_forw_comp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add Taxonomy ähnelt.
        /// </summary>
        public static string TX_ADD_TAXONOMY {
            get {
                return ResourceManager.GetString("TX_ADD_TAXONOMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Add Taxonomy Entry ähnelt.
        /// </summary>
        public static string TX_ADD_TAXONOMY_ENTRY {
            get {
                return ResourceManager.GetString("TX_ADD_TAXONOMY_ENTRY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invariant Culture ähnelt.
        /// </summary>
        public static string TX_INVARIANT_CULTURE_NAME {
            get {
                return ResourceManager.GetString("TX_INVARIANT_CULTURE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Language ähnelt.
        /// </summary>
        public static string TX_LANGUAGE {
            get {
                return ResourceManager.GetString("TX_LANGUAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} - {1} ähnelt.
        /// </summary>
        public static string TX_LOCALIZATION_LANGCODE_FORMAT {
            get {
                return ResourceManager.GetString("TX_LOCALIZATION_LANGCODE_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die [{0}]: ähnelt.
        /// </summary>
        public static string TX_LOCALIZATION_PLACEHOLDER_FORMAT {
            get {
                return ResourceManager.GetString("TX_LOCALIZATION_PLACEHOLDER_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The entered key is already in use ähnelt.
        /// </summary>
        public static string TX_MESSAGE_KEY_IN_USE {
            get {
                return ResourceManager.GetString("TX_MESSAGE_KEY_IN_USE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;new key&gt; ähnelt.
        /// </summary>
        public static string TX_NEW_ENTRY_PLACEHOLDER {
            get {
                return ResourceManager.GetString("TX_NEW_ENTRY_PLACEHOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;new taxonomy&gt; ähnelt.
        /// </summary>
        public static string TX_NEW_TAXONOMY_PLACEHOLDER {
            get {
                return ResourceManager.GetString("TX_NEW_TAXONOMY_PLACEHOLDER", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Debug ähnelt.
        /// </summary>
        public static string TX_PROP_CAT_DEBUG {
            get {
                return ResourceManager.GetString("TX_PROP_CAT_DEBUG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Duplicate Translation ähnelt.
        /// </summary>
        public static string TX_PROP_DUPLICATE_TRANSLATION {
            get {
                return ResourceManager.GetString("TX_PROP_DUPLICATE_TRANSLATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Duplicates this translation ähnelt.
        /// </summary>
        public static string TX_PROP_DUPLICATE_TRANSLATION_TOOLTIP {
            get {
                return ResourceManager.GetString("TX_PROP_DUPLICATE_TRANSLATION_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Move Translation ähnelt.
        /// </summary>
        public static string TX_PROP_MOVE_TRANSLATION {
            get {
                return ResourceManager.GetString("TX_PROP_MOVE_TRANSLATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Moves the selected translation entry to the current taxonomy entry ähnelt.
        /// </summary>
        public static string TX_PROP_MOVE_TRANSLATION_TOOLTIP {
            get {
                return ResourceManager.GetString("TX_PROP_MOVE_TRANSLATION_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Multiple selected ähnelt.
        /// </summary>
        public static string TX_PROP_MULTIPLE {
            get {
                return ResourceManager.GetString("TX_PROP_MULTIPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die General ähnelt.
        /// </summary>
        public static string TX_PROP_TAX_CATEGORY_GENERAL {
            get {
                return ResourceManager.GetString("TX_PROP_TAX_CATEGORY_GENERAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deletable ähnelt.
        /// </summary>
        public static string TX_PROP_TAX_DELETABLE {
            get {
                return ResourceManager.GetString("TX_PROP_TAX_DELETABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Notes ähnelt.
        /// </summary>
        public static string TX_PROP_TAX_DESCRIPTION {
            get {
                return ResourceManager.GetString("TX_PROP_TAX_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Id ähnelt.
        /// </summary>
        public static string TX_PROP_TAX_ID {
            get {
                return ResourceManager.GetString("TX_PROP_TAX_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Key ähnelt.
        /// </summary>
        public static string TX_PROP_TAX_KEY {
            get {
                return ResourceManager.GetString("TX_PROP_TAX_KEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string TX_PROP_TAX_NAME {
            get {
                return ResourceManager.GetString("TX_PROP_TAX_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read Only ähnelt.
        /// </summary>
        public static string TX_PROP_TAX_READONLY {
            get {
                return ResourceManager.GetString("TX_PROP_TAX_READONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Remove ähnelt.
        /// </summary>
        public static string TX_REMOVE {
            get {
                return ResourceManager.GetString("TX_REMOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Remove Taxonomy ähnelt.
        /// </summary>
        public static string TX_REMOVE_TAXONOMY {
            get {
                return ResourceManager.GetString("TX_REMOVE_TAXONOMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Remove Taxonomy Entry ähnelt.
        /// </summary>
        public static string TX_REMOVE_TAXONOMY_ENTRY {
            get {
                return ResourceManager.GetString("TX_REMOVE_TAXONOMY_ENTRY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Import / Export ähnelt.
        /// </summary>
        public static string TX_RIBBON_IMPORT_EXPORT {
            get {
                return ResourceManager.GetString("TX_RIBBON_IMPORT_EXPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die New ähnelt.
        /// </summary>
        public static string TX_RIBBON_NEW {
            get {
                return ResourceManager.GetString("TX_RIBBON_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Available Languages ähnelt.
        /// </summary>
        public static string TX_SELECT_LANGUAGE_TITLE {
            get {
                return ResourceManager.GetString("TX_SELECT_LANGUAGE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Filter ähnelt.
        /// </summary>
        public static string TX_TAX_FILTER_PLACEHOLDER {
            get {
                return ResourceManager.GetString("TX_TAX_FILTER_PLACEHOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;new&gt; ähnelt.
        /// </summary>
        public static string TX_TAXONOMY_DEFAULT_KEY {
            get {
                return ResourceManager.GetString("TX_TAXONOMY_DEFAULT_KEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &lt;new&gt; ähnelt.
        /// </summary>
        public static string TX_TAXONOMY_ENTRY_DEFAULT_KEY {
            get {
                return ResourceManager.GetString("TX_TAXONOMY_ENTRY_DEFAULT_KEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} (new) ähnelt.
        /// </summary>
        public static string TX_TAXONOMY_ENTRY_DEFAULT_KEY_FORMAT {
            get {
                return ResourceManager.GetString("TX_TAXONOMY_ENTRY_DEFAULT_KEY_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Taxonomy ähnelt.
        /// </summary>
        public static string TX_TAXSELECT_TITLE {
            get {
                return ResourceManager.GetString("TX_TAXSELECT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Taxonomy ähnelt.
        /// </summary>
        public static string TX_TITLE {
            get {
                return ResourceManager.GetString("TX_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Undo ähnelt.
        /// </summary>
        public static string Undo_16x {
            get {
                return ResourceManager.GetString("Undo_16x", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die unsplit ähnelt.
        /// </summary>
        public static string unsplit {
            get {
                return ResourceManager.GetString("unsplit", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die update plugin ähnelt.
        /// </summary>
        public static string update_plugin {
            get {
                return ResourceManager.GetString("update_plugin", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User ähnelt.
        /// </summary>
        public static string user {
            get {
                return ResourceManager.GetString("user", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die R2 ähnelt.
        /// </summary>
        public static string UTIL_DEFAULT_DOUBLE_FORMAT {
            get {
                return ResourceManager.GetString("UTIL_DEFAULT_DOUBLE_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∞ ähnelt.
        /// </summary>
        public static string UTIL_DOUBLE_INF {
            get {
                return ResourceManager.GetString("UTIL_DOUBLE_INF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Infinity ähnelt.
        /// </summary>
        public static string UTIL_DOUBLE_INF_TEXT {
            get {
                return ResourceManager.GetString("UTIL_DOUBLE_INF_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ∞ ähnelt.
        /// </summary>
        public static string UTIL_DOUBLE_MINUSINF {
            get {
                return ResourceManager.GetString("UTIL_DOUBLE_MINUSINF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Negative infinity ähnelt.
        /// </summary>
        public static string UTIL_DOUBLE_MINUSINF_TEXT {
            get {
                return ResourceManager.GetString("UTIL_DOUBLE_MINUSINF_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ? ähnelt.
        /// </summary>
        public static string UTIL_DOUBLE_NAN {
            get {
                return ResourceManager.GetString("UTIL_DOUBLE_NAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die {0} - {1} ähnelt.
        /// </summary>
        public static string UTIL_GENERAL_COLLISION_FORMAT {
            get {
                return ResourceManager.GetString("UTIL_GENERAL_COLLISION_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ValueField ähnelt.
        /// </summary>
        public static string valuefield {
            get {
                return ResourceManager.GetString("valuefield", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap vector_result_merge {
            get {
                object obj = ResourceManager.GetObject("vector_result_merge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap vector_result_separate {
            get {
                object obj = ResourceManager.GetObject("vector_result_separate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die view_align ähnelt.
        /// </summary>
        public static string view_align {
            get {
                return ResourceManager.GetString("view_align", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die view_arrows ähnelt.
        /// </summary>
        public static string view_arrows {
            get {
                return ResourceManager.GetString("view_arrows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ViewCube_EN {
            get {
                object obj = ResourceManager.GetObject("ViewCube_EN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die visibility_all_OFF ähnelt.
        /// </summary>
        public static string visibility_all_OFF {
            get {
                return ResourceManager.GetString("visibility_all_OFF", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die visibility_all_ON ähnelt.
        /// </summary>
        public static string visibility_all_ON {
            get {
                return ResourceManager.GetString("visibility_all_ON", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die visibility_one_OFF ähnelt.
        /// </summary>
        public static string visibility_one_OFF {
            get {
                return ResourceManager.GetString("visibility_one_OFF", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die visibility_one_ON ähnelt.
        /// </summary>
        public static string visibility_one_ON {
            get {
                return ResourceManager.GetString("visibility_one_ON", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die visibility_selected_only ähnelt.
        /// </summary>
        public static string visibility_selected_only {
            get {
                return ResourceManager.GetString("visibility_selected_only", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die warning ähnelt.
        /// </summary>
        public static string warning {
            get {
                return ResourceManager.GetString("warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap xcomp_map_Display {
            get {
                object obj = ResourceManager.GetObject("xcomp_map_Display", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap xcomp_switch_Comp_COPY {
            get {
                object obj = ResourceManager.GetObject("xcomp_switch_Comp_COPY", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap xcomp_switch_Comp_REF {
            get {
                object obj = ResourceManager.GetObject("xcomp_switch_Comp_REF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap xcomp_switch_FN {
            get {
                object obj = ResourceManager.GetObject("xcomp_switch_FN", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap xcomp_switch_FN_geometric {
            get {
                object obj = ResourceManager.GetObject("xcomp_switch_FN_geometric", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap xcomp_switch_FN_geometricrep {
            get {
                object obj = ResourceManager.GetObject("xcomp_switch_FN_geometricrep", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap xcomp_switch_FN_hascomponent {
            get {
                object obj = ResourceManager.GetObject("xcomp_switch_FN_hascomponent", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die zoom_all ähnelt.
        /// </summary>
        public static string zoom_all {
            get {
                return ResourceManager.GetString("zoom_all", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die zoom_selected ähnelt.
        /// </summary>
        public static string zoom_selected {
            get {
                return ResourceManager.GetString("zoom_selected", resourceCulture);
            }
        }
    }
}
