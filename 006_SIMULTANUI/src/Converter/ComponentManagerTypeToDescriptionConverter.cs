/*
 * A one-way WPF converter that turns a SimUserRole into its localized description from the Lang
 * resources. A static table holds the role-to-text pairs, and Convert looks up the incoming role
 * there. A non-role input and a role missing from the table both give null instead of an
 * exception, unlike the category and info-flow description converters, which throw.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using SIMULTAN.Data.Users;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Converts enum values from <see cref="SimUserRole"/> to their string representation
    /// </summary>
    public class ComponentManagerTypeToDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// The texts are read from Lang once, when the type is initialized, and this readonly table
        /// is shared by every instance.
        /// </summary>
        private static readonly Dictionary<SimUserRole, string> Translation = new Dictionary<SimUserRole, string>()
        {
            { SimUserRole.Administrator, Lang.PS_COMPONENTMANAGERTYPE_ADMINISTRATOR },
            { SimUserRole.Moderator, Lang.PS_COMPONENTMANAGERTYPE_MODERATOR },
            { SimUserRole.EnergyNetworkOperator, Lang.PS_COMPONENTMANAGERTYPE_ENERGY_NETWORK_OPERATOR },
            { SimUserRole.EnergySupplier, Lang.PS_COMPONENTMANAGERTYPE_ENERGY_SUPPLIER },
            { SimUserRole.BuildingDeveloper, Lang.PS_COMPONENTMANAGERTYPE_BUILDING_DEVELOPER },
            { SimUserRole.BuildingOperator, Lang.PS_COMPONENTMANAGERTYPE_BUILDING_OPERATOR },
            { SimUserRole.Architecture, Lang.PS_COMPONENTMANAGERTYPE_ARCHITECTURE },
            { SimUserRole.FireSafety, Lang.PS_COMPONENTMANAGERTYPE_FIRE_SAFETY },
            { SimUserRole.BuildingPhysics, Lang.PS_COMPONENTMANAGERTYPE_BUILDING_PHYSICS },
            { SimUserRole.MepHvac, Lang.PS_COMPONENTMANAGERTYPE_MEP_HVAC },
            { SimUserRole.ProcessMeasuringControl, Lang.PS_COMPONENTMANAGERTYPE_PROCESS_MEASURING_CONTROL },
            { SimUserRole.BuildingContractor, Lang.PS_COMPONENTMANAGERTYPE_BUILDING_CONTRACTOR },
            { SimUserRole.Guest, Lang.PS_COMPONENTMANAGERTYPE_GUEST },
        };

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is SimUserRole compManType)
            {
                // The lookup uses TryGetValue, so a role that is not listed falls through to null.
                if (Translation.TryGetValue(compManType, out string res))
                {
                    return res;
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting a description back to a role is not supported, so any call throws.
            throw new NotImplementedException();
        }
    }
}
