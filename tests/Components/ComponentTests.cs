/*
 * Tests how components, their children, parameters, calculations, instances and access rights
 * behave when they are added to, moved within and removed from a project. Most tests start from
 * CreateProject, which builds a separate SimComponentCollection tied to the same ProjectData, so
 * ids registered through it show in the project's IdGenerator. The other tests use components
 * outside any collection, where calculations and instance values still work.
 */
using SIMULTAN.Data;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Components
{
    public class ComponentTests
    {
        /// <summary>
        /// Returns a new component collection rather than data.Components, plus the default slot
        /// entry looked up by the key "undefined", which the tests use for child slots.
        /// </summary>
        private static (ProjectData data, SimComponentCollection components, SimTaxonomyEntry undefinedSlot) CreateProject()
        {
            var data = new ProjectData(null, null);
            data.Taxonomies.RestoreDefaultTaxonomies();
            return (data, new SimComponentCollection(data), SimDefaultSlotKeys.GetDefaultSlot(data.Taxonomies, "undefined"));
        }

        [Fact]
        public void AddAndRemoveComponentAndChild()
        {
            var (data, components, undefinedSlot) = CreateProject();
            var root = new SimComponent { Name = "root" };
            var parameter = new SimDoubleParameter("p", "m", 1.0);
            root.Parameters.Add(parameter);
            components.Add(root);

            // Adding a root component sets its Factory and registers both it and its parameters by
            // id.
            Assert.Same(components, root.Factory);
            Assert.Same(root, data.IdGenerator.GetById<SimComponent>(root.Id));
            Assert.Same(parameter, data.IdGenerator.GetById<SimBaseParameter>(parameter.Id));

            var child = new SimComponent { Name = "child" };
            // The "{0}" format builds the slot extension, and the call returns a slot under root
            // that is not taken yet.
            var slot = root.Components.FindAvailableSlot(undefinedSlot, "{0}");
            root.Components.Add(new SimChildComponentEntry(slot, child));

            Assert.Same(root, child.Parent);
            Assert.Same(components, child.Factory);
            Assert.Same(child, data.IdGenerator.GetById<SimComponent>(child.Id));
            // The slot is taken now: a second child in it is refused, the next free slot has another extension
            Assert.Throws<ArgumentException>(() => root.Components.Add(new SimChildComponentEntry(slot, new SimComponent())));
            Assert.NotEqual(slot, root.Components.FindAvailableSlot(undefinedSlot, "{0}"));
            // A component cannot become its own child
            Assert.Throws<ArgumentException>(() => child.Components.Add(new SimChildComponentEntry(slot, root)));

            // Removing the child entry detaches the child fully: it is left with no parent, no
            // factory and no id registration.
            root.Components.RemoveAt(0);
            Assert.Null(child.Parent);
            Assert.Null(child.Factory);
            Assert.Null(data.IdGenerator.GetById<SimComponent>(child.Id));

            // Removing the root also unregisters the parameters it holds.
            components.Remove(root);
            Assert.Null(root.Factory);
            Assert.Null(data.IdGenerator.GetById<SimBaseParameter>(parameter.Id));
        }

        [Fact]
        public void MovingTakesComponentsAndParametersOutOfTheirOldPlace()
        {
            var (data, components, undefinedSlot) = CreateProject();
            var first = new SimComponent { Name = "first" };
            var second = new SimComponent { Name = "second" };
            components.Add(first);
            components.Add(second);
            var parameter = new SimDoubleParameter("p", "m", 1.0);
            first.Parameters.Add(parameter);

            // Root component into a parent (as the editor does it: add to the new place first)
            second.Components.Add(new SimChildComponentEntry(new SimSlot(undefinedSlot, "0"), first));
            // Adding first as second's child took it out of the root collection without a separate
            // Remove.
            Assert.Equal(new[] { second }, components);
            Assert.Same(second, first.Parent);

            // Child back to the root components: its old entry stays as an empty placeholder
            var oldEntry = first.ParentContainer;
            // ParentContainer was read before this Add. Afterwards that entry still exists under
            // second but holds no component, while first keeps its id registration.
            components.Add(first);
            Assert.Null(first.Parent);
            Assert.Null(oldEntry.Component);
            Assert.Same(first, data.IdGenerator.GetById<SimComponent>(first.Id));

            // A parameter has one owner only, so adding it to second removes it from first.
            second.Parameters.Add(parameter);
            Assert.Empty(first.Parameters);
            Assert.Same(second, parameter.Component);
        }

        [Fact]
        public void ParameterValueChanges()
        {
            var (data, components, _) = CreateProject();
            var component = new SimComponent();
            components.Add(component);
            // The value starts at 1.0, and 20 below falls outside the parameter's allowed range,
            // as the flag check shows.
            var parameter = new SimDoubleParameter("length", "m", 1.0, 0.0, 10.0);
            component.Parameters.Add(parameter);

            var changed = new List<string>();
            // Value changes are reported through the collection's ParameterPropertyChanged event
            // with the property name.
            components.ParameterPropertyChanged += (s, e) => changed.Add(e.PropertyName);
            parameter.Value = 5.0;
            Assert.Equal(5.0, parameter.Value);
            Assert.Contains(nameof(SimDoubleParameter.Value), changed);

            // Values outside the range and NaN are not taken, the state says why
            parameter.Value = 20.0;
            Assert.Equal(5.0, parameter.Value);
            Assert.True(parameter.State.HasFlag(SimParameterState.ValueCouldNotBeSet_OutOfRange));
            parameter.Value = double.NaN;
            Assert.True(parameter.State.HasFlag(SimParameterState.ValueCouldNotBeSet_NaN));
            // A valid value clears both failure flags and leaves the state Valid.
            parameter.Value = 2.0;
            Assert.Equal(SimParameterState.Valid, parameter.State);

        }

        [Fact]
        public void PastedParameterJoinsComponentHoldingItsName()
        {
            var (_, components, _) = CreateProject();
            var component = new SimComponent();
            components.Add(component);
            var parameter = new SimDoubleParameter("length", "m", 1.0);
            component.Parameters.Add(parameter);

            // Paste, drag and link add the copy first and rename it after
            var copy = parameter.Clone();
            // A clone with the same name is accepted into the same component, and both parameters
            // keep their adding order.
            component.Parameters.Add(copy);

            Assert.Equal(new[] { parameter, copy }, component.Parameters);
        }

        [Fact]
        public void SecondNewUserComponentListJoinsTheProject()
        {
            var (data, _, _) = CreateProject();

            // The project explorer names each new list alike and renames it afterwards
            data.UserComponentLists.Add(new SimUserComponentList(Lang.CM_USER_COMPONENT_LIST_NAME_FORMAT));
            // The second list with the same name is still added, not refused as a duplicate.
            data.UserComponentLists.Add(new SimUserComponentList(Lang.CM_USER_COMPONENT_LIST_NAME_FORMAT));

            Assert.Equal(2, data.UserComponentLists.Count);
        }

        [Fact]
        public void CalculationEvaluatesInputsAndWritesOutputs()
        {
            var component = new SimComponent();
            var a = new SimDoubleParameter("a", "", 3.0);
            var b = new SimDoubleParameter("b", "", 4.0);
            var c = new SimDoubleParameter("c", "", 0.0);
            var d = new SimDoubleParameter("d", "", 0.0);
            foreach (var p in new[] { a, b, c, d })
                component.Parameters.Add(p);

            // The second calculation reads the result of the first one, so it has to run after it
            var second = new SimCalculation("x * 2", "second", new Dictionary<string, SimDoubleParameter> { { "x", c } },
                new Dictionary<string, SimDoubleParameter> { { "out", d } });
            // With no inputs given, the input names are taken from the expression's symbols a and
            // b, both still unbound.
            var first = new SimCalculation("sqrt(a^2 + b^2)", "first", null, new Dictionary<string, SimDoubleParameter> { { "out", c } });
            component.Calculations.Add(second);
            // second is added first, so the run order below can only come from first writing c and
            // second reading it.
            component.Calculations.Add(first);

            Assert.Equal(new[] { "a", "b" }, first.InputParams.Keys);
            Assert.True(first.State.HasFlag(SimCalculationValidity.ParameterNotBound));
            first.InputParams["a"] = a;
            first.InputParams["b"] = b;
            Assert.Equal(SimCalculationValidity.Valid, first.State);

            // sqrt(3^2 + 4^2) = 5 goes into c, then 5 * 2 = 10 into d, and the return value lists
            // the calculations in the order they ran.
            var executed = component.ExecuteAllCalculationChains();

            Assert.Equal(new[] { first, second }, executed);
            Assert.Equal(5.0, c.Value);
            Assert.Equal(10.0, d.Value);
        }

        [Fact]
        public void InvalidExpressionCannotBeCalculated()
        {
            // The unclosed parenthesis makes the expression unparsable, which sets the
            // InvalidExpression flag at construction.
            var calculation = new SimCalculation("a * (b", "broken", null, null);

            Assert.True(calculation.State.HasFlag(SimCalculationValidity.InvalidExpression));
            // An invalid calculation cannot be evaluated, so Calculate throws instead of returning
            // a value.
            Assert.Throws<InvalidOperationException>(() => calculation.Calculate());
            // IsValid is false both for an unknown function name and for an operator missing its
            // right operand.
            Assert.False(CalculationExpression.IsValid("unknownfunction(1)"));
            Assert.False(CalculationExpression.IsValid("1 +"));
        }

        [Fact]
        public void InstanceValuesFollowTheComponentParameter()
        {
            var component = new SimComponent();
            // The two propagation modes only differ once the instance stops propagating, as the
            // middle block shows.
            var local = new SimDoubleParameter("local", "", 1.0) { InstancePropagationMode = SimParameterInstancePropagation.Local };
            var absolute = new SimDoubleParameter("absolute", "", 1.0) { InstancePropagationMode = SimParameterInstancePropagation.Absolute };
            component.Parameters.Add(local);
            component.Parameters.Add(absolute);
            var instance = new SimComponentInstance(new SimInstancePlacementGeometry(1, 2, SimInstanceType.Face));
            component.Instances.Add(instance);

            // A new instance starts with the component's value for each parameter.
            Assert.Equal(1.0, instance.InstanceParameterValuesPersistent[local]);
            local.Value = 2.0;
            Assert.Equal(2.0, instance.InstanceParameterValuesPersistent[local]);

            // Without propagation the instance keeps its own value of Local parameters, Absolute ones still follow
            instance.PropagateParameterChanges = false;
            // Because it is set after propagation is off, this 7.0 survives the later change of
            // local to 3.0.
            instance.InstanceParameterValuesPersistent[local] = 7.0;
            local.Value = 3.0;
            absolute.Value = 3.0;
            Assert.Equal(7.0, instance.InstanceParameterValuesPersistent[local]);
            Assert.Equal(3.0, instance.InstanceParameterValuesPersistent[absolute]);

            // Switching propagation on takes over the component's values
            instance.PropagateParameterChanges = true;
            // Turning propagation back on replaces the instance's 7.0 with the component's current
            // 3.0.
            Assert.Equal(3.0, instance.InstanceParameterValuesPersistent[local]);
        }

        [Fact]
        public void AccessDeniedForRoleWithoutRights()
        {
            // Built for the Architecture role, the component gives that role write access and
            // gives the guest role read access but no write.
            var component = new SimComponent(SimUserRole.Architecture);
            var architect = new SimUser(Guid.NewGuid(), "architect", null, null, SimUserRole.Architecture);
            var guest = new SimUser(Guid.NewGuid(), "guest", null, null, SimUserRole.Guest);
            int accessChanged = 0;
            component.AccessChanged += (s, e) => accessChanged++;

            Assert.True(component.HasAccess(architect, SimComponentAccessPrivilege.Write));
            Assert.True(component.HasAccess(guest, SimComponentAccessPrivilege.Read));
            Assert.False(component.HasAccess(guest, SimComponentAccessPrivilege.Write));

            // Changing one role's entry raises AccessChanged exactly once, as the count below
            // checks.
            component.AccessLocal[SimUserRole.Guest].Access = SimComponentAccessPrivilege.None;
            Assert.False(component.HasAccess(guest, SimComponentAccessPrivilege.Read));
            Assert.Equal(1, accessChanged);

            // A change after the supervision shows in the profile state
            var (data, components, _) = CreateProject();
            data.UsersManager.CurrentUser = architect;
            components.Add(component);
            // The supervision time is set a minute back, so the rename below records a write later
            // than it.
            component.AccessLocal[SimUserRole.Architecture].LastAccessSupervize = DateTime.Now.AddMinutes(-1);
            Assert.Equal(SimComponentValidity.Valid, component.AccessLocal.ProfileState);
            component.Name = "changed";
            Assert.Equal(SimComponentValidity.WriteAfterSupervize, component.AccessLocal.ProfileState);

            // Subtree access needs the right on every child
            var child = new SimComponent(SimUserRole.BuildingPhysics);
            // The slot entry belongs to no taxonomy and only serves to give the child a slot.
            var slot = new SimSlot(new SimTaxonomyEntry("slot"), "0");
            component.Components.Add(new SimChildComponentEntry(slot, child));
            // Write access on the root alone is not enough: the child, created for another role,
            // fails the check for the architect.
            Assert.False(component.HasSubtreeAccess(architect, SimComponentAccessPrivilege.Write));
        }
    }
}
