// Stand-in for the RhubarbVR cloud client library: the logged-in user.
namespace RhubarbCloudClient.Model
{
    public class PrivateUser
    {
        public string UserName { get; set; }
        public long UsedBytes { get; set; }
        public long TotalBytes { get; set; }
    }
}
