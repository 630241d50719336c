/*
 * Emulates a word-addressed machine with a 4000-word memory, accumulator A, extension X, index
 * registers I1..I6, jump register J, a carry bit and three comparison flags, all held as
 * register_mix objects. Each step goes through execute_opcode: it fetches the word at PC, and
 * decipher_opcode sorts its opcode byte into one of seven groups. A group handler then reads the
 * field byte, builds the effective address from the address bytes plus an index register, and
 * updates registers, flags or memory. Handlers report failure through the shared error field and a
 * zero return, and run and trace use the returned group code to decide whether PC advances. When a
 * form is attached, it receives printed text and repaint requests under a lock on the form object,
 * and is told when run finishes.
 */
using System.Windows.Forms;

namespace cs_mix
{
    /// <summary>
    /// Holds all machine state in instance fields, except the character table, which is static and
    /// shared by every instance. Only error and state are volatile, so run's loop rereads them on
    /// each pass and notices a state change made elsewhere, such as through set_state.
    /// </summary>
    class class_mix
    {
        /// <summary>
        /// Group codes are returned by decipher_opcode and by the handlers, and each is a distinct
        /// bit. 0 (OPCODE_TYPE_UNKNOW) also serves as every handler's failure return. A jump
        /// handler returns OPCODE_TYPE_OTHER instead of OPCODE_TYPE_JMP when it does not jump, so
        /// run and trace still advance PC.
        /// </summary>
        public const int OPCODE_TYPE_LOAD = 1;
        public const int OPCODE_TYPE_SAVE = 2;
        public const int OPCODE_TYPE_MATH = 4;
        public const int OPCODE_TYPE_ADDR = 8;
        public const int OPCODE_TYPE_CMP = 16;
        public const int OPCODE_TYPE_JMP = 32;
        public const int OPCODE_TYPE_OTHER = 64;
        public const int OPCODE_TYPE_UNKNOW = 0;

        /// <summary>
        /// The field byte packs two 3-bit numbers as 8*L + R. For F = 13, L = 13 &gt;&gt; 3 = 1 and
        /// R = 13 &amp; 7 = 5, which is the (1:5) field. Decoded values 6 and 7 are rejected by
        /// is_field_correct.
        /// </summary>
        public const int FIELD_SHIFT_L = 3;
        public const int FIELD_MASK = 0x07;

        /// <summary>
        /// Magnitudes are 30 bits wide. CARRY_MASK_EXLUDE is 2^30 - 1 = 1073741823, and
        /// CARRY_MASK_INCLUDE is bit 30, the first bit past a word, which is tested to detect
        /// overflow.
        /// </summary>
        public const int CARRY_MASK_INCLUDE = 0x40000000;
        public const int CARRY_MASK_EXLUDE = 0x3fffffff;

        /// <summary>
        /// error holds one of these codes at a time. Every failure assigns its code rather than
        /// combining bits, so a later failure overwrites an earlier one until clear_error or reset.
        /// </summary>
        public const int ERROR_NO_ERROR          = 0;
        public const int ERROR_MEM_INDEX_OUT_OF_FANGE    = 1;
        public const int ERROR_UNKNOW_OPCODE     = 2;
        public const int ERROR_WRONG_INDEX       = 4;
        public const int ERROR_FIELD_CORRUPT     = 8;
        public const int ERROR_NEGATIVE_PC       = 16;
        public const int ERROR_DIVIDED_BY_ZERO   = 32;

        /// <summary>
        /// HLT is the idle state after construction or reset, and also the state after a halt
        /// instruction or after stepping past the last memory word. ERR is set by run or trace when
        /// error is nonzero.
        /// </summary>
        public const int MIX_STATE_RUN = 0;
        public const int MIX_STATE_ERR = 1;
        public const int MIX_STATE_HLT = 2;

        /// <summary>
        /// There is one entry per character code 0..55. Codes 30..39 are the digits '0'..'9', which
        /// num_to_mix_chars and get_num_from_mix_char_num rely on.
        /// </summary>
        public const int MIX_CHAR_TABLE_SIZE = 56;

        /// <summary>
        /// Registers are created once in the constructor and never replaced. Setters and reset
        /// change only their contents, so references handed out by the get_ methods stay current.
        /// </summary>
        register_mix PC = null;
        register_mix A  = null;
        register_mix X  = null;
        register_mix I1 = null;
        register_mix I2 = null;
        register_mix I3 = null;
        register_mix I4 = null;
        register_mix I5 = null;
        register_mix I6 = null;
        register_mix J  = null;

        /// <summary>
        /// Flags hold 0 or 1. carry is set on overflow by arithmetic and NUM, and cleared at the
        /// start of every opcode 1..4 instruction, by a taken JOV and by reset. The three
        /// comparison flags are cleared together at the start of each compare, so at most one of
        /// them is 1 afterwards.
        /// </summary>
        int carry = 0;
        int great = 0;
        int equal = 0;
        int less = 0;

        /// <summary>
        /// Holds one register_mix per address 0..get_mem_size()-1. They are allocated in the
        /// constructor, and the same objects live as long as the instance.
        /// </summary>
        register_mix[] memory_opcode = null;

        volatile int error = ERROR_NO_ERROR;
        volatile int state = MIX_STATE_HLT;

        /// <summary>
        /// Shared lookup from character code to display char, built lazily by init_ansi_table.
        /// </summary>
        public static char[] ansi_table = null;

        /// <summary>
        /// Optional display target. Every use checks for null and locks on the form object, so the
        /// emulator also works with no form attached.
        /// </summary>
        fmMain view_form = null;

        /// <summary>
        /// Builds the table once; later calls return at once because the field is already non-null.
        /// Entries 10, 20 and 21 hold other symbols, which moves the Latin letters after them off
        /// plain alphabetical positions: 'J' is 11 and 'S' is 22.
        /// </summary>
        public static void init_ansi_table()
        {
            if (ansi_table != null) {
                return;
            }
            ansi_table = new char[MIX_CHAR_TABLE_SIZE];
            ansi_table[0] = ' ';
            ansi_table[1] = 'A';
            ansi_table[2] = 'B';
            ansi_table[3] = 'C';
            ansi_table[4] = 'D';
            ansi_table[5] = 'E';
            ansi_table[6] = 'F';
            ansi_table[7] = 'G';
            ansi_table[8] = 'H';
            ansi_table[9] = 'I';
            ansi_table[10] = 'Δ';
            ansi_table[11] = 'J';
            ansi_table[12] = 'K';
            ansi_table[13] = 'L';
            ansi_table[14] = 'M';
            ansi_table[15] = 'N';
            ansi_table[16] = 'O';
            ansi_table[17] = 'P';
            ansi_table[18] = 'Q';
            ansi_table[19] = 'R';
            ansi_table[20] = 'Σ';
            ansi_table[21] = 'Π';
            ansi_table[22] = 'S';
            ansi_table[23] = 'T';
            ansi_table[24] = 'U';
            ansi_table[25] = 'V';
            ansi_table[26] = 'W';
            ansi_table[27] = 'X';
            ansi_table[28] = 'Y';
            ansi_table[29] = 'Z';
            ansi_table[30] = '0';
            ansi_table[31] = '1';
            ansi_table[32] = '2';
            ansi_table[33] = '3';
            ansi_table[34] = '4';
            ansi_table[35] = '5';
            ansi_table[36] = '6';
            ansi_table[37] = '7';
            ansi_table[38] = '8';
            ansi_table[39] = '9';
            ansi_table[40] = '.';
            ansi_table[41] = ',';
            ansi_table[42] = '(';
            ansi_table[43] = ')';
            ansi_table[44] = '+';
            ansi_table[45] = '-';
            ansi_table[46] = '*';
            ansi_table[47] = '/';
            ansi_table[48] = '=';
            ansi_table[49] = '$';
            ansi_table[50] = '<';
            ansi_table[51] = '>';
            ansi_table[52] = '@';
            ansi_table[53] = ';';
            ansi_table[54] = ':';
            ansi_table[55] = '\'';
        }

        /// <summary>
        /// Converts one character code to a display char, building the table on first use. Codes
        /// outside 0..55 come back as a space, the same as code 0.
        /// </summary>
        public static char mix_char_to_ansi(int mix_char)
        {
            char ansi = ' ';

	        if (ansi_table == null) {
                init_ansi_table();
	        }
	        if (mix_char >= 0 && mix_char <= 55) {
                ansi = ansi_table[mix_char];
	        }
	        return ansi;
        }

