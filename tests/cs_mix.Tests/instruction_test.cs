/*
 * Each test writes a MIX program from address 0, then reads registers, flags, memory, state and
 * error back on the window thread. A program stops on HLT, word(5, 2), which may also sit
 * elsewhere through ui.put. Registers and flags carry over between run calls within a test, and
 * several second halves start from what the first half left. Words that nothing wrote are zero,
 * since the ui_test constructor resets the machine.
 */
using Xunit;

namespace cs_mix.Tests
{
    // small programs in the memory of the machine that the main window holds,
    // run by class_mix's run and trace as the run and trace commands do
    public class instruction_test : ui_test
    {
        static register_mix number(int value)
        {
            register_mix word = new register_mix();
            word.set_value(value);
            return word;
        }

        static void run(params register_mix[] program)
        {
            for (int i = 0; i < program.Length; i++)
            {
                ui.put(i, program[i]);
            }
            ui.run(() =>
            {
                ui.mix.get_PC().set_value(0);
                ui.mix.set_state(class_mix.MIX_STATE_RUN);
                ui.mix.run();
            });
        }

        static int value(System.Func<class_mix, register_mix> register)
        {
            return ui.run(() => register(ui.mix).get_value());
        }

        static string state()
        {
            return ui.run(() => ui.mix.get_state_str() + " " + ui.mix.get_error_str());
        }

        [Fact]
        public void loads_take_their_field_and_the_n_forms_negate()
        {
            // Word 100 reads - 01 02 03 04 05. LDA (0:3) takes the sign and bytes 1 to 3. LD1N
            // (4:5) takes 04 05 with a plus sign and negates it. LDX (1:5) takes all five bytes
            // without the sign.
            ui.put(100, new register_mix(1, 5, 4, 3, 2, 1));
            run(ui.word(8, 3, 100), ui.word(17, 37, 100), ui.word(15, 13, 100), ui.word(5, 2));
            Assert.Equal(-(1 << 12 | 2 << 6 | 3), value(m => m.get_A()));
            Assert.Equal(-(4 << 6 | 5), value(m => m.get_I1()));
            Assert.Equal(" + 01 02 03 04 05", ui.run(() => ui.mix.get_X().get_value_str()));
        }

        [Fact]
        public void a_partial_store_changes_only_its_field()
        {
            // A holds 00 00 00 09 08. STA (1:2) puts A's low bytes 09 08 into bytes 1 and 2, and
            // STZ (5:5) zeroes byte 5. The minus sign lies outside both fields, so it stays.
            ui.put(100, new register_mix(1, 5, 4, 3, 2, 1));
            ui.run(() => ui.mix.get_A().set_value(9 << 6 | 8));
            run(ui.word(24, 10, 100), ui.word(33, 45, 100), ui.word(5, 2));
            Assert.Equal(" - 09 08 03 04 00", ui.memory(100));
        }

        [Fact]
        public void a_subroutine_returns_through_its_stj()
        {
            // JMP 10 sets J to 1. STJ (0:2) writes that 1 into the address of the JMP at 12, ENTA
            // 7 runs, and the patched JMP returns to the HLT at 1.
            ui.put(10, ui.word(32, 2, 12));
            ui.put(11, ui.word(48, 2, 7));
            ui.put(12, ui.word(39, 0, 0));
            run(ui.word(39, 0, 10), ui.word(5, 2));
            Assert.Equal("HALT NO ERROR", state());
            Assert.Equal(1, value(m => m.get_PC()));
            Assert.Equal(7, value(m => m.get_A()));
            Assert.Equal(" + 00 01 00 00 39", ui.memory(12));
        }

        [Fact]
        public void add_and_sub_clear_the_carry_and_set_it_on_overflow()
        {
            // 2^30 - 1 plus 1 wraps A to 0 and sets the carry. The second run starts from that A:
            // 0 - 1 gives -1 and clears the carry.
            ui.put(100, number((1 << 30) - 1));
            ui.put(101, number(1));
            run(ui.word(8, 5, 100), ui.word(1, 5, 101), ui.word(5, 2));
            Assert.Equal(0, value(m => m.get_A()));
            Assert.Equal(1, ui.run(() => ui.mix.get_carry()));
            run(ui.word(2, 5, 101), ui.word(5, 2));
            Assert.Equal(-1, value(m => m.get_A()));
            Assert.Equal(0, ui.run(() => ui.mix.get_carry()));
        }

