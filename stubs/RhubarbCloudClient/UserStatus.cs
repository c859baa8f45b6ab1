// Stand-in for the RhubarbVR cloud client library: the user statuses that the pages show.
namespace DataModel.Enums
{
    public enum UserStatus
    {
        Online,
        Idle,
        DoNotDisturb,
        Streaming,
        Offline,
    }
}
