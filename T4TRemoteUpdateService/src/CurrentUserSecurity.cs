using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace T4TRemoteUpdateService
{    
    [ExcludeFromCodeCoverage]
    public class CurrentUserSecurity
    {
        readonly WindowsIdentity currentUser;
        readonly WindowsPrincipal currentPrincipal;

        /// <summary>
        /// Both the identity and the principal are taken once here, so later group changes for the
        /// session are not seen by this object.
        /// </summary>
        public CurrentUserSecurity()
        {
            this.currentUser = WindowsIdentity.GetCurrent();
            this.currentPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
        }

        /// <summary>
        /// Checks whether a Logged in User has the given access right for a given directory
        /// </summary>
        /// <param name="directory">Directory path where access has to be checked</param>
        /// <param name="right">Specify the access rights to check for a directory : Write, FullControl, etc</param>
        public bool HasAccess(DirectoryInfo directory, FileSystemRights right)
        {
            // Get the collection of authorization rules that apply to the directory.
            AuthorizationRuleCollection acl = directory.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));
            return HasFileOrDirectoryAccess(right, acl);
        }

        /// <summary>
        /// Checks whether logged in user has permissions to access a given directory
        /// </summary>
        /// <param name="right">Specify the access rights to check for a directory : Write, FullControl, etc</param>
        /// <param name="acl">Populate all the Auth rules rights applied for a directory</param>
        bool HasFileOrDirectoryAccess(System.Security.AccessControl.FileSystemRights right, AuthorizationRuleCollection acl)
        {
            // An explicit Allow wins over inherited rules. An explicit Deny returns false at once.
            // Inherited rules only count when no explicit Allow is found.
            bool result = false;
            bool isAllowRuleViaInherit = false;
            bool isDenyRuleViaInherit = false;
            for (int i = 0; i < acl.Count; i++)
            {
                FileSystemAccessRule rule = (FileSystemAccessRule)acl[i];
                //Go through the rules returned from the DirectorySecurity
                if ((this.currentUser.User.Equals(rule.IdentityReference) || this.currentPrincipal.IsInRole((SecurityIdentifier)rule.IdentityReference)))
                {
                    //If we find one that matches the identity we are looking for
                    if (rule.AccessControlType.Equals(AccessControlType.Deny))
                    {
                        // A Deny counts if it covers any requested bit; an Allow only if it covers
                        // every one. A Deny for Read does not block a request for Write, and a
                        // partial Allow does not grant it.
                        if ((rule.FileSystemRights & right) != 0)
                        {
                            if (rule.IsInherited)
                                isDenyRuleViaInherit = true;
                            else
                            {
                                // An explicit Deny ends the check even if an explicit Allow has
                                // already been seen, because Deny wins regardless of rule order.
                                return false;
                            }
                        }
                    }
                    else if (rule.AccessControlType.Equals(AccessControlType.Allow))
                    {
                        if ((rule.FileSystemRights & right) == right)
                        {
                            if (rule.IsInherited)
                                isAllowRuleViaInherit = true;
                            else
                                result = true;
                        }
                    }
                }
            }
            if (result)
                return true;

            // With no explicit Allow, an inherited Deny cancels any inherited Allow. If no rule
            // matches at all, the result is false.
            return isAllowRuleViaInherit && !isDenyRuleViaInherit;
        }

    }
}
