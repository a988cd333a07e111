/*
 * Static helpers check numeric strings and turn possibly-null or DBNull values into strings.
 * IsPositiveDecimal first makes sure the text parses and is not negative, then walks each
 * character to count integer and fractional digits against the given limits. No state is shared
 * between the methods.
 */
using System;

namespace Misafen.Common.Util
{
    public class Util
    {

        public static bool IsPositiveDecimal(string numberString, int nIntPLaces, int nDecPlaces)
        {
            try
            {
                // Null or empty input returns false before any parsing is done.
                if (numberString == null || numberString == string.Empty)
                {
                    return false;
                }

                char[] arry = numberString.ToCharArray();
                int ndec = 0;
                int nCountNums = 0;
                int nDecCount = 0;

                if (Convert.ToDouble(numberString) < 0)
                {
                    return false;
                }

                // A lone "0" passes, but a leading zero must be followed by '.' or ',', so "05"
                // fails while "0.5" goes on to the digit checks.
                if (arry[0] == '0' && arry.Length == 1)
                {
                    return true;
                }
                else if (arry[0] == '0' && arry[1] != '.' && arry[1] != ',')
                {
                    return false;
                }

                for (int i = 0; i < arry.Length; i++)
                {
                    if (!Char.IsNumber(arry[i]))
                    {
                        if (Char.IsPunctuation(arry[i]))
                        {
                            // Both '.' and ',' count as the separator, so a second one of either,
                            // as in "1.2,3", fails.
                            if (arry[i] == '.' || arry[i] == ',')
                            {
                                ndec++;
                            }
                            if (ndec >= 2)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Digits before the separator count toward nIntPLaces and digits after it
                        // toward nDecPlaces; with limits 2 and 2, "12.34" passes but "123.4" fails
                        // at its third digit.
                        if (ndec == 0)
                        {
                            nCountNums++;
                        }

                        if (nCountNums > nIntPLaces)
                        {
                            return false;
                        }

                        if (ndec == 1)
                        {
                            nDecCount++;
                            if (nDecCount > nDecPlaces)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //format to return a string from an object
        public static string IsNull(object o)
        {
            return (o == null || o == DBNull.Value) ? "" : o.ToString();
        }

        public static bool IsWholeNumber(string strNumber)
        {
            // Any character outside 0-9, including a sign or a separator, makes the string fail.
            System.Text.RegularExpressions.Regex objNotWholePattern = new System.Text.RegularExpressions.Regex("[^0-9]");

            return !objNotWholePattern.IsMatch(strNumber);
        }

    }
}
