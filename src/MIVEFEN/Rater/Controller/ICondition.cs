/*
 * Comparison operators plus a condition that can be tested and described for debugging.
 */
namespace MIVEFEN.Rater.Controller {

    public enum ConditionOperator {
        Equal, NotEqual, LessThan, LEqualThan, GreaterThan, GEqualThan
    }

    public interface ICondition {
        bool IsSatisfied ();
        string GetDebugString ();
    }

}
