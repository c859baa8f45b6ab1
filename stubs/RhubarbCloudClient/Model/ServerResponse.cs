// Stand-in for the RhubarbVR cloud client library: the cloud's answer to a request.
namespace RhubarbCloudClient.Model
{
    public class ServerResponse
    {
        public bool Error { get; set; }
        public string MSG { get; set; }
        public string Data { get; set; }
    }
}
