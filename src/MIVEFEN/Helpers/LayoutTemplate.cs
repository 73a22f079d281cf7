/*
 * Base component for one-shot layout adjustments on a GameObject. Awake snapshots the BoxCollider
 * size and the transform's local scale and position into protected fields. Then, depending on
 * priority, RunLayout is invoked once: from Awake, from Start, or after the end of the first frame
 * through a coroutine. A subclass implements RunLayout and may edit the snapshots, write them back
 * with Apply, and finish with CleanUp, which sets done, notifies listeners and can remove the
 * component.
 */
using UnityEngine;
using System.Collections;

namespace MIVEFEN.Helpers
{
    public abstract class LayoutTemplate : MonoBehaviour
    {

        #region PUBLIC_VARIABLES

        public enum ETarget { transform, boxCollider, both };
        public enum EAxis { all, vertical, horizontal };
        /// <summary>
        /// Picks the lifecycle point that triggers RunLayout, and at most one of the checks below
        /// matches it; the default is atStart because it is the first value.
        /// </summary>
        public enum EPriority { atStart, atAwake, atLateStart, };
        public EPriority priority;

        public bool forceOnAllAspects;
        public bool destroyIfDone;
        public ETarget target;

        public MonoBehaviour[] objectsToInform;

        #endregion

        #region PROTECTED_VARIABLES

        /// <summary>
        /// Set only by CleanUp; every lifecycle check skips RunLayout once it is true.
        /// </summary>
        protected bool done;
        protected Vector3 colliderScale = Vector3.one;
        protected Vector3 transformScale = Vector3.one;
        protected Vector3 transformPosition = Vector3.one;
        protected BoxCollider _collider;
        protected Transform _transform;

        #endregion

        #region INHERITED_METHODS

        /// <summary>
        /// A subclass that overrides Awake must call this base version, or the snapshots keep their
        /// defaults and an atAwake layout never runs.
        /// </summary>
        public virtual void Awake()
        {
            _collider = GetComponent<BoxCollider>();
            _transform = GetComponent<Transform>();

            // The collider size is captured once here, in its own units. Later changes
            // to the collider are not seen by subclasses that scale this snapshot.
            if (_collider != null)
                colliderScale = _collider.size;

            transformScale = _transform.localScale;

            if (_transform != null)
                transformPosition = _transform.position;

            if (!done && priority == EPriority.atAwake)
                RunLayout(EPriority.atAwake);
        }

        public virtual void Start()
        {
            if (!done && priority == EPriority.atStart)
                RunLayout(EPriority.atStart);

            if (!done && priority == EPriority.atLateStart)
                StartCoroutine(WaitForLateUpdate());
        }

        /*Utils*/
        public IEnumerator WaitForLateUpdate()
        {
            // Waits until the end of the frame in which Start ran, so the layout runs after that
            // frame's updates and rendering.
            yield return new WaitForEndOfFrame();
            RunLayout(EPriority.atLateStart);
        }

        /// <summary>
        /// Writes the snapshots back; for transform and both, this also restores the position
        /// captured in Awake, so a subclass that only rescales still resets position.
        /// </summary>
        public virtual void Apply()
        {
            switch (target)
            {
                case ETarget.transform:
                    _transform.localScale = transformScale;
                    _transform.position = transformPosition;
                    break;
                case ETarget.boxCollider:
                    if (_collider != null)
                        _collider.size = colliderScale;
                    break;
                case ETarget.both:
                    _transform.localScale = transformScale;
                    _transform.position = transformPosition;

                    if (_collider != null)
                        _collider.size = colliderScale;
                    break;
            }
        }

        protected virtual void CleanUp()
        {
            done = true;
            if (objectsToInform != null)
            {
                for (int i = 0; i < objectsToInform.Length; i++)
                {
                    // Entries that are null or do not implement IEventReceiver fail this test and
                    // are skipped.
                    if (objectsToInform[i] is IEventReceiver)
                    {
                        (objectsToInform[i] as IEventReceiver).OnEventEndedReceiver();
                    }
                }
            }
            // Destroy removes only this component, not its GameObject.
            if (destroyIfDone)
                Destroy(this);
        }

        protected abstract void RunLayout(EPriority priority);

        #endregion
    }
}
