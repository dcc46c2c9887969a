namespace GeometryViewer.View.ValueMappings
{
    /// <summary>
    /// Interaction logic for ValueMappingControl.xaml
    /// </summary>
    public partial class ValueMappingControl
    {
        /// <summary>
        /// Builds the panel by loading its markup-defined layout.
        /// </summary>
        public ValueMappingControl()
        {
            InitializeComponent();
        }
    }
}
