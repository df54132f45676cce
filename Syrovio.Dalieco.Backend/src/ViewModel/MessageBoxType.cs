/*
 * Severity levels a message box can be shown with, from Info to Fatal.
 */
namespace Syrovio.Dalieco.Backend.ViewModel
{
    public enum MessageBoxType { Info, Warning, Error, Fatal }
}
