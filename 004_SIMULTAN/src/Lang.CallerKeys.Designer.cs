namespace SIMULTAN {
    using System;
    
    
    public partial class Lang {

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_PROP_COLOR {
            get {
                return ResourceManager.GetString("CM_PROP_COLOR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_PROP_DESCRIPTION {
            get {
                return ResourceManager.GetString("CM_PROP_DESCRIPTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_PROP_HEIGHT {
            get {
                return ResourceManager.GetString("CM_PROP_HEIGHT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_PROP_POSITION_X {
            get {
                return ResourceManager.GetString("CM_PROP_POSITION_X", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_PROP_POSITION_Y {
            get {
                return ResourceManager.GetString("CM_PROP_POSITION_Y", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_PROP_SOURCE {
            get {
                return ResourceManager.GetString("CM_PROP_SOURCE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_PROP_TARGET {
            get {
                return ResourceManager.GetString("CM_PROP_TARGET", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_PROP_WIDTH {
            get {
                return ResourceManager.GetString("CM_PROP_WIDTH", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VALUEFIELDS_CSVIMPORT {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_CSVIMPORT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VALUEFIELDS_CSVIMPORT_EMPTYCSVERROR {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_CSVIMPORT_EMPTYCSVERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VALUEFIELDS_CSVIMPORT_ERROR_COLUMNCOUNTMISSMATCH {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_CSVIMPORT_ERROR_COLUMNCOUNTMISSMATCH", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VALUEFIELDS_CSVIMPORT_ERROR_PARSEFAIL {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_CSVIMPORT_ERROR_PARSEFAIL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VALUEFIELDS_CSVIMPORT_ERROR_TOOFEWCOLUMNS {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_CSVIMPORT_ERROR_TOOFEWCOLUMNS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VALUEFIELDS_CSVIMPORT_ERROR_TOOFEWROWS {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_CSVIMPORT_ERROR_TOOFEWROWS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VALUEFIELDS_CSVIMPORT_TITLE {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_CSVIMPORT_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VALUEFIELDS_CSV_DECIMALDELIMITER_ISSAME {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_CSV_DECIMALDELIMITER_ISSAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VALUEFIELDS_CSV_DECIMALSEP_ISMISSING {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_CSV_DECIMALSEP_ISMISSING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VALUEFIELDS_CSV_DELIMITER_ISMISSING {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_CSV_DELIMITER_ISMISSING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VALUEFIELDS_CSV_EXPORTDIALOG_TITLE {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_CSV_EXPORTDIALOG_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VALUEFIELDS_CSV_UPDATEDIALOG_TITLE {
            get {
                return ResourceManager.GetString("CM_VALUEFIELDS_CSV_UPDATEDIALOG_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VECTORCALCHELP_CATEGORIES {
            get {
                return ResourceManager.GetString("CM_VECTORCALCHELP_CATEGORIES", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VECTORCALCHELP_MATRIXMULTIPLICATION {
            get {
                return ResourceManager.GetString("CM_VECTORCALCHELP_MATRIXMULTIPLICATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VECTORCALCHELP_MINMAX {
            get {
                return ResourceManager.GetString("CM_VECTORCALCHELP_MINMAX", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VECTORCALCHELP_SELECTION {
            get {
                return ResourceManager.GetString("CM_VECTORCALCHELP_SELECTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VECTORCALCHELP_SUMS {
            get {
                return ResourceManager.GetString("CM_VECTORCALCHELP_SUMS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VECTORCALCHELP_UNARYOPERATIONS {
            get {
                return ResourceManager.GetString("CM_VECTORCALCHELP_UNARYOPERATIONS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VECTORCALCHELP_VECTORMULTIPLICATION {
            get {
                return ResourceManager.GetString("CM_VECTORCALCHELP_VECTORMULTIPLICATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VECTORCALC_CONFIRM_RESET_CONTENT {
            get {
                return ResourceManager.GetString("CM_VECTORCALC_CONFIRM_RESET_CONTENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_VECTORCALC_CONFIRM_RESET_TITLE {
            get {
                return ResourceManager.GetString("CM_VECTORCALC_CONFIRM_RESET_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_WARNING {
            get {
                return ResourceManager.GetString("CM_WARNING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_WARN_LOOSE_WRITE_ACCESS {
            get {
                return ResourceManager.GetString("CM_WARN_LOOSE_WRITE_ACCESS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_WARN_LOOSE_WRITE_ACCESS_TITLE {
            get {
                return ResourceManager.GetString("CM_WARN_LOOSE_WRITE_ACCESS_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string CM_WINDOW_TITLE_NETWORKS {
            get {
                return ResourceManager.GetString("CM_WINDOW_TITLE_NETWORKS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string COM_SIMNW_EDITOR_PROPS_GEOMETRY {
            get {
                return ResourceManager.GetString("COM_SIMNW_EDITOR_PROPS_GEOMETRY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EP_GEOLAND_DISPLAY_NAME {
            get {
                return ResourceManager.GetString("EP_GEOLAND_DISPLAY_NAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EP_MAIN_MSGBOX_PROVIDER_NOT_LOADED {
            get {
                return ResourceManager.GetString("EP_MAIN_MSGBOX_PROVIDER_NOT_LOADED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string EXC_ARGUMENT_NULL {
            get {
                return ResourceManager.GetString("EXC_ARGUMENT_NULL", resourceCulture);
            }
        }
    }
}
