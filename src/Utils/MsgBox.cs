/*
 * Shows an information message box, filling the text with String.Format.
 */
using System;
using System.Windows;

namespace VideoClient.Utils
{
    public class MsgBox
    {
        public static void Info(string msg, params object[] param)
        {
            MessageBox.Show(String.Format(msg, param), "信息");
        }
    }
}
