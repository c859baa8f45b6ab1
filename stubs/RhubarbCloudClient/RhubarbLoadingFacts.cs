// Stand-in for the RhubarbVR cloud client library: a random loading fact from the strings file.
using System;

namespace RhubarbCloudClient
{
    public static class RhubarbLoadingFacts
    {
        private static readonly string[] Keys = { "LoadingFacts.Cube", "LoadingFacts.Name", "LoadingFacts.Open", "LoadingFacts.Friends" };

        public static string GetRandomFact(Localisation loc)
        {
            return loc.GetLocalString(Keys[Random.Shared.Next(Keys.Length)]);
        }
    }
}
