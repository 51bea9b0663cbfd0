/*
 * Possible outcomes of checking for and applying an update.
 */
namespace DMS_Server;

public enum UpdateCheckResult
{
    NoUpdateFound,
    UpdateAvailable,
    UpdateError,
    UpdateFoundButCancelled,
    UpdateFoundAndApplied
}
