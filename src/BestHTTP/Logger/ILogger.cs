/*
 * Log levels run from All (0) to None (5), and the logger contract pairs a settable level with one
 * format string and one method per severity; Exception also takes the exception object.
 */
namespace BestHTTP.Logger
{
    public enum Loglevels
    {
        All,
        Information,
        Warning,
        Error,
        Exception,
        None
    }

    public interface ILogger
    {
        Loglevels Level { get; set; }

        string FormatVerbose { get; set; }
        string FormatInfo { get; set; }
        string FormatWarn { get; set; }
        string FormatErr { get; set; }
        string FormatEx { get; set; }

        void Verbose( string division, string verb );
        void Information( string division, string info );
        void Warning( string division, string warn );
        void Error( string division, string err );
        void Exception( string division, string msg, System.Exception ex );
    }
}
