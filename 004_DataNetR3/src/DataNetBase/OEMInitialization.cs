/*
 * Declares an internal class with an empty constructor and no state.
 */
namespace DataNetBase {
    internal class OEMInitialization {
        public OEMInitialization () {
        }
    }
}
