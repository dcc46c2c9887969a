using System;

namespace SIMULTAN.Data.Assets
{
    /// <summary>
    /// Problems with the location of a resource file or folder. Several problems may be combined
    /// </summary>
    [Flags]
    public enum ResourceLocationError
    {
        /// <summary>
        /// The location is fine
        /// </summary>
        None = 0,
        /// <summary>
        /// A contained resource lies outside of the working directory of the project
        /// </summary>
        ContainedNotInWorkingDirectory = 1,
        /// <summary>
        /// A linked resource lies inside the working directory of the project
        /// </summary>
        LinkedInWorkingDirectory = 2,
        /// <summary>
        /// A linked resource lies outside of all resource directories (<see cref="AssetManager.PathsToResourceFiles"/>)
        /// </summary>
        LinkedNotInFallbacks = 4,
        /// <summary>
        /// The resource lies in a directory the project does not know
        /// </summary>
        InUnfamiliarDirectory = 8,
        /// <summary>
        /// The resource does not exist
        /// </summary>
        ResourceNotFound = 16,
        /// <summary>
        /// There is nothing to look for (e.g., no file was given)
        /// </summary>
        ResourceCannotBeLookedFor = 32,
    }
}
