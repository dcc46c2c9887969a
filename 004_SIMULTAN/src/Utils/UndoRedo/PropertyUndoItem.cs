using System;
using System.Reflection;

namespace SIMULTAN.Utils.UndoRedo
{
    /// <summary>
    /// Sets a property of an object (by reflection) and restores the previous value on undo
    /// </summary>
    public class PropertyUndoItem : IUndoItem
    {
        #region Fields

        private object target;
        private PropertyInfo property;
        private object newValue;
        private object oldValue;
        private bool applied;

        #endregion

        /// <summary>
        /// Initializes a new instance of the PropertyUndoItem class
        /// </summary>
        /// <param name="target">The object whose property is set</param>
        /// <param name="propertyName">The name of the public property</param>
        /// <param name="value">The new value</param>
        /// <exception cref="ArgumentException">When the object has no public property of that name</exception>
        public PropertyUndoItem(object target, string propertyName, object value)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            this.target = target;
            this.property = target.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            if (this.property == null)
                throw new ArgumentException(string.Format("Type {0} has no public property {1}", target.GetType().Name, propertyName));
            this.newValue = value;
        }

        #region IUndoItem

        /// <summary>
        /// Sets the new value. Returns <see cref="UndoExecutionResult.ChangeSkipped"/> when the property already has this value
        /// and <see cref="UndoExecutionResult.ChangeFailed"/> when the property refuses the value (its setter throws)
        /// </summary>
        /// <returns>Whether the value has been set</returns>
        public UndoExecutionResult Execute()
        {
            applied = false;
            oldValue = property.GetValue(target);
            if (Equals(oldValue, newValue))
                return UndoExecutionResult.ChangeSkipped;

            try
            {
                property.SetValue(target, newValue);
            }
            catch (TargetInvocationException)
            {
                return UndoExecutionResult.ChangeFailed;
            }
            applied = true;
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            if (applied)
                property.SetValue(target, oldValue);
        }

        /// <inheritdoc />
        public void Redo()
        {
            if (applied)
                property.SetValue(target, newValue);
        }

        #endregion
    }
}
