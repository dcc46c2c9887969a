using System;

namespace ComponentBuilder.ViewNEW.Options.Environment
{
    /// <summary>
    /// ViewModel of a update branch selection (<see cref="EnvironmentGeneralWidgetVM.SelectUpdateBranch"/>)
    /// </summary>
    public class UpdateBranchVM
    {
        /// <summary>
        /// The displayed Branch
        /// </summary>
        public string Branch { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="branch">The branch to display</param>
        public UpdateBranchVM(string branch)
        {
            // The branch is stored as passed; null or empty values are not rejected.
            Branch = branch;
        }
    }
}
