// Stand-in for the members of System.Security.Principal.WindowsIdentity and WindowsImpersonationContext that
// ABMServer uses. Mono does not implement WindowsIdentity.ImpersonationLevel (it throws), and
// Server.Connect logs it before connecting, so ABMServer compiles this file in when not building on Windows
// (see ABMServer.csproj); the compiler then prefers these types over mscorlib's (warning CS0436). A Windows
// build keeps the real ones. Internal, so that nothing referencing ABMServer sees two such types.
namespace System.Security.Principal
{
    /// <summary>
    /// The account this process runs as, named as on Windows: this machine's name, a backslash and the user
    /// name. One made from a token is what a thread runs as while it impersonates with it.
    /// </summary>
    internal class WindowsIdentity
    {
        [ThreadStatic]
        internal static WindowsIdentity impersonated;

        readonly IntPtr token;
        readonly TokenImpersonationLevel level;

        public WindowsIdentity(IntPtr userToken)
            : this(userToken, TokenImpersonationLevel.Impersonation)
        {
        }

        WindowsIdentity(IntPtr userToken, TokenImpersonationLevel level)
        {
            token = userToken;
            this.level = level;
        }

        /// <summary>
        /// The identity the thread impersonates, else the process's own (which has no impersonation level).
        /// </summary>
        public static WindowsIdentity GetCurrent()
        {
            return impersonated ?? new WindowsIdentity(IntPtr.Zero, TokenImpersonationLevel.None);
        }

        public string Name
        {
            get { return Environment.MachineName + "\\" + Environment.UserName; }
        }

        public bool IsAnonymous
        {
            get { return false; }
        }

        public bool IsAuthenticated
        {
            get { return true; }
        }

        public bool IsGuest
        {
            get { return false; }
        }

        public bool IsSystem
        {
            get { return false; }
        }

        /// <summary>
        /// The account is this system's (POSIX) login, not a Windows one.
        /// </summary>
        public string AuthenticationType
        {
            get { return "POSIX"; }
        }

        public TokenImpersonationLevel ImpersonationLevel
        {
            get { return level; }
        }

        public IntPtr Token
        {
            get { return token; }
        }

        /// <summary>
        /// Makes this the thread's identity until the returned context is undone.
        /// </summary>
        public WindowsImpersonationContext Impersonate()
        {
            WindowsImpersonationContext context = new WindowsImpersonationContext(impersonated);
            impersonated = this;
            return context;
        }

        /// <summary>
        /// Nothing to release: an identity here holds no handle of its own.
        /// </summary>
        public void Dispose()
        {
        }
    }

    internal class WindowsImpersonationContext
    {
        readonly WindowsIdentity previous;

        internal WindowsImpersonationContext(WindowsIdentity previous)
        {
            this.previous = previous;
        }

        /// <summary>
        /// Gives the thread back the identity it had before Impersonate.
        /// </summary>
        public void Undo()
        {
            WindowsIdentity.impersonated = previous;
        }
    }
}
