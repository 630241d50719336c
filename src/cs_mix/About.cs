/*
 * Shows a modal information box, owned by the main window, that names the program and the machine
 * it emulates.
 */
using System.Windows.Forms;

namespace cs_mix
{
    static class About
    {
        public static void show_about(fmMain owner)
        {
            MessageBox.Show(owner,
                "cs_mix\n\n" +
                "an emulator of MIX, the computer of Donald E. Knuth's\n" +
                "\"The Art of Computer Programming\"",
                "about cs_mix", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
