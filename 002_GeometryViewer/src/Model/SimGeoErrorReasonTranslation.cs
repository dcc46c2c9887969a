using SIMULTAN;
using SIMULTAN.Serializer.SimGeo;
using System;
using System.Collections.Generic;
using System.Windows;

namespace GeometryViewer.Model
{
    /// <summary>
    /// Provides a translation dictionary for SimGeoErrorReasons
    /// </summary>
    public static class SimGeoErrorReasonTranslation
    {
        /// <summary>
        /// A dictionary that defines the error messages for the <see cref="SimGeoErrorArgs.ErrorReason"/> property of <see cref="SimGeoFileErrorArgs"/>
        /// </summary>
        public static Dictionary<SimGeoIOErrorReason, String> Translation { get; } = new Dictionary<SimGeoIOErrorReason, string>()
        {
            {SimGeoIOErrorReason.FailedToLoadReference, Lang.GEO_FAILED_TO_LOAD_LINKED_FILE },
            {SimGeoIOErrorReason.FailedToConvertReference, Lang.GEO_FAILED_TO_CONVERT_REFERENCE},
            {SimGeoIOErrorReason.FailedSameId, Lang.GEO_FAILED_SAME_ID},
        };
    }
}
