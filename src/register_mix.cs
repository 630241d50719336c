/*
 * Holds a signed number as a sign field plus five 6-bit digits, where byte_0 is the most
 * significant and byte_4 the least, and converts it to and from an int or a display string. The
 * byte setters mask their input to 0..63. The six-argument constructor and set_sign_value store
 * values unmasked, and readers mask the digits when they read them.
 */
namespace cs_mix
{
using System;

public class register_mix
{
public const int REGISTER_SHIFT = 6;
public const int REGISTER_BYTE_MASK = 63;

/// <summary>
/// get_value treats any nonzero sign as negative. get_value_str prints 0 as plus, 1 as minus, and
/// any other value as an extra digit.
/// </summary>
private int sign;
private int byte_4;
private int byte_3;
private int byte_2;
private int byte_1;
private int byte_0;

public void set_sign() {
sign = 1;
}

public void set_sign_value(int value) {
sign=value;
}

public int get_sign() {
return sign;
}

public void clear_sign() {
sign = 0;
}

public void copy_value(register_mix value) {
sign = value.sign;
byte_4 = value.byte_4;
byte_3 = value.byte_3;
byte_2 = value.byte_2;
byte_1 = value.byte_1;
byte_0 = value.byte_0;
}

/// <summary>
/// Packs the digits high to low, six bits each. For example, digits 0,0,0,1,2 give 1*64+2 = 66.
/// </summary>
public int get_value() {
  int retval = 0;

retval = (byte_0 & REGISTER_BYTE_MASK);
retval <<= REGISTER_SHIFT;
retval |= (byte_1 & REGISTER_BYTE_MASK);
retval <<= REGISTER_SHIFT;
retval |= (byte_2 & REGISTER_BYTE_MASK);
retval <<= REGISTER_SHIFT;
retval |= (byte_3 & REGISTER_BYTE_MASK);
retval <<= REGISTER_SHIFT;
retval |= (byte_4 & REGISTER_BYTE_MASK);

// The sign is applied after packing, so a minus sign with all-zero digits still returns 0.
if (sign!=0) {
retval = -retval;}

return retval;
}

public string get_value_str() {
  string retval = "";

if (sign==0) {
retval = System.String.Format(" + {0:D2} {1:D2} {2:D2} {3:D2} {4:D2}", (byte_0 & REGISTER_BYTE_MASK), (byte_1 & REGISTER_BYTE_MASK), (byte_2 & REGISTER_BYTE_MASK), (byte_3 & REGISTER_BYTE_MASK), (byte_4 & REGISTER_BYTE_MASK) );

} else
if (sign==1) {
retval = System.String.Format(" - {0:D2} {1:D2} {2:D2} {3:D2} {4:D2}", (byte_0 & REGISTER_BYTE_MASK), (byte_1 & REGISTER_BYTE_MASK), (byte_2 & REGISTER_BYTE_MASK), (byte_3 & REGISTER_BYTE_MASK), (byte_4 & REGISTER_BYTE_MASK) );

} else {
// Sign values other than 0 or 1 reach this branch and are masked and printed as a leading
// two-digit field.
retval = System.String.Format("{0:D2} {1:D2} {2:D2} {3:D2} {4:D2} {5:D2}", (sign & REGISTER_BYTE_MASK), (byte_0 & REGISTER_BYTE_MASK), (byte_1 & REGISTER_BYTE_MASK), (byte_2 & REGISTER_BYTE_MASK), (byte_3 & REGISTER_BYTE_MASK), (byte_4 & REGISTER_BYTE_MASK) );

}
return retval;
}

/// <summary>
/// Splits the magnitude from low to high digit, so bits above the lowest 30 are dropped. For
/// example, -66 sets the sign, byte_4 to 2, byte_3 to 1 and the rest to 0.
/// </summary>
public void set_value(int value) {
int temp;

temp = value;

if (temp<0) {
  temp = -temp;
  set_sign();
} else clear_sign();

byte_4 = temp & REGISTER_BYTE_MASK;
temp >>= REGISTER_SHIFT;
byte_3 = temp & REGISTER_BYTE_MASK;
temp >>= REGISTER_SHIFT;
byte_2 = temp & REGISTER_BYTE_MASK;
temp >>= REGISTER_SHIFT;
byte_1 = temp & REGISTER_BYTE_MASK;
temp >>= REGISTER_SHIFT;
byte_0 = temp & REGISTER_BYTE_MASK;

}

public int get_byte_0() {
return byte_0 & REGISTER_BYTE_MASK;
}

public int get_byte_1() {
return byte_1 & REGISTER_BYTE_MASK;
}

public int get_byte_2() {
return byte_2 & REGISTER_BYTE_MASK;
}

public int get_byte_3() {
return byte_3 & REGISTER_BYTE_MASK;
}

public int get_byte_4() {
return byte_4 & REGISTER_BYTE_MASK;
}

public void set_byte_0(int value) {
byte_0 = value & REGISTER_BYTE_MASK;
}

public void set_byte_1(int value) {
byte_1 = value & REGISTER_BYTE_MASK;
}

public void set_byte_2(int value) {
byte_2 = value & REGISTER_BYTE_MASK;
}

public void set_byte_3(int value) {
byte_3 = value & REGISTER_BYTE_MASK;
}

public void set_byte_4(int value) {
byte_4 = value & REGISTER_BYTE_MASK;
}

public register_mix() {
        sign   = 0;
        byte_4 = 0;
        byte_3 = 0;
        byte_2 = 0;
        byte_1 = 0;
        byte_0 = 0;
}

/// <summary>
/// The arguments are stored as given, so any bits above six remain in the fields until a getter
/// masks them.
/// </summary>
public register_mix(int in_sign, int in_byte_4, int in_byte_3, int in_byte_2, int in_byte_1, int in_byte_0){
        sign   = in_sign;
        byte_4 = in_byte_4;
        byte_3 = in_byte_3;
        byte_2 = in_byte_2;
        byte_1 = in_byte_1;
        byte_0 = in_byte_0;
}
}
}
