/*
 * Builds the main window of a simulator for the class_mix machine. The window shows the registers
 * A, X, I1 to I6 and J, the four flags, and an owner-drawn list with one row per memory address.
 * Buttons and menus reset the machine, step it with trace, or start its run method on a worker
 * thread, while the run controls stay disabled. Memory is loaded from and saved to files made of
 * 6-byte records. Text output and the end of a run reach the window through Invoke, so every
 * control is touched only on the thread that owns it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace cs_mix {
    public class fmMain : System.Windows.Forms.Form {
        /// <summary>
        /// The one machine instance behind every view and handler. It is created by init_pc, and
        /// every handler checks it for null before use.
        /// </summary>
        private class_mix mix_pc;
        /// <summary>
        /// Thread started by btnRun_Click to execute mix_pc.run. set_run_thread_null clears it, and
        /// fmMain_FormClosing reads it to decide whether it must wait.
        /// </summary>
        private Thread run_tread;
        /// <summary>
        /// Single-slot handoff from console_out_str to real_console_out_str. It holds at most one
        /// pending string and is set back to null once that string is appended.
        /// </summary>
        private String bufferred_out_str;
        private System.Windows.Forms.Label lblRegA;
        private System.Windows.Forms.Label lblRegX;
        private System.Windows.Forms.Label lblRegI1;
        private System.Windows.Forms.Label lblRegI2;
        private System.Windows.Forms.Label lblRegI3;
        private System.Windows.Forms.Label lblRegI4;
        private System.Windows.Forms.Label lblRegI5;
        private System.Windows.Forms.Label lblRegI6;
        private System.Windows.Forms.Label lblRegJ;
        private System.Windows.Forms.Label lblFlagCarry;
        private System.Windows.Forms.Label lblFlagEqual;
        private System.Windows.Forms.Label lblFlagGreat;
        private System.Windows.Forms.Label llbFlagLess;
        /// <summary>
        /// Owner-drawn list with one empty item per memory address, so the item index is the
        /// address. Each row's text is produced in lbxMemOpcode_DrawItem.
        /// </summary>
        private System.Windows.Forms.ListBox lbxMemOpcode;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Button btnTrace;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.TextBox tbxRegA;
        private System.Windows.Forms.TextBox tbxRegX;
        private System.Windows.Forms.TextBox tbxRegI1;
        private System.Windows.Forms.TextBox tbxRegI2;
        private System.Windows.Forms.TextBox tbxRegI3;
        private System.Windows.Forms.TextBox tbxRegI4;
        private System.Windows.Forms.TextBox tbxRegI5;
        private System.Windows.Forms.TextBox tbxRegI6;
        private System.Windows.Forms.TextBox tbxRegJ;
        private System.Windows.Forms.TextBox tbxFlagCarry;
        private System.Windows.Forms.TextBox tbxFlagLess;
        private System.Windows.Forms.TextBox tbxFlagEqual;
        private System.Windows.Forms.TextBox tbxFlagGreat;
        private System.Windows.Forms.GroupBox gbxRegisters;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.StatusStrip strpMain;
        private System.Windows.Forms.ToolStripStatusLabel tsblblMain;
        private System.Windows.Forms.MenuStrip msMain;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItemFileLoad;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItemFileSave;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItemFileSeparator;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItemFileExit;
        private System.Windows.Forms.ToolStripMenuItem runToolStripMenuItemRun;
        private System.Windows.Forms.ToolStripMenuItem runToolStripMenuItemRunRun;
        private System.Windows.Forms.ToolStripMenuItem traceToolStripMenuItemRunTrace;
        private System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItemRunReset;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItemHelp;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItemHelpAbout;
        private System.Windows.Forms.GroupBox gbxCommands;
        private System.Windows.Forms.ToolStripMenuItem stateToolStripMenuItemState;
        private System.Windows.Forms.ToolStripMenuItem resetStateToolStripMenuItemStateRun;
        private System.Windows.Forms.ToolStripMenuItem clearErrorToolStripMenuItemStateClearError;
        private System.Windows.Forms.ToolStripMenuItem haltStateToolStripMenuItemStateHalt;
        private System.Windows.Forms.OpenFileDialog ofdLoad;
        private System.Windows.Forms.SaveFileDialog sfdSave;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItemEdit;
        private System.Windows.Forms.ToolStripMenuItem clearConsoleToolStripMenuItemEditConsoleClear;
        private System.Windows.Forms.ToolStripMenuItem showOpcodeEditorToolStripMenuItemExitOpcodeEditor;
        private System.Windows.Forms.ToolStripMenuItem showbinaryEditorToolStripMenuItemEditBinaryEditor;
        private System.Windows.Forms.ToolStripMenuItem contentsToolStripMenuItemHelpContents;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItemHelpSeparator;
        /// <summary>
        /// Read-only output pane. real_console_out_str clears it once it reaches 400 lines.
        /// </summary>
        private System.Windows.Forms.TextBox tbxConsole;
        private System.Windows.Forms.SplitContainer scrMain;

        /// <summary>
        /// InitializeComponent must come first, because init_pc reaches reset_view, which writes to
        /// the text boxes and the list. The hidden opcode form is created last, and
        /// lbxMemOpcode_DrawItem adds opcode text only while get_change_opcode_form returns it.
        /// </summary>
        public fmMain() {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            this.init_pc();
            change_opcode.create_change_form_hide(this);
        }

        /// <summary>
        /// Replaces the machine with a new one, gives it this form so it can call back, then resets
        /// it and rebuilds the whole display.
        /// </summary>
        public void init_pc() {
            this.mix_pc = new class_mix();
            this.mix_pc.set_view_form(this);
            this.reset_view();
        }

        /// <summary>
        /// Stores the text in the shared field, then uses Invoke to run the append on the thread
        /// that owns tbxConsole. Invoke blocks the caller until the append finishes, so the field
        /// is consumed before this call returns.
        /// </summary>
        public void console_out_str(String out_str) {
            this.bufferred_out_str = out_str;
            EventHandler consol_out = new EventHandler(this.real_console_out_str);
            this.tbxConsole.Invoke(consol_out);
        }

        public void real_console_out_str(Object sender, EventArgs e) {
            // The null check makes an extra invocation with no pending text append nothing.
            if (bufferred_out_str != null) {
                // Keeps the pane bounded: once it holds 400 or more lines, it is emptied before
                // the new text goes in.
                if (tbxConsole.Lines.Length >= 400) {
                    tbxConsole.Clear();
                }
                tbxConsole.AppendText(bufferred_out_str);
                bufferred_out_str = null;
                // Each call becomes its own line. For example, passing "ok" adds "ok" followed by
                // a newline.
                tbxConsole.AppendText("\n");
            }
        }

        /// <summary>
        /// Resets the machine itself through mix_pc.reset(), not just the display, and then copies
        /// every register and flag into the text boxes.
        /// </summary>
        public void reset_view() {
            int i = 0;

            if (this.mix_pc != null) {
                this.mix_pc.reset();
                this.tbxRegA.Text = this.mix_pc.get_A().get_value_str();
                this.tbxRegI1.Text = this.mix_pc.get_I1().get_value_str();
                this.tbxRegI2.Text = this.mix_pc.get_I2().get_value_str();
                this.tbxRegI3.Text = this.mix_pc.get_I3().get_value_str();
                this.tbxRegI4.Text = this.mix_pc.get_I4().get_value_str();
                this.tbxRegI5.Text = this.mix_pc.get_I5().get_value_str();
                this.tbxRegI6.Text = this.mix_pc.get_I6().get_value_str();
                this.tbxRegJ.Text = this.mix_pc.get_J().get_value_str();
                this.tbxRegX.Text = this.mix_pc.get_X().get_value_str();
                this.tbxFlagCarry.Text = this.mix_pc.get_carry_str();
                this.tbxFlagEqual.Text = this.mix_pc.get_equal_str();
                this.tbxFlagGreat.Text = this.mix_pc.get_great_str();
                this.tbxFlagLess.Text = this.mix_pc.get_less_str();

                this.lbxMemOpcode.BeginUpdate();
                this.lbxMemOpcode.Items.Clear();
                this.tsblblMain.Text = String.Format(
                    "state: {0}; error: {1}", this.mix_pc.get_state_str(),
                    this.mix_pc.get_error_str());
                // Adds get_mem_size() blank items; only the count matters, because DrawItem
                // renders each row from memory. BeginUpdate and EndUpdate around the loop stop the
                // list from redrawing after each Add.
                for (i = class_mix.get_mem_size() - 1; i >= 0; i--) {
                    this.lbxMemOpcode.Items.Add("");
                }
                // Selects address 0 after a reset. -1 is used only when the memory size is zero.
                if (this.lbxMemOpcode.Items.Count > 0) {
                    this.lbxMemOpcode.SelectedIndex = 0;
                } else {
                    this.lbxMemOpcode.SelectedIndex = -1;
                }
                this.lbxMemOpcode.EndUpdate();
                this.lbxMemOpcode.Invalidate();
            }
        }

        /// <summary>
        /// Refreshes registers, flags and status without rebuilding the list. It moves the
        /// selection to the row whose index equals the PC value, so the current instruction scrolls
        /// into view. fmMain_Paint calls it on every repaint.
        /// </summary>
        public void update_view() {
            if (this.mix_pc != null) {
                this.tbxRegA.Text = this.mix_pc.get_A().get_value_str();
                this.tbxRegI1.Text = this.mix_pc.get_I1().get_value_str();
                this.tbxRegI2.Text = this.mix_pc.get_I2().get_value_str();
                this.tbxRegI3.Text = this.mix_pc.get_I3().get_value_str();
                this.tbxRegI4.Text = this.mix_pc.get_I4().get_value_str();
                this.tbxRegI5.Text = this.mix_pc.get_I5().get_value_str();
                this.tbxRegI6.Text = this.mix_pc.get_I6().get_value_str();
                this.tbxRegJ.Text = this.mix_pc.get_J().get_value_str();
                this.tbxRegX.Text = this.mix_pc.get_X().get_value_str();
                this.tbxFlagCarry.Text = this.mix_pc.get_carry_str();
                this.tbxFlagEqual.Text = this.mix_pc.get_equal_str();
                this.tbxFlagGreat.Text = this.mix_pc.get_great_str();
                this.tbxFlagLess.Text = this.mix_pc.get_less_str();

                this.lbxMemOpcode.BeginUpdate();
                this.lbxMemOpcode.SelectedIndex = this.mix_pc.get_PC().get_value();
                this.lbxMemOpcode.EndUpdate();
                this.tsblblMain.Text = String.Format(
                    "state: {0}; error: {1}",
                    this.mix_pc.get_state_str(), this.mix_pc.get_error_str());
            }
        }

        /// <summary>
        /// Forces the run state before stepping one instruction, so it also works after a halt. It
        /// does not call update_view itself; the new values appear the next time update_view runs,
        /// for example from fmMain_Paint.
        /// </summary>
        private void btnTrace_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                this.mix_pc.set_state(class_mix.MIX_STATE_RUN);
                this.mix_pc.trace();
            }
        }

        private void lbxMemOpcode_Click(object sender, System.EventArgs e) {
            register_mix reg = new register_mix();

            if ((this.mix_pc != null) &&
                (this.lbxMemOpcode.SelectedIndex != -1) &&
                (this.lbxMemOpcode.SelectedIndex >= 0) &&
                (this.lbxMemOpcode.SelectedIndex < class_mix.get_mem_size())) {
                // Clicking a row makes that address the new PC. The Invalidate below redraws the
                // list so the red PC marker moves to the clicked row.
                reg.set_value(this.lbxMemOpcode.SelectedIndex);
                this.mix_pc.set_PC(reg);
                this.lbxMemOpcode.Invalidate();
            }
        }

        /// <summary>
        /// Draws one memory row as the address in four digits, the word's value text and, when the
        /// opcode form exists, its opcode text. For example, address 7 starts with "0007:". Without
        /// a machine, the row uses an empty value, and PC_value stays -1 so no row turns red.
        /// </summary>
        private void lbxMemOpcode_DrawItem(object sender,
                                           System.Windows.Forms.DrawItemEventArgs e) {
            Brush fore = Brushes.Black;
            register_mix reg = new register_mix();
            change_opcode change_op_form = change_opcode.get_change_opcode_form();
            int PC_value = -1;
            String value_str = "";

            if (this.mix_pc != null) {
                reg = this.mix_pc.get_memory_opcode(e.Index);
                value_str = reg.get_value_str();
                PC_value = this.mix_pc.get_PC().get_value();
            }
            // Focused or selected rows get white text. The PC check that follows overrides this,
            // so the PC row is red even while it is selected.
            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus) {
                fore = Brushes.White;
            } else if ((e.State & DrawItemState.Selected) ==
                       DrawItemState.Selected) {
                fore = Brushes.White;
            }
            if (PC_value == e.Index) {
                fore = Brushes.Red;
            }
            e.DrawBackground();
            if (change_op_form != null) {
                e.Graphics.DrawString(
                    String.Format("{0:D4}:  {1}    {2}", e.Index,
                                  value_str,
                                  change_op_form.build_opcode_str(reg)),
                    e.Font, fore, e.Bounds, StringFormat.GenericDefault);
            } else {
                e.Graphics.DrawString(
                    String.Format("{0:D4}:  {1}", e.Index,
                                  value_str),
                    e.Font, fore, e.Bounds, StringFormat.GenericDefault);
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Returns keyboard focus to the memory list each time the window is activated.
        /// </summary>
        private void fmMain_Activated(object sender, System.EventArgs e) {
            this.lbxMemOpcode.Focus();
        }

        private void btnReset_Click(object sender, System.EventArgs e) {
            this.reset_view();
        }

        private void resetToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.reset_view();
        }

        /// <summary>
        /// Starts a run only from the run state. It disables the run, trace and reset controls
        /// first, so they cannot act on the machine while the worker thread executes mix_pc.run. In
        /// any other state it only shows the current state.
        /// </summary>
        private void btnRun_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                if (this.mix_pc.get_state() == class_mix.MIX_STATE_RUN) {
                    this.disable_control();
                    ThreadStart run_mix = new ThreadStart(this.mix_pc.run);
                    this.run_tread = new Thread(run_mix);
                    this.run_tread.Start();
                } else {
                    MessageBox.Show(
                        String.Format("can't run\nchange state to run for run\ncurrent state: {0}", this.mix_pc.get_state_str()), "information",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void runToolStripMenuItem1_Click(object sender, System.EventArgs e) {
            this.btnRun_Click(sender, e);
        }

        /// <summary>
        /// Writes the given word into the address currently selected in the list, so the selection
        /// must still be on the row being edited. If mix_pc is null, the list is only redrawn.
        /// </summary>
        public void update_mem_opcode_view(register_mix update_reg) {
            if (this.mix_pc != null) {
                this.mix_pc.set_memory_opcode(this.lbxMemOpcode.SelectedIndex, update_reg);
            }
            this.lbxMemOpcode.Invalidate();
        }

        /// <summary>
        /// Unlike btnTrace_Click, this keeps the current state and calls update_view right after
        /// the step.
        /// </summary>
        private void traceToolStripMenuItem_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                this.mix_pc.trace();
                this.update_view();
            }
        }

        /// <summary>
        /// Toggles the carry flag in the machine and the box together: nonzero becomes "0" and zero
        /// becomes "1". InitializeComponent also wires the carry label's Click to this handler, as
        /// it does for the three flag handlers below.
        /// </summary>
        private void tbxFlagCarry_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                if (this.mix_pc.get_carry() != 0) {
                    this.mix_pc.clear_carry();
                    this.tbxFlagCarry.Text = "0";
                } else {
                    this.mix_pc.set_carry();
                    this.tbxFlagCarry.Text = "1";
                }
            }
        }

        private void tbxFlagEqual_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                if (this.mix_pc.get_equal() != 0) {
                    this.mix_pc.clear_equal();
                    this.tbxFlagEqual.Text = "0";
                } else {
                    this.mix_pc.set_equal();
                    this.tbxFlagEqual.Text = "1";
                }
            }
        }

        private void tbxFlagGreat_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                if (this.mix_pc.get_great() != 0) {
                    this.mix_pc.clear_great();
                    this.tbxFlagGreat.Text = "0";
                } else {
                    this.mix_pc.set_great();
                    this.tbxFlagGreat.Text = "1";
                }
            }
        }

        private void tbxFlagLess_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                if (this.mix_pc.get_less() != 0) {
                    this.mix_pc.clear_less();
                    this.tbxFlagLess.Text = "0";
                } else {
                    this.mix_pc.set_less();
                    this.tbxFlagLess.Text = "1";
                }
            }
        }

        /// <summary>
        /// Despite the menu item's name, this only puts the machine into the run state; registers
        /// and memory stay as they are.
        /// </summary>
        private void resetStateToolStripMenuItem_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                this.mix_pc.set_state(class_mix.MIX_STATE_RUN);
                this.update_view();
            }
        }

        private void clearErrorToolStripMenuItem_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                this.mix_pc.clear_error();
                this.update_view();
            }
        }

        /// <summary>
        /// Setting the halt state is also how fmMain_FormClosing asks a running thread to stop.
        /// </summary>
        private void haltStateToolStripMenuItem_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                this.mix_pc.set_state(class_mix.MIX_STATE_HLT);
                this.update_view();
            }
        }

        /// <summary>
        /// Every repaint of the form copies the machine's current registers into the view.
        /// </summary>
        private void fmMain_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
            this.update_view();
        }

        /// <summary>
        /// Clears the thread field, then uses Invoke so enable_control runs on the window's thread.
        /// Invoke blocks the caller until the controls are enabled again.
        /// </summary>
        public void set_run_thread_null() {
            EventHandler enable = new EventHandler(this.enable_control);
            this.run_tread = null;
            this.Invoke(enable);
        }

        /// <summary>
        /// Has the EventHandler signature so it can be passed to Invoke. It re-enables exactly the
        /// six controls that disable_control turns off.
        /// </summary>
        public void enable_control(Object sender, EventArgs e) {
            this.btnReset.Enabled = true;
            this.btnRun.Enabled = true;
            this.btnTrace.Enabled = true;
            this.runToolStripMenuItemRunRun.Enabled = true;
            this.traceToolStripMenuItemRunTrace.Enabled = true;
            this.resetToolStripMenuItemRunReset.Enabled = true;
        }

        public void disable_control() {
            this.btnReset.Enabled = false;
            this.btnRun.Enabled = false;
            this.btnTrace.Enabled = false;
            this.runToolStripMenuItemRunRun.Enabled = false;
            this.traceToolStripMenuItemRunTrace.Enabled = false;
            this.resetToolStripMenuItemRunReset.Enabled = false;
        }

        /// <summary>
        /// Opens the register editor for A. The second argument is 0 for A and X, and 1 for I1 to
        /// I6 and J in the handlers below.
        /// </summary>
        private void tbxRegA_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                change_register.show_change_register(
                    this.mix_pc.get_A(), 0, this, "A");
            }
        }

        private void tbxRegX_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                change_register.show_change_register(
                    this.mix_pc.get_X(), 0, this, "X");
            }
        }

        private void tbxRegI1_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                change_register.show_change_register(
                    this.mix_pc.get_I1(), 1, this, "I1");
            }
        }

        private void tbxRegI4_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                change_register.show_change_register(
                    this.mix_pc.get_I4(), 1, this, "I4");
            }
        }

        private void tbxRegI2_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                change_register.show_change_register(
                    this.mix_pc.get_I2(), 1, this, "I2");
            }
        }

        private void tbxRegI5_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                change_register.show_change_register(
                    this.mix_pc.get_I5(), 1, this, "I5");
            }
        }

        private void tbxRegI3_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                change_register.show_change_register(
                    this.mix_pc.get_I3(), 1, this, "I3");
            }
        }

        private void tbxRegI6_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                change_register.show_change_register(
                    this.mix_pc.get_I6(), 1, this, "I6");
            }
        }

        private void tbxRegJ_Click(object sender, System.EventArgs e) {
            if (this.mix_pc != null) {
                change_register.show_change_register(
                    this.mix_pc.get_J(), 1, this, "J");
            }
        }

        /// <summary>
        /// A right click opens the binary editor and a middle click opens the opcode editor. Both
        /// act on the row selected by the preceding click.
        /// </summary>
        private void lbxMemOpcode_MouseUp(Object sender,
                                          System.Windows.Forms.MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                this.show_binary_editor();
            } else if (e.Button == MouseButtons.Middle) {
                this.show_opcode_editor();
            }
        }

        private void loadToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.load_mem_opcode();
        }

        private void saveToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.save_mem_opcode();
        }

        /// <summary>
        /// Loads memory from a file of 6-byte records. Byte 0 sets the sign when nonzero; bytes 1
        /// to 5 become bytes 0 to 4 of the word at the next address, starting from 0. Files larger
        /// than get_mem_size()*6 bytes are rejected, and memory is cleared with reset_mem_opcode
        /// before loading.
        /// </summary>
        public void load_mem_opcode() {
            int size = 0, i = 0;
            register_mix reg = new register_mix();
            System.IO.FileStream file = null;
            byte[] buffer = new byte[6];
            int read_size = 0;

            if (this.mix_pc == null) {
                return;
            }
            if (this.ofdLoad.ShowDialog(this) == DialogResult.OK) {
                if (System.IO.File.Exists(this.ofdLoad.FileName)) {
                    file = System.IO.File.OpenRead(this.ofdLoad.FileName);
                    if (file == null) {
                        MessageBox.Show(
                            String.Format(
                                "file_name: {0}; can't open",
                                this.ofdLoad.FileName));
                        return;
                    }
                    size = (int)file.Length;
                    if (size <= (class_mix.get_mem_size() * 6)) {
                        this.mix_pc.reset_mem_opcode();
                        while (size > 0) {
                            // The buffer is zeroed before each read, so a short final record keeps
                            // zeros. For example, a 13-byte file loads three words, and the third
                            // takes only its sign byte from the file.
                            buffer[0] = 0;
                            buffer[1] = 0;
                            buffer[2] = 0;
                            buffer[3] = 0;
                            buffer[4] = 0;
                            buffer[5] = 0;
                            read_size = file.Read(buffer, 0, 6);
                            if (buffer[0] != 0) {
                                reg.set_sign();
                            } else {
                                reg.clear_sign();
                            }
                            reg.set_byte_0(buffer[1]);
                            reg.set_byte_1(buffer[2]);
                            reg.set_byte_2(buffer[3]);
                            reg.set_byte_3(buffer[4]);
                            reg.set_byte_4(buffer[5]);
                            // Values outside the checked ranges (sign above 1, or any other byte
                            // above 63) are still stored. The raw bytes and the resulting value
                            // are only reported to the console.
                            if ((buffer[0] > 1) ||
                                (buffer[1] > 63) ||
                                (buffer[2] > 63) ||
                                (buffer[3] > 63) ||
                                (buffer[4] > 63) ||
                                (buffer[5] > 63)) {
                                this.tbxConsole.AppendText(
                                    String.Format("warning: address: {0:D4}; opcode correct: {1:D3} {2:D3} {3:D3} {4:D3} {5:D3} {6:D3} => {7}\n",
                                                  i, buffer[0], buffer[1],
                                                  buffer[2], buffer[3],
                                                  buffer[4]
                                                  , buffer[5],
                                                  reg.get_value_str()));
                            }
                            this.mix_pc.set_memory_opcode(i, reg);
                            // The loop counts down by the bytes actually read, so a length that is
                            // not a multiple of 6 still ends the loop after the short last record.
                            size -= read_size;
                            i++;
                        }
                        this.lbxMemOpcode.Invalidate();
                    } else {
                        MessageBox.Show(
                            String.Format(
                                "mem_size: {0}; < file_size: {1}; file_name: {2}",
                                class_mix.get_mem_size(), size,
                                this.ofdLoad.FileName));
                    }
                    file.Close();
                } else {
                    MessageBox.Show(
                        String.Format("file_name: {0}; not exists",
                                      this.ofdLoad.FileName));
                }
            }
        }

        /// <summary>
        /// Writes all get_mem_size() words in the same 6-byte layout that load_mem_opcode reads:
        /// the sign, then bytes 0 to 4. Each value is cast to byte. File.Create replaces any
        /// existing file.
        /// </summary>
        public void save_mem_opcode() {
            System.IO.FileStream file = null;
            byte[] buffer = new byte[6];
            register_mix reg = null;
            int i = 0;

            if (this.mix_pc == null) {
                return;
            }
            if (this.sfdSave.ShowDialog(this) == DialogResult.OK) {
                file = System.IO.File.Create(this.sfdSave.FileName);
                if (file != null) {
                    while (i < class_mix.get_mem_size()) {
                        reg = this.mix_pc.get_memory_opcode(i);
                        buffer[0] = (byte)reg.get_sign();
                        buffer[1] = (byte)reg.get_byte_0();
                        buffer[2] = (byte)reg.get_byte_1();
                        buffer[3] = (byte)reg.get_byte_2();
                        buffer[4] = (byte)reg.get_byte_3();
                        buffer[5] = (byte)reg.get_byte_4();
                        file.Write(buffer, 0, 6);
                        i++;
                    }
                    file.Close();
                } else {
                    MessageBox.Show(
                        String.Format("file_name: {0}; can't create",
                                      this.sfdSave.FileName));
                }
            }
        }

        private void exitToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Returns 1 when the user answers Yes and 0 otherwise.
        /// </summary>
        public int promt_save() {
            int save = 0;

            if (MessageBox.Show(this, "save program?", "question",
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button1) ==
                DialogResult.Yes) {
                save = 1;
            }
            return save;
        }

        /// <summary>
        /// Only a close started by the user prompts. The save question comes first, so a save can
        /// happen even if the user then declines to quit.
        /// </summary>
        private void fmMain_FormClosing(Object sender,
                                        System.Windows.Forms.FormClosingEventArgs e) {
            if (e.CloseReason == CloseReason.UserClosing) {
                if (this.promt_save() == 1) {
                    this.save_mem_opcode();
                }
                if (this.promt_to_quit() == 1) {
                    //no cancel
                    //a run halts and its thread ends first: it waits on this window
                    Thread run = this.run_tread;
                    // Any Invoke made by the worker thread needs this window's thread.
                    // Application.DoEvents keeps processing messages while waiting, so those calls
                    // can complete; a plain blocking wait would leave both threads waiting on each
                    // other.
                    if (run != null) {
                        this.haltStateToolStripMenuItem_Click(sender, e);
                        while (run.IsAlive) {
                            Application.DoEvents();
                        }
                    }
                } else {
                    // Declining to quit cancels the close and leaves the program running.
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Returns 1 for Yes and 0 for No, like promt_save.
        /// </summary>
        public int promt_to_quit() {
            int quit = 0;

            if (MessageBox.Show(this, "exit from program?", "question",
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button1) ==
                DialogResult.Yes) {
                quit = 1;
            } else {
                quit = 0;
            }
            return quit;
        }

        private void clearConsoleToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.tbxConsole.Clear();
        }

        /// <summary>
        /// Fills a new register with copy_value from the selected word and passes that register to
        /// the opcode form. Any change comes back through update_mem_opcode_view.
        /// </summary>
        public void show_opcode_editor() {
            register_mix reg = new register_mix();
            int i = this.lbxMemOpcode.SelectedIndex;

            if ((i >= 0) && (i < class_mix.get_mem_size()) &&
                (this.mix_pc != null)) {
                reg.copy_value(this.mix_pc.get_memory_opcode(i));
                change_opcode.show_change_form(reg, this);
            }
        }

        /// <summary>
        /// Unlike show_opcode_editor, this passes the register returned by get_memory_opcode
        /// itself. It uses the address text as the name argument and 0 as the second argument.
        /// </summary>
        public void show_binary_editor() {
            int i = 0;
            register_mix reg = null;

            if (this.mix_pc != null) {
                i = this.lbxMemOpcode.SelectedIndex;
                if (i >= 0 && i < class_mix.get_mem_size()) {
                    reg = this.mix_pc.get_memory_opcode(i);
                    change_register.show_change_register(reg, 0, this,
                                                         String.Format("{0}", i));
                }
            }
        }

        private void showOpcodeEditorToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.show_opcode_editor();
        }

        private void showbinaryEditorToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.show_binary_editor();
        }

        private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e) {
            About.show_about(this);
        }

        private void contentsToolStripMenuItemHelpContents_Click(object sender, System.EventArgs e) {
            Contents.show_content(this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Container components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.lblRegA = new System.Windows.Forms.Label();
            this.lblRegX = new System.Windows.Forms.Label();
            this.lblRegI1 = new System.Windows.Forms.Label();
            this.lblRegI2 = new System.Windows.Forms.Label();
            this.lblRegI3 = new System.Windows.Forms.Label();
            this.lblRegI4 = new System.Windows.Forms.Label();
            this.lblRegI5 = new System.Windows.Forms.Label();
            this.lblRegI6 = new System.Windows.Forms.Label();
            this.lblRegJ = new System.Windows.Forms.Label();
            this.lblFlagCarry = new System.Windows.Forms.Label();
            this.lblFlagEqual = new System.Windows.Forms.Label();
            this.lblFlagGreat = new System.Windows.Forms.Label();
            this.llbFlagLess = new System.Windows.Forms.Label();
            this.lbxMemOpcode = new System.Windows.Forms.ListBox();
            this.btnRun = new System.Windows.Forms.Button();
            this.btnTrace = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.tbxRegA = new System.Windows.Forms.TextBox();
            this.tbxRegX = new System.Windows.Forms.TextBox();
            this.tbxRegI1 = new System.Windows.Forms.TextBox();
            this.tbxRegI2 = new System.Windows.Forms.TextBox();
            this.tbxRegI3 = new System.Windows.Forms.TextBox();
            this.tbxRegI4 = new System.Windows.Forms.TextBox();
            this.tbxRegI5 = new System.Windows.Forms.TextBox();
            this.tbxRegI6 = new System.Windows.Forms.TextBox();
            this.tbxRegJ = new System.Windows.Forms.TextBox();
            this.tbxFlagCarry = new System.Windows.Forms.TextBox();
            this.tbxFlagLess = new System.Windows.Forms.TextBox();
            this.tbxFlagEqual = new System.Windows.Forms.TextBox();
            this.tbxFlagGreat = new System.Windows.Forms.TextBox();
            this.gbxRegisters = new System.Windows.Forms.GroupBox();
            this.strpMain = new System.Windows.Forms.StatusStrip();
            this.tsblblMain = new System.Windows.Forms.ToolStripStatusLabel();
            this.msMain = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItemFileLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItemFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemFileSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItemFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.clearConsoleToolStripMenuItemEditConsoleClear = new System.Windows.Forms.ToolStripMenuItem();
            this.showOpcodeEditorToolStripMenuItemExitOpcodeEditor = new System.Windows.Forms.ToolStripMenuItem();
            this.showbinaryEditorToolStripMenuItemEditBinaryEditor = new System.Windows.Forms.ToolStripMenuItem();
            this.runToolStripMenuItemRun = new System.Windows.Forms.ToolStripMenuItem();
            this.runToolStripMenuItemRunRun = new System.Windows.Forms.ToolStripMenuItem();
            this.traceToolStripMenuItemRunTrace = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToolStripMenuItemRunReset = new System.Windows.Forms.ToolStripMenuItem();
            this.stateToolStripMenuItemState = new System.Windows.Forms.ToolStripMenuItem();
            this.resetStateToolStripMenuItemStateRun = new System.Windows.Forms.ToolStripMenuItem();
            this.haltStateToolStripMenuItemStateHalt = new System.Windows.Forms.ToolStripMenuItem();
            this.clearErrorToolStripMenuItemStateClearError = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItemHelpContents = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHelpSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItemHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.gbxCommands = new System.Windows.Forms.GroupBox();
            this.tbxConsole = new System.Windows.Forms.TextBox();
            this.ofdLoad = new System.Windows.Forms.OpenFileDialog();
            this.sfdSave = new System.Windows.Forms.SaveFileDialog();
            this.scrMain = new System.Windows.Forms.SplitContainer();
            this.gbxRegisters.SuspendLayout();
            this.strpMain.SuspendLayout();
            this.msMain.SuspendLayout();
            this.gbxCommands.SuspendLayout();
            this.scrMain.Panel1.SuspendLayout();
            this.scrMain.Panel2.SuspendLayout();
            this.scrMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblRegA
            // 
            this.lblRegA.AutoSize = true;
            this.lblRegA.Location = new System.Drawing.Point(10, 18);
            this.lblRegA.Name = "lblRegA";
            this.lblRegA.Size = new System.Drawing.Size(17, 13);
            this.lblRegA.TabIndex = 0;
            this.lblRegA.Text = "A:";
            // 
            // lblRegX
            // 
            this.lblRegX.AutoSize = true;
            this.lblRegX.Location = new System.Drawing.Point(138, 17);
            this.lblRegX.Name = "lblRegX";
            this.lblRegX.Size = new System.Drawing.Size(17, 13);
            this.lblRegX.TabIndex = 1;
            this.lblRegX.Text = "X:";
            // 
            // lblRegI1
            // 
            this.lblRegI1.AutoSize = true;
            this.lblRegI1.Location = new System.Drawing.Point(10, 44);
            this.lblRegI1.Name = "lblRegI1";
            this.lblRegI1.Size = new System.Drawing.Size(19, 13);
            this.lblRegI1.TabIndex = 2;
            this.lblRegI1.Text = "I1:";
            // 
            // lblRegI2
            // 
            this.lblRegI2.AutoSize = true;
            this.lblRegI2.Location = new System.Drawing.Point(10, 70);
            this.lblRegI2.Name = "lblRegI2";
            this.lblRegI2.Size = new System.Drawing.Size(19, 13);
            this.lblRegI2.TabIndex = 3;
            this.lblRegI2.Text = "I2:";
            // 
            // lblRegI3
            // 
            this.lblRegI3.AutoSize = true;
            this.lblRegI3.Location = new System.Drawing.Point(10, 96);
            this.lblRegI3.Name = "lblRegI3";
            this.lblRegI3.Size = new System.Drawing.Size(19, 13);
            this.lblRegI3.TabIndex = 4;
            this.lblRegI3.Text = "I3:";
            // 
            // lblRegI4
            // 
            this.lblRegI4.AutoSize = true;
            this.lblRegI4.Location = new System.Drawing.Point(138, 44);
            this.lblRegI4.Name = "lblRegI4";
            this.lblRegI4.Size = new System.Drawing.Size(19, 13);
            this.lblRegI4.TabIndex = 5;
            this.lblRegI4.Text = "I4:";
            // 
            // lblRegI5
            // 
            this.lblRegI5.AutoSize = true;
            this.lblRegI5.Location = new System.Drawing.Point(138, 70);
            this.lblRegI5.Name = "lblRegI5";
            this.lblRegI5.Size = new System.Drawing.Size(19, 13);
            this.lblRegI5.TabIndex = 6;
            this.lblRegI5.Text = "I5:";
            // 
            // lblRegI6
            // 
            this.lblRegI6.AutoSize = true;
            this.lblRegI6.Location = new System.Drawing.Point(138, 96);
            this.lblRegI6.Name = "lblRegI6";
            this.lblRegI6.Size = new System.Drawing.Size(19, 13);
            this.lblRegI6.TabIndex = 7;
            this.lblRegI6.Text = "I6:";
            // 
            // lblRegJ
            // 
            this.lblRegJ.AutoSize = true;
            this.lblRegJ.Location = new System.Drawing.Point(12, 122);
            this.lblRegJ.Name = "lblRegJ";
            this.lblRegJ.Size = new System.Drawing.Size(15, 13);
            this.lblRegJ.TabIndex = 8;
            this.lblRegJ.Text = "J:";
            // 
            // lblFlagCarry
            // 
            this.lblFlagCarry.AutoSize = true;
            this.lblFlagCarry.Location = new System.Drawing.Point(59, 152);
            this.lblFlagCarry.Name = "lblFlagCarry";
            this.lblFlagCarry.Size = new System.Drawing.Size(30, 13);
            this.lblFlagCarry.TabIndex = 9;
            this.lblFlagCarry.Text = "&carry";
            this.lblFlagCarry.Click += new System.EventHandler(this.tbxFlagCarry_Click);
            // 
            // lblFlagEqual
            // 
            this.lblFlagEqual.AutoSize = true;
            this.lblFlagEqual.Location = new System.Drawing.Point(95, 152);
            this.lblFlagEqual.Name = "lblFlagEqual";
            this.lblFlagEqual.Size = new System.Drawing.Size(33, 13);
            this.lblFlagEqual.TabIndex = 10;
            this.lblFlagEqual.Text = "e&qual";
            this.lblFlagEqual.Click += new System.EventHandler(this.tbxFlagEqual_Click);
            // 
            // lblFlagGreat
            // 
            this.lblFlagGreat.AutoSize = true;
            this.lblFlagGreat.Location = new System.Drawing.Point(132, 152);
            this.lblFlagGreat.Name = "lblFlagGreat";
            this.lblFlagGreat.Size = new System.Drawing.Size(31, 13);
            this.lblFlagGreat.TabIndex = 11;
            this.lblFlagGreat.Text = "&great";
            this.lblFlagGreat.Click += new System.EventHandler(this.tbxFlagGreat_Click);
            // 
            // llbFlagLess
            // 
            this.llbFlagLess.AutoSize = true;
            this.llbFlagLess.Location = new System.Drawing.Point(169, 152);
            this.llbFlagLess.Name = "llbFlagLess";
            this.llbFlagLess.Size = new System.Drawing.Size(25, 13);
            this.llbFlagLess.TabIndex = 12;
            this.llbFlagLess.Text = "&less";
            this.llbFlagLess.Click += new System.EventHandler(this.tbxFlagLess_Click);
            // 
            // lbxMemOpcode
            // 
            this.lbxMemOpcode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbxMemOpcode.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.lbxMemOpcode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbxMemOpcode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbxMemOpcode.FormattingEnabled = true;
            this.lbxMemOpcode.Location = new System.Drawing.Point(271, 3);
            this.lbxMemOpcode.Name = "lbxMemOpcode";
            this.lbxMemOpcode.ScrollAlwaysVisible = true;
            this.lbxMemOpcode.Size = new System.Drawing.Size(292, 290);
            this.lbxMemOpcode.TabIndex = 0;
            this.lbxMemOpcode.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbxMemOpcode_MouseUp);
            this.lbxMemOpcode.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbxMemOpcode_DrawItem);
            this.lbxMemOpcode.Click += new System.EventHandler(this.lbxMemOpcode_Click);
            // 
            // btnRun
            // 
            this.btnRun.Location = new System.Drawing.Point(94, 30);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(75, 23);
            this.btnRun.TabIndex = 1;
            this.btnRun.Text = "&run";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // btnTrace
            // 
            this.btnTrace.Location = new System.Drawing.Point(175, 30);
            this.btnTrace.Name = "btnTrace";
            this.btnTrace.Size = new System.Drawing.Size(75, 23);
            this.btnTrace.TabIndex = 2;
            this.btnTrace.Text = "&trace";
            this.btnTrace.UseVisualStyleBackColor = true;
            this.btnTrace.Click += new System.EventHandler(this.btnTrace_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(12, 30);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
            this.btnReset.TabIndex = 0;
            this.btnReset.Text = "r&eset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // tbxRegA
            // 
            this.tbxRegA.Location = new System.Drawing.Point(29, 15);
            this.tbxRegA.Name = "tbxRegA";
            this.tbxRegA.ReadOnly = true;
            this.tbxRegA.Size = new System.Drawing.Size(100, 20);
            this.tbxRegA.TabIndex = 0;
            this.tbxRegA.Click += new System.EventHandler(this.tbxRegA_Click);
            // 
            // tbxRegX
            // 
            this.tbxRegX.Location = new System.Drawing.Point(156, 15);
            this.tbxRegX.Name = "tbxRegX";
            this.tbxRegX.ReadOnly = true;
            this.tbxRegX.Size = new System.Drawing.Size(100, 20);
            this.tbxRegX.TabIndex = 1;
            this.tbxRegX.Click += new System.EventHandler(this.tbxRegX_Click);
            // 
            // tbxRegI1
            // 
            this.tbxRegI1.Location = new System.Drawing.Point(29, 41);
            this.tbxRegI1.Name = "tbxRegI1";
            this.tbxRegI1.ReadOnly = true;
            this.tbxRegI1.Size = new System.Drawing.Size(100, 20);
            this.tbxRegI1.TabIndex = 2;
            this.tbxRegI1.Click += new System.EventHandler(this.tbxRegI1_Click);
            // 
            // tbxRegI2
            // 
            this.tbxRegI2.Location = new System.Drawing.Point(29, 67);
            this.tbxRegI2.Name = "tbxRegI2";
            this.tbxRegI2.ReadOnly = true;
            this.tbxRegI2.Size = new System.Drawing.Size(100, 20);
            this.tbxRegI2.TabIndex = 3;
            this.tbxRegI2.Click += new System.EventHandler(this.tbxRegI2_Click);
            // 
            // tbxRegI3
            // 
            this.tbxRegI3.Location = new System.Drawing.Point(29, 93);
            this.tbxRegI3.Name = "tbxRegI3";
            this.tbxRegI3.ReadOnly = true;
            this.tbxRegI3.Size = new System.Drawing.Size(100, 20);
            this.tbxRegI3.TabIndex = 4;
            this.tbxRegI3.Click += new System.EventHandler(this.tbxRegI3_Click);
            // 
            // tbxRegI4
            // 
            this.tbxRegI4.Location = new System.Drawing.Point(156, 41);
            this.tbxRegI4.Name = "tbxRegI4";
            this.tbxRegI4.ReadOnly = true;
            this.tbxRegI4.Size = new System.Drawing.Size(100, 20);
            this.tbxRegI4.TabIndex = 5;
            this.tbxRegI4.Click += new System.EventHandler(this.tbxRegI4_Click);
            // 
            // tbxRegI5
            // 
            this.tbxRegI5.Location = new System.Drawing.Point(156, 67);
            this.tbxRegI5.Name = "tbxRegI5";
            this.tbxRegI5.ReadOnly = true;
            this.tbxRegI5.Size = new System.Drawing.Size(100, 20);
            this.tbxRegI5.TabIndex = 6;
            this.tbxRegI5.Click += new System.EventHandler(this.tbxRegI5_Click);
            // 
            // tbxRegI6
            // 
            this.tbxRegI6.Location = new System.Drawing.Point(156, 93);
            this.tbxRegI6.Name = "tbxRegI6";
            this.tbxRegI6.ReadOnly = true;
            this.tbxRegI6.Size = new System.Drawing.Size(100, 20);
            this.tbxRegI6.TabIndex = 7;
            this.tbxRegI6.Click += new System.EventHandler(this.tbxRegI6_Click);
            // 
            // tbxRegJ
            // 
            this.tbxRegJ.Location = new System.Drawing.Point(29, 119);
            this.tbxRegJ.Name = "tbxRegJ";
            this.tbxRegJ.ReadOnly = true;
            this.tbxRegJ.Size = new System.Drawing.Size(100, 20);
            this.tbxRegJ.TabIndex = 8;
            this.tbxRegJ.Click += new System.EventHandler(this.tbxRegJ_Click);
            // 
            // tbxFlagCarry
            // 
            this.tbxFlagCarry.Location = new System.Drawing.Point(62, 170);
            this.tbxFlagCarry.Name = "tbxFlagCarry";
            this.tbxFlagCarry.ReadOnly = true;
            this.tbxFlagCarry.Size = new System.Drawing.Size(27, 20);
            this.tbxFlagCarry.TabIndex = 9;
            this.tbxFlagCarry.Click += new System.EventHandler(this.tbxFlagCarry_Click);
            // 
            // tbxFlagLess
            // 
            this.tbxFlagLess.Location = new System.Drawing.Point(172, 170);
            this.tbxFlagLess.Name = "tbxFlagLess";
            this.tbxFlagLess.ReadOnly = true;
            this.tbxFlagLess.Size = new System.Drawing.Size(27, 20);
            this.tbxFlagLess.TabIndex = 12;
            this.tbxFlagLess.Click += new System.EventHandler(this.tbxFlagLess_Click);
            // 
            // tbxFlagEqual
            // 
            this.tbxFlagEqual.Location = new System.Drawing.Point(98, 170);
            this.tbxFlagEqual.Name = "tbxFlagEqual";
            this.tbxFlagEqual.ReadOnly = true;
            this.tbxFlagEqual.Size = new System.Drawing.Size(27, 20);
            this.tbxFlagEqual.TabIndex = 10;
            this.tbxFlagEqual.Click += new System.EventHandler(this.tbxFlagEqual_Click);
            // 
            // tbxFlagGreat
            // 
            this.tbxFlagGreat.Location = new System.Drawing.Point(135, 170);
            this.tbxFlagGreat.Name = "tbxFlagGreat";
            this.tbxFlagGreat.ReadOnly = true;
            this.tbxFlagGreat.Size = new System.Drawing.Size(27, 20);
            this.tbxFlagGreat.TabIndex = 11;
            this.tbxFlagGreat.Click += new System.EventHandler(this.tbxFlagGreat_Click);
            // 
            // gbxRegisters
            // 
            this.gbxRegisters.Controls.Add(this.tbxFlagGreat);
            this.gbxRegisters.Controls.Add(this.tbxRegJ);
            this.gbxRegisters.Controls.Add(this.tbxRegI6);
            this.gbxRegisters.Controls.Add(this.tbxFlagEqual);
            this.gbxRegisters.Controls.Add(this.tbxRegI5);
            this.gbxRegisters.Controls.Add(this.tbxRegI4);
            this.gbxRegisters.Controls.Add(this.tbxFlagLess);
            this.gbxRegisters.Controls.Add(this.tbxRegI3);
            this.gbxRegisters.Controls.Add(this.tbxRegI2);
            this.gbxRegisters.Controls.Add(this.tbxFlagCarry);
            this.gbxRegisters.Controls.Add(this.tbxRegI1);
            this.gbxRegisters.Controls.Add(this.lblFlagGreat);
            this.gbxRegisters.Controls.Add(this.tbxRegX);
            this.gbxRegisters.Controls.Add(this.llbFlagLess);
            this.gbxRegisters.Controls.Add(this.lblFlagCarry);
            this.gbxRegisters.Controls.Add(this.tbxRegA);
            this.gbxRegisters.Controls.Add(this.lblFlagEqual);
            this.gbxRegisters.Controls.Add(this.lblRegJ);
            this.gbxRegisters.Controls.Add(this.lblRegI6);
            this.gbxRegisters.Controls.Add(this.lblRegI5);
            this.gbxRegisters.Controls.Add(this.lblRegI4);
            this.gbxRegisters.Controls.Add(this.lblRegI3);
            this.gbxRegisters.Controls.Add(this.lblRegI2);
            this.gbxRegisters.Controls.Add(this.lblRegI1);
            this.gbxRegisters.Controls.Add(this.lblRegX);
            this.gbxRegisters.Controls.Add(this.lblRegA);
            this.gbxRegisters.Location = new System.Drawing.Point(3, 3);
            this.gbxRegisters.Name = "gbxRegisters";
            this.gbxRegisters.Size = new System.Drawing.Size(262, 203);
            this.gbxRegisters.TabIndex = 1;
            this.gbxRegisters.TabStop = false;
            this.gbxRegisters.Text = "registers:";
            // 
            // strpMain
            // 
            this.strpMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsblblMain});
            this.strpMain.Location = new System.Drawing.Point(0, 421);
            this.strpMain.Name = "strpMain";
            this.strpMain.Size = new System.Drawing.Size(566, 22);
            this.strpMain.TabIndex = 32;
            this.strpMain.Text = "statusStrip1";
            // 
            // tsblblMain
            // 
            this.tsblblMain.AutoSize = false;
            this.tsblblMain.Name = "tsblblMain";
            this.tsblblMain.Size = new System.Drawing.Size(500, 17);
            this.tsblblMain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // msMain
            // 
            this.msMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFile,
            this.editToolStripMenuItemEdit,
            this.runToolStripMenuItemRun,
            this.stateToolStripMenuItemState,
            this.helpToolStripMenuItemHelp});
            this.msMain.Location = new System.Drawing.Point(0, 0);
            this.msMain.Name = "msMain";
            this.msMain.Size = new System.Drawing.Size(566, 24);
            this.msMain.TabIndex = 34;
            this.msMain.Text = "menuStrip1";
            // 
            // toolStripMenuItemFile
            // 
            this.toolStripMenuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadToolStripMenuItemFileLoad,
            this.saveToolStripMenuItemFileSave,
            this.toolStripMenuItemFileSeparator,
            this.exitToolStripMenuItemFileExit});
            this.toolStripMenuItemFile.Name = "toolStripMenuItemFile";
            this.toolStripMenuItemFile.Size = new System.Drawing.Size(37, 20);
            this.toolStripMenuItemFile.Text = "&File";
            // 
            // loadToolStripMenuItemFileLoad
            // 
            this.loadToolStripMenuItemFileLoad.Name = "loadToolStripMenuItemFileLoad";
            this.loadToolStripMenuItemFileLoad.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.loadToolStripMenuItemFileLoad.Size = new System.Drawing.Size(152, 22);
            this.loadToolStripMenuItemFileLoad.Text = "&Load";
            this.loadToolStripMenuItemFileLoad.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItemFileSave
            // 
            this.saveToolStripMenuItemFileSave.Name = "saveToolStripMenuItemFileSave";
            this.saveToolStripMenuItemFileSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItemFileSave.Size = new System.Drawing.Size(152, 22);
            this.saveToolStripMenuItemFileSave.Text = "&Save";
            this.saveToolStripMenuItemFileSave.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripMenuItemFileSeparator
            // 
            this.toolStripMenuItemFileSeparator.Name = "toolStripMenuItemFileSeparator";
            this.toolStripMenuItemFileSeparator.Size = new System.Drawing.Size(149, 6);
            // 
            // exitToolStripMenuItemFileExit
            // 
            this.exitToolStripMenuItemFileExit.Name = "exitToolStripMenuItemFileExit";
            this.exitToolStripMenuItemFileExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
            this.exitToolStripMenuItemFileExit.Size = new System.Drawing.Size(152, 22);
            this.exitToolStripMenuItemFileExit.Text = "&Exit";
            this.exitToolStripMenuItemFileExit.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItemEdit
            // 
            this.editToolStripMenuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearConsoleToolStripMenuItemEditConsoleClear,
            this.showOpcodeEditorToolStripMenuItemExitOpcodeEditor,
            this.showbinaryEditorToolStripMenuItemEditBinaryEditor});
            this.editToolStripMenuItemEdit.Name = "editToolStripMenuItemEdit";
            this.editToolStripMenuItemEdit.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItemEdit.Text = "&Edit";
            // 
            // clearConsoleToolStripMenuItemEditConsoleClear
            // 
            this.clearConsoleToolStripMenuItemEditConsoleClear.Name = "clearConsoleToolStripMenuItemEditConsoleClear";
            this.clearConsoleToolStripMenuItemEditConsoleClear.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.clearConsoleToolStripMenuItemEditConsoleClear.Size = new System.Drawing.Size(220, 22);
            this.clearConsoleToolStripMenuItemEditConsoleClear.Text = "&Clear console";
            this.clearConsoleToolStripMenuItemEditConsoleClear.Click += new System.EventHandler(this.clearConsoleToolStripMenuItem_Click);
            // 
            // showOpcodeEditorToolStripMenuItemExitOpcodeEditor
            // 
            this.showOpcodeEditorToolStripMenuItemExitOpcodeEditor.Name = "showOpcodeEditorToolStripMenuItemExitOpcodeEditor";
            this.showOpcodeEditorToolStripMenuItemExitOpcodeEditor.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.showOpcodeEditorToolStripMenuItemExitOpcodeEditor.Size = new System.Drawing.Size(220, 22);
            this.showOpcodeEditorToolStripMenuItemExitOpcodeEditor.Text = "Sho&w opcode editor";
            this.showOpcodeEditorToolStripMenuItemExitOpcodeEditor.Click += new System.EventHandler(this.showOpcodeEditorToolStripMenuItem_Click);
            // 
            // showbinaryEditorToolStripMenuItemEditBinaryEditor
            // 
            this.showbinaryEditorToolStripMenuItemEditBinaryEditor.Name = "showbinaryEditorToolStripMenuItemEditBinaryEditor";
            this.showbinaryEditorToolStripMenuItemEditBinaryEditor.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
            this.showbinaryEditorToolStripMenuItemEditBinaryEditor.Size = new System.Drawing.Size(220, 22);
            this.showbinaryEditorToolStripMenuItemEditBinaryEditor.Text = "Show &binary editor";
            this.showbinaryEditorToolStripMenuItemEditBinaryEditor.Click += new System.EventHandler(this.showbinaryEditorToolStripMenuItem_Click);
            // 
            // runToolStripMenuItemRun
            // 
            this.runToolStripMenuItemRun.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.runToolStripMenuItemRunRun,
            this.traceToolStripMenuItemRunTrace,
            this.resetToolStripMenuItemRunReset});
            this.runToolStripMenuItemRun.Name = "runToolStripMenuItemRun";
            this.runToolStripMenuItemRun.Size = new System.Drawing.Size(40, 20);
            this.runToolStripMenuItemRun.Text = "R&un";
            // 
            // runToolStripMenuItemRunRun
            // 
            this.runToolStripMenuItemRunRun.Name = "runToolStripMenuItemRunRun";
            this.runToolStripMenuItemRunRun.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.runToolStripMenuItemRunRun.Size = new System.Drawing.Size(152, 22);
            this.runToolStripMenuItemRunRun.Text = "&Run";
            this.runToolStripMenuItemRunRun.Click += new System.EventHandler(this.runToolStripMenuItem1_Click);
            // 
            // traceToolStripMenuItemRunTrace
            // 
            this.traceToolStripMenuItemRunTrace.Name = "traceToolStripMenuItemRunTrace";
            this.traceToolStripMenuItemRunTrace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.traceToolStripMenuItemRunTrace.Size = new System.Drawing.Size(152, 22);
            this.traceToolStripMenuItemRunTrace.Text = "&Trace";
            this.traceToolStripMenuItemRunTrace.Click += new System.EventHandler(this.traceToolStripMenuItem_Click);
            // 
            // resetToolStripMenuItemRunReset
            // 
            this.resetToolStripMenuItemRunReset.Name = "resetToolStripMenuItemRunReset";
            this.resetToolStripMenuItemRunReset.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.resetToolStripMenuItemRunReset.Size = new System.Drawing.Size(152, 22);
            this.resetToolStripMenuItemRunReset.Text = "R&eset";
            this.resetToolStripMenuItemRunReset.Click += new System.EventHandler(this.resetToolStripMenuItem_Click);
            // 
            // stateToolStripMenuItemState
            // 
            this.stateToolStripMenuItemState.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetStateToolStripMenuItemStateRun,
            this.haltStateToolStripMenuItemStateHalt,
            this.clearErrorToolStripMenuItemStateClearError});
            this.stateToolStripMenuItemState.Name = "stateToolStripMenuItemState";
            this.stateToolStripMenuItemState.Size = new System.Drawing.Size(45, 20);
            this.stateToolStripMenuItemState.Text = "&State";
            // 
            // resetStateToolStripMenuItemStateRun
            // 
            this.resetStateToolStripMenuItemStateRun.Name = "resetStateToolStripMenuItemStateRun";
            this.resetStateToolStripMenuItemStateRun.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.R)));
            this.resetStateToolStripMenuItemStateRun.Size = new System.Drawing.Size(165, 22);
            this.resetStateToolStripMenuItemStateRun.Text = "R&un state";
            this.resetStateToolStripMenuItemStateRun.Click += new System.EventHandler(this.resetStateToolStripMenuItem_Click);
            // 
            // haltStateToolStripMenuItemStateHalt
            // 
            this.haltStateToolStripMenuItemStateHalt.Name = "haltStateToolStripMenuItemStateHalt";
            this.haltStateToolStripMenuItemStateHalt.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.H)));
            this.haltStateToolStripMenuItemStateHalt.Size = new System.Drawing.Size(165, 22);
            this.haltStateToolStripMenuItemStateHalt.Text = "&Halt state";
            this.haltStateToolStripMenuItemStateHalt.Click += new System.EventHandler(this.haltStateToolStripMenuItem_Click);
            // 
            // clearErrorToolStripMenuItemStateClearError
            // 
            this.clearErrorToolStripMenuItemStateClearError.Name = "clearErrorToolStripMenuItemStateClearError";
            this.clearErrorToolStripMenuItemStateClearError.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.E)));
            this.clearErrorToolStripMenuItemStateClearError.Size = new System.Drawing.Size(165, 22);
            this.clearErrorToolStripMenuItemStateClearError.Text = "&Clear error";
            this.clearErrorToolStripMenuItemStateClearError.Click += new System.EventHandler(this.clearErrorToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItemHelp
            // 
            this.helpToolStripMenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsToolStripMenuItemHelpContents,
            this.toolStripMenuItemHelpSeparator,
            this.aboutToolStripMenuItemHelpAbout});
            this.helpToolStripMenuItemHelp.Name = "helpToolStripMenuItemHelp";
            this.helpToolStripMenuItemHelp.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItemHelp.Text = "&Help";
            // 
            // contentsToolStripMenuItemHelpContents
            // 
            this.contentsToolStripMenuItemHelpContents.Name = "contentsToolStripMenuItemHelpContents";
            this.contentsToolStripMenuItemHelpContents.Size = new System.Drawing.Size(152, 22);
            this.contentsToolStripMenuItemHelpContents.Text = "&Contents";
            this.contentsToolStripMenuItemHelpContents.Click += new System.EventHandler(this.contentsToolStripMenuItemHelpContents_Click);
            // 
            // toolStripMenuItemHelpSeparator
            // 
            this.toolStripMenuItemHelpSeparator.Name = "toolStripMenuItemHelpSeparator";
            this.toolStripMenuItemHelpSeparator.Size = new System.Drawing.Size(149, 6);
            // 
            // aboutToolStripMenuItemHelpAbout
            // 
            this.aboutToolStripMenuItemHelpAbout.Name = "aboutToolStripMenuItemHelpAbout";
            this.aboutToolStripMenuItemHelpAbout.Size = new System.Drawing.Size(152, 22);
            this.aboutToolStripMenuItemHelpAbout.Text = "&About";
            this.aboutToolStripMenuItemHelpAbout.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // gbxCommands
            // 
            this.gbxCommands.Controls.Add(this.btnReset);
            this.gbxCommands.Controls.Add(this.btnTrace);
            this.gbxCommands.Controls.Add(this.btnRun);
            this.gbxCommands.Location = new System.Drawing.Point(4, 212);
            this.gbxCommands.Name = "gbxCommands";
            this.gbxCommands.Size = new System.Drawing.Size(261, 74);
            this.gbxCommands.TabIndex = 2;
            this.gbxCommands.TabStop = false;
            this.gbxCommands.Text = "commands:";
            // 
            // tbxConsole
            // 
            this.tbxConsole.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxConsole.BackColor = System.Drawing.SystemColors.Window;
            this.tbxConsole.Location = new System.Drawing.Point(3, 3);
            this.tbxConsole.Multiline = true;
            this.tbxConsole.Name = "tbxConsole";
            this.tbxConsole.ReadOnly = true;
            this.tbxConsole.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxConsole.Size = new System.Drawing.Size(560, 80);
            this.tbxConsole.TabIndex = 38;
            // 
            // ofdLoad
            // 
            this.ofdLoad.DefaultExt = "*.mixbin";
            this.ofdLoad.Filter = "cs_mix files|*.mixbin";
            // 
            // sfdSave
            // 
            this.sfdSave.DefaultExt = "*.mixbin";
            this.sfdSave.Filter = "cs_mix files|*.mixbin";
            // 
            // scrMain
            // 
            this.scrMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.scrMain.Location = new System.Drawing.Point(0, 27);
            this.scrMain.Name = "scrMain";
            this.scrMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scrMain.Panel1
            // 
            this.scrMain.Panel1.Controls.Add(this.gbxCommands);
            this.scrMain.Panel1.Controls.Add(this.gbxRegisters);
            this.scrMain.Panel1.Controls.Add(this.lbxMemOpcode);
            this.scrMain.Panel1MinSize = 300;
            // 
            // scrMain.Panel2
            // 
            this.scrMain.Panel2.Controls.Add(this.tbxConsole);
            this.scrMain.Panel2MinSize = 80;
            this.scrMain.Size = new System.Drawing.Size(566, 391);
            this.scrMain.SplitterDistance = 300;
            this.scrMain.TabIndex = 37;
            // 
            // fmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(566, 443);
            this.Controls.Add(this.scrMain);
            this.Controls.Add(this.strpMain);
            this.Controls.Add(this.msMain);
            this.MainMenuStrip = this.msMain;
            this.MinimumSize = new System.Drawing.Size(574, 470);
            this.Name = "fmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "cs_mix";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.fmMain_Paint);
            this.Activated += new System.EventHandler(this.fmMain_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fmMain_FormClosing);
            this.gbxRegisters.ResumeLayout(false);
            this.gbxRegisters.PerformLayout();
            this.strpMain.ResumeLayout(false);
            this.strpMain.PerformLayout();
            this.msMain.ResumeLayout(false);
            this.msMain.PerformLayout();
            this.gbxCommands.ResumeLayout(false);
            this.scrMain.Panel1.ResumeLayout(false);
            this.scrMain.Panel2.ResumeLayout(false);
            this.scrMain.Panel2.PerformLayout();
            this.scrMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
