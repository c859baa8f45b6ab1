// Plain stand-in for the RhubarbVR cloud server: the accounts and DMs that every client of the program shares,
// loaded from the JSON file that the setting CloudData names, or empty.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using DataModel.Enums;

namespace RhubarbCloudClient
{
    public class CloudServer
    {
        public List<CloudAccount> Users { get; set; } = new List<CloudAccount>();
        public List<CloudDm> Dms { get; set; } = new List<CloudDm>();

        public static CloudServer FromFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return new CloudServer();
            }
            var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
            return JsonSerializer.Deserialize<CloudServer>(File.ReadAllText(path), options);
        }

        public CloudAccount FindByName(string userName) => Users.FirstOrDefault(u => u.UserName == userName);

        public CloudAccount FindByEmail(string email) =>
            Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
    }

    public class CloudAccount
    {
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Code { get; set; }
        public UserStatus Status { get; set; } = UserStatus.Offline;
        public string CustomStatusMsg { get; set; }
        public string Avatar { get; set; }
        public long UsedBytes { get; set; }
        public long TotalBytes { get; set; }
        public List<string> Groups { get; set; } = new List<string>();

        public void BindDataUpdate(Action<CloudAccount> onData) => onData(this);

        public void BindStatusUpdate(Action<CloudAccount> onStatus) => onStatus(this);
    }

    public class CloudDm
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public List<string> Users { get; set; } = new List<string>();
    }
}
