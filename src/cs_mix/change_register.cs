/*
 * Edits a register_mix through one shared, reusable dialog. show_change_register stores the target
 * register, the index flag and the owner in static fields, then loads the register's sign, five
 * bytes and magnitude into the controls. Ok writes back either the five bytes or the single
 * number, then the sign, and asks the owner to refresh its view. A nonzero is_index makes bytes
 * 0–2 read-only and zero, and caps the single number at 12 bits. Closing by the user only hides
 * the form, so the same instance is shown again next time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cs_mix
{
    public class change_register : Form
    {
        /// <summary>
        /// The one dialog instance, created on the first show_change_register call and kept
        /// afterwards because user closing only hides it.
        /// </summary>
        static change_register ch_register;
        /// <summary>
        /// Set by show_change_register before every display; btnOk_Click and show_register_bytes
        /// read these statics, so the dialog must be opened through that method.
        /// </summary>
        static fmMain          owner;
        /// <summary>
        /// Zero means all five bytes are edited; any other value keeps bytes 3 and 4 only, and Ok
        /// writes bytes 0–2 as zero.
        /// </summary>
        static int             is_index;
        static register_mix     mix_register;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.NumericUpDown nudByte1;
        private System.Windows.Forms.NumericUpDown nudByte2;
        private System.Windows.Forms.NumericUpDown nudByte3;
        private System.Windows.Forms.NumericUpDown nudByte4;
        private System.Windows.Forms.NumericUpDown nudByte0;
        private System.Windows.Forms.CheckBox cbxSign;
        private System.Windows.Forms.Label lblByte0;
        private System.Windows.Forms.Label lblByte1;
        private System.Windows.Forms.Label lblByte2;
        private System.Windows.Forms.Label lblByte3;
        private System.Windows.Forms.Label lblByte4;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.NumericUpDown nudSingleNumber;
        private System.Windows.Forms.CheckBox cbxSingleNumber;
        private System.Windows.Forms.Label lblInformation;
        private System.Windows.Forms.Label lblInfoHint;
        private System.Windows.Forms.Label lblChars;
        private System.Windows.Forms.Label lblCharsHint;
        private System.Windows.Forms.Label lblA2;
        private System.Windows.Forms.Label lblA1;
        private System.Windows.Forms.Label lblI;
        private System.Windows.Forms.Label lblF;
        private System.Windows.Forms.Label lblC;

        /// <summary>
        /// Private, so instances come only from show_change_register.
        /// </summary>
        change_register()
        {
            InitializeComponent();
            nudByte0.Minimum = 0;
            nudByte0.Maximum = 63;
            nudByte1.Minimum = 0;
            nudByte1.Maximum = 63;
            nudByte2.Minimum = 0;
            nudByte2.Maximum = 63;
            nudByte2.Minimum = 0;
            nudByte2.Maximum = 63;
            nudByte3.Minimum = 0;
            nudByte3.Maximum = 63;
            nudSingleNumber.Minimum = 0;
            // (1 << 30) - 1 = 1073741823, the largest magnitude five 6-bit bytes can hold (5 × 6 =
            // 30 bits).
            nudSingleNumber.Maximum = (1 << 30) - 1;
        }

        /// <summary>
        /// In byte mode with is_index nonzero, bytes 0–2 are stored as zero whatever the spinners
        /// show. The sign is applied after the bytes or set_value in both modes, so the checkbox
        /// decides the final sign. The owner refreshes even when no register is set.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (mix_register != null)
            {
                if (!cbxSingleNumber.Checked)
                {
                    if (is_index == 0)
                    {
                        mix_register.set_byte_0((int)nudByte0.Value);
                        mix_register.set_byte_1((int)nudByte1.Value);
                        mix_register.set_byte_2((int)nudByte2.Value);
                    }
                    else
                    {
                        mix_register.set_byte_0(0);
                        mix_register.set_byte_1(0);
                        mix_register.set_byte_2(0);
                    }
                    mix_register.set_byte_3((int)nudByte3.Value);
                    mix_register.set_byte_4((int)nudByte4.Value);
                }
                else
                {
                    mix_register.set_value((int)nudSingleNumber.Value);
                }
                if (cbxSign.Checked)
                {
                    mix_register.set_sign();
                }
                else
                {
                    mix_register.clear_sign();
                }
            }
            if (owner != null)
            {
                owner.update_view();
            }
        }

        /// <summary>
        /// The sign goes to the checkbox and the magnitude to the spinner, whose minimum is 0; a
        /// get_value of -5 shows as 5. Maximum is changed before Value is assigned because
        /// NumericUpDown throws ArgumentOutOfRangeException for values outside its range.
        /// </summary>
        private void show_register_bytes()
        {
            if (mix_register != null)
            {
                if (mix_register.get_sign() != 0)
                {
                    cbxSign.Checked = true;
                }
                else
                {
                    cbxSign.Checked = false;
                }
                nudByte0.Value = mix_register.get_byte_0();
                nudByte1.Value = mix_register.get_byte_1();
                if (is_index == 0)
                {
                    nudByte0.Enabled = true;
                    nudByte1.Enabled = true;
                    nudByte2.Enabled = true;
                    nudByte2.Value = mix_register.get_byte_2();
                    nudByte3.Value = mix_register.get_byte_3();
                    nudByte4.Value = mix_register.get_byte_4();
                    nudSingleNumber.Maximum = (1 << 30) - 1;
                }
                else
                {
                    nudByte0.Enabled = false;
                    nudByte1.Enabled = false;
                    nudByte2.Enabled = false;
                    nudByte2.Value = 0;
                    nudByte3.Value = mix_register.get_byte_3();
                    nudByte4.Value = mix_register.get_byte_4();
                    // (1 << 12) - 1 = 4095, the largest value two 6-bit bytes (3 and 4) can hold.
                    nudSingleNumber.Maximum = (1 << 12) - 1;
                }
                int value = mix_register.get_value();
                if (value < 0)
                {
                    value = -value;
                }
                nudSingleNumber.Value = value;
            }
        }

        /// <summary>
        /// The statics are replaced before showing, so a reopened dialog edits the new register.
        /// The first call builds the form and shows it modeless and owned by in_owner; later calls
        /// re-show the hidden instance. The hint and the values are reloaded on every call, after
        /// Show.
        /// </summary>
        public static void show_change_register
            (register_mix register, int in_is_index, fmMain in_owner, string info_hint)
        {
            owner = in_owner;
            is_index = in_is_index;
            mix_register = register;
            if (ch_register == null)
            {
                ch_register = new change_register();
                ch_register.Owner = in_owner;
                ch_register.Show(in_owner);
            }
            else
            {
                ch_register.Show();
            }
            ch_register.lblInfoHint.Text = info_hint;
            ch_register.show_register_bytes();
        }

        /// <summary>
        /// Only a user close is cancelled and turned into Hide, which keeps ch_register usable;
        /// closes for other reasons, such as the application exiting, go ahead.
        /// </summary>
        private void change_register_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        /// <summary>
        /// A middle click opens the select_char picker seeded with the current byte, and the
        /// returned value replaces it; the other four byte handlers do the same for their own
        /// spinners.
        /// </summary>
        private void nudByte0_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                nudByte0.Value = select_char.select_mix_char((int)nudByte0.Value, this);
            }
        }

        private void nudByte1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                nudByte1.Value = select_char.select_mix_char((int)nudByte1.Value, this);
            }
        }

        private void nudByte2_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                nudByte2.Value = select_char.select_mix_char((int)nudByte2.Value, this);
            }
        }

        private void nudByte3_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                nudByte3.Value = select_char.select_mix_char((int)nudByte3.Value, this);
            }
        }

        private void nudByte4_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                nudByte4.Value = select_char.select_mix_char((int)nudByte4.Value, this);
            }
        }

        private void cbxSingleNumber_CheckStateChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shared ValueChanged handler for all five byte spinners. It rebuilds the whole chars line
        /// from every spinner, so the line stays consistent whichever byte changed.
        /// </summary>
        private void nudByte0_ValueChanged(object sender, EventArgs e)
        {
            lblCharsHint.Text = string.Format("{0} {1} {2} {3} {4}"
                , class_mix.mix_char_to_ansi((int)nudByte0.Value)
                , class_mix.mix_char_to_ansi((int)nudByte1.Value)
                , class_mix.mix_char_to_ansi((int)nudByte2.Value)
                , class_mix.mix_char_to_ansi((int)nudByte3.Value)
                , class_mix.mix_char_to_ansi((int)nudByte4.Value)
                );
        }

        /// <summary>
        /// Releases designer components before the base Form disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this wires each byte spinner's MouseUp to its own handler, all five
        /// ValueChanged events to nudByte0_ValueChanged, Ok's Click to btnOk_Click and FormClosing
        /// to the hide-on-close handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.nudByte1 = new System.Windows.Forms.NumericUpDown();
            this.nudByte2 = new System.Windows.Forms.NumericUpDown();
            this.nudByte3 = new System.Windows.Forms.NumericUpDown();
            this.nudByte4 = new System.Windows.Forms.NumericUpDown();
            this.nudByte0 = new System.Windows.Forms.NumericUpDown();
            this.cbxSign = new System.Windows.Forms.CheckBox();
            this.lblByte0 = new System.Windows.Forms.Label();
            this.lblByte1 = new System.Windows.Forms.Label();
            this.lblByte2 = new System.Windows.Forms.Label();
            this.lblByte3 = new System.Windows.Forms.Label();
            this.lblByte4 = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.nudSingleNumber = new System.Windows.Forms.NumericUpDown();
            this.cbxSingleNumber = new System.Windows.Forms.CheckBox();
            this.lblInformation = new System.Windows.Forms.Label();
            this.lblInfoHint = new System.Windows.Forms.Label();
            this.lblChars = new System.Windows.Forms.Label();
            this.lblCharsHint = new System.Windows.Forms.Label();
            this.lblA2 = new System.Windows.Forms.Label();
            this.lblA1 = new System.Windows.Forms.Label();
            this.lblI = new System.Windows.Forms.Label();
            this.lblF = new System.Windows.Forms.Label();
            this.lblC = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudByte1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudByte2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudByte3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudByte4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudByte0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSingleNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // nudByte1
            // 
            this.nudByte1.Location = new System.Drawing.Point(117, 42);
            this.nudByte1.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            this.nudByte1.Name = "nudByte1";
            this.nudByte1.Size = new System.Drawing.Size(49, 20);
            this.nudByte1.TabIndex = 2;
            this.nudByte1.ValueChanged += new System.EventHandler(this.nudByte0_ValueChanged);
            this.nudByte1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.nudByte1_MouseUp);
            // 
            // nudByte2
            // 
            this.nudByte2.Location = new System.Drawing.Point(175, 42);
            this.nudByte2.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            this.nudByte2.Name = "nudByte2";
            this.nudByte2.Size = new System.Drawing.Size(49, 20);
            this.nudByte2.TabIndex = 3;
            this.nudByte2.ValueChanged += new System.EventHandler(this.nudByte0_ValueChanged);
            this.nudByte2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.nudByte2_MouseUp);
            // 
            // nudByte3
            // 
            this.nudByte3.Location = new System.Drawing.Point(233, 42);
            this.nudByte3.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            this.nudByte3.Name = "nudByte3";
            this.nudByte3.Size = new System.Drawing.Size(49, 20);
            this.nudByte3.TabIndex = 4;
            this.nudByte3.ValueChanged += new System.EventHandler(this.nudByte0_ValueChanged);
            this.nudByte3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.nudByte3_MouseUp);
            // 
            // nudByte4
            // 
            this.nudByte4.Location = new System.Drawing.Point(291, 42);
            this.nudByte4.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            this.nudByte4.Name = "nudByte4";
            this.nudByte4.Size = new System.Drawing.Size(49, 20);
            this.nudByte4.TabIndex = 5;
            this.nudByte4.ValueChanged += new System.EventHandler(this.nudByte0_ValueChanged);
            this.nudByte4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.nudByte4_MouseUp);
            // 
            // nudByte0
            // 
            this.nudByte0.Location = new System.Drawing.Point(59, 42);
            this.nudByte0.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            this.nudByte0.Name = "nudByte0";
            this.nudByte0.Size = new System.Drawing.Size(49, 20);
            this.nudByte0.TabIndex = 1;
            this.nudByte0.ValueChanged += new System.EventHandler(this.nudByte0_ValueChanged);
            this.nudByte0.MouseUp += new System.Windows.Forms.MouseEventHandler(this.nudByte0_MouseUp);
            // 
            // cbxSign
            // 
            this.cbxSign.AutoSize = true;
            this.cbxSign.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cbxSign.Location = new System.Drawing.Point(12, 23);
            this.cbxSign.Name = "cbxSign";
            this.cbxSign.Size = new System.Drawing.Size(33, 31);
            this.cbxSign.TabIndex = 0;
            this.cbxSign.Text = "sign:";
            this.cbxSign.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSign.UseVisualStyleBackColor = true;
            // 
            // lblByte0
            // 
            this.lblByte0.AutoSize = true;
            this.lblByte0.Location = new System.Drawing.Point(60, 23);
            this.lblByte0.Name = "lblByte0";
            this.lblByte0.Size = new System.Drawing.Size(42, 13);
            this.lblByte0.TabIndex = 6;
            this.lblByte0.Text = "byte_0:";
            // 
            // lblByte1
            // 
            this.lblByte1.AutoSize = true;
            this.lblByte1.Location = new System.Drawing.Point(114, 23);
            this.lblByte1.Name = "lblByte1";
            this.lblByte1.Size = new System.Drawing.Size(42, 13);
            this.lblByte1.TabIndex = 7;
            this.lblByte1.Text = "byte_1:";
            // 
            // lblByte2
            // 
            this.lblByte2.AutoSize = true;
            this.lblByte2.Location = new System.Drawing.Point(172, 23);
            this.lblByte2.Name = "lblByte2";
            this.lblByte2.Size = new System.Drawing.Size(42, 13);
            this.lblByte2.TabIndex = 8;
            this.lblByte2.Text = "byte_2:";
            // 
            // lblByte3
            // 
            this.lblByte3.AutoSize = true;
            this.lblByte3.Location = new System.Drawing.Point(230, 23);
            this.lblByte3.Name = "lblByte3";
            this.lblByte3.Size = new System.Drawing.Size(42, 13);
            this.lblByte3.TabIndex = 9;
            this.lblByte3.Text = "byte_3:";
            // 
            // lblByte4
            // 
            this.lblByte4.AutoSize = true;
            this.lblByte4.Location = new System.Drawing.Point(288, 23);
            this.lblByte4.Name = "lblByte4";
            this.lblByte4.Size = new System.Drawing.Size(42, 13);
            this.lblByte4.TabIndex = 10;
            this.lblByte4.Text = "byte_4:";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(147, 137);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "&Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // nudSingleNumber
            // 
            this.nudSingleNumber.Location = new System.Drawing.Point(175, 102);
            this.nudSingleNumber.Name = "nudSingleNumber";
            this.nudSingleNumber.Size = new System.Drawing.Size(120, 20);
            this.nudSingleNumber.TabIndex = 11;
            // 
            // cbxSingleNumber
            // 
            this.cbxSingleNumber.AutoSize = true;
            this.cbxSingleNumber.Location = new System.Drawing.Point(72, 103);
            this.cbxSingleNumber.Name = "cbxSingleNumber";
            this.cbxSingleNumber.Size = new System.Drawing.Size(94, 17);
            this.cbxSingleNumber.TabIndex = 13;
            this.cbxSingleNumber.Text = "single number:";
            this.cbxSingleNumber.UseVisualStyleBackColor = true;
            this.cbxSingleNumber.CheckStateChanged += new System.EventHandler(this.cbxSingleNumber_CheckStateChanged);
            // 
            // lblInformation
            // 
            this.lblInformation.AutoSize = true;
            this.lblInformation.Location = new System.Drawing.Point(26, 137);
            this.lblInformation.Name = "lblInformation";
            this.lblInformation.Size = new System.Drawing.Size(27, 13);
            this.lblInformation.TabIndex = 14;
            this.lblInformation.Text = "info:";
            // 
            // lblInfoHint
            // 
            this.lblInfoHint.AutoSize = true;
            this.lblInfoHint.Location = new System.Drawing.Point(60, 137);
            this.lblInfoHint.Name = "lblInfoHint";
            this.lblInfoHint.Size = new System.Drawing.Size(0, 13);
            this.lblInfoHint.TabIndex = 15;
            // 
            // lblChars
            // 
            this.lblChars.AutoSize = true;
            this.lblChars.Location = new System.Drawing.Point(60, 73);
            this.lblChars.Name = "lblChars";
            this.lblChars.Size = new System.Drawing.Size(36, 13);
            this.lblChars.TabIndex = 16;
            this.lblChars.Text = "chars:";
            // 
            // lblCharsHint
            // 
            this.lblCharsHint.AutoSize = true;
            this.lblCharsHint.Location = new System.Drawing.Point(108, 73);
            this.lblCharsHint.Name = "lblCharsHint";
            this.lblCharsHint.Size = new System.Drawing.Size(0, 13);
            this.lblCharsHint.TabIndex = 17;
            // 
            // lblA2
            // 
            this.lblA2.AutoSize = true;
            this.lblA2.Location = new System.Drawing.Point(60, 9);
            this.lblA2.Name = "lblA2";
            this.lblA2.Size = new System.Drawing.Size(43, 13);
            this.lblA2.TabIndex = 18;
            this.lblA2.Text = "addr_2:";
            // 
            // lblA1
            // 
            this.lblA1.AutoSize = true;
            this.lblA1.Location = new System.Drawing.Point(114, 9);
            this.lblA1.Name = "lblA1";
            this.lblA1.Size = new System.Drawing.Size(43, 13);
            this.lblA1.TabIndex = 19;
            this.lblA1.Text = "addr_1:";
            // 
            // lblI
            // 
            this.lblI.AutoSize = true;
            this.lblI.Location = new System.Drawing.Point(172, 9);
            this.lblI.Name = "lblI";
            this.lblI.Size = new System.Drawing.Size(35, 13);
            this.lblI.TabIndex = 20;
            this.lblI.Text = "index:";
            // 
            // lblF
            // 
            this.lblF.AutoSize = true;
            this.lblF.Location = new System.Drawing.Point(230, 9);
            this.lblF.Name = "lblF";
            this.lblF.Size = new System.Drawing.Size(29, 13);
            this.lblF.TabIndex = 21;
            this.lblF.Text = "field:";
            // 
            // lblC
            // 
            this.lblC.AutoSize = true;
            this.lblC.Location = new System.Drawing.Point(288, 9);
            this.lblC.Name = "lblC";
            this.lblC.Size = new System.Drawing.Size(46, 13);
            this.lblC.TabIndex = 22;
            this.lblC.Text = "opcode:";
            // 
            // change_register
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 181);
            this.Controls.Add(this.lblC);
            this.Controls.Add(this.lblF);
            this.Controls.Add(this.lblI);
            this.Controls.Add(this.lblA1);
            this.Controls.Add(this.lblA2);
            this.Controls.Add(this.lblCharsHint);
            this.Controls.Add(this.lblChars);
            this.Controls.Add(this.lblInfoHint);
            this.Controls.Add(this.lblInformation);
            this.Controls.Add(this.cbxSingleNumber);
            this.Controls.Add(this.nudSingleNumber);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblByte4);
            this.Controls.Add(this.lblByte3);
            this.Controls.Add(this.lblByte2);
            this.Controls.Add(this.lblByte1);
            this.Controls.Add(this.lblByte0);
            this.Controls.Add(this.cbxSign);
            this.Controls.Add(this.nudByte0);
            this.Controls.Add(this.nudByte4);
            this.Controls.Add(this.nudByte3);
            this.Controls.Add(this.nudByte2);
            this.Controls.Add(this.nudByte1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "change_register";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "change_register";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.change_register_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.nudByte1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudByte2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudByte3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudByte4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudByte0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSingleNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
