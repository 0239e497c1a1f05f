// Stand-in for the wait dialog of the Pkcs11Admin WinForms library, which isn't served as a
// package: a modal "please wait" box over its owner while the action runs off the UI thread.
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Net.Pkcs11Admin.WinForms.Dialogs
{
    public class WaitDialog : Form
    {
        private WaitDialog()
        {
            Text = "Vui lòng chờ";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 80);
            Controls.Add(new Label { Text = "Đang xử lý, vui lòng chờ...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }

        /// <summary>
        /// Shows the dialog until the action ends. The returned task carries the action's
        /// exception, so an awaiting caller receives it.
        /// </summary>
        public static Task Execute(Form owner, Action action)
        {
            Task task = null;
            using (WaitDialog dialog = new WaitDialog())
            {
                dialog.Shown += async (sender, e) =>
                {
                    task = Task.Run(action);
                    try { await task; } catch (Exception) { }
                    dialog.Close();
                };
                dialog.ShowDialog(owner);
            }
            return task;
        }
    }
}
