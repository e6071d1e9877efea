// Stand-in for the sign-in: reads the client secrets and signs the local user in at once, without a browser.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Util.Store;
using Newtonsoft.Json.Linq;

namespace Google.Apis.Auth.OAuth2
{
    public class ClientSecrets { }

    public class GoogleClientSecrets
    {
        public ClientSecrets Secrets { get; set; }

        /// <summary>
        /// Only checks that an installed or web section is present. The library's ClientSecrets
        /// carries the client id and secret, while this one stays empty.
        /// </summary>
        public static GoogleClientSecrets Load(Stream stream)
        {
            var json = JObject.Parse(new StreamReader(stream).ReadToEnd());
            var section = json["installed"] ?? json["web"];
            if (section == null)
                throw new InvalidDataException("The client secrets hold neither an \"installed\" nor a \"web\" section.");
            return new GoogleClientSecrets { Secrets = new ClientSecrets() };
        }
    }

    public class UserCredential
    {
        internal string Email;
    }

    public static class GoogleWebAuthorizationBroker
    {
        public static Task<UserCredential> AuthorizeAsync(ClientSecrets clientSecrets, IEnumerable<string> scopes,
            string user, CancellationToken taskCancellationToken, IDataStore dataStore)
        {
            string email = Environment.UserName + "@localhost";
            string folder = ((FileDataStore)dataStore).FolderPath;
            string tokenFile = Path.Combine(folder, "token-" + user);
            if (!File.Exists(tokenFile))
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(tokenFile, Guid.NewGuid().ToString("N"));
            }
            return Task.FromResult(new UserCredential { Email = email });
        }
    }
}
