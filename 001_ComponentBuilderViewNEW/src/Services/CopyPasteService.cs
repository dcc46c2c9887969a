/*
 * Holds the most recent copy or cut, meaning the kind of operation and the objects involved.
 * SetData replaces both as a pair, and Clear resets them to no operation with no data.
 */
using SIMULTAN.UI.Services;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.Services
{
    public class CopyPasteService : SIMULTAN.UI.Services.ICopyPasteService
    {
        public IEnumerable<object> DataObject { get; private set; }
        public CopyCutType Operation { get; private set; }

        public void SetData(CopyCutType operation, IEnumerable<object> dataObject)
        {
            DataObject = dataObject;
            Operation = operation;
        }

        public void Clear()
        {
            Operation = CopyCutType.None;
            DataObject = null;
        }
    }
}
