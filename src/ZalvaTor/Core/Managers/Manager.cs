using UnityEngine;

namespace ZalvaTor.Core.Managers
{

    /// <summary>
    /// Base of every manager: one instance, wired to the first scene at Start and to each level
    /// loaded later.
    /// </summary>
    public abstract class Manager<T> : MonoBehaviour
        where T : Manager<T>
    {
        public static T Instance { get; private set; }

        private void Awake()
        {
            Instance = (T) this;
            AwakeManager();
        }

        private void Start()
        {
            OnSceneChanged();
        }

        private void OnLevelWasLoaded(int level)
        {
            OnSceneChanged();
        }

        private void Update()
        {
            UpdateManager();
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        protected virtual void AwakeManager()
        {
        }

        protected virtual void UpdateManager()
        {
        }

        public virtual void OnSceneChanged()
        {
        }

        /// <summary>
        /// The named child of the core transform, created when missing.
        /// </summary>
        protected Transform VerifyTransformChild(CoreTransforms coreTransform, string name)
        {
            return VerifyChild(AwesomeCore.GetTransform(coreTransform), name);
        }

        internal static Transform VerifyChild(Transform parent, string name)
        {
            Transform child = parent.Find(name);

            if (child == null)
            {
                child = new GameObject(name).transform;
                child.parent = parent;
                child.localPosition = Vector3.zero;
            }

            return child;
        }

        /// <summary>
        /// The component on the core transform, added when missing.
        /// </summary>
        protected C VerifyTransformComponent<C>(CoreTransforms coreTransform)
            where C : Component
        {
            Transform parent = AwesomeCore.GetTransform(coreTransform);

            return parent.GetComponent<C>() ?? parent.gameObject.AddComponent<C>();
        }
    }

}