        /// <summary>
        /// Prints 14 consecutive words starting at address as one 70-character line. Each word
        /// gives five characters, taken from byte_0 to byte_4 in that order. A word read while
        /// error is set appears as five spaces. Nothing is read at all when no form is attached.
        /// </summary>
        void print_device(int address)
        {
            string str = "";
            int count = 14;

	        register_mix opcode = null;

	        if (ansi_table == null) {
                init_ansi_table();
	        }

            if (view_form != null) {
                while (count > 0) {
                    opcode = get_memory_opcode(address);
                    if (error == ERROR_NO_ERROR) {
                        str = string.Format("{0}{1}{2}{3}{4}{5}", str,
                                            mix_char_to_ansi(opcode.get_byte_0()),
                                            mix_char_to_ansi(opcode.get_byte_1()),
                                            mix_char_to_ansi(opcode.get_byte_2()),
                                            mix_char_to_ansi(opcode.get_byte_3()),
                                            mix_char_to_ansi(opcode.get_byte_4()));
                    } else {
                        str = string.Format("{0}     ", str);
                    }
                    ++address;
                    --count;
                }
                // The same lock guards every call this class makes on the form, including repaint
                // requests and the end-of-run notice.
                lock (view_form) {
                    view_form.console_out_str(str);
                }
            }
        }

        /// <summary>
        /// Attaches the form that receives printed lines and repaint requests; passing null
        /// detaches it.
        /// </summary>
        public void set_view_form(fmMain in_view_form)
        {
            view_form = in_view_form;
        }

        /// <summary>
        /// The register getters return the live register objects, not copies, so changing one
        /// through the result changes the machine.
        /// </summary>
        public register_mix get_PC()
        {
	        return PC;
        }

        public register_mix get_A()
        {
            return A;
        }

        public register_mix get_X()
        {
            return X;
        }

        public register_mix get_I1()
        {
            return I1;
        }

        public register_mix get_I2()
        {
            return I2;
        }

        public register_mix get_I3()
        {
            return I3;
        }

        public register_mix get_I4()
        {
            return I4;
        }

        public register_mix get_I5()
        {
            return I5;
        }

        public register_mix get_I6()
        {
            return I6;
        }

        public register_mix get_J()
        {
            return J;
        }

        /// <summary>
        /// Setters pass value to copy_value on the existing register object instead of replacing
        /// the field. References obtained from the getters therefore keep pointing at the live
        /// register.
        /// </summary>
        public void set_PC(register_mix value)
        {
	        PC.copy_value(value);
        }

        public void set_A(register_mix value)
        {
	        A.copy_value(value);
        }

        public void set_X(register_mix value)
        {
            X.copy_value(value);
        }

        public void set_I1(register_mix value)
        {
            I1.copy_value(value);
        }

        public void set_I2(register_mix value)
        {
            I2.copy_value(value);
        }

        public void set_I3(register_mix value)
        {
            I3.copy_value(value);
        }

        public void set_I4(register_mix value)
        {
            I4.copy_value(value);
        }

        public void set_I5(register_mix value)
        {
            I5.copy_value(value);
        }

        public void set_I6(register_mix value)
        {
            I6.copy_value(value);
        }

        public void set_J(register_mix value)
        {
            J.copy_value(value);
        }

        /// <summary>
        /// Each flag has clear, get, set and a display string. Any nonzero value displays as "1".
        /// </summary>
        public void clear_carry()
        {
	        carry = 0;
        }

        public int get_carry()
        {
	        return carry;
        }

        public string get_carry_str()
        {
	        string str = "1";
	        if (carry == 0) {
                str = "0";
	        }
	        return str;
        }

        public void set_carry()
        {
	        carry = 1;
        }

        public void clear_great()
        {
	        great = 0;
        }

        public int get_great()
        {
	        return great;
        }

        public string get_great_str()
        {
	        string str = "1";
	        if (great == 0) {
                str = "0";
	        }
	        return str;
        }

        public void set_great()
        {
	        great = 1;
        }

        public void clear_equal()
        {
	        equal = 0;
        }

        public int get_equal()
        {
	        return equal;
        }

        public string get_equal_str()
        {
	        string str = "1";
	        if (equal == 0) {
                str = "0";
	        }
	        return str;
        }

        public void set_equal()
        {
	        equal = 1;
        }

        public void clear_less()
        {
            less = 0;
        }

        public int get_less()
        {
	        return less;
        }

        public string get_less_str()
        {
	        string str = "1";
	        if (less == 0) {
                str = "0";
	        }
	        return str;
        }

        public void set_less()
        {
	        less = 1;
        }

        /// <summary>
        /// Returns 1 for 0 &lt;= address &lt; 4000, and otherwise returns 0 and sets error to
        /// ERROR_MEM_INDEX_OUT_OF_FANGE. Several callers rely on that side effect and test only
        /// error afterwards.
        /// </summary>
        public int is_address_in_range(int address)
        {
            if (address >= 0 && address < get_mem_size()) {
                return 1;
            }
            error = ERROR_MEM_INDEX_OUT_OF_FANGE;
            return 0;
        }

        public void clear_error()
        {
	        error = ERROR_NO_ERROR;
        }

        public int get_error()
        {
	        return error;
        }

        /// <summary>
        /// Maps the current error code to a display name; an unrecognised code gives an empty
        /// string.
        /// </summary>
        public string get_error_str()
        {
	        string str = "";
	        if (error == ERROR_NO_ERROR) {
                str = "NO ERROR";
	        } else if (error == ERROR_MEM_INDEX_OUT_OF_FANGE) {
                str = "MEM_INDEX_OUT_OF_FANGE";
	        } else if (error == ERROR_UNKNOW_OPCODE) {
                str = "UNKNOW_OPCODE";
	        } else if (error == ERROR_WRONG_INDEX) {
                str = "WRONG_INDEX";
	        } else if (error == ERROR_FIELD_CORRUPT) {
                str = "FIELD_CORRUPT";
	        } else if (error == ERROR_NEGATIVE_PC) {
                str = "NEGATIVE_PC";
	        } else if (error == ERROR_DIVIDED_BY_ZERO) {
                str = "DIVIDED_BY_ZERO";
	        }
	        return str;
        }

        public int get_state()
        {
	        return state;
        }

        /// <summary>
        /// Maps the state to a display name; an unrecognised value gives an empty string.
        /// </summary>
        public string get_state_str()
        {
            string str = "";

	        if (state == MIX_STATE_RUN) {
                str = "RUN";
	        } else if (state == MIX_STATE_ERR) {
                str = "ERROR";
	        } else if (state == MIX_STATE_HLT) {
                str = "HALT";
	        }
	        return str;
        }

        /// <summary>
        /// For an in-range address, returns the stored memory object itself, so a caller that wants
        /// to change the word must copy it first. An out-of-range address returns a freshly
        /// constructed register and sets the error.
        /// </summary>
        public register_mix get_memory_opcode(int address)
        {
	        register_mix opcode = null;

	        if (is_address_in_range(address) == 1) {
		        opcode = memory_opcode[address];
	        } else {
		        opcode = new register_mix();
	        }
	        return opcode;
        }

        /// <summary>
        /// Copies value into the stored word and returns 1. Out of range, it writes nothing,
        /// returns 0 and sets the error.
        /// </summary>
        public int set_memory_opcode(int address, register_mix value)
        {
            int ret = 1;

            if (is_address_in_range(address) == 1) {
		        memory_opcode[address].copy_value(value);
	        } else {
		        ret = 0;
	        }
	        return ret;
        }

        /// <summary>
        /// Memory has 4000 words at addresses 0..3999. run and trace halt when PC would step to
        /// 4000.
        /// </summary>
        public static int get_mem_size()
        {
            return 4000;
        }

        /// <summary>
        /// Runs the instruction at PC without advancing PC; run and trace do that afterwards unless
        /// OPCODE_TYPE_JMP comes back. Returns the handler's group code, or 0 when fetching,
        /// decoding or the handler fails, with error giving the reason.
        /// </summary>
        public int execute_opcode()
        {
	        register_mix   pc = get_PC();
	        register_mix   current_opcode = new register_mix();
	        int ret = 0;
	        int type = 0;
	        int address = pc.get_value();

	        // An out-of-range PC fails here with ERROR_MEM_INDEX_OUT_OF_FANGE. Jump targets are
	        // not checked when a jump is taken, so this is where a jump to 5000 is caught.
	        if (is_address_in_range(address) == 1) {
		        current_opcode = get_memory_opcode(address);
		        if (error == ERROR_NO_ERROR) {
			        type = decipher_opcode(current_opcode);
			        if (get_error() == ERROR_NO_ERROR) {
				        if (type == OPCODE_TYPE_LOAD) {
					        ret = execute_opcode_load(current_opcode);
				        } else if (type == OPCODE_TYPE_SAVE) {
					        ret = execute_opcode_save(current_opcode);
				        } else if (type == OPCODE_TYPE_MATH) {
					        ret = execute_opcode_math(current_opcode);
				        } else if (type == OPCODE_TYPE_ADDR) {
					        ret = execute_opcode_addr(current_opcode);
				        } else if (type == OPCODE_TYPE_CMP) {
					        ret = execute_opcode_cmp(current_opcode);
				        } else if (type == OPCODE_TYPE_JMP) {
					        ret = execute_opcode_jmp(current_opcode);
				        } else if (type == OPCODE_TYPE_OTHER) {
					        ret = execute_opcode_other(current_opcode);
				        } else {
					        // Reached when decipher_opcode returns 0 without setting error, which
					        // happens for opcodes 48..55 whose field byte is not 0..3.
					        error = ERROR_UNKNOW_OPCODE;
				        }
			        }
		        }
	        }
	        return ret;
        }

