// Stand-in for the Unity engine's MonoBehaviour and coroutines: a game clock that PlaySeconds moves on, in place of the frame loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        class Routine
        {
            public Component owner;
            public IEnumerator steps;
            public float due;
            public int order;
        }

        static float time;
        static int started;
        static List<Routine> routines = new List<Routine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Resume(new Routine { owner = this, steps = routine, order = started++ });
            return new Coroutine();
        }

        // Plays the given seconds of game time: each routine resumes when its WaitForSeconds is due,
        // in order of due time, and routines due at the same moment in the order they were started.
        public static void PlaySeconds(float seconds)
        {
            float end = time + seconds;
            Routine next;
            while ((next = routines.Where(r => r.due <= end).OrderBy(r => r.due).ThenBy(r => r.order).FirstOrDefault()) != null)
            {
                routines.Remove(next);
                time = next.due;
                Resume(next);
            }
            time = end;
        }

        internal static void StopRoutines(Component owner)
        {
            routines.RemoveAll(r => r.owner == owner);
        }

        static void Resume(Routine routine)
        {
            if (routine.steps.MoveNext())
            {
                routine.due = time + ((WaitForSeconds)routine.steps.Current).seconds;
                routines.Add(routine);
            }
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
