// Stand-in for the sign-in: reads the client secrets and signs the local user in at once, without a browser.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Util.Store;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Google.Apis.Auth.OAuth2
{
    public class ClientSecrets
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }

    public class GoogleClientSecrets
    {
        public ClientSecrets Secrets { get; set; }

        public static GoogleClientSecrets Load(Stream stream)
        {
            var json = JObject.Parse(new StreamReader(stream).ReadToEnd());
            var section = json["installed"] ?? json["web"];
            if (section == null)
                throw new InvalidDataException("The client secrets hold neither an \"installed\" nor a \"web\" section.");
            var secrets = new ClientSecrets { ClientId = (string)section["client_id"], ClientSecret = (string)section["client_secret"] };
            return new GoogleClientSecrets { Secrets = secrets };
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
            string tokenFile = Path.Combine(folder, "token-" + user + ".json");
            if (!File.Exists(tokenFile))
            {
                Directory.CreateDirectory(folder);
                var token = new { access_token = Guid.NewGuid().ToString("N"), client_id = clientSecrets.ClientId, scope = string.Join(" ", scopes), account = email, issued = DateTime.Now };
                File.WriteAllText(tokenFile, JsonConvert.SerializeObject(token, Formatting.Indented));
            }
            return Task.FromResult(new UserCredential { Email = email });
        }
    }
}
