/*
 * Looks up one callsign through a native library and pulls named fields out of the text it
 * returns. Main fills a StringBuilder through LookupCallSign, and AsciiStringParser.parseString
 * then splits that text. The split relies on marker characters with codes 181 and above: each one
 * starts a field and also ends the field before it. The parsed values are keyed by the readable
 * names in the fields table.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace JS8MapV2
{
    /// <summary>
    /// Splits one string into named fields, using single marker characters from the fields table as
    /// separators.
    /// </summary>
    public class AsciiStringParser
    {
        /// <summary>
        /// Any character at or above this code ends the current field. That includes codes 227 to
        /// 250, which have no entry in the fields table.
        /// </summary>
        private char lowestPrefix = (char) 181;
        /// <summary>
        /// Maps each marker character to the output key used for its value. parseString returns
        /// exactly these names as its keys.
        /// </summary>
        public Dictionary<char, string> fields = new Dictionary<char, string> { { Convert.ToChar(181), "Callsign" }, { Convert.ToChar(182), "Class" }, { Convert.ToChar(183), "BmCode" }, { Convert.ToChar(184), "First Name" }, { Convert.ToChar(185), "Middle Name" }, { Convert.ToChar(186), "Last Name" }, { Convert.ToChar(187), "Suffix" }, { Convert.ToChar(188), "Street" }, { Convert.ToChar(189), "Prefix Country" }, { Convert.ToChar(190), "PO Box" }, { Convert.ToChar(191), "City" }, { Convert.ToChar(192), "State/Province" }, { Convert.ToChar(193), "Postal Code" }, { Convert.ToChar(194), "BirthDate" }, { Convert.ToChar(195), "DateFirstIssue" }, { Convert.ToChar(196), "ExpirationDate" }, { Convert.ToChar(197), "ProcessDate" }, { Convert.ToChar(198), "County" }, { Convert.ToChar(199), "Hours" }, { Convert.ToChar(200), "Latitude" }, { Convert.ToChar(201), "Longitude" }, { Convert.ToChar(202), "Grid Square" }, { Convert.ToChar(203), "Area Code" }, { Convert.ToChar(204), "Previous Call" }, { Convert.ToChar(205), "Previous Class" }, { Convert.ToChar(206), "Transaction type" }, { Convert.ToChar(207), "E-mail" }, { Convert.ToChar(208), "QSL Manager" }, { Convert.ToChar(209), "Mailing Address Country" }, { Convert.ToChar(210), "URL" }, { Convert.ToChar(211), "Vanity" }, { Convert.ToChar(212), "Fax Number" }, { Convert.ToChar(213), "Interest profile" }, { Convert.ToChar(214), "Phone Number" }, { Convert.ToChar(215), "FCC Licensee ID" }, { Convert.ToChar(216), "10-10 Number" }, { Convert.ToChar(217), "FCC FRN Number" }, { Convert.ToChar(218), "IOTA Number" }, { Convert.ToChar(219), "FISTS Number" }, { Convert.ToChar(220), "QCWA Number" }, { Convert.ToChar(221), "OOTC Number" }, { Convert.ToChar(222), "FCC License Key" }, { Convert.ToChar(223), "NAQCC Number" }, { Convert.ToChar(224), "SKCC Number" }, { Convert.ToChar(225), "DXCC number" }, { Convert.ToChar(226), "DXCC name" }, { Convert.ToChar(251), "CQ Zone" }, { Convert.ToChar(252), "ITU Zone" }, { Convert.ToChar(253), "Continent" }, { Convert.ToChar(254), "Last edited by" } };

        public Dictionary<string, string> parseString(string input)
        {
            var outputs = new Dictionary<string, string>();

            // Every table entry gets an output key, so callers can index the result by any of
            // these names without a missing-key error.
            List<char> keys = new List<char>(fields.Keys);
            foreach (char key in keys)
            {
                string res = "";

                // find index of key prefix char:
                string fieldName = fields[key];
                // Only the first occurrence of the marker counts. If the marker is absent, the
                // field is stored as an empty string.
                int index = input.IndexOf(key);

                if (index >= 0)
                {
                    index++; // the next char should be the first character of the string

                    // now find the next prefix char.  This indicates the end of the entry.
                    while (index < input.Length)
                    {
                        // For example, with the marker for 181, then "N0CALL", then the marker for
                        // 184, then "Joe", Callsign becomes "N0CALL" and First Name becomes "Joe".
                        // The last field simply runs to the end of the input.
                        if (input[index] >= lowestPrefix)
                        {
                            break;
                        }
                        else
                        {
                            res += input[index];
                            index++;
                        }
                    }

                }

                // add the item to the dictionary:
                outputs[fieldName] = res;
            }

            return outputs;
        }


    }

    class Program
    {
        /// <summary>
        /// Fills buffer with the lookup result for CallSign from the data directory at Path. Length
        /// gives the largest amount of text the caller allows.
        /// </summary>
        [DllImport("C:\\js8mapv2\\hamcal32.dll", CharSet = CharSet.Ansi)]
        public static extern int LookupCallSign(
        [MarshalAs(UnmanagedType.LPStr)] string Path,
        [MarshalAs(UnmanagedType.LPStr)] string CallSign,
        int Length,
        StringBuilder buffer);

        static void Main(string[] args)
        {
            string DatDir = "C:\\ham0\\";
            string CallSign = "N0CALL";
            int maxBufferLength = 20000;
            // The one extra slot of capacity leaves room beyond maxBufferLength for the native
            // side's terminator.
            StringBuilder buffer = new StringBuilder(maxBufferLength + 1);
            LookupCallSign(DatDir, CallSign, maxBufferLength, buffer);
            var result = buffer.ToString();

            var parser = new AsciiStringParser();
            var outputs = parser.parseString(result);
            // These indexers cannot throw, because parseString stores every field name, even when
            // the lookup text lacks that field.
            Console.WriteLine(outputs["First Name"] + " " + outputs["Last Name"] + " " + outputs["Latitude"] + " " + outputs["Longitude"] + " " + outputs["Grid Square"]);
            Console.ReadLine();
        }
    }
}
