using SIMULTAN.Data.MultiValues;
using static SIMULTAN.Lang;
using SIMULTAN.Serializer.CSV;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// Translations for errors occuring when importing CSV files
    /// </summary>
    public static class CSVImportExceptionTranslations
    {
        /// <summary>
        /// Access to translations
        /// </summary>
        public static Dictionary<CSVImportExceptionReason, string> Translation { get; } = new Dictionary<CSVImportExceptionReason, string>()
        {
            { CSVImportExceptionReason.EmptyCsv, CM_VALUEFIELDS_CSVIMPORT_EMPTYCSVERROR },
            { CSVImportExceptionReason.NotEnoughRows, CM_VALUEFIELDS_CSVIMPORT_ERROR_TOOFEWROWS },
            { CSVImportExceptionReason.NotEnoughColumns, CM_VALUEFIELDS_CSVIMPORT_ERROR_TOOFEWCOLUMNS },
            { CSVImportExceptionReason.ColumnCountMissmatch, CM_VALUEFIELDS_CSVIMPORT_ERROR_COLUMNCOUNTMISSMATCH },
            { CSVImportExceptionReason.ParseFailed, CM_VALUEFIELDS_CSVIMPORT_ERROR_PARSEFAIL },
        };
    }
}
