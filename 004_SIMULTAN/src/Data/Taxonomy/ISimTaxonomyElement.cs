namespace SIMULTAN.Data.Taxonomy
{
    /// <summary>
    /// A taxonomy or a taxonomy entry: an element which owns a <see cref="SimTaxonomyLocalization"/>
    /// </summary>
    internal interface ISimTaxonomyElement
    {
        /// <summary>
        /// The taxonomy of the element (the taxonomy itself for a taxonomy)
        /// </summary>
        SimTaxonomy Taxonomy { get; }

        /// <summary>
        /// Called by the localization when one of its languages has changed
        /// </summary>
        void OnLocalizationChanged();
    }
}
