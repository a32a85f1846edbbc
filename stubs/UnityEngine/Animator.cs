// Stand-in for Unity's Animator and AnimatorStateInfo: the state only runs its clock, nothing is drawn (engine not available here).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; private set; }

        internal AnimatorStateInfo(float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
        }
    }

    public class Animator : Behaviour
    {
        // Host: the length in seconds of the state that plays from enable.
        public float stateLength = 1f;
        private float enabledAt;

        private void OnEnable() { enabledAt = Time.time; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo((Time.time - enabledAt) / stateLength);
        }
    }
}
