using System.Security.Principal;

namespace ZenreVex
{
    public static class WindowsRolesHelper
    {
        /// <summary>Whether the program runs with the rights of an administrator of this machine.</summary>
        public static bool IsAdministrator()
        {
            // Under UAC, a process run without elevation gives false even for a member of
            // Administrators.
            using (var identity = WindowsIdentity.GetCurrent())
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
