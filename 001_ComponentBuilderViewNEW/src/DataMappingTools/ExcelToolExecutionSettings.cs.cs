namespace ComponentBuilder.ViewNEW.DataMappingTools
{
    /// <summary>
    /// Contains the settings for executing a <see cref="SIMULTAN.DataMapping.SimDataMappingTool"/> on an Excel file
    /// </summary>
    public struct ExcelToolExecutionSettings
    {
        /// <summary>
        /// Should the Excel File be overwritten?
        /// </summary>
        public bool OverrideExcelFile { get; set; }

        /// <summary>
        /// Should the parameter results be overwritten?
        /// </summary>
        public bool OverrideResults { get; set; }
    }
}
