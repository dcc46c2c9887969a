/*
 * Supplies a dockable dialog that lists the reserved parameter names with their descriptions,
 * arranged by category and tinted per category. One static list of records is built when the type
 * is initialized, using strings from Lang and the color constants below. Every instance then
 * exposes that same list through a WPF collection view for binding. Rows whose name is the empty
 * string carry only a category caption in the description slot and act as group headings inside
 * the flat list. Nothing in the class changes the list after it is built, so the view shows the
 * fixed entries in declaration order.
 */
using SIMULTAN;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.Parameters
{
    /// <summary>
    /// Dock widget view model that holds no per-instance data besides the view. Opening several
    /// instances shows the same shared records, because the data lives in static fields.
    /// </summary>
    public class ReservedParametersDialogVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Default view over the static ReservedParameters list, obtained in the constructor. WPF
        /// hands out one default view per source collection, so every instance of this dialog
        /// receives the same view object. A sort, filter or current-item change made through one
        /// instance is therefore seen by all of them. The property stays null only until the
        /// constructor body runs.
        /// </summary>
        public ICollectionView ReservedParametersView { get; private set; }

        // Colors for Reserved Parameters Dialog
        private static readonly Color RP_COLOR_GENERAL = (Color)ColorConverter.ConvertFromString("#FFF2F2F2");
        /// <summary>
        /// Static readonly fields initialize in textual order, so these colors must stay declared
        /// above ReservedParameters. If they were moved below it, the list would capture default
        /// Color values instead of the parsed ones. Each string is an #AARRGGBB value that
        /// ColorConverter parses once. The cast to Color unboxes the object that ConvertFromString
        /// returns. This color tints the geometry heading and its rows.
        /// </summary>
        private static readonly Color RP_COLOR_GEOM = (Color)ColorConverter.ConvertFromString("#FF981CFF");
        /// <summary>
        /// Tints every architecture row in the list. The cost heading and cost rows reuse the
        /// general color instead of having a color of their own.
        /// </summary>
        private static readonly Color RP_COLOR_ARC = (Color)ColorConverter.ConvertFromString("#FF8080FF");
        /// <summary>
        /// Tints the building physics heading row and the two material composite rows that follow
        /// it.
        /// </summary>
        private static readonly Color RP_COLOR_BPH= (Color)ColorConverter.ConvertFromString("#FF987CFF");
        /// <summary>
        /// Tints the last group in the list, from its heading row through the final entry.
        /// </summary>
        private static readonly Color RP_COLOR_HVAC = (Color)ColorConverter.ConvertFromString("#FFFF87FE");

        // List containing all Reserved Parameters
        private static readonly List<ParameterReservedNameRecordVM> ReservedParameters = new List<ParameterReservedNameRecordVM>()
            {
                // Reserved Parameters in General Category
                new ParameterReservedNameRecordVM("", Lang.SIM_RP_CATEGORY_GENERAL, RP_COLOR_GENERAL, true),

                new ParameterReservedNameRecordVM(Lang.SIM_MVBT_OFFSET_X, Lang.SIM_RESERVEDPARAM_BIGTABLEX_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_MVBT_OFFSET_Y, Lang.SIM_RESERVEDPARAM_BIGTABLEY_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_MVF_OFFSET_X, Lang.SIM_RESERVEDPARAM_FUNCTIONX_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_MVF_OFFSET_Y, Lang.SIM_RESERVEDPARAM_FUNCTIONY_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_MVT_OFFSET_X, Lang.SIM_RESERVEDPARAM_TABLEX_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_MVT_OFFSET_Y, Lang.SIM_RESERVEDPARAM_TABLEY_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_MVT_OFFSET_Z, Lang.SIM_RESERVEDPARAM_TABLEZ_DESCRIPTION, RP_COLOR_GENERAL, true),

                new ParameterReservedNameRecordVM(Lang.SIM_RP_COUNT, Lang.SIM_RP_COUNT_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_ORIENTATION_HRZ, Lang.SIM_RP_ORIENTATION_HRZ_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_TABLE_POINTER, Lang.SIM_RP_TABLE_POINTER_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AGGREGATION_OPERATION, Lang.SIM_RP_AGGREGATION_OPERATION_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_LABEL_SOURCE, Lang.SIM_RP_LABEL_SOURCE_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_INST_PROPAGATE, Lang.SIM_RP_INST_PROPAGATE_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_PARAM_TO_GEOMETRY, Lang.SIM_RP_PARAM_TO_GEOMETRY_DESCRIPTION, RP_COLOR_GENERAL, true),

                // Reserved Parameters in Cost Category
                new ParameterReservedNameRecordVM("", Lang.SIM_RP_CATEGORY_COST, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_COST_POSITION, Lang.SIM_RP_COST_POSITION_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_COST_NET, Lang.SIM_RP_COST_NET_DESCRIPTION, RP_COLOR_GENERAL, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_COST_TOTAL, Lang.SIM_RP_COST_TOTAL_DESCRIPTION, RP_COLOR_GENERAL, true),

                // Reserved Parameters in Geometry Category
                new ParameterReservedNameRecordVM("", Lang.SIM_RP_CATEGORY_GEOMETRY, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA, Lang.SIM_RP_AREA_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA_MAX, Lang.SIM_RP_AREA_MAX_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA_MIN, Lang.SIM_RP_AREA_MIN_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_WIDTH, Lang.SIM_RP_WIDTH_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_WIDTH_MAX, Lang.SIM_RP_WIDTH_MAX_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_WIDTH_MIN, Lang.SIM_RP_WIDTH_MIN_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_HEIGHT, Lang.SIM_RP_HEIGHT_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_HEIGHT_MAX, Lang.SIM_RP_HEIGHT_MAX_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_HEIGHT_MIN, Lang.SIM_RP_HEIGHT_MIN_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_DIAMETER, Lang.SIM_RP_DIAMETER_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_DIAMETER_MAX, Lang.SIM_RP_DIAMETER_MAX_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_DIAMETER_MIN, Lang.SIM_RP_DIAMETER_MIN_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_LENGTH, Lang.SIM_RP_LENGTH_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_LENGTH_MAX, Lang.SIM_RP_LENGTH_MAX_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_LENGTH_MIN, Lang.SIM_RP_LENGTH_MIN_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_LENGTH_MIN_TOTAL, Lang.SIM_RP_LENGTH_MIN_TOTAL_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA_MIN_TOTAL, Lang.SIM_RP_AREA_MIN_TOTAL_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_VOLUME_MIN_TOTAL, Lang.SIM_RP_VOLUME_MIN_TOTAL_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_LENGTH_MAX_TOTAL, Lang.SIM_RP_LENGTH_MAX_TOTAL_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA_MAX_TOTAL, Lang.SIM_RP_AREA_MAX_TOTAL_DESCRIPTION, RP_COLOR_GEOM, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_VOLUME_MAX_TOTAL, Lang.SIM_RP_VOLUME_MAX_TOTAL_DESCRIPTION, RP_COLOR_GEOM, true),

                // Reserved Parameters in Architecture Category
                // Architekturbezogene Kennwerte
                new ParameterReservedNameRecordVM(Lang.SIM_RP_K_FOK, Lang.SIM_RP_K_FOK_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_K_FOK_ROH, Lang.SIM_RP_K_FOK_ROH_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_K_F_AXES, Lang.SIM_RP_K_F_AXES_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_K_DUK, Lang.SIM_RP_K_DUK_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_K_DUK_ROH, Lang.SIM_RP_K_DUK_ROH_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_K_D_AXES, Lang.SIM_RP_K_D_AXES_DESCRIPTION, RP_COLOR_ARC, true),
                // Erschließungsfläche (h1)
                new ParameterReservedNameRecordVM(Lang.SIM_RP_H_NET, Lang.SIM_RP_H_NET_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_H_GROSS, Lang.SIM_RP_H_GROSS_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_H_AXES, Lang.SIM_RP_H_AXES_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_L_PERIMETER, Lang.SIM_RP_L_PERIMETER_DESCRIPTION, RP_COLOR_ARC, true),
                // Flächenberechnung nach Richtlinie (hat zusätzlich Flächen)
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA_BGF, Lang.SIM_RP_AREA_BGF_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA_NGF, Lang.SIM_RP_AREA_NGF_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA_NF, Lang.SIM_RP_AREA_NF_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA_AXES, Lang.SIM_RP_AREA_AXES_DESCRIPTION, RP_COLOR_ARC, true),
                // Raumberechnung nach Richtlinie
                new ParameterReservedNameRecordVM(Lang.SIM_RP_VOLUME_BRI, Lang.SIM_RP_VOLUME_BRI_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_VOLUME_NRI, Lang.SIM_RP_VOLUME_NRI_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_VOLUME_NRI_NF, Lang.SIM_RP_VOLUME_NRI_NF_DESCRIPTION, RP_COLOR_ARC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_VOLUME_AXES, Lang.SIM_RP_VOLUME_AXES_DESCRIPTION, RP_COLOR_ARC, true),


                // Reserved Parameters in Building Physics Category
                new ParameterReservedNameRecordVM("", Lang.SIM_RP_CATEGORY_BUILDINGPHYSICS, RP_COLOR_BPH, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_MATERIAL_COMPOSITE_D_OUT, Lang.SIM_RP_MATERIAL_COMPOSITE_D_OUT_DESCRIPTION, RP_COLOR_BPH, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_MATERIAL_COMPOSITE_D_IN, Lang.SIM_RP_MATERIAL_COMPOSITE_D_IN_DESCRIPTION, RP_COLOR_BPH, true),

                // Reserved Parameters in HVAC Category
                new ParameterReservedNameRecordVM("", Lang.SIM_RP_CATEGORY_BUILDINGPHYSICS, RP_COLOR_HVAC, true),
                // Strömungsflächen
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA_IN, Lang.SIM_RP_AREA_IN_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA_OUT_MAIN, Lang.SIM_RP_AREA_OUT_MAIN_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA_OUT_BRANCH, Lang.SIM_RP_AREA_OUT_BRANCH_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_AREA_SUGGESTION, Lang.SIM_RP_AREA_SUGGESTION_DESCRIPTION, RP_COLOR_HVAC, true),
                // Strömungswerte
                new ParameterReservedNameRecordVM(Lang.SIM_RP_FLOW, Lang.SIM_RP_FLOW_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_SPEED, Lang.SIM_RP_SPEED_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_SPEED_IN, Lang.SIM_RP_SPEED_IN_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_SPEED_OUT_MAIN, Lang.SIM_RP_SPEED_OUT_MAIN_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_SPEED_OUT_BRANCH, Lang.SIM_RP_SPEED_OUT_BRANCH_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_PRESS_IN, Lang.SIM_RP_PRESS_IN_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_PRESS_IN_MAIN, Lang.SIM_RP_PRESS_IN_MAIN_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_PRESS_IN_BRANCH, Lang.SIM_RP_PRESS_IN_BRANCH_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_PRESS_OUT, Lang.SIM_RP_PRESS_OUT_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_PRESS_OUT_MAIN, Lang.SIM_RP_PRESS_OUT_MAIN_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_PRESS_OUT_BRANCH, Lang.SIM_RP_PRESS_OUT_BRANCH_DESCRIPTION, RP_COLOR_HVAC, true),
                new ParameterReservedNameRecordVM(Lang.SIM_RP_RES_CORRECTION, Lang.SIM_RP_RES_CORRECTION_DESCRIPTION, RP_COLOR_HVAC, true)
            };



        /// <summary>
        /// Passes a fixed identifier string and the service provider to the dock widget base. The
        /// reserved parameter data depends on neither of them, since it comes from the static list.
        /// The runtime completes type initialization before static fields are read, so the colors
        /// and all records are in place before this constructor uses them. The first dialog created
        /// bears the cost of parsing the colors and building the records.
        /// </summary>
        public ReservedParametersDialogVM(IServicesProvider serviceProvider) : base("SelectValueFieldDialogNow", serviceProvider)
        {
            // Set after the base constructor has run, so this string replaces any title assigned
            // during base construction. This is the only place in the class that writes Title.
            this.Title = "Reserved Parrrrrameters";
            // GetDefaultView wraps the List in a collection view the UI can bind to. List<T>
            // raises no change notifications, so rows added or removed later would not appear in
            // the view without a refresh. Binding to the view directly is enough here because the
            // list is never modified after initialization.
            ReservedParametersView = CollectionViewSource.GetDefaultView(ReservedParameters);
        }
    }
}
