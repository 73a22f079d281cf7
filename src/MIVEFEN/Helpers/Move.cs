/*
 * Layout step that repositions the object once: world mode sets an absolute position, and local
 * mode adds newPosition as an offset to the current world position.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MIVEFEN.Helpers
{
    public class Move : LayoutTemplate, ILayout
    {
        public enum EType {local, world};

        [Header("Specific options:")]
        public EType type;
        public Vector3 newPosition;

        #region PRIVATE_METHODS

        protected override void RunLayout(EPriority priority)
        {
            // Writes transform.position directly instead of going through Apply, so the snapshots
            // and forceOnAllAspects play no part here.
            if(type == EType.world)
                transform.position = newPosition;
            else if(type == EType.local)
            {
                // Example: at (1,2,0) with newPosition (0,3,0), local mode moves the object to
                // (1,5,0).
                var newpos = transform.position;
                newpos.x += newPosition.x;
                newpos.y += newPosition.y;
                newpos.z += newPosition.z;
                transform.position = newpos;
            }
            // Listeners are raised before CleanUp, so they run while done is still false.
            if (onLauoutOperationEnded != null)
                onLauoutOperationEnded();
            CleanUp();
        }

        #endregion

        #region ILayout implementation

        public event Action onLauoutOperationEnded;

        public void ManuallyRunLayoutOperation()
        {
        }

        #endregion
    }
}
