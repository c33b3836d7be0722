// Stand-in for Unity's Handheld (UnityEngine): full-screen movies are recorded for the host, not shown.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public enum FullScreenMovieScalingMode
    {
        None = 0,
        AspectFit = 1,
        AspectFill = 2,
        Fill = 3
    }

    public static class Handheld
    {
        static readonly List<string> s_movies = new List<string>();

        // Records the movie path and returns at once (Unity blocks until the movie ends; nothing plays here).
        public static bool PlayFullScreenMovie(string path)
        {
            return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor)
        {
            return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            s_movies.Add(path);
            return true;
        }

        public static void Vibrate()
        {
        }

        // Host API (not Unity): the last movie played (null if none) and all of them, oldest first.
        public static string LastMovie
        {
            get { return s_movies.Count > 0 ? s_movies[s_movies.Count - 1] : null; }
        }

        public static List<string> MoviesPlayed
        {
            get { return new List<string>(s_movies); }
        }

        internal static void Reset()
        {
            s_movies.Clear();
        }
    }
}
