/*
 * Maps a SimUserRole to a one-character string through a fixed static table. Roles without an
 * entry and inputs that are not roles give null, and conversion back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using SIMULTAN.Data.Users;

namespace SIMULTAN.UI.Converter
{
    public class ComponentManagerTypeToCharConverter : IValueConverter
    {
        /// <summary>
        /// This table is shared by all instances, and its characters are fixed literals, not
        /// localized texts from Lang.
        /// </summary>
        private static Dictionary<SimUserRole, string> translation = new Dictionary<SimUserRole, string>()
        {
            { SimUserRole.Administrator, "@" },
            { SimUserRole.Moderator, "A" },
            { SimUserRole.EnergyNetworkOperator, "V" },
            { SimUserRole.EnergySupplier, "C" },
            { SimUserRole.BuildingDeveloper, "D" },
            { SimUserRole.BuildingOperator, "E" },
            { SimUserRole.Architecture, "F" },
            { SimUserRole.FireSafety, "G" },
            { SimUserRole.BuildingPhysics, "H" },
            { SimUserRole.MepHvac, "I" },
            { SimUserRole.ProcessMeasuringControl, "J" },
            { SimUserRole.BuildingContractor, "K" },
            { SimUserRole.Guest, "L" },
        };

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is SimUserRole compManType)
            {
                // TryGetValue keeps a role without an entry from throwing; such a role falls
                // through to the null result.
                if (translation.TryGetValue(compManType, out string res))
                {
                    return res;
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any call throws, so a binding that uses this converter has to stay one-way.
            throw new NotImplementedException();
        }
    }
}
