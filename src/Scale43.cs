/*
 * Shrinks this object to 78% of its scale on wake when the screen is classed as 4:3.
 */
using UnityEngine;

public class Scale43 : MonoBehaviour {

        private void Awake()
        {
            if (Device.ScreenAspect == ScreenRatio.Ratio43)
            {
                transform.localScale = new Vector3(0.78f,0.78f,0.78f);
            }
        }
}
