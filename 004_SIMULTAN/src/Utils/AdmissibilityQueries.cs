using System;

namespace SIMULTAN.Utils
{
    /// <summary>
    /// Checks whether names may be used and finds replacement names
    /// </summary>
    public static class AdmissibilityQueries
    {
        /// <summary>
        /// Checks whether a name is admissible. When it is not, a new name is built with the collision format
        /// (arguments: {0} the name, {1} a counter starting at 1) until an admissible name is found
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="isAdmissible">Returns True when a name may be used</param>
        /// <param name="collisionFormat">Format for the replacement names</param>
        /// <returns>Success is True when the name itself is admissible, NewName is the name or its admissible replacement</returns>
        public static (bool Success, string NewName) PropertyNameIsAdmissible(string name, Func<string, bool> isAdmissible, string collisionFormat)
        {
            if (isAdmissible(name))
                return (true, name);

            int counter = 1;
            string newName;
            do
            {
                newName = string.Format(collisionFormat, name, counter);
                counter++;
            } while (!isAdmissible(newName));

            return (false, newName);
        }

        /// <summary>
        /// Returns a name for a copy. When the name is not taken, it is returned unchanged. Otherwise the copy format
        /// ({0} the name) is applied, and when that name is taken too, the collision format ({0} the name, {1} a counter starting at 1)
        /// </summary>
        /// <param name="name">The name of the original</param>
        /// <param name="nameExists">Returns True when a name is already taken</param>
        /// <param name="copyFormat">Format for the name of the copy</param>
        /// <param name="collisionFormat">Format for the name of the copy when the copy name is taken</param>
        /// <returns>A name that is not taken</returns>
        public static string FindCopyName(this string name, Func<string, bool> nameExists, string copyFormat, string collisionFormat)
        {
            if (!nameExists(name))
                return name;

            string newName = string.Format(copyFormat, name);
            int counter = 1;
            while (nameExists(newName))
            {
                newName = string.Format(collisionFormat, name, counter);
                counter++;
            }
            return newName;
        }
    }
}
