// Stand-in for the RhubarbVR cloud client library: English texts from the embedded Locales/en.json.
using System.Collections.Generic;
using System.Text.Json;

namespace RhubarbCloudClient
{
    public class Localisation
    {
        private readonly Dictionary<string, string> strings;

        public Localisation()
        {
            using var stream = typeof(Localisation).Assembly.GetManifestResourceStream("en.json");
            strings = JsonSerializer.Deserialize<Dictionary<string, string>>(stream);
        }

        public string GetLocalString(string key, params object[] args)
        {
            return strings.TryGetValue(key, out var text) ? string.Format(text, args) : key;
        }
    }
}
