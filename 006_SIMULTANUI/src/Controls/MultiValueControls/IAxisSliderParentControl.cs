using SIMULTAN.Data.MultiValues;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    /// <summary>
    /// The control a <see cref="MultiValueAxisSlider"/> belongs to: inserts axis values on the slider's commands
    /// </summary>
    public interface IAxisSliderParentControl
    {
        /// <summary>
        /// Inserts a value into an axis of the shown value field
        /// </summary>
        /// <param name="axis">The axis</param>
        /// <param name="index">The index the new value gets</param>
        void InsertAxis(SimMultiValueField3D.Axis axis, int index);
    }

    /// <summary>
    /// A value shown on a <see cref="MultiValueAxisSlider"/>, placed by the slider
    /// </summary>
    public interface IAxisSliderElement
    {
        /// <summary>
        /// The distance of the value's mark from the start of the slider
        /// </summary>
        double Offset { get; set; }
    }
}
