/*
 * Offers a modal list of every MIX character, built once and reused, and returns the code the user
 * picks. select_mix_char preselects the code it is given, shows the dialog, and returns either the
 * chosen list position or its input.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cs_mix
{
    public class select_char : Form
    {
        static select_char sel_char;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox lbxChars;
        private System.Windows.Forms.Button btnOk;

        select_char()
        {
            InitializeComponent();
            // Items are added in code order, so a list position equals its MIX character code.
            for (int i = 0; i < class_mix.MIX_CHAR_TABLE_SIZE; i++)
            {
                lbxChars.Items.Add(string.Format("{0:D2}:  {1}", i, class_mix.mix_char_to_ansi(i)));
            }
        }

        public static int select_mix_char(int mix_char, Form owner)
        {
            if (sel_char == null)
            {
                sel_char = new select_char();
            }
            if (mix_char >= 0 && mix_char < class_mix.MIX_CHAR_TABLE_SIZE)
            {
                sel_char.lbxChars.SelectedIndex = mix_char;
            }
            else
            {
                // A code out of range starts the dialog with nothing selected.
                sel_char.lbxChars.SelectedIndex = -1;
            }
            // Cancelling, or pressing OK with nothing selected, returns the input unchanged.
            if (sel_char.ShowDialog(owner) == DialogResult.OK && sel_char.lbxChars.SelectedIndex != -1)
            {
                mix_char = sel_char.lbxChars.SelectedIndex;
            }
            return mix_char;
        }

        private void lbxChars_DoubleClick(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog, so a double click works like Ok.
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbxChars = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbxChars
            // 
            this.lbxChars.Location = new System.Drawing.Point(12, 12);
            this.lbxChars.Name = "lbxChars";
            this.lbxChars.Size = new System.Drawing.Size(120, 264);
            this.lbxChars.TabIndex = 0;
            this.lbxChars.DoubleClick += new System.EventHandler(this.lbxChars_DoubleClick);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(35, 285);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "&Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // select_char
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(144, 320);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lbxChars);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "select_char";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "select_char";
            this.ResumeLayout(false);
        }
    }
}