        /// <summary>
        /// Instruction word layout used by these decoders: byte_4 is the opcode, byte_3 the field
        /// or variant, byte_2 the index register number, and byte_0 and byte_1 the address.
        /// </summary>
        public int get_opcode(register_mix opcode)
        {
	        return opcode.get_byte_4();
        }

        public int get_sub_code(register_mix opcode)
        {
	        return opcode.get_byte_3();
        }

        public int get_index_register(register_mix opcode)
        {
	        return opcode.get_byte_2();
        }

        /// <summary>
        /// Builds the address from byte_0 as the high part and byte_1 as the low part, each masked
        /// to REGISTER_BYTE_MASK. The word's sign is not consulted here.
        /// </summary>
        public static int get_address_field(register_mix opcode)
        {
	        int ret = ((opcode.get_byte_0() & register_mix.REGISTER_BYTE_MASK) << register_mix.REGISTER_SHIFT) | (opcode.get_byte_1() & register_mix.REGISTER_BYTE_MASK);
	        return ret;
        }

        /// <summary>
        /// Effective address = address field + value of the index register named by byte_2. Index 0
        /// adds nothing and 1..6 add I1..I6. Any other index sets ERROR_WRONG_INDEX but still
        /// returns the unindexed field, so callers must check error. Example: field 1000 with index
        /// 2 and I2 = 5 gives 1005. The sum is not range-checked here: handlers that touch memory
        /// check it themselves, while INC, DEC, ENT, ENN and the shifts use it as a plain number.
        /// </summary>
        public int get_address(register_mix opcode)
        {
	        int ret = get_address_field(opcode);
	        int index = get_index_register(opcode);

	        if (index != 0) {
		        if (index == 1) {
			        ret += I1.get_value();
		        } else if (index == 2) {
			        ret += I2.get_value();
		        } else if (index == 3) {
			        ret += I3.get_value();
		        } else if (index == 4) {
			        ret += I4.get_value();
		        } else if (index == 5) {
			        ret += I5.get_value();
		        } else if (index == 6) {
			        ret += I6.get_value();
		        } else {
			        error = ERROR_WRONG_INDEX;
		        }
	        }
	        return ret;
        }

        /// <summary>
        /// Sorts an instruction into a group by opcode range: 1..4 math, 8..23 load, 24..33 store,
        /// 39..47 jump, 56..63 compare, and 0, 5..7 and 34..38 other. Opcodes 48..55 depend on the
        /// field byte, with 2 or 3 going to the address group and 0 or 1 to math. Any other opcode
        /// sets ERROR_UNKNOW_OPCODE and returns 0.
        /// </summary>
        public int decipher_opcode(register_mix in_opcode)
        {
	        int opcode_type = OPCODE_TYPE_UNKNOW;
	        int opcode = get_opcode(in_opcode);
	        int sub_code = get_sub_code(in_opcode);

	        if ((opcode >= 8) && (opcode <= 23)) {
		        opcode_type = OPCODE_TYPE_LOAD;
	        } else if ((opcode >= 24) && (opcode <= 33)) {
		        opcode_type = OPCODE_TYPE_SAVE;
	        } else if ((opcode >=  1) && (opcode <=  4)) {
		        opcode_type = OPCODE_TYPE_MATH;
	        } else if ((opcode >= 48) && (opcode <= 55)) {
		        if ((sub_code == 2) || (sub_code == 3)) {
			        opcode_type = OPCODE_TYPE_ADDR;
		        } else if ((sub_code == 0) || (sub_code == 1)) {
			        opcode_type = OPCODE_TYPE_MATH;
		        }
	        } else if ((opcode >= 56) && (opcode <= 63)) {
		        opcode_type = OPCODE_TYPE_CMP;
	        } else if ((opcode >= 39) && (opcode <= 47)) {
		        opcode_type = OPCODE_TYPE_JMP;
	        } else if ((opcode >= 34) && (opcode <= 38)) {
		        opcode_type = OPCODE_TYPE_OTHER;
	        } else {
		        switch (opcode) {
		        case 0:
		        case 5:
		        case 6:
		        case 7:
			        opcode_type = OPCODE_TYPE_OTHER;
			        break;
		        default:
			        error = ERROR_UNKNOW_OPCODE;
			        break;
		        }
	        }
	        return opcode_type;
        }

        /// <summary>
        /// Upper three bits of the field byte; for example, 19 &gt;&gt; 3 = 2.
        /// </summary>
        public static int get_field_l(int field)
        {
	        return ((field >> FIELD_SHIFT_L) & FIELD_MASK);
        }

        /// <summary>
        /// Lower three bits of the field byte; 19 &amp; 7 = 3, so F = 19 selects (2:3).
        /// </summary>
        public static int get_field_r(int field)
        {
	        return (field & FIELD_MASK);
        }

        /// <summary>
        /// Accepts only 0 &lt;= l &lt;= r &lt;= 5. Anything else, such as (3:1) or a decoded 6,
        /// sets ERROR_FIELD_CORRUPT and returns 0.
        /// </summary>
        public int is_field_correct(int l, int r)
        {
	        int ret = 1;

	        if (l < 0 || l > 5 || r < 0 || r > 5 || l > r) {
		        error = ERROR_FIELD_CORRUPT;
		        ret = 0;
	        }
	        return ret;
        }

