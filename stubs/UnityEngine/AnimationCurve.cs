// Stand-in for Unity's AnimationCurve and Keyframe (engine not available here).
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Keys;

        public AnimationCurve() : this(new Keyframe[0]) { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set
            {
                m_Keys = (Keyframe[])value.Clone();
                System.Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        // Clamped outside the keys; cubic Hermite between two keys with their tangents.
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0)
                return 0f;
            // The stub has no preWrapMode or postWrapMode, so times outside the keys always clamp.
            // Unity clamps only under its default wrap mode, and can also loop or ping-pong.
            if (time <= m_Keys[0].time)
                return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time)
                return last.value;
            int i = 1;
            while (m_Keys[i].time < time)
                i++;
            Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
                return k0.value;
            float dt = k1.time - k0.time;
            float t = (time - k0.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * dt * k0.outTangent
                + (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
        }
    }
}
