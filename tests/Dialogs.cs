using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace fisca.Tests
{
    /// <summary>
    /// Runs a job on a thread of its own, as the program's UI thread would, and answers the dialogs
    /// it opens: each open modal form of Application.OpenForms is handed to answer on its own
    /// thread until answer returns true, and its texts (message boxes' too) are then recorded.
    /// </summary>
    public static class Dialogs
    {
        /// <summary>
        /// Mono's WindowsFormsSynchronizationContext posts to the thread of the process's first
        /// control, so that thread goes on pumping, as the program's UI thread does; otherwise a
        /// BackgroundWorker's RunWorkerCompleted never runs.
        /// </summary>
        static Dialogs()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            new Thread(() =>
            {
                new Control().CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true }.Start();
            ready.WaitOne();
        }

        public static List<string> Run(Action job, Func<Form, bool> answer)
        {
            List<string> seen = new List<string>();
            HashSet<Form> taken = new HashSet<Form>();
            Exception error = null;
            Thread thread = new Thread(() => { try { job(); } catch (Exception e) { error = e; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            for (DateTime end = DateTime.Now.AddMinutes(2); !thread.Join(100);)
            {
                Form[] open;
                try { open = Application.OpenForms.Cast<Form>().ToArray(); } catch (InvalidOperationException) { continue; }
                if (DateTime.Now >= end) Assert.Fail("The job did not end; open: " + string.Join(", ", open.Select(f => f.Name)));
                foreach (Form form in open.Where(f => f.Visible && f.Modal))
                    lock (taken)
                        if (taken.Add(form))
                            form.BeginInvoke(new Action(() =>
                            {
                                string texts = Texts(form);
                                bool done = answer(form);
                                lock (taken)
                                    if (done) seen.Add(texts);
                                    else taken.Remove(form);
                            }));
            }
            if (error != null) ExceptionDispatchInfo.Capture(error is TargetInvocationException ? error.InnerException : error).Throw();
            return seen;
        }

        /// <summary>Closes every dialog with result, as its button of that result would.</summary>
        public static Func<Form, bool> Answer(DialogResult result) => form =>
        {
            form.DialogResult = result;
            return true;
        };

        public static void Fill(Form form, string name, string text) => form.Controls.Find(name, true)[0].Text = text;

        public static void Press(Form form, string name) => ((Button)form.Controls.Find(name, true)[0]).PerformClick();

        /// <summary>The text of a message box, or else of the form's first control of that name.</summary>
        public static string Text(Form form, string name = null) =>
            name != null ? form.Controls.Find(name, true)[0].Text : (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form);

        private static string Texts(Control control) =>
            string.Join("\n", new[] { control.Text, control is Form form ? Text(form) : null }.Concat(control.Controls.Cast<Control>().Select(Texts)).Where(t => !string.IsNullOrEmpty(t)));
    }
}
