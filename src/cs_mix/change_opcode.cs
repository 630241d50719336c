/*
 * Provides one reused window that edits a MIX instruction word as address, index, field and
 * opcode, and shows the mnemonic those fields spell. show_change_form loads a register into the
 * four numeric fields, and each value change rebuilds a scratch register with get_fields_register
 * and renders it with build_opcode_str. Ok copies the scratch bytes into the loaded register and
 * asks the main window to redraw it. The form, its owner and the target register are static, so
 * each call replaces the previous target.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cs_mix
{
    public class change_opcode : Form
    {
        /// <summary>
        /// Shared by all callers: one form instance, the main window to notify and the register
        /// that Ok writes into, all set by create_change_form_hide and show_change_form.
        /// </summary>
        static change_opcode ch_opcode;
        static fmMain        owner;
        static register_mix  mix_register;

        /// <summary>
        /// Register letters by offset 0 to 7 from an opcode group's base, so opcode 9 minus 8 gives
        /// offset 1 and the name LD1.
        /// </summary>
        static string[] register_names = { "A", "1", "2", "3", "4", "5", "6", "X" };

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.NumericUpDown nudAddress;
        private System.Windows.Forms.NumericUpDown nudIndex;
        private System.Windows.Forms.NumericUpDown nudField;
        private System.Windows.Forms.NumericUpDown nudOpcode;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Label lblIndex;
        private System.Windows.Forms.Label lblField;
        private System.Windows.Forms.Label lblOpcode;
        private System.Windows.Forms.Label lblOpcodeStr;
        private System.Windows.Forms.Button btnOk;

        change_opcode()
        {
            InitializeComponent();
        }

        public static void create_change_form_hide(fmMain in_owner)
        {
            owner = in_owner;
            if (ch_opcode == null)
            {
                ch_opcode = new change_opcode();
            }
        }

        public static change_opcode get_change_opcode_form()
        {
            return ch_opcode;
        }

        public static void show_change_form(register_mix register, fmMain in_owner)
        {
            create_change_form_hide(in_owner);
            mix_register = register;
            // The address spans bytes 0 and 1, so it is read as one value; index, field and opcode
            // are bytes 2, 3 and 4.
            ch_opcode.nudAddress.Value = class_mix.get_address_field(register);
            ch_opcode.nudIndex.Value = register.get_byte_2();
            ch_opcode.nudField.Value = register.get_byte_3();
            ch_opcode.nudOpcode.Value = register.get_byte_4();
            ch_opcode.show_opcode_str();
            // Show is modeless, so the main window stays usable and a later call reloads the same
            // window.
            ch_opcode.Show(in_owner);
        }

        public string build_opcode_str(register_mix register)
        {
            int c = register.get_byte_4();
            int f = register.get_byte_3();
            int index = register.get_byte_2();
            string name = "";
            string field = "";
            string field_lr = string.Format("({0}:{1})", class_mix.get_field_l(f), class_mix.get_field_r(f));

            if (c == 0)
            {
                name = "NOP";
            }
            else if (c >= 1 && c <= 4)
            {
                name = new string[] { "ADD", "SUB", "MUL", "DIV" }[c - 1];
                field = field_lr;
            }
            else if (c == 5 && f <= 2)
            {
                name = new string[] { "NUM", "CHAR", "HLT" }[f];
            }
            else if (c == 6 && f <= 5)
            {
                name = new string[] { "SLA", "SRA", "SLAX", "SRAX", "SLC", "SRC" }[f];
            }
            else if (c == 7 || (c >= 34 && c <= 38))
            {
                // Opcode 7 takes slot 0, and 34 to 38 map to slots 1 to 5 by subtracting 33, so 36
                // gives OUT.
                name = new string[] { "MOVE", "IN", "OUT", "IOC", "JRED", "JBUS" }[c == 7 ? 0 : c - 33];
                field = string.Format("({0})", f);
            }
            else if (c >= 8 && c <= 33)
            {
                if (c <= 15)
                {
                    name = "LD" + register_names[c - 8];
                }
                else if (c <= 23)
                {
                    name = "LD" + register_names[c - 16] + "N";
                }
                else if (c <= 31)
                {
                    name = "ST" + register_names[c - 24];
                }
                else
                {
                    name = (c == 32) ? "STJ" : "STZ";
                }
                field = field_lr;
            }
            else if (c == 39 && f <= 9)
            {
                name = new string[] { "JMP", "JSJ", "JOV", "JNOV", "JL", "JE", "JG", "JGE", "JNE", "JLE" }[f];
            }
            else if (c >= 40 && c <= 47 && f <= 5)
            {
                // Example: opcode 41 with field 4 gives offset 1 and suffix NZ, so J1NZ.
                name = "J" + register_names[c - 40] + new string[] { "N", "Z", "P", "NN", "NZ", "NP" }[f];
            }
            else if (c >= 48 && c <= 55 && f <= 3)
            {
                name = new string[] { "INC", "DEC", "ENT", "ENN" }[f] + register_names[c - 48];
            }
            else if (c >= 56 && c <= 63)
            {
                name = "CMP" + register_names[c - 56];
                field = field_lr;
            }
            // No branch matched, as for opcode 5 with field 3 or opcode 39 with field 10, so the
            // label is left empty.
            if (name == "")
            {
                return "";
            }
            // Example: opcode 39, field 0, index 2 and an address field of 1000 give "JMP 1000,2";
            // an index of 0 is left out.
            return string.Format("{0} {1}{2}{3}", name, class_mix.get_address_field(register),
                (index != 0) ? "," + index : "", field);
        }

        private register_mix get_fields_register()
        {
            register_mix register = new register_mix();

            // Byte 0 takes the address shifted right by REGISTER_SHIFT, while byte 1 is given the
            // whole address value.
            register.set_byte_0((int)nudAddress.Value >> register_mix.REGISTER_SHIFT);
            register.set_byte_1((int)nudAddress.Value);
            register.set_byte_2((int)nudIndex.Value);
            register.set_byte_3((int)nudField.Value);
            register.set_byte_4((int)nudOpcode.Value);
            return register;
        }

        private void show_opcode_str()
        {
            lblOpcodeStr.Text = build_opcode_str(get_fields_register());
        }

        /// <summary>
        /// Handles ValueChanged for all four numeric fields, so any edit refreshes the mnemonic at
        /// once.
        /// </summary>
        private void nudAddress_ValueChanged(object sender, EventArgs e)
        {
            show_opcode_str();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            register_mix register = get_fields_register();

            // Null until show_change_form has run; after that, the caller's register is changed in
            // place and only bytes 0 to 4 are written.
            if (mix_register != null)
            {
                mix_register.set_byte_0(register.get_byte_0());
                mix_register.set_byte_1(register.get_byte_1());
                mix_register.set_byte_2(register.get_byte_2());
                mix_register.set_byte_3(register.get_byte_3());
                mix_register.set_byte_4(register.get_byte_4());
                if (owner != null)
                {
                    owner.update_mem_opcode_view(mix_register);
                }
            }
        }

        private void change_opcode_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close by the user becomes a hide, so the static instance survives for reuse; other
            // close reasons go ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The address field allows 0 to 4095 and the other three fields allow 0 to 63.
        /// </summary>
        private void InitializeComponent()
        {
            this.nudAddress = new System.Windows.Forms.NumericUpDown();
            this.nudIndex = new System.Windows.Forms.NumericUpDown();
            this.nudField = new System.Windows.Forms.NumericUpDown();
            this.nudOpcode = new System.Windows.Forms.NumericUpDown();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblIndex = new System.Windows.Forms.Label();
            this.lblField = new System.Windows.Forms.Label();
            this.lblOpcode = new System.Windows.Forms.Label();
            this.lblOpcodeStr = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudIndex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudField)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOpcode)).BeginInit();
            this.SuspendLayout();
            // 
            // nudAddress
            // 
            this.nudAddress.Location = new System.Drawing.Point(12, 28);
            this.nudAddress.Maximum = new decimal(new int[] { 4095, 0, 0, 0 });
            this.nudAddress.Name = "nudAddress";
            this.nudAddress.Size = new System.Drawing.Size(70, 20);
            this.nudAddress.TabIndex = 0;
            this.nudAddress.ValueChanged += new System.EventHandler(this.nudAddress_ValueChanged);
            // 
            // nudIndex
            // 
            this.nudIndex.Location = new System.Drawing.Point(91, 28);
            this.nudIndex.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            this.nudIndex.Name = "nudIndex";
            this.nudIndex.Size = new System.Drawing.Size(49, 20);
            this.nudIndex.TabIndex = 1;
            this.nudIndex.ValueChanged += new System.EventHandler(this.nudAddress_ValueChanged);
            // 
            // nudField
            // 
            this.nudField.Location = new System.Drawing.Point(149, 28);
            this.nudField.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            this.nudField.Name = "nudField";
            this.nudField.Size = new System.Drawing.Size(49, 20);
            this.nudField.TabIndex = 2;
            this.nudField.ValueChanged += new System.EventHandler(this.nudAddress_ValueChanged);
            // 
            // nudOpcode
            // 
            this.nudOpcode.Location = new System.Drawing.Point(207, 28);
            this.nudOpcode.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            this.nudOpcode.Name = "nudOpcode";
            this.nudOpcode.Size = new System.Drawing.Size(49, 20);
            this.nudOpcode.TabIndex = 3;
            this.nudOpcode.ValueChanged += new System.EventHandler(this.nudAddress_ValueChanged);
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(12, 9);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.TabIndex = 4;
            this.lblAddress.Text = "address:";
            // 
            // lblIndex
            // 
            this.lblIndex.AutoSize = true;
            this.lblIndex.Location = new System.Drawing.Point(88, 9);
            this.lblIndex.Name = "lblIndex";
            this.lblIndex.TabIndex = 5;
            this.lblIndex.Text = "index:";
            // 
            // lblField
            // 
            this.lblField.AutoSize = true;
            this.lblField.Location = new System.Drawing.Point(146, 9);
            this.lblField.Name = "lblField";
            this.lblField.TabIndex = 6;
            this.lblField.Text = "field:";
            // 
            // lblOpcode
            // 
            this.lblOpcode.AutoSize = true;
            this.lblOpcode.Location = new System.Drawing.Point(204, 9);
            this.lblOpcode.Name = "lblOpcode";
            this.lblOpcode.TabIndex = 7;
            this.lblOpcode.Text = "opcode:";
            // 
            // lblOpcodeStr
            // 
            this.lblOpcodeStr.AutoSize = true;
            this.lblOpcodeStr.Location = new System.Drawing.Point(12, 60);
            this.lblOpcodeStr.Name = "lblOpcodeStr";
            this.lblOpcodeStr.TabIndex = 8;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(97, 85);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 9;
            this.btnOk.Text = "&Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // change_opcode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(270, 120);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblOpcodeStr);
            this.Controls.Add(this.lblOpcode);
            this.Controls.Add(this.lblField);
            this.Controls.Add(this.lblIndex);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.nudOpcode);
            this.Controls.Add(this.nudField);
            this.Controls.Add(this.nudIndex);
            this.Controls.Add(this.nudAddress);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "change_opcode";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "change_opcode";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.change_opcode_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.nudAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudIndex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudField)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOpcode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
