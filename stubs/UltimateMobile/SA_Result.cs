// Stand-in for the mobile-services plug-in's SA_Result/SA_Error (paid plug-in, not served here): a call's outcome.
namespace SA.Foundation.Templates
{
    public class SA_Error
    {
        public string FullMessage { get; }
        public SA_Error(string message) { FullMessage = message; }
    }

    public class SA_Result
    {
        public SA_Error Error { get; }
        public bool IsSucceeded => Error == null;
        public SA_Result(string error = null) { if (error != null) Error = new SA_Error(error); }
    }
}
