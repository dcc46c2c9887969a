/*
 * Builds the fixed set of pages for the multi-value calculation help window. There is one general
 * page, then seven pages that each pair a localized title with the operations it explains.
 * Operations are passed as lists of objects, so unary and binary operation values can share the
 * same page type. The list is filled once in the constructor and its order is the order in which
 * the pages appear in Groups.
 */
using ComponentBuilder.ViewNEW.Components.Calculations.HelpElements;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Controls;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.Components.Calculations
{
    /// <summary>
    /// VM for the <see cref="MultiValueCalculationHelpWindow"/>
    /// </summary>
    public class MultiValueCalculationHelpWindowVM
    {
        /// <summary>
        /// Holds eight pages, built in the constructor and never replaced afterwards, because the
        /// property has only a getter.
        /// </summary>
        public List<CalculationHelpPageBaseVM> Groups { get; }

        public MultiValueCalculationHelpWindowVM()
        {
            // The first page is the general explanation. Every later page groups related
            // operations, for example the selection page with row, column and column-row
            // selection, and the categories page with equals, greater-or-equal, lesser-or-equal
            // and range.
            Groups = new List<CalculationHelpPageBaseVM>()
            {
                new MultiValueCalculationHelpWindowGeneral(),
                new MultiValueCalculationOperationHelpPageVM(SIMULTAN.Lang.CM_VECTORCALCHELP_UNARYOPERATIONS,
                    new List<object> { MultiValueCalculationUnaryOperation.SquareRoot,
                        MultiValueCalculationUnaryOperation.Exponent}),
                new MultiValueCalculationOperationHelpPageVM(SIMULTAN.Lang.CM_VECTORCALCHELP_VECTORMULTIPLICATION,
                    new List<object> { MultiValueCalculationBinaryOperation.Addition,
                        MultiValueCalculationBinaryOperation.Substraction,
                        MultiValueCalculationBinaryOperation.Multiplication}),
                new MultiValueCalculationOperationHelpPageVM(SIMULTAN.Lang.CM_VECTORCALCHELP_MATRIXMULTIPLICATION,
                    new List<object> { MultiValueCalculationBinaryOperation.MatrixMultiplication,
                        MultiValueCalculationBinaryOperation.MatrixVectorMultiplication,
                        MultiValueCalculationBinaryOperation.VectorMatrixMultiplication}),
                new MultiValueCalculationOperationHelpPageVM(SIMULTAN.Lang.CM_VECTORCALCHELP_SUMS,
                    new List<object> { MultiValueCalculationBinaryOperation.VectorSum,
                        MultiValueCalculationBinaryOperation.ColumnSum,
                        MultiValueCalculationBinaryOperation.RowSum}),
                new MultiValueCalculationOperationHelpPageVM(SIMULTAN.Lang.CM_VECTORCALCHELP_SELECTION,
                    new List<object> { MultiValueCalculationBinaryOperation.RowSelection,
                        MultiValueCalculationBinaryOperation.ColumnSelection,
                        MultiValueCalculationBinaryOperation.ColumnRowSelection}),
                new MultiValueCalculationOperationHelpPageVM(SIMULTAN.Lang.CM_VECTORCALCHELP_CATEGORIES,
                    new List<object> { MultiValueCalculationBinaryOperation.EqualsCategory,
                        MultiValueCalculationBinaryOperation.GreaterOrEqualCategory,
                        MultiValueCalculationBinaryOperation.LesserOrEqualsCategory,
                        MultiValueCalculationBinaryOperation.RangeCategory}),
                new MultiValueCalculationOperationHelpPageVM(SIMULTAN.Lang.CM_VECTORCALCHELP_MINMAX,
                    new List<object> { MultiValueCalculationBinaryOperation.Maximum,
                        MultiValueCalculationBinaryOperation.Minimum})
            };
        }
    }
}
