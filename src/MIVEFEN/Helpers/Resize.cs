/*
 * Layout step that scales the object's local scale and BoxCollider size once by a percentage, by
 * default only on 16:9 screens. It scales the snapshots taken in Awake, writes them back through
 * Apply, raises onLauoutOperationEnded and finishes with CleanUp.
 */
using System;
using MIVEFEN.Helpers;
using UnityEngine;

namespace MIVEFEN.Helpers
{
    public class Resize : LayoutTemplate, ILayout
    {
        public enum Axisy
        {
            all,
            vertical,
            horizontal
        };

        #region PUBLIC_VARIABLES

        public Axisy axis;

        [Header("Specific options:")]
        public float percentage = 100;

        #endregion

        #region PRIVATE_METHODS

        protected override void RunLayout(EPriority priority)
        {
            // Converts the percent into a factor: 50 becomes 0.5 and halves each affected axis,
            // 100 leaves the axis unchanged, and 0 collapses it.
            float newpercentage = percentage/100;

            // On any aspect other than 16:9 this returns before Apply and CleanUp, so done stays
            // false and no listener is notified.
            if (!forceOnAllAspects)
                if (Device.ScreenAspect != ScreenRatio.Ratio169) return;

            if (axis == Axisy.all)
            {
                
                transformScale = new Vector3(transformScale.x*newpercentage, transformScale.y*newpercentage,
                transformScale.z*newpercentage);
                colliderScale = new Vector3(colliderScale.x*newpercentage, colliderScale.y*newpercentage,
                colliderScale.z*newpercentage);
            }
            else if (axis == Axisy.horizontal)
            {
                // Horizontal scales x and z and keeps y; for example, a local scale of (2,4,2) at
                // 50 becomes (1,4,1).
                transformScale = new Vector3(transformScale.x*newpercentage, transformScale.y,
                transformScale.z*newpercentage);
                colliderScale = new Vector3(colliderScale.x*newpercentage, colliderScale.y, colliderScale.z*newpercentage);
            }
            else
            {
                // Any value other than all and horizontal lands here, scaling y and z and keeping
                // x.
                transformScale = new Vector3(transformScale.x, transformScale.y*newpercentage, transformScale.z*newpercentage);
                colliderScale = new Vector3(colliderScale.x, colliderScale.y*newpercentage, colliderScale.z*newpercentage);
            }
            
            // Apply follows target, so with transform the position captured in Awake is also
            // written back.
            Apply();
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
