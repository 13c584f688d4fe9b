// Stand-in for UnityEngine.MonoBehaviour and its coroutines: messages are found by name, private ones
// too, and a method that returns IEnumerator runs as a coroutine, as in Unity.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Routine> routines = new List<Routine>();
        internal bool started;

        public void StartCoroutine(string methodName) => Message(methodName);
        public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.name == methodName);

        internal void Message(string methodName, object argument = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { argument };
            if (method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null) is IEnumerator body)
            {
                Routine routine = new Routine { name = methodName, body = body };
                routines.Add(routine);
                Step(routine);
            }
        }

        /// <summary>Runs the coroutine to its next yield: WaitForSeconds waits simulated time, anything else a frame.</summary>
        internal void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = Engine.frameCount;
            routine.resume = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    internal class Routine
    {
        public string name;
        public IEnumerator body;
        public int frame;
        public float resume;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
