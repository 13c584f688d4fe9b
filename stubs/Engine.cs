// The engine's frame loop, which Unity itself would run; not a Unity API. Engine.Run plays frames of
// simulated time: Start, Update, LateUpdate, 2D contacts, then coroutines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static int frameCount;
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static void Run(float seconds, float frameLength = 0.02f)
        {
            for (int frames = (int)Math.Round(seconds / frameLength); frames > 0; frames--)
            {
                Frame(frameLength);
            }
        }

        static void Frame(float frameLength)
        {
            frameCount++;
            Time.time += frameLength;
            Time.deltaTime = Time.smoothDeltaTime = frameLength;
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (string message in new[] { "Start", "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in behaviours.Where(b => Live(b) && b.started == (message != "Start")))
                {
                    behaviour.started = true;
                    behaviour.Message(message);
                }
            }
            Contacts();
            // Coroutines resume here, after LateUpdate and contacts, whereas Unity resumes yield
            // null and WaitForSeconds after Update and before LateUpdate.
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                foreach (Routine routine in behaviour.routines.ToList())
                {
                    if (behaviour.routines.Contains(routine) && frameCount > routine.frame && Time.time >= routine.resume)
                    {
                        behaviour.Step(routine);
                    }
                }
            }
            Input.Release();
        }

        static List<MonoBehaviour> Behaviours() => GameObject.world.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        static bool Live(MonoBehaviour behaviour) => behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        /// <summary>Two boxes that start to overlap: OnTriggerEnter2D on both when either is a trigger, else OnCollisionEnter2D.</summary>
        static void Contacts()
        {
            List<BoxCollider2D> boxes = Physics2D.Boxes().ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now.Except(touching).ToList())
            {
                // No Rigidbody2D is needed here, unlike Unity, where one of the pair must have
                // one; only enter messages are sent, never Stay or Exit.
                bool trigger = a.isTrigger || b.isTrigger;
                Send(a, trigger ? b : new Collision2D { collider = b }, trigger);
                Send(b, trigger ? a : new Collision2D { collider = a }, trigger);
            }
            touching = now;
        }

        static void Send(BoxCollider2D receiver, object other, bool trigger)
        {
            if (!receiver)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in receiver.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Message(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", other);
            }
        }
    }
}
