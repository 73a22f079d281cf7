/*
 * Declares one parameterless callback that every implementer must provide.
 */
namespace MIVEFEN.Helpers {
    public interface IEventReceiver {
        void OnEventEndedReceiver();
    }
}
