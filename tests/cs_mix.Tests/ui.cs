/*
 * Test helpers reach a running cs_mix window from the test thread. Reads and changes of the window
 * and its machine go through run, which posts them to the window's thread and waits. Private
 * fields are found by name through reflection, and modal dialogs are answered by a timer on that
 * thread. The first use of form starts the program. answer must be armed before the call that
 * opens a dialog, since that call returns only once the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Mono's FileDialog fails when two are built at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace cs_mix.Tests
{
    // The program as Program.Main starts it, on its own thread with its message loop;
    // the tests act on its window from there, as a user would.
    static class ui
    {
        const BindingFlags members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Set by the program thread's first idle and kept for every later test.
        /// </summary>
        static fmMain main_form;
        static System.Windows.Forms.Timer answering;

        // what the dialogs that were answered said: "caption: text"
        public static List<string> messages = new List<string>();

        public static fmMain form
        {
            get
            {
                if (main_form == null)
                {
                    ManualResetEvent ready = new ManualResetEvent(false);
                    Thread thread = new Thread(() =>
                    {
                        EventHandler idle = null;
                        // Idle fires once the entry point's message loop runs, so OpenForms[0] is
                        // the main window by then. The handler unhooks itself so it runs once.
                        idle = (s, e) =>
                        {
                            Application.Idle -= idle;
                            main_form = (fmMain)Application.OpenForms[0];
                            ready.Set();
                        };
                        Application.Idle += idle;
                        typeof(fmMain).Assembly.EntryPoint.Invoke(null, null);
                    });
                    // STA as Windows Forms dialogs need it; background so the message loop does
                    // not keep the test process alive.
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.IsBackground = true;
                    thread.Start();
                    ready.WaitOne();
                }
                return main_form;
            }
        }

        public static class_mix mix
        {
            get { return field<class_mix>(form, "mix_pc"); }
        }

        public static T field<T>(object owner, string name)
        {
            // GetField returns null for an unknown name, so a wrong name throws here.
            return (T)owner.GetType().GetField(name, members).GetValue(owner);
        }

        // a word as an instruction: C, F, address, index, sign
        public static register_mix word(int c, int f = 0, int address = 0, int index = 0, int sign = 0)
        {
            // The constructor takes sign, C, F, index, address low and address high, and memory
            // shows the five bytes in reverse order. So 2000 reads 31 16, as 31 * 64 + 16.
            return new register_mix(sign, c, f, index, address & 63, address >> 6);
        }

        public static void put(int address, register_mix value)
        {
            run(() => mix.set_memory_opcode(address, value));
        }

        public static string memory(int address)
        {
            return run(() => mix.get_memory_opcode(address).get_value_str());
        }

        public static string text(string name)
        {
            return run(() => field<Control>(form, name).Text);
        }

        public static T run<T>(Func<T> action)
        {
            // BeginInvoke with a bounded wait makes a window that stops answering fail the test
            // after 30 seconds instead of hanging it.
            IAsyncResult result = form.BeginInvoke(action);
            if (!result.AsyncWaitHandle.WaitOne(30000))
            {
                throw new TimeoutException("the window did not answer");
            }
            return (T)form.EndInvoke(result);
        }

        public static void run(Action action)
        {
            run<object>(() => { action(); return null; });
        }

        // a click on a button or a menu item of the main window
        public static void click(string name)
        {
            run(() =>
            {
                // Tool strip items, menu items included, use their own PerformClick, and anything
                // else is cast to Button.
                object item = field<object>(form, name);
                if (item is ToolStripItem)
                {
                    ((ToolStripItem)item).PerformClick();
                }
                else
                {
                    ((Button)item).PerformClick();
                }
            });
        }

        // a mouse click as the control raises it, through the handlers wired to it
        public static void mouse(Control control, MouseButtons button)
        {
            object[] click = { EventArgs.Empty };
            object[] up = { new MouseEventArgs(button, 1, 5, 5, 0) };
            // A left click raises Click before MouseUp, and other buttons raise only MouseUp at
            // (5, 5). The protected On methods are invoked so the handlers wired to those events
            // run, which must happen on the window thread.
            if (button == MouseButtons.Left)
            {
                typeof(Control).GetMethod("OnClick", members).Invoke(control, click);
            }
            typeof(Control).GetMethod("OnMouseUp", members).Invoke(control, up);
        }

        public static void mouse(string name, MouseButtons button)
        {
            run(() => mouse(field<Control>(form, name), button));
        }

        public static Form open_form(string name)
        {
            foreach (Form open in Application.OpenForms)
            {
                // Only visible forms with that Name match; the first in OpenForms wins, and no
                // match gives null.
                if (open.Name == name && open.Visible)
                {
                    return open;
                }
            }
            return null;
        }

        public static T find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                // Depth first: a T that fails the match is still searched for matching children.
                T found = (control is T && match((T)control)) ? (T)control : find(control, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static void press(Control parent, string button)
        {
            // The & that marks a mnemonic is dropped before comparing; a missing button throws on
            // the null.
            find<Button>(parent, b => b.Text.Replace("&", "") == button).PerformClick();
        }

        // answers the modal dialogs that come next, one step each, as a user does
        public static void answer(params Action<Form>[] steps)
        {
            run(() =>
            {
                int next = 0;
                if (answering != null)
                {
                    answering.Stop();
                }
                answering = new System.Windows.Forms.Timer();
                answering.Interval = 50;
                // Each tick, every 50 ms on the window thread and also inside a modal loop,
                // answers at most one visible modal dialog, recording its msgbox_text field where
                // it has one. A new answer call stops the old timer, so its unused steps are
                // dropped.
                answering.Tick += (s, e) =>
                {
                    foreach (Form dialog in Application.OpenForms)
                    {
                        if (next < steps.Length && dialog.Modal && dialog.Visible)
                        {
                            FieldInfo said = dialog.GetType().GetField("msgbox_text", members);
                            messages.Add(dialog.Text + ": " + (said != null ? said.GetValue(dialog) : ""));
                            steps[next++](dialog);
                            break;
                        }
                    }
                    // The timer stops once all steps are used, so a later dialog stays open.
                    if (next == steps.Length)
                    {
                        ((System.Windows.Forms.Timer)s).Stop();
                    }
                };
                answering.Start();
            });
        }

        public static Action<Form> button(string text)
        {
            return dialog => press(dialog, text);
        }

        // types a path into a file dialog and presses its Open or Save button
        public static Action<Form> file(string path)
        {
            return dialog =>
            {
                // The file name box is the drop-down style combo box. Captions other than Open
                // press Save.
                find<ComboBox>(dialog, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                press(dialog, dialog.Text == "Open" ? "Open" : "Save");
            };
        }
    }

    // each test starts on a machine just reset, as the reset button leaves it
    public class ui_test
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each starts after a reset with no
        /// messages; the first reset also starts the program.
        /// </summary>
        public ui_test()
        {
            ui.click("btnReset");
            ui.messages.Clear();
        }
    }
}
