// Stand-in for SAS.Shared.UtilityFunctions from the maker's shared library, which can't be had here.
// ABMServer calls only PWDecode (XML/OrosCommand/OlapServerXml.cs). This project has no encoding of its
// own for stored passwords, so the password is returned as stored.
namespace SAS.Shared
{
    public static class UtilityFunctions
    {
        /// <summary>
        /// Returns the password as stored.
        /// </summary>
        public static string PWDecode(string password)
        {
            return password;
        }
    }
}
