using System.Collections.Generic;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// The operation with which data was put into the <see cref="ICopyPasteService"/>
    /// </summary>
    public enum CopyCutType
    {
        /// <summary>
        /// Nothing is held
        /// </summary>
        None,
        /// <summary>
        /// The data was copied: pasting leaves the source as it is
        /// </summary>
        Copy,
        /// <summary>
        /// The data was cut: pasting moves it away from its source
        /// </summary>
        Cut,
    }

    /// <summary>
    /// Holds the data of copy, cut and paste inside the application
    /// </summary>
    public interface ICopyPasteService
    {
        /// <summary>
        /// The copied or cut data. Null when nothing is held
        /// </summary>
        IEnumerable<object> DataObject { get; }

        /// <summary>
        /// Whether the data was copied or cut
        /// </summary>
        CopyCutType Operation { get; }

        /// <summary>
        /// Puts data into the service, replacing what was held before
        /// </summary>
        /// <param name="operation">Whether the data is copied or cut</param>
        /// <param name="dataObject">The data</param>
        void SetData(CopyCutType operation, IEnumerable<object> dataObject);

        /// <summary>
        /// Removes the held data
        /// </summary>
        void Clear();
    }
}
