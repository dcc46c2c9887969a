using System;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The rights a user role has on a <see cref="SimComponent"/>
    /// </summary>
    [Flags]
    public enum SimComponentAccessPrivilege
    {
        /// <summary>
        /// No access at all
        /// </summary>
        None = 0,
        /// <summary>
        /// The component may be read
        /// </summary>
        Read = 1,
        /// <summary>
        /// The component may be changed (and extended with instances, children and parameters)
        /// </summary>
        Write = 2,
        /// <summary>
        /// The component may be supervized (checked by the role)
        /// </summary>
        Supervize = 4,
        /// <summary>
        /// The component may be released
        /// </summary>
        Release = 8,
        /// <summary>
        /// Read and write access
        /// </summary>
        ReadWrite = Read | Write,
        /// <summary>
        /// All rights
        /// </summary>
        All = Read | Write | Supervize | Release,
    }
}
