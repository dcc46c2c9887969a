/*
 * Exercises CalculationAlgorithms on components built in memory. It covers binding checks for
 * calculation parameters, moving a calculation to another component, replacing a symbol by a
 * constant, and suspending access checking. The first test builds a root with a child in a slot,
 * plus a separate root component, so parameters can lie inside or outside the calculation's
 * subtree.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using System;
using System.Collections.Generic;
using Xunit;

namespace SIMULTAN.Tests.Components
{
    public class CalculationAlgorithmsTests
    {
        [Fact]
        public void BindingsAreCheckedAndMovingUnbindsForeignParameters()
        {
            var data = new ProjectData(null, null);
            data.Taxonomies.RestoreDefaultTaxonomies();
            var slot = SimDefaultSlotKeys.GetDefaultSlot(data.Taxonomies, SimDefaultSlotKeys.Undefined);
            var root = new SimComponent();
            var child = new SimComponent();
            var other = new SimComponent();
            var a = new SimDoubleParameter("a", "", 1.0);
            var b = new SimDoubleParameter("b", "", 2.0) { Propagation = SimInfoFlow.Output };
            var foreign = new SimDoubleParameter("f", "", 3.0);
            root.Parameters.Add(a);
            child.Parameters.Add(b);
            other.Parameters.Add(foreign);
            data.Components.Add(root);
            data.Components.Add(other);
            root.Components.Add(new SimChildComponentEntry(root.Components.FindAvailableSlot(slot), child));
            var calculation = new SimCalculation("x + y", "sum", null, null);
            root.Calculations.Add(calculation);

            var returns = new Dictionary<string, SimDoubleParameter> { { "out", b } };
            // A null binding, as for y, does not make the result invalid, and a sits on the
            // calculation's own component.
            Assert.Equal(CalculationValidationResult.Valid, CalculationAlgorithms.ValidateCalculationParameters(calculation,
                new Dictionary<string, SimDoubleParameter> { { "x", a }, { "y", null } }, returns));
            // foreign belongs to the other root component, which is outside root and its children.
            Assert.Equal(CalculationValidationResult.ParameterNotInSubtree, CalculationAlgorithms.ValidateCalculationParameters(calculation,
                new Dictionary<string, SimDoubleParameter> { { "x", foreign } }, returns));
            // b is an Output parameter used as an input, and a is used as the output, so the flow
            // direction is wrong.
            Assert.Equal(CalculationValidationResult.WrongInfoFlow, CalculationAlgorithms.ValidateCalculationParameters(calculation,
                new Dictionary<string, SimDoubleParameter> { { "x", b } }, new Dictionary<string, SimDoubleParameter> { { "out", a } }));
            // Once b is BiDirectional the flow check passes, and binding the same parameter as
            // both input and output is caught instead.
            b.Propagation = SimInfoFlow.BiDirectional;
            Assert.Equal(CalculationValidationResult.InputSameAsOutput, CalculationAlgorithms.ValidateCalculationParameters(calculation,
                new Dictionary<string, SimDoubleParameter> { { "x", b } }, returns));

            calculation.InputParams["x"] = a;
            calculation.InputParams["y"] = b;
            // a lives on root, which is not in child's subtree, so its binding is cleared; b lives
            // on child and stays bound.
            CalculationAlgorithms.MoveCalculation(calculation, child);
            Assert.Same(child, calculation.Component);
            Assert.Empty(root.Calculations);
            Assert.Null(calculation.InputParams["x"]);
            Assert.Same(b, calculation.InputParams["y"]);
        }

        [Fact]
        public void ReplacedSymbolBecomesANumber()
        {
            var component = new SimComponent();
            // With no inputs given, InputParams is taken from the expression's symbols a and ab;
            // max is a function, not a parameter.
            var calculation = new SimCalculation("a * ab + max(a, 1)", "c", null, null);
            component.Calculations.Add(calculation);

            CalculationAlgorithms.ReplaceParameter(calculation, "a", -2.5);

            // Only the whole symbol a is replaced, not the a inside ab, and the number is wrapped
            // in parentheses so the minus sign stays with it.
            Assert.Equal("(-2.5) * ab + max((-2.5), 1)", calculation.Expression);
            Assert.Equal(new[] { "ab" }, calculation.InputParams.Keys);
        }

        [Fact]
        public void WriteAccessIsNotRecordedWhileAccessCheckingIsDisabled()
        {
            var data = new ProjectData(null, null);
            data.UsersManager.CurrentUser = new SimUser(Guid.NewGuid(), "ann", null, null, SimUserRole.Architecture);
            var component = new SimComponent();
            data.Components.Add(component);
            var entry = component.AccessLocal[SimUserRole.Architecture];
            // The write timestamp is reset to a known value so the test can see whether a rename
            // records a write.
            entry.LastAccessWrite = DateTime.MinValue;

            // Checking stays off only until the returned object is disposed, after which it is on
            // again.
            using (AccessCheckingDisabler.Disable(data.Components))
            {
                Assert.False(data.Components.EnableAccessChecking);
                component.Name = "copy";
            }

            Assert.Equal(DateTime.MinValue, entry.LastAccessWrite);
            Assert.True(data.Components.EnableAccessChecking);
            component.Name = "renamed";
            Assert.NotEqual(DateTime.MinValue, entry.LastAccessWrite);
        }
    }
}
