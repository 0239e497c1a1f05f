/*
 * Wraps MessageBox so every dialog uses the same caption, and opens links through the shell.
 * Overloads that take an owner parent the box to that form; the others have no owner.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace fisca
{
    /// <summary>
    /// Message boxes with the program's captions.
    /// </summary>
    internal static class WinFormsUtils
    {
        private const string Caption = "NORLELIO CA thông báo";

        public static void ShowError(string message)
        {
            MessageBox.Show(message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowError(Form owner, Exception ex)
        {
            MessageBox.Show(owner, ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowInfo(string message)
        {
            MessageBox.Show(message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Opens a link of the provider's notices; a failure is shown, not thrown.
        /// </summary>
        public static void OpenLink(string url)
        {
            try
            {
                // With the shell's default handling, a URL opens in the program registered for it.
                Process.Start(url);
            }
            catch (Exception ex)
            {
                // Only the exception's message is shown, in a box with no owner.
                ShowError(ex.Message);
            }
        }

        public static DialogResult AskQuestion(Form owner, string question)
        {
            // Callers compare the result against DialogResult.Yes or DialogResult.No.
            return MessageBox.Show(owner, question, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}
