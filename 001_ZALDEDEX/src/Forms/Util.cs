/*
 * Extension helpers for WinForms controls: one runs an action on the control's UI thread, the
 * other lists every nested control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZALDEDEX.Forms
{
    public static class Util
    {
        public static void LMT42Invoke(this Control C, Action A)
        {
            if (C.InvokeRequired)
                C.BeginInvoke(A);
            else
                A.Invoke();
        }

        public static IEnumerable<Control> GetAllChildControls(this Control.ControlCollection CC)
        {
            foreach (Control C in CC)
            {
                // Each control's descendants are yielded before the control itself, so the deepest
                // controls come first.
                foreach (Control SubC in C.Controls.GetAllChildControls())
                    yield return SubC;
                yield return C;
            }
        }
    }
}