        [Fact]
        public void mul_puts_the_high_half_in_x_and_div_divides_x_a()
        {
            // 2^20 * 2^20 = 2^40 leaves 0 in A and 2^10 in X, so X takes the high part. Adding 3
            // makes X:A = 2^40 + 3. Dividing that by 2^20 leaves the quotient 2^20 in A and the
            // remainder 3 in X.
            ui.put(100, number(1 << 20));
            ui.put(101, number(3));
            run(ui.word(8, 5, 100), ui.word(3, 5, 100), ui.word(5, 2));
            Assert.Equal(0, value(m => m.get_A()));
            Assert.Equal(1 << 10, value(m => m.get_X()));
            run(ui.word(1, 5, 101), ui.word(4, 5, 100), ui.word(5, 2));
            Assert.Equal(1 << 20, value(m => m.get_A()));
            Assert.Equal(3, value(m => m.get_X()));
            Assert.Equal(0, ui.run(() => ui.mix.get_carry()));
            // X = 5 is not below the divisor 2, so the quotient would not fit a word. DIV sets the
            // carry and leaves A and X unchanged.
            ui.put(102, number(2));
            ui.put(103, number(5));
            run(ui.word(15, 5, 103), ui.word(4, 5, 102), ui.word(5, 2));
            Assert.Equal(1, ui.run(() => ui.mix.get_carry()));
            Assert.Equal(1 << 20, value(m => m.get_A()));
            Assert.Equal(5, value(m => m.get_X()));
        }

        [Fact]
        public void div_by_zero_stops_in_error()
        {
            // Word 100 is zero after the reset, and the fault leaves PC on the DIV.
            run(ui.word(4, 5, 100), ui.word(5, 2));
            Assert.Equal("ERROR DIVIDED_BY_ZERO", state());
            Assert.Equal(0, value(m => m.get_PC()));
        }

        [Fact]
        public void dec_subtracts_and_a_dec_loop_runs_its_count()
        {
            // The loop enters 5 into I1 and clears A. It then adds 1 to A and takes 1 from I1
            // while J1P (F = 2) sees I1 positive, which makes five rounds.
            run(ui.word(48, 2, 10), ui.word(48, 1, 3), ui.word(5, 2));
            Assert.Equal(7, value(m => m.get_A()));
            run(ui.word(49, 2, 5), ui.word(48, 2, 0), ui.word(48, 0, 1), ui.word(49, 1, 1), ui.word(41, 2, 2), ui.word(5, 2));
            Assert.Equal(5, value(m => m.get_A()));
            Assert.Equal(0, value(m => m.get_I1()));
        }

        [Fact]
        public void inc_keeps_a_negative_result_and_a_count_up_loop_runs()
        {
            // ENN1 3 gives -3 and INC1 1 gives -2. The loop repeats INCA and INC1 while J1N (F =
            // 0) sees I1 negative, so I1 goes from -3 to 0 in three rounds.
            run(ui.word(49, 3, 3), ui.word(49, 0, 1), ui.word(5, 2));
            Assert.Equal(-2, value(m => m.get_I1()));
            Assert.Equal(0, ui.run(() => ui.mix.get_carry()));
            run(ui.word(49, 3, 3), ui.word(48, 0, 1), ui.word(49, 0, 1), ui.word(41, 0, 1), ui.word(5, 2));
            Assert.Equal(3, value(m => m.get_A()));
        }

        [Fact]
        public void inc_and_dec_overflow_set_the_carry_and_keep_the_sign()
        {
            // -(2^30 - 1) - 5 overflows to magnitude 4 with the minus sign kept. 2^30 - 1 + 2
            // wraps to 1.
            ui.put(100, number(-((1 << 30) - 1)));
            run(ui.word(8, 5, 100), ui.word(48, 1, 5), ui.word(5, 2));
            Assert.Equal(-4, value(m => m.get_A()));
            Assert.Equal(1, ui.run(() => ui.mix.get_carry()));
            ui.put(100, number((1 << 30) - 1));
            run(ui.word(8, 5, 100), ui.word(48, 0, 2), ui.word(5, 2));
            Assert.Equal(1, value(m => m.get_A()));
        }

        [Fact]
        public void ent_and_enn_load_the_address_with_the_index()
        {
            // The index adds I1 = 30 before the negation, giving -(12 + 30).
            run(ui.word(49, 2, 30), ui.word(55, 3, 12, 1), ui.word(5, 2));
            Assert.Equal(-42, value(m => m.get_X()));
        }

        [Fact]
        public void cmp_sets_one_flag_and_the_jumps_follow_it()
        {
            // ENTA 5 then CMPA against 7 sets only less. JGE (F = 7) falls through. JL (F = 4)
            // jumps to 6 and sets J to 4, and 6 holds ENTX 1 then HLT.
            ui.put(100, number(7));
            ui.put(6, ui.word(55, 2, 1));
            ui.put(7, ui.word(5, 2));
            run(ui.word(48, 2, 5), ui.word(56, 5, 100), ui.word(39, 7, 10), ui.word(39, 4, 6), ui.word(5, 2));
            Assert.Equal("1 0 0", ui.run(() => ui.mix.get_less_str() + " " + ui.mix.get_equal_str() + " " + ui.mix.get_great_str()));
            Assert.Equal(1, value(m => m.get_X()));
            Assert.Equal(4, value(m => m.get_J()));
        }

