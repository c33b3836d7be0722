// Stand-in for Unity's Handheld (UnityEngine): full-screen movies are recorded for the host and printed, not shown.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        CancelOnInput = 2
    }

    public enum FullScreenMovieScalingMode
    {
        AspectFit = 1
    }

    public static class Handheld
    {
        static readonly List<string> s_movies = new List<string>();

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            s_movies.Add(path);
            System.Console.Out.WriteLine("Movie: " + path);
            return true;
        }

        // Host API (not Unity): the last movie played (null if none).
        public static string LastMovie
        {
            get { return s_movies.Count > 0 ? s_movies[s_movies.Count - 1] : null; }
        }

        internal static void Reset()
        {
            s_movies.Clear();
        }
    }
}
