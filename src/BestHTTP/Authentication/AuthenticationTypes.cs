/*
 * Authentication schemes; Unknown is 0, so it is the default.
 */
namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown,

        Basic,

        Digest
    }
}