        [Fact]
        public void jov_clears_the_carry_jnov_follows_and_jsj_keeps_j()
        {
            // JOV is taken on the set carry and clears it. JNOV is then taken and sets J to 4. JSJ
            // jumps to the HLT at 7 without touching J.
            ui.put(3, ui.word(39, 3, 5));
            ui.put(5, ui.word(39, 1, 7));
            ui.put(7, ui.word(5, 2));
            ui.run(() => ui.mix.set_carry());
            run(ui.word(39, 2, 3));
            Assert.Equal(7, value(m => m.get_PC()));
            Assert.Equal(4, value(m => m.get_J()));
            Assert.Equal(0, ui.run(() => ui.mix.get_carry()));
        }

        [Fact]
        public void char_and_num_convert_between_a_number_and_digits()
        {
            // CHAR writes ten digit codes, 30 plus each digit, with the low five in A and the high
            // five in X. NUM reads them back.
            run(ui.word(48, 2, 1234), ui.word(5, 1), ui.word(5, 2));
            Assert.Equal(" + 30 31 32 33 34", ui.run(() => ui.mix.get_A().get_value_str()));
            Assert.Equal(" + 30 30 30 30 30", ui.run(() => ui.mix.get_X().get_value_str()));
            run(ui.word(5, 0), ui.word(5, 2));
            Assert.Equal(1234, value(m => m.get_A()));
        }

        [Fact]
        public void shifts_move_bytes_through_x_then_a()
        {
            // X:A starts as 06 07 08 09 10 | 01 02 03 04 05. SLAX 1 gives 07 08 09 10 01 | 02 03
            // 04 05 00. SRC 2 rotates that to 05 00 07 08 09 | 10 01 02 03 04. SRA 1 then shifts A
            // alone.
            ui.run(() =>
            {
                ui.mix.set_A(new register_mix(0, 5, 4, 3, 2, 1));
                ui.mix.set_X(new register_mix(0, 10, 9, 8, 7, 6));
            });
            run(ui.word(6, 2, 1), ui.word(6, 5, 2), ui.word(6, 1, 1), ui.word(5, 2));
            Assert.Equal(" + 05 00 07 08 09", ui.run(() => ui.mix.get_X().get_value_str()));
            Assert.Equal(" + 00 10 01 02 03", ui.run(() => ui.mix.get_A().get_value_str()));
        }

        [Fact]
        public void move_copies_f_words_to_i1()
        {
            // F = 2 copies two words, signs included, to I1's address 200 and on, so 202 stays
            // zero.
            ui.put(100, number(11));
            ui.put(101, number(-12));
            ui.put(102, number(13));
            ui.run(() => ui.mix.get_I1().set_value(200));
            run(ui.word(7, 2, 100), ui.word(5, 2));
            Assert.Equal(" + 00 00 00 00 11", ui.memory(200));
            Assert.Equal(" - 00 00 00 00 12", ui.memory(201));
            Assert.Equal(" + 00 00 00 00 00", ui.memory(202));
        }

        [Fact]
        public void a_run_halts_at_the_end_of_memory_and_trace_steps_one()
        {
            // Zeroed memory decodes as NOP. trace runs the word at 3998 and keeps the RUN state,
            // and run then stops at the end of memory in HALT with PC left on 3999.
            ui.run(() =>
            {
                ui.mix.get_PC().set_value(3998);
                ui.mix.set_state(class_mix.MIX_STATE_RUN);
                ui.mix.trace();
            });
            Assert.Equal(3999, value(m => m.get_PC()));
            Assert.Equal("RUN NO ERROR", state());
            ui.run(() => ui.mix.run());
            Assert.Equal("HALT NO ERROR", state());
            Assert.Equal(3999, value(m => m.get_PC()));
        }

        /// <summary>
        /// In turn: 4000 is past memory, C 5 with F 3 and C 48 with F 4 name no instruction, index
        /// 7 names no register, and F 26 is (3:2) with left above right. PC stays on the faulty
        /// word.
        /// </summary>
        [Theory]
        [InlineData(8, 5, 4000, 0, "MEM_INDEX_OUT_OF_FANGE")]
        [InlineData(5, 3, 0, 0, "UNKNOW_OPCODE")]
        [InlineData(48, 4, 0, 0, "UNKNOW_OPCODE")]
        [InlineData(8, 5, 0, 7, "WRONG_INDEX")]
        [InlineData(8, 26, 0, 0, "FIELD_CORRUPT")]
        public void a_faulty_instruction_stops_the_run_in_error(int c, int f, int address, int index, string error)
        {
            run(ui.word(c, f, address, index), ui.word(5, 2));
            Assert.Equal("ERROR " + error, state());
            Assert.Equal(0, value(m => m.get_PC()));
        }
    }
}
