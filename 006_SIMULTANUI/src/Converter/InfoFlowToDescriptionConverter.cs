/*
 * Converts a SimInfoFlow value to its localized description through a static table. It throws when
 * a value has no entry and returns null for input that is not a SimInfoFlow. The table has the
 * same six keys as InfoFlowToCharConverter.AllValues, which holds the character form of each flow.
 */
using SIMULTAN.Data.Components;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Converts <see cref="SimInfoFlow"/> values to their coresponding string representation
    /// </summary>
    public class InfoFlowToDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// The table is private and filled once, at type initialization. An enum member without a
        /// pair here makes Convert throw.
        /// </summary>
        private static readonly Dictionary<SimInfoFlow, string> AllValues = new Dictionary<SimInfoFlow, string>()
        {
            {SimInfoFlow.Input, Lang.CM_INFOFLOW_INPUT},
            {SimInfoFlow.Output, Lang.CM_INFOFLOW_OUTPUT },
            {SimInfoFlow.BiDirectional, Lang.CM_INFOFLOW_MIXED },
            {SimInfoFlow.FromReference, Lang.CM_INFOFLOW_REF_IN},
            {SimInfoFlow.CalculationIn, Lang.CM_INFOFLOW_CALC_IN },
            {SimInfoFlow.FromExternal, Lang.CM_INFOFLOW_EXTERNAL_IN }
        };

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SimInfoFlow infoFlow)
            {
                if (AllValues.ContainsKey(infoFlow))
                {
                    return AllValues[infoFlow];
                }
                else
                {
                    // A missing entry raises an exception instead of showing blank text, and the
                    // binding that hit it receives this exception.
                    throw new ArgumentException("Unable to find translation for value. Did you forget to add a new enum value to AllValues?");
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Turning a description back into a SimInfoFlow is not supported, so any call throws.
            throw new NotImplementedException();
        }
    }
}
