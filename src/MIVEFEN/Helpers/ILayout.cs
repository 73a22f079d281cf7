using System;

namespace MIVEFEN.Helpers {
    /// <summary>
    /// Layout that can be run on demand and reports completion through an event.
    /// </summary>
    public interface ILayout {
        /// <summary>
        ///     Event to register, when the layout operation ends
        /// </summary>
        event Action onLauoutOperationEnded;

        /// <summary>
        ///     A function to trigger the process when needed
        /// </summary>
        void ManuallyRunLayoutOperation();
    }
}
