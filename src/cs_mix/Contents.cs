/*
 * Gives the help text of the main window in one modal information box owned by it, covering
 * loading and saving memory, the run states, running and tracing, editing memory and registers,
 * the printer and the status line.
 */
using System.Windows.Forms;

namespace cs_mix
{
    static class Contents
    {
        public static void show_content(fmMain owner)
        {
            // The text is fixed, so any change to shortcuts, the file layout, the editors or the
            // error names elsewhere has to be copied here by hand; the box blocks its owner until
            // OK is pressed.
            MessageBox.Show(owner,
                "File -> Load (Ctrl+O) fills the memory from word 0 with a .mixbin file; " +
                "File -> Save (Ctrl+S) writes all 4000 words to one. " +
                "A .mixbin word is 6 bytes: the sign (0 or 1), then bytes 0..4, each 0..63.\n\n" +
                "State -> Run state (Alt+R) must be set before run; Halt state (Alt+H) and " +
                "Clear error (Alt+E) change the state and the error.\n" +
                "run (Ctrl+R) executes from PC up to HLT, an error or the end of memory; " +
                "the trace button sets the run state and executes one instruction, " +
                "Run -> Trace (Ctrl+T) does it in run state; " +
                "reset clears the registers, flags and memory.\n\n" +
                "A click on a memory row makes it PC (red). " +
                "A right click on the selected row, or Ctrl+B, opens the binary editor of its word; " +
                "a middle click, or Ctrl+E, opens the opcode editor.\n" +
                "A click on a register opens its editor (I1-I6 and J: bytes 3-4 only); " +
                "a click on a flag or its name flips it. " +
                "In an editor a middle click on a byte picks a MIX character for it.\n\n" +
                "The printer: C=37 F=18 prints the 14 words at M on the console as MIX characters; " +
                "Edit -> Clear console empties it.\n\n" +
                "The status line shows the state (RUN, ERROR, HALT) and the error: NO ERROR, " +
                "MEM_INDEX_OUT_OF_FANGE, UNKNOW_OPCODE, WRONG_INDEX, FIELD_CORRUPT, " +
                "NEGATIVE_PC or DIVIDED_BY_ZERO.",
                "cs_mix contents", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
