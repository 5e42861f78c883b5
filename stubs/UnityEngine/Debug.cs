// Stand-in for the Unity engine's Debug: the log is written to the console.
namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }
}
