/*
 * Writes Unity console messages tagged with the sender's runtime type name, so a BallControl
 * sender gives "[BallControl]: spline not set."; the sender must be non-null.
 */
using System;
using UnityEngine;

namespace Pelrevel.Utils.Logging
{
    public static class Logger
    {
        public static void Log(System.Object sender, String message)
        {
            Debug.Log($"[{sender.GetType().Name}]: {message}");
        }
        
        public static void LogError(System.Object sender, String message)
        {
            Debug.LogError($"[{sender.GetType().Name}]: {message}");
        }

        public static void LogWarning(System.Object sender, String message)
        {
            Debug.LogWarning($"[{sender.GetType().Name}]: {message}");
        }
    }
}
