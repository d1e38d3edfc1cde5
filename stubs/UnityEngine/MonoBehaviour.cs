// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the base of game scripts, with coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Starts coroutines from an IEnumerator or a method name. A name is looked up through
    /// Messages.FindMethod, and the method must return IEnumerator. The value is passed only when
    /// the method takes parameters. A failed lookup, an exception, or a destroyed, inactive or
    /// prefab object logs an error and gives null; otherwise Coroutines runs the routine.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        // Life-cycle state kept by the engine (never copied by Instantiate).
        internal bool awoken;
        internal bool started;
        internal bool onEnableSent;
        internal Messages.Table messages;

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        // Finds the method (public or private, here or in a base class) that returns IEnumerator.
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Messages.FindMethod(GetType(), methodName, value);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                return null;
            }
            return StartCoroutine(routine, methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (gameObjectRef == null || destroyed || !gameObjectRef.activeInHierarchy || gameObjectRef.IsPrefabPart)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => Coroutines.StopByName(this, methodName);

        public void StopAllCoroutines() => Coroutines.StopAll(this);
    }
}
