using System;

namespace ReflectionStudio.Core.Events
{
    public enum StatusEventType
    {
        StartProgress,
        StopProgress
    }

    /// <summary>
    /// Hands the documents' status messages to whoever listens, such as the shell's status bar.
    /// </summary>
    public class EventDispatcher
    {
        public static readonly EventDispatcher Instance = new EventDispatcher();

        public event Action<string, StatusEventType> OnStatusChange;

        public void RaiseStatus(string message, StatusEventType type)
        {
            OnStatusChange?.Invoke(message, type);
        }
    }
}
