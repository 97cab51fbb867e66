// Stand-in for UnityEngine.MonoBehaviour (Unity engine): messages found by name, Invoke/InvokeRepeating/CancelInvoke.

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_On, m_Started;

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (Lifecycle.FindMethod(GetType(), methodName, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Lifecycle.Invokes.Add(new Lifecycle.Call { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke() { Lifecycle.Invokes.RemoveAll(c => c.target == this); }
        public void CancelInvoke(string methodName) { Lifecycle.Invokes.RemoveAll(c => c.target == this && c.method == methodName); }
    }
}
