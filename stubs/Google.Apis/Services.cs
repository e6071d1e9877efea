// Stand-in for the client library's service base: only the settings a service is made with.
namespace Google.Apis.Services
{
    public abstract class BaseClientService
    {
        public class Initializer
        {
            public object HttpClientInitializer { get; set; }
            public string ApplicationName { get; set; }
        }
    }
}
