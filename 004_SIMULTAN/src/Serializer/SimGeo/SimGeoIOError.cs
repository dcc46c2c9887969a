namespace SIMULTAN.Serializer.SimGeo
{
    /// <summary>
    /// Reasons for errors while reading geometry files
    /// </summary>
    public enum SimGeoIOErrorReason
    {
        /// <summary>
        /// A linked model could not be loaded. Data: the file name
        /// </summary>
        FailedToLoadReference,
        /// <summary>
        /// The resource of a linked model does not exist in the project. Data: the resource key
        /// </summary>
        FailedToConvertReference,
        /// <summary>
        /// Two elements of the file use the same id. The later element is skipped. Data: the id, the element name
        /// </summary>
        FailedSameId,
    }

    /// <summary>
    /// An error found while reading a geometry file
    /// </summary>
    public class SimGeoIOError
    {
        /// <summary>
        /// The reason
        /// </summary>
        public SimGeoIOErrorReason Reason { get; }
        /// <summary>
        /// Values for the message of the reason
        /// </summary>
        public object[] Data { get; }

        /// <summary>
        /// Initializes a new instance of the SimGeoIOError class
        /// </summary>
        /// <param name="reason">The reason</param>
        /// <param name="data">Values for the message of the reason</param>
        public SimGeoIOError(SimGeoIOErrorReason reason, object[] data)
        {
            this.Reason = reason;
            this.Data = data;
        }
    }

    /// <summary>
    /// Reasons for warnings while importing geometry
    /// </summary>
    public enum ImportWarningReason
    {
        /// <summary>
        /// A file referenced by the imported file does not exist. Data: the file name
        /// </summary>
        FileToReferenceNotFound,
        /// <summary>
        /// The file could not be imported. Data: the file name, the error message
        /// </summary>
        ImportFailure,
    }

    /// <summary>
    /// A warning produced while importing geometry
    /// </summary>
    public class ImportWarningMessage
    {
        /// <summary>
        /// The reason
        /// </summary>
        public ImportWarningReason Reason { get; }
        /// <summary>
        /// Values for the message of the reason
        /// </summary>
        public object[] Data { get; }

        /// <summary>
        /// Initializes a new instance of the ImportWarningMessage class
        /// </summary>
        /// <param name="reason">The reason</param>
        /// <param name="data">Values for the message of the reason</param>
        public ImportWarningMessage(ImportWarningReason reason, object[] data)
        {
            this.Reason = reason;
            this.Data = data;
        }
    }
}
