// Stand-in for the toast members of Microsoft.Toolkit.Uwp.Notifications that the program calls.
// Show() writes the toast's lines and its button to standard output, in place of the Windows
// notification center; ToastArguments parses what ToastButton.AddArgument builds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Toolkit.Uwp.Notifications
{
    public enum ToastDuration { Long }

    public enum ToastActivationType { Foreground }

    public class ToastArguments
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        private static string Escape(string s)
        {
            return (s ?? "").Replace("%", "%25").Replace(";", "%3B").Replace("=", "%3D");
        }

        private static string Unescape(string s)
        {
            return s.Replace("%3D", "=").Replace("%3B", ";").Replace("%25", "%");
        }

        internal void Add(string key, string value)
        {
            values[key] = value;
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public string Get(string key)
        {
            return values[key];
        }

        public static ToastArguments Parse(string text)
        {
            ToastArguments args = new ToastArguments();
            foreach (string pair in (text ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq < 0) args.Add(Unescape(pair), null);
                else args.Add(Unescape(pair.Substring(0, eq)), Unescape(pair.Substring(eq + 1)));
            }
            return args;
        }

        public override string ToString()
        {
            return string.Join(";", values.Select(p => p.Value == null ? Escape(p.Key) : Escape(p.Key) + "=" + Escape(p.Value)));
        }
    }

    public class ToastButton
    {
        internal string Content = "";
        internal readonly ToastArguments Arguments = new ToastArguments();
        internal bool Background;

        public ToastButton SetContent(string content)
        {
            Content = content;
            return this;
        }

        public ToastButton AddArgument(string key, string value)
        {
            Arguments.Add(key, value);
            return this;
        }

        public ToastButton SetBackgroundActivation()
        {
            Background = true;
            return this;
        }
    }

    public class ToastContentBuilder
    {
        private readonly List<string> lines = new List<string>();
        private readonly List<ToastButton> buttons = new List<ToastButton>();
        private ToastDuration duration;
        private string launch;
        private ToastActivationType activation;

        public ToastContentBuilder SetToastDuration(ToastDuration duration)
        {
            this.duration = duration;
            return this;
        }

        public ToastContentBuilder AddButton(ToastButton button)
        {
            buttons.Add(button);
            return this;
        }

        public ToastContentBuilder AddText(string text)
        {
            lines.Add(text);
            return this;
        }

        public ToastContentBuilder AddToastActivationInfo(string launchArgs, ToastActivationType activationType)
        {
            launch = launchArgs;
            activation = activationType;
            return this;
        }

        public void Show()
        {
            Console.WriteLine("[toast " + duration + ", " + activation + " " + launch + "]");
            foreach (string line in lines)
                Console.WriteLine(line);
            foreach (ToastButton button in buttons)
                Console.WriteLine("[" + button.Content + "] " + button.Arguments + (button.Background ? " (background)" : ""));
        }
    }

    public class ToastActivatedEventArgs
    {
        /// <summary>
        /// Argument has no setter or initializer, so it is always null in this stub, unlike the
        /// toolkit, where it carries the arguments of the activated toast or button.
        /// </summary>
        public string Argument { get; }
    }

    public static class ToastNotificationManagerCompat
    {
        /// <summary>
        /// Nothing in this stub raises OnActivated, whereas the toolkit raises it when the user
        /// activates a toast or one of its buttons.
        /// </summary>
        public static event Action<ToastActivatedEventArgs> OnActivated;
    }
}
