/*
 * Runs the calling thread under another Windows account. The constructor stores the credentials in
 * static fields, logs them with the password masked, and calls impersonateValidUser, which logs
 * the account on, duplicates its token and starts impersonating. Result reports whether
 * impersonation is in effect or was not needed. Dispose calls undoImpersonation to revert. The
 * static fields are shared by every instance, so each new instance overwrites them.
 */
namespace ABMServer.OLAP.Helpers
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    public class Impersonation : IDisposable
    {
        /// <summary>
        /// True when impersonation started or when the current account already matched the
        /// requested user; false when logon, duplication or impersonation failed.
        /// </summary>
        public bool Result;
        /// <summary>
        /// These are the logon type and provider values passed to LogonUser.
        /// </summary>
        public const int LOGON32_LOGON_INTERACTIVE = 2;
        public const int LOGON32_PROVIDER_DEFAULT = 0;
        public static string UserName = "";
        public static string Password = "";
        public static string MachineOrDomain = "";

        [DllImport("advapi32.dll", EntryPoint = "LogonUser", CharSet = CharSet.Auto)]
        public static extern int LogonUser(string lpszUserName, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        [DllImport("advapi32.dll", EntryPoint = "DuplicateToken", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int DuplicateToken(IntPtr hToken, int impersonationLevel, ref IntPtr hNewToken);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// These are static, so each impersonation overwrites them. After a successful logon,
        /// PrimaryImpersonationToken holds a handle that was already closed once the identity was
        /// built.
        /// </summary>
        public static IntPtr PrimaryToken;
        public static IntPtr PrimaryImpersonationToken;

        private CSSAS _parent;

        /// <summary>
        /// The parent's ABMOperation is used for logging before anything else, so the parent must
        /// be non-null.
        /// </summary>
        public Impersonation(string UserName, string Password, string MachineOrDomain, CSSAS parent)
        {
            this._parent = parent;
            this._parent.ABMOperation.Log("Impersonation ctor");
            Impersonation.UserName = UserName;
            Impersonation.Password = Password;
            Impersonation.MachineOrDomain = MachineOrDomain;
            this._parent.ABMOperation.Log(string.Format("u={0};p=******;m={1}", UserName, MachineOrDomain));
            this.Result = impersonateValidUser(UserName, MachineOrDomain, Password);
            this._parent.ABMOperation.Log("Result: " + this.Result.ToString());
        }

        /// <summary>
        /// This stays null unless impersonation actually started, which is what lets
        /// undoImpersonation do nothing otherwise.
        /// </summary>
        private WindowsImpersonationContext impersonationContext;

        public bool impersonateValidUser(String userName, string domain_or_machineName, String password)
        {
            PrimaryToken = System.Security.Principal.WindowsIdentity.GetCurrent().Token;
            // If the current account (domain or machine, a backslash, then the user name) already
            // is that user, no logon is done and no context is made, so undo does nothing. An
            // empty user name matches no account, so a logon is tried.
            if (System.Security.Principal.WindowsIdentity.GetCurrent().Name.EndsWith("\\" + userName, StringComparison.Ordinal))
            {
                PrimaryImpersonationToken = PrimaryToken;
                return true;
            }
                
            WindowsIdentity tempWindowsIdentity;
            IntPtr hLogonToken = IntPtr.Zero;
            PrimaryImpersonationToken = IntPtr.Zero;
            // LogonUser returns nonzero on success; on failure the method returns false without
            // creating a context.
            if (LogonUser(userName, domain_or_machineName, password, LOGON32_LOGON_INTERACTIVE,
                LOGON32_PROVIDER_DEFAULT, ref hLogonToken) != 0)
            {
                // Level 2 is the impersonation level passed to DuplicateToken; the duplicate is
                // the token the new identity is built on. The logon token is closed once it is
                // duplicated, and the duplicate once the identity holds its own copy.
                int duplicated = DuplicateToken(hLogonToken, 2, ref PrimaryImpersonationToken);
                CloseHandle(hLogonToken);
                if (duplicated != 0)
                {
                    tempWindowsIdentity = new WindowsIdentity(PrimaryImpersonationToken);
                    CloseHandle(PrimaryImpersonationToken);
                    // Impersonate switches the calling thread to the new identity, and the
                    // returned context is what undoImpersonation later reverses.
                    impersonationContext = tempWindowsIdentity.Impersonate();
                    tempWindowsIdentity.Dispose();
                    if (impersonationContext != null)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This does nothing when the current account already matched or when the logon failed,
        /// since no context exists in either case.
        /// </summary>
        public void undoImpersonation()
        {
            if (impersonationContext != null)
                impersonationContext.Undo();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the disposing path reverts the impersonation; a call with false changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                undoImpersonation();
            }
        }
    }

}
