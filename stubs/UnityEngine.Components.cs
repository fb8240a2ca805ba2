// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.AI): physics with sphere
// colliders, Rigidbody, Animator with the states a scene gives it, audio, NavMeshAgent and the UI
// components that src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every collider here is a sphere with radius 0.5 unless set, and CapsuleCollider adds
    /// nothing. In Unity, Collider has no radius field and a capsule also has a height.
    /// </summary>
    public class Collider : Behaviour
    {
        static int count;
        internal readonly int id = ++count;
        public float radius = 0.5f;
        public bool isTrigger;

        // A collider switched off leaves its pairs, so switching it on inside another is an enter.
        public override bool enabled
        {
            get => base.enabled;
            set { base.enabled = value; if (!value) Physics.pairs.RemoveWhere(p => p.a == this || p.b == this); }
        }
    }

    public class CapsuleCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        // Mass 1 and no gravity: Force acts over one physics step, Impulse at once.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += mode == ForceMode.Impulse ? force : force * Engine.FrameTime;
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider a, Collider b)> pairs = new();

        static bool Touch(Collider c, Vector3 center, float radius) => Vector3.Distance(c.transform.position, center) <= c.radius + radius;

        public static Collider[] OverlapSphere(Vector3 position, float radius) => Engine.Live<Collider>().Where(c => Touch(c, position, radius)).ToArray();

        internal static void Step()
        {
            // Bodies here only move by their velocity, and touching colliders send messages but
            // are never pushed apart, unlike Unity, which resolves contacts.
            foreach (var rb in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody>()).Where(r => !r.isKinematic))
                rb.transform.position += rb.velocity * Time.deltaTime;
            var colliders = Engine.Live<Collider>().OrderBy(c => c.id).ToList();
            var now = new HashSet<(Collider a, Collider b)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (Touch(colliders[i], colliders[j].transform.position, colliders[j].radius)) now.Add((colliders[i], colliders[j]));
            // Any two touching colliders send enter messages here; Unity sends them only when one
            // of the objects has a Rigidbody.
            foreach (var (a, b) in now.Except(pairs).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                    Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                }
            }
            // Only trigger pairs get an exit message here; Unity also sends OnCollisionExit and
            // the Stay messages.
            foreach (var (a, b) in pairs.Except(now).Where(p => p.a.isTrigger || p.b.isTrigger).ToList())
            {
                Engine.SendToObject(a.gameObject, "OnTriggerExit", b);
                Engine.SendToObject(b.gameObject, "OnTriggerExit", a);
            }
            pairs = now;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>A state as the controller asset gives it: entered by a trigger (plays once) or a
        /// bool (plays and loops while true), with animation events and the collider its clip swings.</summary>
        public class State
        {
            public string name, parameter;
            public bool trigger;
            public float length;
            public Collider hitBox;
            public (float time, string method)[] events = Array.Empty<(float, string)>();
        }

        public List<State> states = new();
        Dictionary<string, bool> bools = new();
        HashSet<string> triggers = new();
        State current;
        float time;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public void SetTrigger(string name) => triggers.Add(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new(current?.name ?? "idle");

        internal void Tick(float dt)
        {
            var fired = states.FirstOrDefault(s => s.trigger && triggers.Remove(s.parameter));
            if (fired != null) Enter(fired);
            else if (current != null && (current.trigger ? time >= current.length : !GetBool(current.parameter))) Enter(null);
            if (current == null) Enter(states.FirstOrDefault(s => !s.trigger && GetBool(s.parameter)));
            if (current == null) return;
            var before = time;
            time += dt;
            foreach (var e in current.events.Where(e => e.time > before && e.time <= time))
                Engine.SendToObject(gameObject, e.method);
            // A bool state's clip ends here and starts again on the next frame.
            if (!current.trigger && time >= current.length) Enter(null);
        }

        void Enter(State state)
        {
            if (current?.hitBox != null) current.hitBox.enabled = false;
            current = state;
            time = -1e-5f;
            if (state?.hitBox != null) state.hitBox.enabled = true;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public AnimatorStateInfo(string state) => this.state = state;
        public bool IsName(string name) => name == state;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class Sprite : Object { }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool ignoreListenerVolume;

        public void PlayOneShot(AudioClip clip)
        {
            if (isActiveAndEnabled && volume > 0 && (ignoreListenerVolume || AudioListener.volume > 0)) Console.WriteLine($"sound {clip?.name}");
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed;
        Vector3? destination;

        /// <summary>
        /// The agent moves straight toward the target with no NavMesh, and the call always returns
        /// true.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal void Tick(float dt)
        {
            if (destination is Vector3 d) transform.position = Vector3.MoveTowards(transform.position, d, speed * dt);
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour { public float value; }
    public class Text : Behaviour { public string text; }
    public class Image : Behaviour { public float fillAmount; }
}

namespace UnityEngine.SceneManagement { }
