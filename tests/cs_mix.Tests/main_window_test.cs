/*
 * Checks the main window as a user meets it: register and flag boxes, the memory list, the status
 * line, the console, file load and save, the run thread, the editors, help and the exit questions.
 * Tests act through ui's click, mouse and answer on the window thread and read back text or the
 * machine, after the ui_test constructor's reset. Dialogs are answered in order and ui.messages
 * records each one, so an index into messages counts every answered dialog, file dialogs included.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace cs_mix.Tests
{
    public class main_window_test : ui_test
    {
        /// <summary>
        /// These boxes must show zero after a reset, as the start test checks for each entry.
        /// </summary>
        static readonly string[] registers = { "tbxRegA", "tbxRegX", "tbxRegI1", "tbxRegI2", "tbxRegI3", "tbxRegI4", "tbxRegI5", "tbxRegI6", "tbxRegJ" };
        static readonly string[] flags = { "tbxFlagCarry", "tbxFlagEqual", "tbxFlagGreat", "tbxFlagLess" };

        /// <summary>
        /// Builds a unique path in the temp folder. With null data nothing is written, so the save
        /// dialog creates the file.
        /// </summary>
        static string temp_file(byte[] data)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mixbin");
            if (data != null)
            {
                File.WriteAllBytes(path, data);
            }
            return path;
        }

        static string status()
        {
            return ui.run(() => ui.field<ToolStripStatusLabel>(ui.form, "tsblblMain").Text);
        }

        // waits for what the window shows after a paint, or for the run thread's end
        static void wait_for(Func<bool> shown)
        {
            // Polls up to 200 times 50 ms apart, about ten seconds, before the final assert fails.
            for (int i = 0; i < 200 && !shown(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(shown());
        }

        [Fact]
        public void start_shows_a_halted_empty_machine()
        {
            Assert.Equal("cs_mix", ui.run(() => ui.form.Text));
            foreach (string register in registers)
            {
                Assert.Equal(" + 00 00 00 00 00", ui.text(register));
            }
            foreach (string flag in flags)
            {
                Assert.Equal("0", ui.text(flag));
            }
            Assert.Equal(4000, ui.run(() => ui.field<ListBox>(ui.form, "lbxMemOpcode").Items.Count));
            Assert.True(ui.run(() => ui.field<TextBox>(ui.form, "tbxConsole").Visible));
            Assert.Equal("state: HALT; error: NO ERROR", status());
        }

        [Fact]
        public void load_fills_memory_warns_of_bytes_over_63_and_refuses_a_file_too_large()
        {
            // The file holds two six-byte words, each a sign byte then five data bytes. Word 0 has
            // sign 1 and shows minus. Word 1 holds a 64, which loads as 00 and draws a warning for
            // address 0001 only.
            string path = temp_file(new byte[] { 1, 1, 2, 3, 4, 5, 0, 64, 0, 0, 0, 9 });
            ui.answer(ui.file(path));
            ui.click("loadToolStripMenuItemFileLoad");
            Assert.Equal(" - 01 02 03 04 05", ui.memory(0));
            Assert.Equal(" + 00 00 00 00 09", ui.memory(1));
            Assert.Contains("warning: address: 0001;", ui.text("tbxConsole"));
            Assert.DoesNotContain("address: 0000", ui.text("tbxConsole"));

            // 4001 words make 24006 bytes, more than the 4000-word memory. messages[2] is the
            // error box after the two file dialogs, and memory keeps the earlier load.
            string large = temp_file(new byte[4001 * 6]);
            ui.answer(ui.file(large), ui.button("OK"));
            ui.click("loadToolStripMenuItemFileLoad");
            Assert.Contains("mem_size: 4000; < file_size: 24006", ui.messages[2]);
            Assert.Equal(" - 01 02 03 04 05", ui.memory(0));
        }

        [Fact]
        public void save_writes_24000_bytes_that_load_back()
        {
            // Save writes six bytes for each of the 4000 words. word(63, 63, 4095, 63) sets every
            // byte to 63, since 4095 splits into 63 and 63. The reset before loading shows that
            // the words come back from the file.
            ui.put(0, ui.word(8, 5, 2000, 1, 1));
            ui.put(3999, ui.word(63, 63, 4095, 63));
            string path = temp_file(null);
            ui.answer(ui.file(path));
            ui.click("saveToolStripMenuItemFileSave");
            Assert.Equal(24000, new FileInfo(path).Length);

            ui.click("btnReset");
            ui.answer(ui.file(path));
            ui.click("loadToolStripMenuItemFileLoad");
            Assert.Equal(" - 31 16 01 05 08", ui.memory(0));
            Assert.Equal(" + 63 63 63 63 63", ui.memory(3999));
        }

        [Fact]
        public void run_needs_run_state_then_runs_to_hlt_on_its_own_thread()
        {
            // In HALT state the run button only shows a message, answered with OK, and A stays 0.
            ui.put(0, ui.word(48, 2, 5));
            ui.put(1, ui.word(5, 2));
            ui.answer(ui.button("OK"));
            ui.click("btnRun");
            Assert.Contains("can't run", ui.messages[0]);
            Assert.Equal(0, ui.run(() => ui.mix.get_A().get_value()));

            ui.click("resetStateToolStripMenuItemStateRun");
            // The check runs in the same call on the window thread as the click, right after the
            // run starts, and expects all four controls disabled together.
            bool greyed = ui.run(() =>
            {
                ui.field<ToolStripMenuItem>(ui.form, "runToolStripMenuItemRunRun").PerformClick();
                return !ui.field<Button>(ui.form, "btnRun").Enabled && !ui.field<Button>(ui.form, "btnTrace").Enabled
                    && !ui.field<Button>(ui.form, "btnReset").Enabled && !ui.field<ToolStripMenuItem>(ui.form, "traceToolStripMenuItemRunTrace").Enabled;
            });
            Assert.True(greyed);
            // The buttons come back once the run thread ends. The register box is waited for too,
            // since it updates on a paint. The row left selected is the HLT at address 1.
            wait_for(() => ui.run(() => ui.field<Button>(ui.form, "btnRun").Enabled));
            wait_for(() => ui.text("tbxRegA") == " + 00 00 00 00 05");
            Assert.Equal("state: HALT; error: NO ERROR", status());
            Assert.Equal(1, ui.run(() => ui.field<ListBox>(ui.form, "lbxMemOpcode").SelectedIndex));
        }

        [Fact]
        public void printer_writes_14_words_as_a_console_line_and_clear_console_empties_it()
        {
            // OUT 100(18) sends words 100 to 113, 14 words of five characters, to the printer, and
            // the console shows them as one line of 70. Word 100 reads 30 10 02 12 08, the twelve
            // zero words print as 60 spaces, and word 113 reads 49 52 53 54 55. Carriage returns
            // are removed so only the line feed is compared.
            ui.put(0, ui.word(37, 18, 100));
            ui.put(100, new register_mix(0, 8, 12, 2, 10, 30));
            ui.put(113, new register_mix(0, 55, 54, 53, 52, 49));
            ui.click("btnTrace");
            string line = "0ΔBKH" + new string(' ', 60) + "$@;:'";
            Assert.EndsWith(line + "\n", ui.text("tbxConsole").Replace("\r", ""));

            ui.click("clearConsoleToolStripMenuItemEditConsoleClear");
            Assert.Equal("", ui.text("tbxConsole"));
        }

        [Fact]
        public void trace_button_steps_once_and_trace_menu_steps_only_in_run_state()
        {
            // The button steps once in HALT state, so ENTA 5 runs and PC moves to the HLT at 1.
            // After both menu clicks PC is still 1 and A still 5, so ENTA 9 at 2 never runs.
            ui.put(0, ui.word(48, 2, 5));
            ui.put(1, ui.word(5, 2));
            ui.put(2, ui.word(48, 2, 9));
            ui.click("btnTrace");
            Assert.Equal(1, ui.run(() => ui.mix.get_PC().get_value()));
            wait_for(() => ui.text("tbxRegA") == " + 00 00 00 00 05");
            ui.click("traceToolStripMenuItemRunTrace");
            Assert.Equal("state: HALT; error: NO ERROR", status());
            ui.click("traceToolStripMenuItemRunTrace");
            Assert.Equal(1, ui.run(() => ui.mix.get_PC().get_value()));
            Assert.Equal(5, ui.run(() => ui.mix.get_A().get_value()));
        }

        [Fact]
        public void reset_button_and_menu_clear_the_machine()
        {
            // Each way must clear a register, a flag, a memory word and PC and leave the state
            // HALT. The loop sets all of them again before each reset.
            foreach (string reset in new[] { "btnReset", "resetToolStripMenuItemRunReset" })
            {
                ui.put(7, ui.word(5, 2));
                ui.run(() =>
                {
                    ui.mix.get_X().set_value(-3);
                    ui.mix.set_less();
                    ui.mix.get_PC().set_value(7);
                    ui.mix.set_state(class_mix.MIX_STATE_RUN);
                });
                ui.click(reset);
                Assert.Equal(" + 00 00 00 00 00", ui.text("tbxRegX"));
                Assert.Equal("0", ui.text("tbxFlagLess"));
                Assert.Equal(" + 00 00 00 00 00", ui.memory(7));
                Assert.Equal(0, ui.run(() => ui.mix.get_PC().get_value()));
                Assert.Equal("state: HALT; error: NO ERROR", status());
            }
        }

        [Fact]
        public void state_menu_changes_the_status_line()
        {
            // Tracing the unknown opcode at 0 sets the error. The halt menu changes the state but
            // keeps the error, which only clear error removes.
            ui.click("resetStateToolStripMenuItemStateRun");
            Assert.Equal("state: RUN; error: NO ERROR", status());
            ui.put(0, ui.word(5, 3));
            ui.run(() => ui.mix.trace());
            ui.click("haltStateToolStripMenuItemStateHalt");
            Assert.Equal("state: HALT; error: UNKNOW_OPCODE", status());
            ui.click("clearErrorToolStripMenuItemStateClearError");
            Assert.Equal("state: HALT; error: NO ERROR", status());
        }

        [Fact]
        public void a_click_on_a_memory_row_makes_it_pc()
        {
            ui.run(() => ui.field<ListBox>(ui.form, "lbxMemOpcode").SelectedIndex = 25);
            ui.mouse("lbxMemOpcode", MouseButtons.Left);
            Assert.Equal(25, ui.run(() => ui.mix.get_PC().get_value()));
        }

        [Fact]
        public void register_editor_writes_a_register_and_its_box()
        {
            // Byte 0 is the high byte. 1 << 24 plus 63 in byte 4 is negated by the sign box, and
            // the register box shows the new word after Ok.
            ui.mouse("tbxRegA", MouseButtons.Left);
            ui.run(() =>
            {
                Form editor = ui.open_form("change_register");
                Assert.Equal("A", ui.field<Label>(editor, "lblInfoHint").Text);
                ui.field<CheckBox>(editor, "cbxSign").Checked = true;
                ui.field<NumericUpDown>(editor, "nudByte0").Value = 1;
                ui.field<NumericUpDown>(editor, "nudByte4").Value = 63;
                ui.press(editor, "Ok");
            });
            Assert.Equal(" - 01 00 00 00 63", ui.text("tbxRegA"));
            Assert.Equal(-((1 << 24) + 63), ui.run(() => ui.mix.get_A().get_value()));
        }

        [Fact]
        public void index_register_editor_shows_and_keeps_bytes_3_and_4()
        {
            // An index register offers only bytes 3 and 4, so byte 0 is disabled and 42 sits in
            // byte 4. The editor stays open after Ok, so the second edit reuses it: 1 * 64 + 7 =
            // 71. 4032 is 63 * 64, so byte 3 is full, and Ok keeps the value whole.
            ui.run(() => ui.mix.get_I1().set_value(42));
            ui.mouse("tbxRegI1", MouseButtons.Left);
            ui.run(() =>
            {
                Form editor = ui.open_form("change_register");
                Assert.Equal(42, ui.field<NumericUpDown>(editor, "nudByte4").Value);
                Assert.False(ui.field<NumericUpDown>(editor, "nudByte0").Enabled);
                ui.press(editor, "Ok");
            });
            Assert.Equal(42, ui.run(() => ui.mix.get_I1().get_value()));

            ui.run(() =>
            {
                Form editor = ui.open_form("change_register");
                ui.field<NumericUpDown>(editor, "nudByte3").Value = 1;
                ui.field<NumericUpDown>(editor, "nudByte4").Value = 7;
                ui.press(editor, "Ok");
            });
            Assert.Equal(71, ui.run(() => ui.mix.get_I1().get_value()));
            Assert.Equal(" + 00 00 00 01 07", ui.text("tbxRegI1"));

            ui.run(() => ui.mix.get_I1().set_value(4032));
            ui.mouse("tbxRegI1", MouseButtons.Left);
            ui.run(() =>
            {
                Form editor = ui.open_form("change_register");
                Assert.Equal(63, ui.field<NumericUpDown>(editor, "nudByte3").Value);
                Assert.Equal(4032, ui.field<NumericUpDown>(editor, "nudSingleNumber").Value);
                ui.press(editor, "Ok");
            });
            Assert.Equal(4032, ui.run(() => ui.mix.get_I1().get_value()));
        }

        [Fact]
        public void a_click_on_a_flag_or_its_name_flips_it()
        {
            // Each flag is flipped once through its label and once through its box, ending back at
            // 0.
            ui.mouse("tbxFlagCarry", MouseButtons.Left);
            Assert.Equal("1", ui.text("tbxFlagCarry"));
            Assert.Equal(1, ui.run(() => ui.mix.get_carry()));
            ui.mouse("lblFlagCarry", MouseButtons.Left);
            Assert.Equal("0", ui.text("tbxFlagCarry"));
            foreach (string[] flag in new[] { new[] { "tbxFlagEqual", "lblFlagEqual" }, new[] { "tbxFlagGreat", "lblFlagGreat" }, new[] { "tbxFlagLess", "llbFlagLess" } })
            {
                ui.mouse(flag[1], MouseButtons.Left);
                Assert.Equal("1", ui.text(flag[0]));
                ui.mouse(flag[0], MouseButtons.Left);
                Assert.Equal("0", ui.text(flag[0]));
            }
        }

        [Fact]
        public void binary_editor_edits_the_selected_word()
        {
            // The right click opens the binary editor on the selected word, with its address as
            // the hint. 1000 as a single number is 15 * 64 + 40. Unchecking the box after Ok
            // returns the still open editor to byte view, which the menu then shows with byte 4 at
            // 40.
            ui.run(() => ui.field<ListBox>(ui.form, "lbxMemOpcode").SelectedIndex = 12);
            ui.mouse("lbxMemOpcode", MouseButtons.Left);
            ui.mouse("lbxMemOpcode", MouseButtons.Right);
            ui.run(() =>
            {
                Form editor = ui.open_form("change_register");
                Assert.Equal("12", ui.field<Label>(editor, "lblInfoHint").Text);
                ui.field<CheckBox>(editor, "cbxSingleNumber").Checked = true;
                ui.field<NumericUpDown>(editor, "nudSingleNumber").Value = 1000;
                ui.press(editor, "Ok");
                ui.field<CheckBox>(editor, "cbxSingleNumber").Checked = false;
            });
            Assert.Equal(" + 00 00 00 15 40", ui.memory(12));

            ui.click("showbinaryEditorToolStripMenuItemEditBinaryEditor");
            ui.run(() =>
            {
                Form editor = ui.open_form("change_register");
                Assert.Equal(40, ui.field<NumericUpDown>(editor, "nudByte4").Value);
                ui.field<NumericUpDown>(editor, "nudByte2").Value = 33;
                ui.press(editor, "Ok");
            });
            Assert.Equal(" + 00 00 33 15 40", ui.memory(12));
        }

        [Fact]
        public void help_menu_shows_contents_and_about()
        {
            // Both boxes are answered before their clicks. messages[0] holds the contents text and
            // messages[1] the about text.
            ui.answer(ui.button("OK"));
            ui.click("contentsToolStripMenuItemHelpContents");
            ui.answer(ui.button("OK"));
            ui.click("aboutToolStripMenuItemHelpAbout");
            Assert.Contains(".mixbin", ui.messages[0]);
            Assert.Contains("Run state", ui.messages[0]);
            Assert.Contains("C=37 F=18", ui.messages[0]);
            Assert.Contains("cs_mix", ui.messages[1]);
            Assert.Contains("MIX", ui.messages[1]);
        }

        [Fact]
        public void exit_asks_to_save_then_to_exit_and_no_keeps_the_window()
        {
            // Yes saves through the file dialog, recorded as messages[1], and then No keeps the
            // window open.
            string path = temp_file(null);
            ui.answer(ui.button("Yes"), ui.file(path), ui.button("No"));
            ui.click("exitToolStripMenuItemFileExit");
            Assert.Equal("question: save program?", ui.messages[0]);
            Assert.Equal("question: exit from program?", ui.messages[2]);
            Assert.Equal(24000, new FileInfo(path).Length);
            Assert.True(ui.run(() => ui.form.Visible && !ui.form.IsDisposed));

            // the second window closes while a program prints in a loop: the run ends with it
            fmMain second = ui.run(() => { fmMain other = new fmMain(); other.Show(); return other; });
            Thread run = ui.run(() =>
            {
                // The second machine loops forever: OUT 100(18), then JMP 0 from word(39).
                // run_tread holds the thread the run button started.
                class_mix machine = ui.field<class_mix>(second, "mix_pc");
                machine.set_memory_opcode(0, ui.word(37, 18, 100));
                machine.set_memory_opcode(1, ui.word(39));
                ui.field<ToolStripMenuItem>(second, "resetStateToolStripMenuItemStateRun").PerformClick();
                ui.field<Button>(second, "btnRun").PerformClick();
                return ui.field<Thread>(second, "run_tread");
            });
            // The answers are No to saving and Yes to exiting. Once the window is disposed, its
            // run thread must have ended.
            ui.answer(ui.button("No"), ui.button("Yes"));
            ui.run(() => ui.field<ToolStripMenuItem>(second, "exitToolStripMenuItemFileExit").PerformClick());
            Assert.True(ui.run(() => second.IsDisposed));
            Assert.False(run.IsAlive);
        }
    }
}
