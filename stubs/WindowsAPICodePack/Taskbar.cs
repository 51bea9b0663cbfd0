// Ersatz (Stand-in) für Microsoft.WindowsAPICodePack.Taskbar, das keine Registry hier anbietet.
// Nur die Member, die ManagerForm benutzt. Einen Fortschritt im Taskleisten-Knopf gibt es hier
// nicht: IsPlatformSupported ist false, und die Methoden ändern nichts.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public enum TaskbarProgressBarState { NoProgress, Normal, Error }

    public class TaskbarManager
    {
        private TaskbarManager() { }

        /// <summary>Immer false: dieser Ersatz kann die Taskleiste nicht ansprechen.</summary>
        public static bool IsPlatformSupported => false;

        public static TaskbarManager Instance { get; } = new TaskbarManager();

        public void SetProgressValue(int currentValue, int maximumValue) { }

        public void SetProgressState(TaskbarProgressBarState state) { }
    }
}
