/*
 * Small helpers that return the current Unix time and the app's version and identifier as Unity
 * reports them.
 */
using System;
using UnityEngine;

namespace ServiceManager
{
    public class Util
    {
        /// <summary>
        /// Unix time in seconds.
        /// </summary>
        public static int GetCurrentSecondTime()
        {
            // Seconds since 1970 in UTC, cast to int; VAdsManager compares these values to space
            // out its videos.
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public static string GetAppVersion()
        {
            return Application.version;
        }

        public static string GetPackageName()
        {
            return Application.identifier;
        }
    }
}
