namespace Syrovio.Tuner4TRONIC.Communication
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Gets or sets MSK-Page_Permission level data 
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. This class is part for Password1 memory bank hence added to same class file.")]
    public class MSKPagePermissionLevelData : System.EventArgs
    {
        /// <summary>
        /// Gets or sets user password Permission
        /// </summary>
        public long PermissionUser { get; set; }

        /// <summary>
        /// Gets or sets service password Permission
        /// </summary>
        public long PermissionService { get; set; }

        /// <summary>
        /// Converts the class properties to a human-readable string form
        /// </summary>
        /// <returns>A string that represents the current class</returns>
        public override string ToString()
        {
            // Service permission is printed before user permission, the reverse of the declaration
            // order.
            return string.Format("Permission Service = {0}, Permission User = {1}", this.PermissionService, this.PermissionUser);
        }
    }
}
