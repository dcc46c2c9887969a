using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using System;

namespace ComponentBuilder.Util
{
	/// <summary>
	/// Utilities for using the multi-value system
	/// </summary>
	public class MultiValueUtils
	{
		/// <summary>
		/// Creates a copy of the <see cref="SimMultiValue"/> attached to the <paramref name="parameter"/>
		/// and assigns it to the <paramref name="parameter"/>
		/// </summary>
		/// <param name="parameter"></param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="InvalidOperationException"></exception>
		public static void DuplicateValuePointer(SimBaseParameter parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException(nameof(parameter));

			if (!(parameter.ValueSource is SimMultiValueParameterSource mvSource))
				throw new InvalidOperationException($"The parameter does not have a {nameof(SimMultiValueParameterSource)}");

			// The copy is added to the same factory as the original, and the parameter is
			// repointed to it. Other parameters that share the old field keep the old field.
			var duplicatedField = DuplicateValueField(mvSource.ValueField);
			// The new pointer is built from the old source, so settings of the old pointer can
			// carry over to the copy.
			parameter.ValueSource = (SimParameterValueSource)duplicatedField.CreateNewPointer(mvSource);
		}

		/// <summary>
		/// Duplicates the given <see cref="SimMultiValue"/> and adds it to the <see cref="SimMultiValueCollection"/>.
		/// The new <see cref="SimMultiValue"/> is returned.
		/// </summary>
		/// <param name="field"></param>
		/// <returns></returns>
		public static SimMultiValue DuplicateValueField(SimMultiValue field)
		{
			if (field == null)
				throw new ArgumentNullException(nameof(field));

			// The copy's name comes from a localized format that is applied to the original name.
			var newField = field.Clone();
			newField.Name = string.Format(SIMULTAN.Lang.CM_MV_COPY_NAME_FORMAT, field.Name);
			field.Factory.Add(newField);

			return newField;
		}
	}
}