        /// <summary>
        /// Extracts field (l:r) of a word into a new register, right-aligned: the last selected
        /// byte lands in byte_4, the one before it in byte_3, and so on. Unselected bytes stay as
        /// the new register has them. Field positions 1..5 are byte_0..byte_4, and position 0 is
        /// the sign, copied only when l is 0. Example: (2:3) puts source byte_2 in byte_4 and
        /// byte_1 in byte_3, while (0:0) copies just the sign. An invalid field returns the new
        /// register untouched, with error set.
        /// </summary>
        public register_mix get_opcode_value(register_mix get_mem_value_tmp, int l, int r)
        {
	        register_mix reg = new register_mix();

	        if (is_field_correct(l, r) == 1) {
		        // (0:5) is the whole word, sign included, copied in one step.
		        if (l == 0 && r == 5) {
			        reg.copy_value(get_mem_value_tmp);
		        } else if (l == 0) {
			        // For l = 0 the sign is always carried over, since r cannot be negative once
			        // is_field_correct has passed.
			        if (r >= 0) {
				        reg.set_sign_value(get_mem_value_tmp.get_sign());
			        }
			        if (r == 1) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_0());
			        } else if (r == 2) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_1());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_0());
			        } else if (r == 3) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_2());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_1());
				        reg.set_byte_2(get_mem_value_tmp.get_byte_0());
			        } else if (r == 4) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_3());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_2());
				        reg.set_byte_2(get_mem_value_tmp.get_byte_1());
				        reg.set_byte_1(get_mem_value_tmp.get_byte_0());
			        }
		        } else if (l == 1) {
			        // Fields starting at 1 leave the sign alone; (1:5) copies all five bytes in
			        // place.
			        if (r == 1) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_0());
			        } else if (r == 2) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_1());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_0());
			        } else if (r == 3) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_2());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_1());
				        reg.set_byte_2(get_mem_value_tmp.get_byte_0());
			        } else if (r == 4) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_3());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_2());
				        reg.set_byte_2(get_mem_value_tmp.get_byte_1());
				        reg.set_byte_1(get_mem_value_tmp.get_byte_0());
			        } else if (r == 5) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_4());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_3());
				        reg.set_byte_2(get_mem_value_tmp.get_byte_2());
				        reg.set_byte_1(get_mem_value_tmp.get_byte_1());
				        reg.set_byte_0(get_mem_value_tmp.get_byte_0());
			        }
		        } else if (l == 2) {
			        if (r == 2) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_1());
			        } else if (r == 3) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_2());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_1());
			        } else if (r == 4) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_3());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_2());
				        reg.set_byte_2(get_mem_value_tmp.get_byte_1());
			        } else if (r == 5) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_4());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_3());
				        reg.set_byte_2(get_mem_value_tmp.get_byte_2());
				        reg.set_byte_1(get_mem_value_tmp.get_byte_1());
			        }
		        } else if (l == 3) {
			        if (r == 3) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_2());
			        } else if (r == 4) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_3());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_2());
			        } else if (r == 5) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_4());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_3());
				        reg.set_byte_2(get_mem_value_tmp.get_byte_2());
			        }
		        } else if (l == 4) {
			        if (r == 4) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_3());
			        } else if (r == 5) {
				        reg.set_byte_4(get_mem_value_tmp.get_byte_4());
				        reg.set_byte_3(get_mem_value_tmp.get_byte_3());
			        }
		        } else if (l == 5 && r == 5) {
			        reg.set_byte_4(get_mem_value_tmp.get_byte_4());
		        }
	        }
	        return reg;
        }

        /// <summary>
        /// Loads field (l:r) of the word at the effective address into a register: opcode 8 loads
        /// A, 9..14 load I1..I6 and 15 loads X. Opcodes 16..23 load the same registers with the
        /// extracted sign inverted. Returns OPCODE_TYPE_LOAD, or 0 with error set.
        /// </summary>
        public int execute_opcode_load(register_mix in_opcode)
        {
	        register_mix reg = null;
	        register_mix get_mem_value_tmp = new register_mix();
	        int ret = OPCODE_TYPE_LOAD;
	        int opcode = get_opcode(in_opcode);
	        int f = get_sub_code(in_opcode);
	        int l = get_field_l(f);
	        int r = get_field_r(f);
	        int address = get_address(in_opcode);

	        // A bad index reported by get_address is caught here, before memory is read.
	        if (error != ERROR_NO_ERROR) {
		        ret = 0;
	        } else if ((opcode >= 8) && (opcode <= 23)) {
		        if (is_address_in_range(address) == 1) {
			        get_mem_value_tmp.copy_value(get_memory_opcode(address));
			        reg = get_opcode_value(get_mem_value_tmp, l, r);
			        if (error == ERROR_NO_ERROR) {
				        if (opcode == 8) {
					        set_A(reg);
				        } else if (opcode == 9) {
					        set_I1(reg);
				        } else if (opcode == 10) {
					        set_I2(reg);
				        } else if (opcode == 11) {
					        set_I3(reg);
				        } else if (opcode == 12) {
					        set_I4(reg);
				        } else if (opcode == 13) {
					        set_I5(reg);
				        } else if (opcode == 14) {
					        set_I6(reg);
				        } else if (opcode == 15) {
					        set_X(reg);
				        } else if (opcode >= 16 && opcode <= 23) {
					        // The inversion applies to the extracted register. For a field
					        // starting at 1, the flipped sign is the new register's, not the one
					        // stored in memory.
					        if (reg.get_sign() != 0) {
						        reg.clear_sign();
					        } else {
						        reg.set_sign();
					        }
					        if (opcode == 16) {
						        set_A(reg);
					        } else if (opcode == 17) {
						        set_I1(reg);
					        } else if (opcode == 18) {
						        set_I2(reg);
					        } else if (opcode == 19) {
						        set_I3(reg);
					        } else if (opcode == 20) {
						        set_I4(reg);
					        } else if (opcode == 21) {
						        set_I5(reg);
					        } else if (opcode == 22) {
						        set_I6(reg);
					        } else if (opcode == 23) {
						        set_X(reg);
					        }
				        }
			        } else {
				        ret = 0;
			        }
		        } else {
			        ret = 0;
		        }
	        } else {
		        error = ERROR_UNKNOW_OPCODE;
		        ret = 0;
	        }
	        return ret;
        }

        /// <summary>
        /// Stores field (l:r) of a register into the word at the effective address without
        /// disturbing the word's other bytes. The word is copied, the field is overwritten from the
        /// register's rightmost bytes (and its sign when l is 0), and the result is written back.
        /// Opcode 24 stores A, 25..30 store I1..I6, 31 X, 32 J and 33 a new register. Example:
        /// (1:2) writes the register's byte_4 into the word's byte_1 and its byte_3 into byte_0.
        /// </summary>
        public int execute_opcode_save(register_mix in_opcode)
        {
	        int ret = OPCODE_TYPE_SAVE;
	        int opcode = get_opcode(in_opcode);
	        int f = get_sub_code(in_opcode);
	        int l = get_field_l(f);
	        int r = get_field_r(f);
	        register_mix reg = null;
	        register_mix set_mem_value_tmp = new register_mix();
	        int address = get_address(in_opcode);

	        if (error != ERROR_NO_ERROR) {
		        ret = 0;
	        } else if ((opcode >= 24) && (opcode <= 33)) {
		        // The failed range check also sets error, which the next test reads, so an
		        // out-of-range address stores nothing.
		        if (is_address_in_range(address) == 0) {
			        ret = 0;
		        }
		        if (error == ERROR_NO_ERROR) {
			        if (opcode == 24) {
				        reg = get_A();
			        } else if (opcode == 25) {
				        reg = get_I1();
			        } else if (opcode == 26) {
				        reg = get_I2();
			        } else if (opcode == 27) {
				        reg = get_I3();
			        } else if (opcode == 28) {
				        reg = get_I4();
			        } else if (opcode == 29) {
				        reg = get_I5();
			        } else if (opcode == 30) {
				        reg = get_I6();
			        } else if (opcode == 31) {
				        reg = get_X();
			        } else if (opcode == 32) {
				        reg = get_J();
			        } else if (opcode == 33) {
				        reg = new register_mix();
			        }
			        // A bad field sets error and leaves memory as it was.
			        if (is_field_correct(l, r) == 1) {
				        set_mem_value_tmp.copy_value(memory_opcode[address]);
				        if (l == 0) {
					        if (r >= 0) {
						        set_mem_value_tmp.set_sign_value(reg.get_sign());
					        }
					        if (r == 1) {
						        set_mem_value_tmp.set_byte_0(reg.get_byte_4());
					        } else if (r == 2) {
						        set_mem_value_tmp.set_byte_1(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_0(reg.get_byte_3());
					        } else if (r == 3) {
						        set_mem_value_tmp.set_byte_2(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_1(reg.get_byte_3());
						        set_mem_value_tmp.set_byte_0(reg.get_byte_2());
					        } else if (r == 4) {
						        set_mem_value_tmp.set_byte_3(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_2(reg.get_byte_3());
						        set_mem_value_tmp.set_byte_1(reg.get_byte_2());
						        set_mem_value_tmp.set_byte_0(reg.get_byte_1());
					        } else if (r == 5) {
						        set_mem_value_tmp.set_byte_4(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_3(reg.get_byte_3());
						        set_mem_value_tmp.set_byte_2(reg.get_byte_2());
						        set_mem_value_tmp.set_byte_1(reg.get_byte_1());
						        set_mem_value_tmp.set_byte_0(reg.get_byte_0());
					        }
				        } else if (l == 1) {
					        if (r == 1) {
						        set_mem_value_tmp.set_byte_0(reg.get_byte_4());
					        } else if (r == 2) {
						        set_mem_value_tmp.set_byte_1(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_0(reg.get_byte_3());
					        } else if (r == 3) {
						        set_mem_value_tmp.set_byte_2(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_1(reg.get_byte_3());
						        set_mem_value_tmp.set_byte_0(reg.get_byte_2());
					        } else if (r == 4) {
						        set_mem_value_tmp.set_byte_3(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_2(reg.get_byte_3());
						        set_mem_value_tmp.set_byte_1(reg.get_byte_2());
						        set_mem_value_tmp.set_byte_0(reg.get_byte_1());
					        } else if (r == 5) {
						        set_mem_value_tmp.set_byte_4(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_3(reg.get_byte_3());
						        set_mem_value_tmp.set_byte_2(reg.get_byte_2());
						        set_mem_value_tmp.set_byte_1(reg.get_byte_1());
						        set_mem_value_tmp.set_byte_0(reg.get_byte_0());
					        }
				        } else if (l == 2) {
					        if (r == 2) {
						        set_mem_value_tmp.set_byte_1(reg.get_byte_4());
					        } else if (r == 3) {
						        set_mem_value_tmp.set_byte_2(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_1(reg.get_byte_3());
					        } else if (r == 4) {
						        set_mem_value_tmp.set_byte_3(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_2(reg.get_byte_3());
						        set_mem_value_tmp.set_byte_1(reg.get_byte_2());
					        } else if (r == 5) {
						        set_mem_value_tmp.set_byte_4(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_3(reg.get_byte_3());
						        set_mem_value_tmp.set_byte_2(reg.get_byte_2());
						        set_mem_value_tmp.set_byte_1(reg.get_byte_1());
					        }	
				        } else if (l == 3) {
					        if (r == 3) {
						        set_mem_value_tmp.set_byte_2(reg.get_byte_4());
					        } else if (r == 4) {
						        set_mem_value_tmp.set_byte_3(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_2(reg.get_byte_3());
					        } else if (r == 5) {
						        set_mem_value_tmp.set_byte_4(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_3(reg.get_byte_3());
						        set_mem_value_tmp.set_byte_2(reg.get_byte_2());
					        }	
				        } else if (l == 4) {
					        if (r == 4) {
						        set_mem_value_tmp.set_byte_3(reg.get_byte_4());
					        } else if (r == 5) {
						        set_mem_value_tmp.set_byte_4(reg.get_byte_4());
						        set_mem_value_tmp.set_byte_3(reg.get_byte_3());
					        }	
				        } else if (l == 5) {
					        if (r == 5) {
						        set_mem_value_tmp.set_byte_4(reg.get_byte_4());
					        }	
				        }
				        // The write-back happens once, after the whole field has been assembled in
				        // the copy.
				        memory_opcode[address].copy_value(set_mem_value_tmp);
			        }
		        }
	        } else {
		        error = ERROR_UNKNOW_OPCODE;
		        ret = 0;
	        }
	        return ret;
        }

        /// <summary>
        /// Sets carry and returns 1 when bit 30 of a non-negative value is set, which tells the
        /// caller to mask the value to 30 bits. For a negative value it may still set carry but
        /// always returns 0, so the caller's mask is skipped. Example: 0x40000005 sets carry and
        /// returns 1, and the caller keeps 5; 0x3FFFFFFF returns 0. Only bit 30 is examined.
        /// </summary>
        public int set_carry_from_value(long value)
        {
	        int ret = 1;	// if carry

	        if (value < 0) {	// carry from the magnitude; set_value keeps the sign and the low 30 bits
		        value = -value;
		        ret = 0;
	        }
	        if ((value & CARRY_MASK_INCLUDE) > 0) {
		        set_carry();
	        } else {
		        ret = 0;
	        }
	        return ret;
        }

        /// <summary>
        /// Handles arithmetic on A for opcodes 1..4, using field (l:r) of the word at the effective
        /// address. It also handles the increment and decrement forms of 48..55, where field byte 0
        /// adds the effective address and 1 subtracts it. Intermediates are kept in long so a sum
        /// or product can be checked against bit 30 before it is stored. Returns OPCODE_TYPE_MATH,
        /// or 0 with error set.
        /// </summary>
        public int execute_opcode_math(register_mix in_opcode)
        {
	        int ret = OPCODE_TYPE_MATH;
	        int opcode = get_opcode(in_opcode);
	        int f = get_sub_code(in_opcode);
	        int l = get_field_l(f);
	        int r = get_field_r(f);
	        register_mix reg = new register_mix();
	        int get_int_num1 = 0;
	        long l_reg = 0;
	        long l_temp = 0;
	        int ia = 0;
	        int i_sign_temp = 0;
	        int address = get_address(in_opcode);

	        if (error != ERROR_NO_ERROR) {
		        ret = 0;
	        } else if (is_field_correct(l, r) == 0) {
		        ret = 0;
	        } else if (opcode >= 1 && opcode <= 4) {
		        if (is_address_in_range(address) == 0) {
			        ret = 0;
		        } else {
			        reg = get_memory_opcode(address);
			        reg = get_opcode_value(reg, l, r);
			        get_int_num1 = reg.get_value();
			        l_reg = A.get_value();
			        // Carry is reset before each ADD, SUB, MUL and DIV, so afterwards it reflects
			        // only that instruction.
			        clear_carry();
			        // ADD: a zero sum keeps A's previous sign; otherwise the sum's magnitude and
			        // sign are stored separately. Example: A = 1073741823 plus operand 1 gives
			        // 0x40000000, so carry is set and A's magnitude becomes 0.
			        if (opcode == 1) {
				        l_reg += get_int_num1;
				        if (l_reg == 0) {
					        i_sign_temp = A.get_sign();
					        A.set_value(0);
					        A.set_sign_value(i_sign_temp);
				        } else {
					        if (l_reg < 0) {
						        l_reg = -l_reg;
						        i_sign_temp = 1;
					        } else {
						        i_sign_temp = 0;
					        }
					        if (set_carry_from_value(l_reg) == 1) {
						        l_reg &= CARRY_MASK_EXLUDE;
					        }
					        A.set_value((int)l_reg);
					        A.set_sign_value(i_sign_temp);
				        }
			        } else if (opcode == 2) {
				        // SUB adds the negated operand under the same zero-sign and carry rules.
				        // For example, A = 5 minus 7 stores magnitude 2 with sign 1.
				        get_int_num1 = -get_int_num1;
				        l_reg += get_int_num1;
				        if (l_reg == 0) {
					        i_sign_temp = A.get_sign();
					        A.set_value(0);
					        A.set_sign_value(i_sign_temp);
				        } else {
					        if (l_reg < 0) {
						        l_reg = -l_reg;
						        i_sign_temp = 1;
					        } else {
						        i_sign_temp = 0;
					        }
					        if (set_carry_from_value(l_reg) == 1) {
						        l_reg &= CARRY_MASK_EXLUDE;
					        }
					        A.set_value((int)l_reg);
					        A.set_sign_value(i_sign_temp);
				        }
			        } else if (opcode == 3) {
				        // MUL splits the product: A takes its low 30 bits and X the bits from 30
				        // up, and both get the product's sign. Example: 100000 * 20000 =
				        // 2000000000 = 1 * 2^30 + 926258176, so A = 926258176 and X = 1.
				        l_reg *= get_int_num1;
				        if (l_reg < 0) {
					        l_reg = -l_reg;
					        i_sign_temp = 1;
				        } else {
					        i_sign_temp = 0;
				        }
				        // ~CARRY_MASK_EXLUDE widens to a long with every bit from 30 up set, so
				        // this keeps the whole high part before shifting it down. Carry is then
				        // set only if that high part itself reaches bit 30.
				        l_temp = (l_reg & (~CARRY_MASK_EXLUDE)) >> 30;
				        set_carry_from_value(l_temp);
				        l_temp &= CARRY_MASK_EXLUDE;
				        l_reg &= CARRY_MASK_EXLUDE;
				        A.set_value((int)l_reg);
				        A.set_sign_value(i_sign_temp);
				        X.set_value((int)l_temp);
				        X.set_sign_value(i_sign_temp);
			        } else if (opcode == 4) {
				        // DIV with a zero divisor stops with ERROR_DIVIDED_BY_ZERO and changes no
				        // register.
				        if (get_int_num1 == 0) {
					        ret = 0;
					        error = ERROR_DIVIDED_BY_ZERO;
				        } else {
					        i_sign_temp = A.get_sign();
					        l_reg = A.get_value();
					        l_temp = X.get_value();
					        // A and X are used by magnitude only; the dividend's sign comes from A
					        // alone.
					        if (l_reg < 0) {
						        l_reg = -l_reg;
					        }
					        if (l_temp < 0) {
						        l_temp = -l_temp;
					        }
					        // Dividend = |X| * 2^30 + |A|, with X as the high 30 bits, given A's
					        // sign below.
					        l_temp = (l_temp << 30) + l_reg;
					        if (i_sign_temp != 0) {
						        l_temp = -l_temp;
					        }
					        // C# % takes the dividend's sign, so the remainder is made
					        // non-negative and later stored in X with A's original sign. Example:
					        // dividend -7 and divisor 2 give remainder 1 and quotient -3, so A
					        // becomes 3 with sign 1 and X becomes 1 with A's old sign.
					        l_reg = l_temp % get_int_num1;
					        if (l_reg < 0) {
						        l_reg = -l_reg;
					        }
					        l_temp /= get_int_num1;
					        if (l_temp < 0) {
						        l_temp = -l_temp;
						        i_sign_temp = 1;
					        } else {
						        i_sign_temp = 0;
					        }
					        // A quotient that does not fit in 30 bits only sets carry; A and X
					        // keep their old contents.
					        if (l_temp > CARRY_MASK_EXLUDE) {
						        set_carry();
					        } else {
						        ia = A.get_sign();
						        A.set_value((int)l_temp);
						        A.set_sign_value(i_sign_temp);
						        X.set_value((int)l_reg);
						        X.set_sign_value(ia);
					        }
				        }
			        }
		        }
	        } else if (opcode >= 48 && opcode <= 55) {
		        // For 48..55, i_sign_temp holds the effective address used as the amount, not a
		        // sign. These forms work through get_value and set_value and do not read memory.
		        i_sign_temp = address;
		        // Field byte 0 adds; for example, opcode 49 with address 3 turns I1 = 10 into 13.
		        if (f == 0) {
			        if (opcode == 48) {
				        get_int_num1 = A.get_value();
				        get_int_num1 += i_sign_temp;
				        // Carry is judged on the int sum. The mask runs only for a non-negative
				        // overflow, because set_carry_from_value returns 0 otherwise.
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        A.set_value(get_int_num1);
			        } else if (opcode == 49) {
				        get_int_num1 = I1.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        I1.set_value(get_int_num1);
			        } else if (opcode == 50) {
				        get_int_num1 = I2.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        I2.set_value(get_int_num1);
			        } else if (opcode == 51) {
				        get_int_num1 = I3.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        I3.set_value(get_int_num1);
			        } else if (opcode == 52) {
				        get_int_num1 = I4.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        I4.set_value(get_int_num1);
			        } else if (opcode == 53) {
				        get_int_num1 = I5.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        I5.set_value(get_int_num1);
			        } else if (opcode == 54) {
				        get_int_num1 = I6.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        I6.set_value(get_int_num1);
			        } else if (opcode == 55) {
				        get_int_num1 = get_X().get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        get_X().set_value(get_int_num1);
			        }
		        } else if (f == 1) {
			        // Field byte 1 negates the amount and then follows the same add path.
			        i_sign_temp = -i_sign_temp;
			        if (opcode == 48) {
				        get_int_num1 = A.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        A.set_value(get_int_num1);
			        } else if (opcode == 49) {
				        get_int_num1 = I1.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        I1.set_value(get_int_num1);
			        } else if (opcode == 50) {
				        get_int_num1 = I2.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        I2.set_value(get_int_num1);
			        } else if (opcode == 51) {
				        get_int_num1 = I3.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        I3.set_value(get_int_num1);
			        } else if (opcode == 52) {
				        get_int_num1 = I4.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        I4.set_value(get_int_num1);
			        } else if (opcode == 53) {
				        get_int_num1 = I5.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        I5.set_value(get_int_num1);
			        } else if (opcode == 54) {
				        get_int_num1 = I6.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        I6.set_value(get_int_num1);
			        } else if (opcode == 55) {
				        get_int_num1 = X.get_value();
				        get_int_num1 += i_sign_temp;
				        if (set_carry_from_value(get_int_num1) == 1) {
					        get_int_num1 &= CARRY_MASK_EXLUDE;
				        }
				        X.set_value(get_int_num1);
			        }
		        } else {
			        error = ERROR_UNKNOW_OPCODE;
			        ret = 0;
		        }
	        } else {
		        error = ERROR_UNKNOW_OPCODE;
		        ret = 0;
	        }
	        return ret;
        }

        /// <summary>
        /// ENT (field byte 2) and ENN (field byte 3) for opcodes 48..55 put the effective address
        /// itself, negated for ENN, into A, I1..I6 or X through set_value. Memory is not read, so
        /// no range check is made. Example: address 100 with index 1 and I1 = 5 loads 105.
        /// </summary>
        public int execute_opcode_addr(register_mix in_opcode)
        {
	        int ret = OPCODE_TYPE_ADDR;
	        int opcode = get_opcode(in_opcode);
	        int f = get_sub_code(in_opcode);
	        int address = get_address(in_opcode);

	        if (error != ERROR_NO_ERROR) {
		        ret = 0;
	        } else if (f == 2 || f == 3) {
		        if (f == 3) {
			        address = -address;
		        }
		        if (opcode == 48) {
			        A.set_value(address);
		        } else if (opcode == 49) {
			        I1.set_value(address);
		        } else if (opcode == 50) {
			        I2.set_value(address);
		        } else if (opcode == 51) {
			        I3.set_value(address);
		        } else if (opcode == 52) {
			        I4.set_value(address);
		        } else if (opcode == 53) {
			        I5.set_value(address);
		        } else if (opcode == 54) {
			        I6.set_value(address);
		        } else if (opcode == 55) {
			        X.set_value(address);
		        } else {
			        error = ERROR_UNKNOW_OPCODE;
			        ret = 0;
		        }
	        } else {
		        error = ERROR_UNKNOW_OPCODE;
		        ret = 0;
	        }
	        return ret;
        }

        /// <summary>
        /// Compares field (l:r) of a register with the same field of the word at the effective
        /// address, as numbers from get_value, and sets exactly one of great, less or equal. Opcode
        /// 56 uses A, 57..62 use I1..I6 and 63 uses X. address holds the memory operand's value,
        /// not an address.
        /// </summary>
        public int execute_opcode_cmp(register_mix in_opcode)
        {
	        int ret = OPCODE_TYPE_CMP;
	        int opcode = get_opcode(in_opcode);
	        int f = get_sub_code(in_opcode);
	        int address, addr_reg_value;
	        int l = get_field_l(f);
	        int r = get_field_r(f);
	        register_mix get_mem_value_tmp = new register_mix();
	        register_mix reg = new register_mix();
	        int address_value = get_address(in_opcode);

	        if (error != ERROR_NO_ERROR) {
		        ret = 0;
	        } else {
		        // All three flags are cleared before the range check, so a failing compare leaves
		        // every flag at 0.
		        clear_great();
		        clear_equal();
		        clear_less();
		        if (is_address_in_range(address_value) == 0) {
			        ret = 0;
		        } else {
			        get_mem_value_tmp.copy_value(get_memory_opcode(address_value));
			        // The extracted memory field replaces the copy; the register is extracted with
			        // the same (l:r) further down.
			        get_mem_value_tmp = get_opcode_value(get_mem_value_tmp, l, r);
			        address = get_mem_value_tmp.get_value();
			        if (opcode == 56) {
				        reg.copy_value(A);
			        } else if (opcode == 57) {
				        reg.copy_value(I1);
			        } else if (opcode == 58) {
				        reg.copy_value(I2);
			        } else if (opcode == 59) {
				        reg.copy_value(I3);
			        } else if (opcode == 60) {
				        reg.copy_value(I4);
			        } else if (opcode == 61) {
				        reg.copy_value(I5);
			        } else if (opcode == 62) {
				        reg.copy_value(I6);
			        } else if (opcode == 63) {
				        reg.copy_value(X);
			        } else {
				        error = ERROR_UNKNOW_OPCODE;
				        ret = 0;
			        }
			        if (ret == OPCODE_TYPE_CMP) {
				        reg = get_opcode_value(reg, l, r);
				        addr_reg_value = reg.get_value();
				        if (addr_reg_value > address) {
					        set_great();
				        } else if (addr_reg_value < address) {
					        set_less();
				        } else {
					        set_equal();
				        }
			        }
		        }
	        }
	        return ret;
        }

        /// <summary>
        /// A taken jump sets PC to the effective address and returns OPCODE_TYPE_JMP so the caller
        /// leaves PC alone; most taken jumps first store PC + 1 in J as the return point. A jump
        /// whose condition fails returns OPCODE_TYPE_OTHER, which makes run and trace step to the
        /// next word. The target is not range-checked here; an out-of-range target fails when the
        /// next instruction is fetched.
        /// </summary>
        public int execute_opcode_jmp(register_mix in_opcode)
        {
	        int ret = OPCODE_TYPE_JMP;
	        int opcode = get_opcode(in_opcode);
	        int f = get_sub_code(in_opcode);
	        // Computed before any change, so J receives the address after this instruction, for
	        // example 101 for a jump at 100.
	        int pc_p1 = get_PC().get_value() + 1;
	        int reg_value = 0;
	        int address = get_address(in_opcode);

	        if (error != ERROR_NO_ERROR) {
		        ret = 0;
	        } else if (opcode == 39) { 	// JUMP
		        if (f == 0) {	// JMP
			        J.set_value(pc_p1);
			        PC.set_value(address);
		        } else if (f == 1) {	// JSJ
			        // This is the one taken jump that leaves J unchanged.
			        PC.set_value(address);
		        } else if (f == 2) {	// JOV
			        // Only a taken JOV clears carry; JNOV leaves it as it is.
			        if (get_carry() != 0) {
				        clear_carry();
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else if (f == 3) {	// JNOV
			        if (get_carry() == 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else if (f == 4) {	// JL
			        if (get_less() != 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else if (f == 5) {	// JE
			        if (get_equal() != 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else if (f == 6) {	// JG
			        if (get_great() != 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else if (f == 7) {	// JGE
			        // JGE and JLE test two flags because a compare sets only one. After reset,
			        // before any compare, JNE jumps and JGE and JLE do not.
			        if (get_great() != 0 || get_equal() != 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else if (f == 8) {	// JNE
			        if (get_equal() == 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else if (f == 9) {	// JLE
			        if (get_less() != 0 || get_equal() != 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else {
			        error = ERROR_UNKNOW_OPCODE;
			        ret = 0;
		        }
	        } else if (opcode >= 40 && opcode <= 47) {	// J#
		        // Opcodes 40..47 test A, I1..I6 and X in that order, treating get_value as a
		        // signed number.
		        if (opcode == 40) {
			        reg_value = A.get_value();
		        } else if (opcode == 41) {
			        reg_value = I1.get_value();
		        } else if (opcode == 42) {
			        reg_value = I2.get_value();
		        } else if (opcode == 43) {
			        reg_value = I3.get_value();
		        } else if (opcode == 44) {
			        reg_value = I4.get_value();
		        } else if (opcode == 45) {
			        reg_value = I5.get_value();
		        } else if (opcode == 46) {
			        reg_value = I6.get_value();
		        } else if (opcode == 47) {
			        reg_value = X.get_value();
		        }
		        // Field bytes 0..5 select negative, zero, positive, non-negative, non-zero and
		        // non-positive tests; any other field byte is an unknown opcode.
		        if (f == 0) {	// JxN
			        if (reg_value < 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else if (f == 1) {	// JxZ
			        if (reg_value == 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else if (f == 2) {	// JxP
			        if (reg_value > 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else if (f == 3) {	// JxNN
			        if (reg_value >= 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else if (f == 4) {	// JxNZ
			        if (reg_value != 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else if (f == 5) {	// JxNP
			        if (reg_value <= 0) {
				        J.set_value(pc_p1);
				        PC.set_value(address);
			        } else {
				        ret = OPCODE_TYPE_OTHER;
			        }
		        } else {
			        error = ERROR_UNKNOW_OPCODE;
			        ret = 0;
		        }
	        } else {
		        error = ERROR_UNKNOW_OPCODE;
		        ret = 0;
	        }
	        return ret;
        }

        /// <summary>
        /// Writes the decimal digits of |num| as ten character codes, digit d as code d + 30.
        /// mix_chars_1 gets the five lowest digits with the units in byte_4, and mix_chars_2 gets
        /// the next five; leading zeros become code 30. Example: 1234 gives mix_chars_1 bytes 30,
        /// 31, 32, 33, 34 and mix_chars_2 all 30.
        /// </summary>
        public void num_to_mix_chars(int num, register_mix mix_chars_2, register_mix mix_chars_1)
        {
	        int i = 0;

	        if (num < 0) {
		        num = -num;
	        }
	        i = num % 10;
	        mix_chars_1.set_byte_4(i + 30);
	        num /= 10;

	        i = num % 10;
	        mix_chars_1.set_byte_3(i + 30);
	        num /= 10;

	        i = num % 10;
	        mix_chars_1.set_byte_2(i + 30);
	        num /= 10;

	        i = num % 10;
	        mix_chars_1.set_byte_1(i + 30);
	        num /= 10;

	        i = num % 10;
	        mix_chars_1.set_byte_0(i + 30);
	        num /= 10;

	        i = num % 10;
	        mix_chars_2.set_byte_4(i + 30);
	        num /= 10;

	        i = num % 10;
	        mix_chars_2.set_byte_3(i + 30);
	        num /= 10;

	        i = num % 10;
	        mix_chars_2.set_byte_2(i + 30);
	        num /= 10;

	        i = num % 10;
	        mix_chars_2.set_byte_1(i + 30);
	        num /= 10;

	        i = num % 10;
	        mix_chars_2.set_byte_0(i + 30);
        }

        /// <summary>
        /// Turns a digit code 30..39 into 0..9; any other code counts as digit 0.
        /// </summary>
        public int get_num_from_mix_char_num(int mix_char_num)
        {
	        int i = 0;

	        if (mix_char_num >= 30 && mix_char_num <= 39) {
		        i = mix_char_num - 30;
	        }
	        return i;
        }

        /// <summary>
        /// Reads ten character codes as a decimal number, from mix_chars_2 byte_0 first through
        /// mix_chars_1 byte_4 last, accumulating in long so ten digits cannot overflow. Non-digit
        /// codes count as 0. Example: all codes 30 except mix_chars_1 byte_3 = 34 and byte_4 = 32
        /// gives 42.
        /// </summary>
        public int mix_chars_to_num(out int num, register_mix mix_chars_2, register_mix mix_chars_1)
        {
	        int return_code = 0;
	        int i = 0;
	        long l_num = 0;

	        i = get_num_from_mix_char_num(mix_chars_2.get_byte_0());
	        l_num = i * 10;
	        i = get_num_from_mix_char_num(mix_chars_2.get_byte_1());
	        l_num = (l_num + i) * 10;
	        i = get_num_from_mix_char_num(mix_chars_2.get_byte_2());
	        l_num = (l_num + i) * 10;
	        i = get_num_from_mix_char_num(mix_chars_2.get_byte_3());
	        l_num = (l_num + i) * 10;
	        i = get_num_from_mix_char_num(mix_chars_2.get_byte_4());
	        l_num = (l_num + i) * 10;
	        i = get_num_from_mix_char_num(mix_chars_1.get_byte_0());
	        l_num = (l_num + i) * 10;
	        i = get_num_from_mix_char_num(mix_chars_1.get_byte_1());
	        l_num = (l_num + i) * 10;
	        i = get_num_from_mix_char_num(mix_chars_1.get_byte_2());
	        l_num = (l_num + i) * 10;
	        i = get_num_from_mix_char_num(mix_chars_1.get_byte_3());
	        l_num = (l_num + i) * 10;
	        i = get_num_from_mix_char_num(mix_chars_1.get_byte_4());
	        l_num = l_num + i;

	        // A value above 1073741823, such as 9999999999, is cut to its low 30 bits and reported
	        // by returning 1.
	        if (l_num > CARRY_MASK_EXLUDE) {
		        return_code = 1;
		        l_num &= CARRY_MASK_EXLUDE;
	        }
	        num = (int)l_num;

	        return return_code;
        }

        /// <summary>
        /// Moves each byte one place toward byte_0, drops the old byte_0 and puts the argument into
        /// byte_4. The sign is not touched.
        /// </summary>
        public void shift_left_register(register_mix register, int byte_4)
        {
	        register.set_byte_0(register.get_byte_1());
	        register.set_byte_1(register.get_byte_2());
	        register.set_byte_2(register.get_byte_3());
	        register.set_byte_3(register.get_byte_4());
	        register.set_byte_4(byte_4);
        }

        /// <summary>
        /// Moves each byte one place toward byte_4, drops the old byte_4 and puts the argument into
        /// byte_0. The sign is not touched.
        /// </summary>
        public void shift_right_register(register_mix register, int byte_0)
        {
	        register.set_byte_4(register.get_byte_3());
	        register.set_byte_3(register.get_byte_2());
	        register.set_byte_2(register.get_byte_1());
	        register.set_byte_1(register.get_byte_0());
	        register.set_byte_0(byte_0);
        }

        /// <summary>
        /// Handles opcode 0 as a no-op, 5 as NUM, CHAR or HLT by field byte 0, 1 or 2, 6 as six
        /// shifts by field byte 0..5, 7 as MOVE, and the input/output opcodes 34..38. Of those
        /// input/output opcodes, only JRED with field byte 18 does anything. Returns
        /// OPCODE_TYPE_OTHER, or 0 with error set.
        /// </summary>
        public int execute_opcode_other(register_mix in_opcode)
        {
	        int ret = OPCODE_TYPE_OTHER;
	        int opcode = get_opcode(in_opcode);
	        int f = get_sub_code(in_opcode);
	        register_mix tmp_rega = new register_mix();
	        register_mix tmp_regx = new register_mix();
	        int tmp_itab = 0;
	        int tmp_int_reg = 0;
	        int tmp_index = 0;
	        int address = get_address(in_opcode);

	        // Opcode 0 is tested before error, so it returns OPCODE_TYPE_OTHER even after a bad
	        // index. run and trace still stop on the error.
	        if (opcode == 0) { // NOP
	        } else if (error != ERROR_NO_ERROR) {
		        ret = 0;
	        } else if (opcode == 5) {
		        // NUM reads X as the high five digit codes and A as the low five. The number
		        // replaces A's value while A keeps its sign, X is unchanged, and overflow past 30
		        // bits sets carry.
		        if (f == 0) {	// NUM
			        tmp_int_reg = A.get_sign();
			        tmp_rega.copy_value(A);
			        tmp_regx.copy_value(X);
			        tmp_itab = 0;
			        if (mix_chars_to_num(out tmp_itab, tmp_regx, tmp_rega) == 1) {
				        set_carry();
			        }
			        A.set_value(tmp_itab);
			        A.set_sign_value(tmp_int_reg);
		        } else if (f == 1) {	// CHAR
			        // CHAR is the reverse: A's magnitude becomes ten digit codes, with the high
			        // five in X and the low five in A, and both registers keep their signs.
			        tmp_itab = A.get_value();
			        num_to_mix_chars(tmp_itab, tmp_regx, tmp_rega);
			        tmp_int_reg = A.get_sign();
			        A.copy_value(tmp_rega);
			        A.set_sign_value(tmp_int_reg);
			        tmp_int_reg = X.get_sign();
			        X.copy_value(tmp_regx);
			        X.set_sign_value(tmp_int_reg);
		        } else if (f == 2) {	// HLT
			        // HLT only changes state; run and trace see it and stop without advancing PC,
			        // so PC stays on the halt word.
			        state = MIX_STATE_HLT;
		        } else {
			        error = ERROR_UNKNOW_OPCODE;
			        ret = 0;
		        }
	        } else if (opcode == 6) { // SLA, SRA, SLAX, SRAX, SLC, SRC
		        // The effective address is the shift count in bytes, and a negative count fails.
		        // The loops run once per byte on copies of A and X, which are written back only at
		        // the end.
		        if (address < 0) {
			        error = ERROR_UNKNOW_OPCODE;
			        ret = 0;
		        } else {
			        tmp_rega.copy_value(A);
			        tmp_regx.copy_value(X);
			        // SLA and SRA shift A alone, fill with 0 and leave X as it is.
			        if (f == 0) {	// SLA
				        while (address > 0) {
					        shift_left_register(tmp_rega, 0);
					        --address;
				        }
				        A.copy_value(tmp_rega);
			        } else if (f == 1) {	// SRA
				        while (address > 0) {
					        shift_right_register(tmp_rega, 0);
					        --address;
				        }
				        A.copy_value(tmp_rega);
			        } else if (f == 2) {	// SLAX
				        while (address > 0) {
					        shift_left_register(tmp_regx, tmp_rega.get_byte_0());
					        shift_left_register(tmp_rega, 0);
					        --address;
				        }
				        A.copy_value(tmp_rega);
				        X.copy_value(tmp_regx);
			        } else if (f == 3) {	// SRAX
				        while (address > 0) {
					        shift_right_register(tmp_rega, tmp_regx.get_byte_4());
					        shift_right_register(tmp_regx, 0);
					        --address;
				        }
				        A.copy_value(tmp_rega);
				        X.copy_value(tmp_regx);
			        } else if (f == 4) {	// SLC
				        while (address > 0) {
					        tmp_itab = tmp_regx.get_byte_0();
					        shift_left_register(tmp_regx, tmp_rega.get_byte_0());
					        shift_left_register(tmp_rega, tmp_itab);
					        --address;
				        }
				        A.copy_value(tmp_rega);
				        X.copy_value(tmp_regx);
			        } else if(f == 5) {	// SRC
				        while (address > 0) {
					        tmp_itab = tmp_rega.get_byte_4();
					        shift_right_register(tmp_rega, tmp_regx.get_byte_4());
					        shift_right_register(tmp_regx, tmp_itab);
					        --address;
				        }
				        A.copy_value(tmp_rega);
				        X.copy_value(tmp_regx);
			        } else {
				        error = ERROR_UNKNOW_OPCODE;
				        ret = 0;
			        }
		        }
	        } else if (opcode == 7) { // MOVE
		        // MOVE copies f words from the effective address to the address held in I1. The
		        // instruction must not name an index register, I1 must be non-negative and the
		        // source start must be in range; f = 0 does nothing. I1 is not changed afterwards.
		        tmp_index = get_index_register(in_opcode);
		        if (tmp_index != 0) {
			        error = ERROR_UNKNOW_OPCODE;
			        ret = 0;
		        } else {
			        tmp_index = I1.get_value();
			        if (tmp_index < 0) {
				        error = ERROR_UNKNOW_OPCODE;
				        ret = 0;
			        } else if (is_address_in_range(address) == 1) {
				        if (f != 0) {
					        // Chooses the copy order for overlapping blocks. Disjoint blocks, and
					        // a source starting below the destination, copy from the last word
					        // down, so no source word is overwritten before it is read. Example:
					        // source 100, destination 102, f = 3 copies 102 to 104, then 101 to
					        // 103, then 100 to 102.
					        if (address >= tmp_index + f || address + f <= tmp_index || (address != tmp_index && address + f > tmp_index && address < tmp_index)) {
						        --f;
						        while (f >= 0) {
							        tmp_rega.copy_value(get_memory_opcode(address + f));
							        set_memory_opcode(tmp_index + f, tmp_rega);
							        // Clearing error after each word lets a block run past the end
							        // of memory. There get_memory_opcode yields a new register and
							        // set_memory_opcode writes nothing, yet the move still
							        // succeeds.
							        error = ERROR_NO_ERROR;
							        --f;
						        }
					        } else if (address != tmp_index && address < tmp_index + f && address > tmp_index) {
						        for (tmp_itab = 0; tmp_itab < f; ++tmp_itab) {
							        tmp_rega.copy_value(get_memory_opcode(address + tmp_itab));
							        set_memory_opcode(tmp_index + tmp_itab, tmp_rega);
							        error = ERROR_NO_ERROR;
						        }
					        }
				        }
			        } else {
				        ret = 0;
			        }
		        }
	        } else if (opcode == 34 || opcode == 35 || opcode == 36) { // IN, OUT, IOC
		        // no support IN, OUT, IOC
	        } else if (opcode == 37) { // JRED
		        // JRED with field byte 18 sends the 14 words from the effective address to the
		        // attached form as one printed line; other field bytes do nothing.
		        if (f == 18) {
			        print_device(address);
		        } else {
			        // no support JRED
		        }
	        } else if (opcode == 38) { // JBUS
		        // no support JBUS
	        } else {
		        error = ERROR_UNKNOW_OPCODE;
		        ret = 0;
	        }
	        return ret;
        }

        /// <summary>
        /// Writes 0 through set_value into every memory word and keeps the word objects themselves.
        /// </summary>
        public void reset_mem_opcode()
        {
            int i = get_mem_size() - 1;
	        while (i >= 0) {
		        memory_opcode[i].set_value(0);
		        --i;
	        }
        }

        /// <summary>
        /// Returns the machine to its post-construction state: zero registers, cleared flags and
        /// error, HLT state and zeroed memory. It calls into every register and word, so those must
        /// already be allocated.
        /// </summary>
        public void reset()
        {
	        PC.set_value(0);
	        A.set_value(0);
	        X.set_value(0);
	        I1.set_value(0);
	        I2.set_value(0);
	        I3.set_value(0);
	        I4.set_value(0);
	        I5.set_value(0);
	        I6.set_value(0);
	        J.set_value(0);
	        clear_carry();
	        clear_great();
	        clear_equal();
	        clear_less();
	        clear_error();
	        state = MIX_STATE_HLT;
	        reset_mem_opcode();
        }
        /// <summary>
        /// Asks the attached form to repaint under the form lock; in WinForms, Invalidate only
        /// queues the repaint.
        /// </summary>
        public void update_view()
        {
	        if (view_form != null) {
                lock (view_form) {
			        view_form.Invalidate();
		        }
	        }
        }

        /// <summary>
        /// Executes instructions until a failure, a state change or the end of memory. Whenever
        /// error is set, it stops with state ERR. After each non-jump, PC steps by one, and
        /// stepping to 4000 halts with state HLT. The form is repainted once at the end and then
        /// told through set_run_thread_null that the run is over.
        /// </summary>
        public void run()
        {
            int i_run_result_type = OPCODE_TYPE_OTHER;
            int pc_value = 0;

            // state is read afresh on every pass, so a set_state call made while the loop runs
            // ends it at the next check.
            state = MIX_STATE_RUN;

            while (state == MIX_STATE_RUN) {
                i_run_result_type = execute_opcode();
                if (error != ERROR_NO_ERROR || state != MIX_STATE_RUN || i_run_result_type == 0) {
                    if (error != ERROR_NO_ERROR) {
                        set_state(MIX_STATE_ERR);
                    }
                    break;
                }
                if (i_run_result_type != OPCODE_TYPE_JMP) {
                    pc_value = PC.get_value() + 1;
                    // PC + 1 is negative only when PC already was, and then the run ends with
                    // ERROR_NEGATIVE_PC.
                    if (pc_value < 0 || pc_value >= get_mem_size()) {
                        if (pc_value > 0) {
                            state = MIX_STATE_HLT;
                        } else {
                            error = ERROR_NEGATIVE_PC;
                            state = MIX_STATE_ERR;
                        }
                        break;
                    }
                    PC.set_value(pc_value);
                }
            }
            update_view();
            if (view_form != null) {
                lock (view_form) {
                    view_form.set_run_thread_null();
                }
            }
        }

        /// <summary>
        /// Any value other than RUN or ERR becomes HLT.
        /// </summary>
        public void set_state(int in_state)
        {
            if (in_state == MIX_STATE_RUN) {
                state = MIX_STATE_RUN;
            } else if (in_state == MIX_STATE_ERR) {
                state = MIX_STATE_ERR;
            } else if (in_state == MIX_STATE_HLT) {
                state = MIX_STATE_HLT;
            } else {
                state = MIX_STATE_HLT;
            }
        }

        /// <summary>
        /// Executes one instruction only if state is already RUN, so a caller must call
        /// set_state(MIX_STATE_RUN) before single-stepping. It applies the same stop and PC rules
        /// as run and repaints after execution and again after PC moves. Returns the handler's
        /// result, or 0 when nothing ran.
        /// </summary>
        public int trace()
        {
            int ret = 0;
            int pc_value = 0;

            if (state == MIX_STATE_RUN) {
                ret = execute_opcode();
                update_view();
                if (error != ERROR_NO_ERROR || state != MIX_STATE_RUN || ret == 0) {
                    if (error != ERROR_NO_ERROR) {
                        set_state(MIX_STATE_ERR);
                    }
                } else if (ret != OPCODE_TYPE_JMP) {
                    pc_value = PC.get_value() + 1;
                    if (pc_value >= 0 && pc_value < get_mem_size()) {
                        PC.set_value(pc_value);
                        update_view();
                    } else if (pc_value > 0) {
                        state = MIX_STATE_HLT;
                    } else {
                        error = ERROR_NEGATIVE_PC;
                        state = MIX_STATE_ERR;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Allocates every register and memory word before calling reset, which writes into all of
        /// them, and builds the character table if needed.
        /// </summary>
        public class_mix()
        {
            int i = get_mem_size() - 1;

            PC = new register_mix();
            A  = new register_mix();
            X  = new register_mix();
            I1 = new register_mix();
            I2 = new register_mix();
            I3 = new register_mix();
            I4 = new register_mix();
            I5 = new register_mix();
            I6 = new register_mix();
            J  = new register_mix();
            state = MIX_STATE_HLT;
            error = ERROR_NO_ERROR;
            init_ansi_table();
            memory_opcode = new register_mix[get_mem_size()];

            // Fills the slots from the top address down; the only requirement is that each slot
            // gets its own object.
            while (i >= 0) {
                memory_opcode[i] = new register_mix();
                i--;
            }
	        reset();
        }
    }
}
