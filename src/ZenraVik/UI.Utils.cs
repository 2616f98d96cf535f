/*
 * Extension methods that pause and resume repainting of a Windows Forms control by sending
 * WM_SETREDRAW straight to its default window procedure, together with layout suspension. The
 * calls are meant to be paired on the same control: ResumeDraw re-enables drawing with wParam 1,
 * resumes layout and invalidates the control so the changes made meanwhile get painted.
 */
using System.Windows.Forms;
using System;
namespace ZenraVik
{
    static class ControlDraw
    {
        private const int WM_SETREDRAW = 11;
        public static void SuspendDraw(this Control control)
        {
            control.SuspendLayout();
            System.Windows.Forms.Message msgSuspendUpdate = Message.Create(control.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
            NativeWindow window = NativeWindow.FromHandle(control.Handle);
            window.DefWndProc(ref msgSuspendUpdate);
        }
        public static void ResumeDraw(this Control control)
        {
            IntPtr wparam = new IntPtr(1);
            Message msgResumeUpdate = Message.Create(control.Handle, WM_SETREDRAW, wparam, IntPtr.Zero);
            NativeWindow window = NativeWindow.FromHandle(control.Handle);
            window.DefWndProc(ref msgResumeUpdate);
            control.ResumeLayout();
            control.Invalidate();
        }
    }
}
