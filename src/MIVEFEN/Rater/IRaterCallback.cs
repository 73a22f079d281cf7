/*
 * Two enums: the outcome of a rating prompt, and why showing it succeeded or was refused.
 */
namespace MIVEFEN.Rater {

    public enum RaterResult {
        NotShown, Later, Low, High, CameBackAfterHigh
    }

    public enum RaterShowResult {
        Ok, AlreadyShown, InactiveTrigger, AlreadyRated,
        IsNotEnabled, ConditionsNotSatisfied, ConfigBeingDownloaded,
        WindowNotReady, SkippedTooMuchTimes
    }

}
