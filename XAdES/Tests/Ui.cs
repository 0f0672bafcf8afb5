/*
 * Lets tests drive code that shows modal forms. Run queues the body to one background STA thread,
 * and a WinForms timer on that thread looks every 150 ms for the newest visible form other than
 * WaitForm. The timer only ticks while the body pumps messages, as ShowDialog does. Each newly
 * seen form gets the next queued step. Afterwards all open forms are disposed and Run rethrows the
 * first error or reports steps left over.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace XAdES.Tests
{
    /// <summary>
    /// Runs form code on one long-lived STA thread and answers its dialogs, in the order they
    /// show up, with the steps given.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// A single consumer takes the bodies in order, so two tests never run UI code at once.
        /// </summary>
        private static readonly BlockingCollection<Action> bodies = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() =>
            {
                foreach (var body in bodies.GetConsumingEnumerable())
                {
                    body();
                }
            });
            // A background thread does not keep the process alive after the tests end.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static T Run<T>(Func<T> body, params Action<Form>[] steps)
        {
            T result = default(T);
            Exception error = null;
            int unanswered = 0;
            var done = new ManualResetEventSlim();
            bodies.Add(() =>
            {
                var pending = new Queue<Action<Form>>(steps);
                Form answered = null;
                var timer = new System.Windows.Forms.Timer { Interval = 150 };
                timer.Tick += (sender, e) =>
                {
                    // LastOrDefault picks the most recently opened form. WaitForm is skipped
                    // because it is never answered.
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !(f is WaitForm));
                    if (form == answered)
                    {
                        return;
                    }
                    // answered is updated before the checks, so a dialog closing (null) and the
                    // next one opening both count as changes.
                    answered = form;
                    if (form == null || pending.Count == 0)
                    {
                        return;
                    }
                    try
                    {
                        pending.Dequeue()(form);
                    }
                    catch (Exception ex)
                    {
                        // Only the first error is kept. The failing form is cancelled so the body
                        // can return instead of hanging.
                        error = error ?? ex;
                        form.DialogResult = DialogResult.Cancel;
                    }
                };
                timer.Start();
                try
                {
                    result = body();
                }
                catch (Exception ex)
                {
                    error = error ?? ex;
                }
                timer.Dispose();
                // Forms are disposed on the thread that owns them. ToList is needed because
                // disposing a form changes OpenForms.
                foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                {
                    form.Dispose();
                }
                // Read on the UI thread before done is set; the caller reads these captured locals
                // only after Wait returns.
                unanswered = pending.Count;
                done.Set();
            });
            // If a body hangs on an unanswered dialog, the one thread stays blocked and later Run
            // calls queue behind it.
            if (!done.Wait(TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException("A dialog was left open.");
            }
            if (error != null)
            {
                // Rethrows while keeping the original stack trace.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            if (unanswered > 0)
            {
                throw new InvalidOperationException(unanswered + " dialog step(s) never ran.");
            }
            return result;
        }

        /// <summary>
        /// If the form is another type, the cast throws, which cancels that form and fails the run.
        /// </summary>
        public static Action<Form> Expect<TForm>(Action<TForm> step) where TForm : Form
        {
            return form => step((TForm)form);
        }

        public static Action<Form> Press(string buttonName)
        {
            // Searches the whole control tree and needs exactly one control with that name, such
            // as the Name values set in HowToSign.
            return form => Find<Button>(form, buttonName).PerformClick();
        }

        /// <summary>A MessageBox, found by its caption.</summary>
        public static Action<Form> Answer(string caption, DialogResult result)
        {
            return form =>
            {
                if (form.Text != caption)
                {
                    throw new InvalidOperationException("Expected '" + caption + "', got '" + form.Text + "'.");
                }
                // Setting DialogResult closes a modal form with that result.
                form.DialogResult = result;
            };
        }

        /// <summary>Mono's open and save dialogs: the file name typed, then the accept button.</summary>
        public static Action<Form> ChooseFile(string path)
        {
            return form =>
            {
                // Single makes the step throw if the dialog has no editable combo box or no single
                // Save or Open button.
                form.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                form.Controls.OfType<Button>().Single(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            };
        }

        public static TControl Find<TControl>(Form form, string name) where TControl : Control
        {
            return (TControl)form.Controls.Find(name, true).Single();
        }
    }
}
