/*
 * Formats large gold amounts for display by stripping groups of three digits and adding a letter
 * suffix for the stripped power of ten.
 */
using System.Numerics;

public static class EconomyUtils
{
    public static string BigNumberToString(BigInteger amount)
    {
        int zeros = 0;
        // Divides until the value is at most one million, so the shown number keeps up to seven
        // digits. 1,500,000 becomes "1,500 K"; 2,000,000,000 is divided twice and becomes "2,000
        // M"; exactly 1,000,000 stays unabbreviated.
        while (amount > 1000000)
        {
            zeros += 3;
            amount /= 1000;
        }

        if (zeros == 0)
        {
            // "N0" adds group separators from the current culture and no decimals.
            return amount.ToString("N0");
        }

        return amount.ToString("N0") + " " + ZerosToNumbericLetter(zeros);
    }

    /// <summary>
    /// Maps a multiple of three from 3 to 30 to its suffix letter; any other count matches no case
    /// and gets no suffix.
    /// </summary>
    public static string ZerosToNumbericLetter(int zeros)
    {
        string numeral = "";

        switch (zeros)
        {
            case 3:
                numeral = "K";
                break;
            case 6:
                numeral = "M";
                break;
            case 9:
                numeral = "B";
                break;
            case 12:
                numeral = "t";
                break;
            case 15:
                numeral = "q";
                break;
            case 18:
                numeral = "Q";
                break;
            case 21:
                numeral = "s";
                break;
            case 24:
                numeral = "S";
                break;
            case 27:
                numeral = "o";
                break;
            case 30:
                numeral = "n";
                break;
        }

        return numeral;
    }
}
