using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Turns off the access checking of a project's components (<see cref="SimComponentCollection.EnableAccessChecking"/>)
    /// until it is disposed, e.g. while the program copies components on its own. Use it in a using block
    /// </summary>
    public sealed class AccessCheckingDisabler : IDisposable
    {
        private readonly SimComponentCollection components;
        private readonly bool wasEnabled;
        private bool isDisposed = false;

        private AccessCheckingDisabler(SimComponentCollection components)
        {
            this.components = components;
            this.wasEnabled = components.EnableAccessChecking;
            components.EnableAccessChecking = false;
        }

        /// <summary>
        /// Turns off the access checking of the components until the returned object is disposed
        /// </summary>
        /// <param name="components">The components of the project</param>
        /// <returns>The object which restores the previous state when disposed</returns>
        public static AccessCheckingDisabler Disable(SimComponentCollection components)
        {
            if (components == null)
                throw new ArgumentNullException(nameof(components));
            return new AccessCheckingDisabler(components);
        }

        /// <summary>
        /// Restores the access checking state from before <see cref="Disable"/>
        /// </summary>
        public void Dispose()
        {
            if (!isDisposed)
            {
                components.EnableAccessChecking = wasEnabled;
                isDisposed = true;
            }
        }
    }
}
