/*
 * Drives the register, character and opcode editors through the main window, and checks the text
 * the opcode editor builds for single instruction words. The editors open as forms that open_form
 * finds while they are visible. The character chooser opens modal, so each test arms ui.answer
 * before the middle click that brings it up.
 */
using System.Windows.Forms;
using Xunit;

namespace cs_mix.Tests
{
    public class editor_test : ui_test
    {
        [Fact]
        public void a_middle_click_on_a_byte_picks_a_mix_character()
        {
            ui.mouse("tbxRegA", MouseButtons.Left);
            // The first chooser is closed without Ok, so byte 0 must keep its value 0.
            ui.answer(dialog => dialog.Close());
            ui.run(() => ui.mouse(ui.field<Control>(ui.open_form("change_register"), "nudByte0"), MouseButtons.Middle));
            Assert.Equal(0, ui.run(() => ui.field<NumericUpDown>(ui.open_form("change_register"), "nudByte0").Value));

            ui.answer(dialog =>
            {
                // The chooser starts on the byte's current value. Index 20 with Ok writes 20 into
                // byte 0, which the editor hints as Σ, and the editor's own Ok stores it as the
                // leftmost byte of A.
                ListBox chars = ui.find<ListBox>(dialog, c => true);
                Assert.Equal(56, chars.Items.Count);
                Assert.Equal(0, chars.SelectedIndex);
                chars.SelectedIndex = 20;
                ui.press(dialog, "Ok");
            });
            ui.run(() => ui.mouse(ui.field<Control>(ui.open_form("change_register"), "nudByte0"), MouseButtons.Middle));
            ui.run(() =>
            {
                Form editor = ui.open_form("change_register");
                Assert.Equal(20, ui.field<NumericUpDown>(editor, "nudByte0").Value);
                Assert.Equal("Σ", ui.field<Label>(editor, "lblCharsHint").Text.Substring(0, 1));
                ui.press(editor, "Ok");
            });
            Assert.Equal(" + 20 00 00 00 00", ui.text("tbxRegA"));
        }

        [Fact]
        public void the_opcode_editor_stores_an_instruction_in_the_selected_word()
        {
            // Word 9 is a NOP with the minus sign. After the edit the sign stays, and the word
            // reads 31 16 for address 2000 (31 * 64 + 16), then index, field and opcode.
            ui.put(9, ui.word(0, 0, 0, 0, 1));
            ui.run(() => ui.field<ListBox>(ui.form, "lbxMemOpcode").SelectedIndex = 9);
            ui.mouse("lbxMemOpcode", MouseButtons.Left);
            ui.click("showOpcodeEditorToolStripMenuItemExitOpcodeEditor");
            ui.run(() =>
            {
                Form editor = ui.open_form("change_opcode");
                Assert.Equal("NOP 0", ui.field<Label>(editor, "lblOpcodeStr").Text);
                ui.field<NumericUpDown>(editor, "nudAddress").Value = 2000;
                ui.field<NumericUpDown>(editor, "nudIndex").Value = 1;
                ui.field<NumericUpDown>(editor, "nudField").Value = 3;
                ui.field<NumericUpDown>(editor, "nudOpcode").Value = 8;
                Assert.Equal("LDA 2000,1(0:3)", ui.field<Label>(editor, "lblOpcodeStr").Text);
                ui.press(editor, "Ok");
            });
            Assert.Equal(" - 31 16 01 03 08", ui.memory(9));

            // A middle click on the memory list opens the opcode editor on the selected word
            // again.
            ui.mouse("lbxMemOpcode", MouseButtons.Middle);
            Assert.Equal(2000, ui.run(() => ui.field<NumericUpDown>(ui.open_form("change_opcode"), "nudAddress").Value));
        }

        /// <summary>
        /// C and F pairs that name no instruction give an empty string. Loads, stores, DIV and CMP
        /// show their field even at (0:5). MOVE and JRED show F as a plain number, and jumps, ENT
        /// and shifts show no field.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0, 0, "NOP 0")]
        [InlineData(4, 13, 7, 2, "DIV 7,2(1:5)")]
        [InlineData(5, 2, 0, 0, "HLT 0")]
        [InlineData(6, 3, 2, 0, "SRAX 2")]
        [InlineData(7, 3, 100, 0, "MOVE 100(3)")]
        [InlineData(8, 3, 2000, 1, "LDA 2000,1(0:3)")]
        [InlineData(23, 5, 5, 0, "LDXN 5(0:5)")]
        [InlineData(25, 13, 7, 0, "ST1 7(1:5)")]
        [InlineData(32, 2, 12, 0, "STJ 12(0:2)")]
        [InlineData(37, 18, 100, 0, "JRED 100(18)")]
        [InlineData(39, 0, 300, 0, "JMP 300")]
        [InlineData(47, 5, 3, 0, "JXNP 3")]
        [InlineData(49, 2, 5, 0, "ENT1 5")]
        [InlineData(62, 5, 10, 0, "CMP6 10(0:5)")]
        [InlineData(5, 3, 0, 0, "")]
        [InlineData(6, 6, 0, 0, "")]
        [InlineData(39, 10, 0, 0, "")]
        [InlineData(44, 6, 0, 0, "")]
        [InlineData(48, 4, 0, 0, "")]
        public void the_instruction_column_names_each_word(int c, int f, int address, int index, string text)
        {
            Assert.Equal(text, ui.run(() => change_opcode.get_change_opcode_form().build_opcode_str(ui.word(c, f, address, index))));
        }
    }
}
