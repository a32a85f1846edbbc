// Stand-in for TheNextFlow's MobileNativePopups plugin: the native dialog is printed and stays open until the host answers it.
using System;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        static string[] buttons;
        static Action[] callbacks;

        public static string Current { get; private set; }
        public static bool IsOpen { get { return Current != null; } }

        public static void OpenAlertDialog(string title, string message, string button1, string button2, Action onButton1, Action onButton2)
        {
            buttons = new[] { button1, button2 };
            callbacks = new[] { onButton1, onButton2 };
            Current = "Dialog: \"" + title + "\" \"" + message + "\" [" + button1 + "] [" + button2 + "]";
            Console.WriteLine(Current);
        }

        // Runs the button's callback and closes the dialog; false when no dialog is open or it has no such button.
        public static bool Answer(string button)
        {
            int i = IsOpen ? Array.IndexOf(buttons, button) : -1;
            if (i < 0)
                return false;
            var callback = callbacks[i];
            Current = null;
            buttons = null;
            callbacks = null;
            callback?.Invoke();
            return true;
        }
    }
}
