/*
 * Lets tests drive WinForms code: Run executes an action on a new STA thread, waits for it,
 * disposes that thread's forms and rethrows any failure on the caller. The Answer helpers put a
 * WinForms timer on the calling thread that polls the open forms every 100 ms. They must therefore
 * be called inside Run before the code that opens the dialog, and they fire only while that thread
 * pumps messages, in a modal loop or in PumpUntil. Call and Get reach non-public members through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Runs WinForms code on its own STA thread, answers the modal dialogs it opens, and calls the
    /// forms' own handlers.
    /// </summary>
    public static class Ui
    {
        public static void Run(Action action)
        {
            // Written on the UI thread and read only after Join returns, so the join orders the
            // write before the read.
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    // Disposes only forms that belong to this thread, so later tests do not find
                    // them in Application.OpenForms. ToArray takes a copy first because disposing
                    // changes that collection.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToArray())
                    {
                        form.Dispose();
                    }
                }
            });
            // WinForms controls and common dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Waits at most 300000 ms, which is five minutes.
            if (!thread.Join(300000))
            {
                throw new TimeoutException("The UI thread did not finish.");
            }
            if (error != null)
            {
                // Unwraps TargetInvocationException so that a failure inside Call surfaces as the
                // real exception. ExceptionDispatchInfo keeps its original stack trace.
                ExceptionDispatchInfo.Capture(error is TargetInvocationException ? error.InnerException : error).Throw();
            }
        }

        /// <summary>
        /// The next time a visible form of this thread that matches opens, act on it.
        /// </summary>
        public static void Answer(Func<Form, bool> match, Action<Form> act)
        {
            // A WinForms timer ticks through the message loop of the thread that created it, so it
            // polls without cross-thread calls.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !f.InvokeRequired && match(f));
                if (form != null)
                {
                    // Stopped and disposed before act runs, so a dialog that act opens cannot be
                    // answered a second time by this timer.
                    timer.Stop();
                    timer.Dispose();
                    act(form);
                }
            };
            timer.Start();
        }

        public static void Answer(string name, Action<Form> act)
        {
            Answer(f => f.Name == name, act);
        }

        /// <summary>
        /// Closes the next message box and keeps its text.
        /// </summary>
        public static void AnswerMessageBox(List<string> texts)
        {
            Answer(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                // Reads the first non-empty private string field of the message box form as its
                // text. DefaultIfEmpty records "" when no such field has text.
                texts.Add(f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(x => x.FieldType == typeof(string))
                    .Select(x => (string)x.GetValue(f)).Where(t => !String.IsNullOrEmpty(t)).DefaultIfEmpty("").First());
                f.Close();
            });
        }

        /// <summary>
        /// Types the file name into the next file dialog with this title and clicks the button.
        /// </summary>
        public static void AnswerFileDialog(string title, string filename, string button)
        {
            Answer(f => f.Text == title, f =>
            {
                // Mono's file dialog warns in a message box when the folder it remembers is gone.
                foreach (Form warning in Application.OpenForms.Cast<Form>().Where(w => w.GetType().Name == "MessageBoxForm" && !w.InvokeRequired).ToArray())
                {
                    warning.Close();
                }
                // The file name box is the ComboBox of exactly that type with DropDown style, so
                // subclasses with the same style are skipped.
                f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox)).Text = filename;
                f.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            });
        }

        /// <summary>
        /// Checks done before each pump, so it returns at once if the condition already holds.
        /// Otherwise it runs DoEvents every 20 ms until seconds elapse.
        /// </summary>
        public static void PumpUntil(Func<bool> done, int seconds = 120)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                {
                    throw new TimeoutException("The form did not finish in time.");
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all nested controls, and Single throws unless exactly one control has that
            // name.
            return (T)root.Controls.Find(name, true).Single();
        }

        public static void Click(Control root, string name)
        {
            Find<Button>(root, name).PerformClick();
        }

        public static object Call(object target, string method, params object[] arguments)
        {
            // Looks the method up by name alone, so an overloaded name throws
            // AmbiguousMatchException.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(target, arguments);
        }

        public static object Get(object target, string field)
        {
            // Type.GetField with these flags does not return private fields declared on base
            // classes, only those on the object's own type.
            return target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }
    }
}
