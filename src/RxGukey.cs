/// <summary>
/// 128-bit identifier stored as two 64-bit halves, c0 high and c1 low. The hex string and byte
/// forms both put c0 first.
/// </summary>
public struct RxGukey : System.IEquatable<RxGukey>
{
    public RxGukey(string s) {
        if (s == null) {
            throw new System.ArgumentNullException("s");
        }
        if (s.Length != 32) {
            throw new System.ArgumentException("The specified string must be exactly 32 characters long.", "s");
        }
        char[] c = s.ToCharArray();
        c0 = FromHex(c, 0);
        // ByteLength is reused as a char offset: each half is 16 hex digits, so c1 is read from
        // chars 16 to 31.
        c1 = FromHex(c, ByteLength);
        cachedStringRepresentation = null;
    }

    public RxGukey(byte[] s) {
        if (s == null) {
            throw new System.ArgumentNullException("s");
        }
        if (s.Length != ByteLength) {
            throw new System.ArgumentException("The specified byte array must have exactly 16 elements.", "s");
        }
        // Big-endian: s[0] becomes the top byte of c0. Masking with 0xFFul widens to ulong before
        // the shift, so the high bytes are not lost. Bytes 01 02 03 04 05 06 07 08 give c0 =
        // 0x0102030405060708.
        c0 = (s[0] & 0xFFul) << 56 |
             (s[1] & 0xFFul) << 48 |
             (s[2] & 0xFFul) << 40 |
             (s[3] & 0xFFul) << 32 |
             (s[4] & 0xFFul) << 24 |
             (s[5] & 0xFFul) << 16 |
             (s[6] & 0xFFul) << 8 |
             (s[7] & 0xFFul) << 0;
        c1 = (s[8] & 0xFFul) << 56 |
             (s[9] & 0xFFul) << 48 |
             (s[10] & 0xFFul) << 40 |
             (s[11] & 0xFFul) << 32 |
             (s[12] & 0xFFul) << 24 |
             (s[13] & 0xFFul) << 16 |
             (s[14] & 0xFFul) << 8 |
             (s[15] & 0xFFul) << 0;
        cachedStringRepresentation = null;
    }

    public const int ByteLength = 16;

    /// <summary>
    /// The all-zero gukey, the same as new RxGukey(): an id that is not set (an unequipped item's
    /// holder, for example).
    /// </summary>
    public static readonly RxGukey empty = new RxGukey();

    readonly ulong c0;
    readonly ulong c1;


    /**
     *    * Generates a new random RxGukey
     *    
     * @return A random identifier 
     */
    public static RxGukey NewRandom() {
        System.Security.Cryptography.RandomNumberGenerator rand = new System.Security.Cryptography.RNGCryptoServiceProvider();
        byte[] _data = new byte[8];
        rand.GetBytes(_data);
        // ToUInt64 uses platform byte order. That does not matter here because all 64 bits are
        // random.
        ulong v0 = System.BitConverter.ToUInt64(_data, 0);
        rand.GetBytes(_data);
        ulong v1 = System.BitConverter.ToUInt64(_data, 0);
        return new RxGukey(v0, v1);

    }

    /**
     *    * Allocates a byte array of the right length to be filled by
     *    * ToBytes(byte[]) or passed to the byte[] Constructor
     *    
     * @return An array of bytes
     */
    public static byte[] NewByteBuffer() {
        return new byte[ByteLength];
    }


    /**
     *    * Return a string representation of the guid
     *    
     * @return A hexidecimal string
     */
    public override string ToString() {
        // The cache is left out of Equals and GetHashCode, so a copy with a cached string still
        // equals one without.
        if (cachedStringRepresentation == null) {
            char[] chars = new char[32];
            // Create the char representation of the RxGukey
            ToHex(c0, chars, 0);
            ToHex(c1, chars, ByteLength);
            // Lazy cache the string representation
            cachedStringRepresentation = new string(chars);
        }

        return cachedStringRepresentation;
    }


    /**
     *    * Convert the guid to a more traditional byte array
     *    
     * @return An array of bytes
     */
    public byte[] ToBytes() {
        byte[] bytes = NewByteBuffer();
        ToBytes(bytes);
        return bytes;
    }


