using UnityEngine;

namespace Melvania.Base.Structure
{
    /// <summary>
    /// Base of every behaviour of the game: WakeUp runs from Awake and Init from Start, so
    /// subclasses override those instead of the Unity messages.
    /// </summary>
    public class BaseMonoBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
            WakeUp();
        }

        protected virtual void Start()
        {
            Init();
        }

        public virtual void WakeUp()
        {
        }

        public virtual void Init()
        {
        }

        /// <summary>
        /// The scene's one active T, found also before its Awake has run.
        /// </summary>
        public static T Get<T>() where T : Object
        {
            return FindObjectOfType<T>();
        }
    }
}
