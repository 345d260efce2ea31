/*
 * Logs the name of the method at frame 0 of the given stack trace, followed by the message, as an
 * extension callable from any MonoBehaviour.
 */
using System.Diagnostics;
using  UnityEngine;
 namespace ZalvaFen
{
    public static class ExtensionClass
    {
        public static void PrintFunction(this MonoBehaviour mono,StackTrace stackTrace, string message = null)
        {
            var method = stackTrace.GetFrame(0).GetMethod();
            UnityEngine.Debug.Log(method.Name  +" : " + message);
        }
    }
}