    /**
     *    * Convert the RxGukey into a byte[] of preallocated length 16.
     *    * This avoids the array allocation when executing within a tight loop.
     *    
     * @param bytes This value is returned by calling NewByteBuffer()
     */
    public void ToBytes(byte[] bytes) {
        if (bytes == null) {
            throw new System.ArgumentNullException("bytes");
        }
        if (bytes.Length != ByteLength) {
            throw new System.ArgumentException("The specified byte array must have exactly 16 elements.", "bytes");
        }
        // Extract the values from c0
        bytes[0] = (byte)(c0 >> 56);
        bytes[1] = (byte)(c0 >> 48);
        bytes[2] = (byte)(c0 >> 40);
        bytes[3] = (byte)(c0 >> 32);
        bytes[4] = (byte)(c0 >> 24);
        bytes[5] = (byte)(c0 >> 16);
        bytes[6] = (byte)(c0 >> 8);
        bytes[7] = (byte)(c0 >> 0);

        // Extract the values from c1
        bytes[8] = (byte)(c1 >> 56);
        bytes[9] = (byte)(c1 >> 48);
        bytes[10] = (byte)(c1 >> 40);
        bytes[11] = (byte)(c1 >> 32);
        bytes[12] = (byte)(c1 >> 24);
        bytes[13] = (byte)(c1 >> 16);
        bytes[14] = (byte)(c1 >> 8);
        bytes[15] = (byte)(c1 >> 0);
    }


    /**
     *    * Returns the guid as a hash code
     *    
     * @see System.Object#GetHashCode()
     */
    public override int GetHashCode() {
        // Folds all 128 bits into 32 by XOR-ing the halves, then XOR-ing the upper and lower 32
        // bits.
        ulong xor = c0 ^ c1;
        return (int)(xor >> 32) ^ (int)xor;
    }


    /**
     *    * Determines if the guid is equal to another by comparing
     *    * the internal values to see if they are equal
     *    
     * @param obj The object to compare
     *    
     * @see System.Object#Equals(System.Object)
     */
    public override bool Equals(object obj) {
        if (obj is RxGukey) {
            return Equals((RxGukey)obj);
        }
        else {
            return false;
        }
    }


    /**
     *    * Determines if the guid is equal to another by comparing the internal
     *    * values to check for equality 
     *    
     * @param gukey
     *            The gukey to compare
     */
    public bool Equals(RxGukey gukey) {
        return c0 == gukey.c0 &&
               c1 == gukey.c1;
    }

    /// <summary>
    /// Reads exactly 16 chars starting at off, most significant first, accepting either letter
    /// case. The caller must guarantee the length. "00000000000000ff" gives 255.
    /// </summary>
    static ulong FromHex(char[] s, int off) {
        ulong ul = 0;
        for (int i = off; i < off + ByteLength; i++) {
            uint c = s[i];
            if (48 <= c && c <= 57) {
                c -= 48;                  // [0-9]
            }
            else if (97 <= c && c <= 102) {
                c -= (97 - 10);        // [a-f]
            }
            else if (65 <= c && c <= 70) {
                c -= (65 - 10);        // [A-F]
            }
            else {
                throw new System.ArgumentException("The specified string must contain only hexidecimal characters.",
                                                   "s");
            }
            ul = (ul << 4) | c;
        }
        return ul;
    }

    /// <summary>
    /// Writes 16 lowercase digits from right to left, so small values are zero-padded: 255 gives
    /// "00000000000000ff".
    /// </summary>
    static void ToHex(ulong v, char[] buf, int off) {
        for (int i = off + 15; i >= off; i--) {
            uint digit = (uint)(v & 0xf);       // value of digit
            v >>= 4;                              // prepare for next iteration
            // For digits 10 to 15 the uint arithmetic wraps, and only the low 16 bits survive the
            // char cast. For digit 12 those bits are 0x63, which is 'c'.
            digit += 48u - ((9u - digit) >> 4) * 39u;     // '0'-'9', or 'a'-'f' when the digit exceeds 9
            buf[i] = (char)digit;
        }
    }

    string cachedStringRepresentation;

    /// <summary>
    /// Used by NewRandom to build a value directly from its two halves.
    /// </summary>
    private RxGukey(ulong v0, ulong v1) {
        c0 = v0;
        c1 = v1;
        cachedStringRepresentation = null;
    }

    #region Operators

    /**
     *    * Determines if the guid is equal to another by comparing the internal
     *    * values to check for equality 
     *    
     * @param left - The left object
     * @param right - The right object
     */
    public static bool operator ==(RxGukey left, RxGukey right) {
        return left.Equals(right);
    }

    /**
     *    * Determines if the guid differs from another by comparing the internal
     *    * values to check for equality 
     *    
     * @param left - The left object
     * @param right - The right object
     */
    public static bool operator !=(RxGukey left, RxGukey right) {
        return !left.Equals(right);
    }

    #endregion // Operators
}
