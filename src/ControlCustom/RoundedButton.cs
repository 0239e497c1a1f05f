/*
 * Gives a button a rounded outline: after the normal paint it builds a path from four corner arcs
 * and sets it as the control's Region, which clips both drawing and mouse hit-testing to that
 * shape.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace fisca.ControlCustom
{
    public class RoundedButton : Button
    {
        public int BorderRadius { get; set; } = 50;
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            GraphicsPath roundPath = new GraphicsPath();
            // Each arc sits in a BorderRadius-square box, so with 50 the corner curve has radius
            // 25; the arcs run clockwise from the top-left.
            roundPath.AddArc(0, 0, BorderRadius, BorderRadius, 180, 90);
            roundPath.AddArc(Width - BorderRadius, 0, BorderRadius, BorderRadius, 270, 90);
            roundPath.AddArc(Width - BorderRadius, Height - BorderRadius, BorderRadius, BorderRadius, 0, 90);
            roundPath.AddArc(0, Height - BorderRadius, BorderRadius, BorderRadius, 90, 90);
            roundPath.CloseFigure();
            Region = new Region(roundPath);
            roundPath.Dispose();
        }
    }
}
