/*
 * Listens on a UDP port named by the first command-line argument, parses each JSON datagram that
 * mentions both CALL and GRID, and keeps one row per callsign in a SQLite table, with a slot
 * number (dup) and a two-letter suffix on the grid so that stations sharing a grid can be told
 * apart. Startup runs in a fixed order: read the port text, fill a table of grid squares to "x,y"
 * text pairs, open the database, create the table and rewrite one fixed row, bind the socket, then
 * loop. One SQLiteCommand serves every statement, and grd2 and DupeNumber carry the last written
 * suffix and slot from one message to the next. Each message's slot comes from the database: a
 * known call gets its stored slot back, and a new call gets a slot derived from how many other
 * stations already hold slots in that grid. The loop ends only when an exception reaches the catch
 * around it.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using System.IO.Ports;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.Common;

namespace GetDataClient
{
    /// <summary>
    /// Everything runs in Main: it builds the grid table, prepares the database, then receives UDP
    /// messages until an exception occurs.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Holds the port text taken from args[0]. Main returns before the parse when no argument
        /// is given, so the empty default is never parsed.
        /// </summary>
        public static string serverPort = "";
        /// <summary>
        /// Main does all the work in one pass: argument check, grid table, database setup, socket
        /// bind and the receive loop. Exceptions thrown before the try, such as from opening the
        /// database file or binding the port, are not caught here and end the process with the
        /// runtime's unhandled-exception report.
        /// </summary>
        static void Main(string[] args)
        {
            // With no arguments there is no port to listen on, so startup ends here.
            if (args == null || args.Length < 1)
            {
                // At this point nothing has been opened or created yet, so returning needs no
                // cleanup.
                Console.WriteLine("unable to launch missing argument");
                return;
            }

            else
            {
                // The first argument is expected to be the UDP port number as text.
                serverPort = args[0];
                 
                if( args.Length > 1)
                {
                     String  callToFollow = args[1];
                }

                // The text is echoed exactly as given, before it is checked as a number, so an
                // argument like "abc" is printed here and only reported as unparsable further
                // down.
                Console.WriteLine("setting port to : " + serverPort);
            }




            // Each key is a four-character grid square and each value is an "x,y" pair of integers
            // held as text. Add throws on a repeated key, so every key in this list must stay
            // unique or startup fails.
            Dictionary<string, string> Maingrid = new Dictionary<string, string>();

            // 661 entries follow, grouped in blocks that share their first three characters, each
            // block's last digit running from 9 downward. Within a block the y value mostly grows
            // as the last digit falls while x changes little. For example, EN09 is at 540,145 and
            // EN00 is at 531,356.
            Maingrid.Add("EN09", "540,145");
            Maingrid.Add("EN08", "539,170");
            Maingrid.Add("EN07", "537,192");
            Maingrid.Add("EN06", "537,218");
            Maingrid.Add("EN05", "534,235");
            Maingrid.Add("EN04", "534,265");
            Maingrid.Add("EN03", "534,293");
            Maingrid.Add("EN02", "534,314");
            Maingrid.Add("EN01", "531,333");
            Maingrid.Add("EN00", "531,356");
            // Each following block with the same two letters sits further right: EN1 lies near x
            // 565 to 570, against 531 to 540 for EN0, and the run continues up to EN9 near x 820
            // to 850.
            Maingrid.Add("EN19", "570,150");
            Maingrid.Add("EN18", "570,170");
            Maingrid.Add("EN17", "570,190");
            Maingrid.Add("EN16", "570,210");
            Maingrid.Add("EN15", "565,240");
            Maingrid.Add("EN14", "565,265");
            Maingrid.Add("EN13", "565,290");
            Maingrid.Add("EN12", "565,315");
            Maingrid.Add("EN11", "565,335");
            Maingrid.Add("EN10", "565,360");
            Maingrid.Add("EN29", "600,145");
            Maingrid.Add("EN28", "600,170");
            Maingrid.Add("EN27", "600,190");
            Maingrid.Add("EN26", "600,210");
            Maingrid.Add("EN25", "600,240");
            Maingrid.Add("EN24", "600,265");
            Maingrid.Add("EN23", "600,290");
            Maingrid.Add("EN22", "600,315");
            Maingrid.Add("EN21", "600,335");
            Maingrid.Add("EN20", "600,360");
            Maingrid.Add("EN39", "630,145");
            Maingrid.Add("EN38", "630,170");
            Maingrid.Add("EN37", "630,190");
            Maingrid.Add("EN36", "630,210");
            Maingrid.Add("EN35", "630,240");
            Maingrid.Add("EN34", "630,265");
            Maingrid.Add("EN33", "630,290");
            Maingrid.Add("EN32", "630,315");
            Maingrid.Add("EN31", "630,335");
            Maingrid.Add("EN30", "630,360");
            Maingrid.Add("EN49", "660,145");
            Maingrid.Add("EN48", "660,170");
            Maingrid.Add("EN47", "660,190");
            Maingrid.Add("EN46", "665,210");
            Maingrid.Add("EN45", "660,240");
            Maingrid.Add("EN44", "660,265");
            Maingrid.Add("EN43", "665,290");
            Maingrid.Add("EN42", "665,315");
            Maingrid.Add("EN41", "670,335");
            Maingrid.Add("EN40", "670,360");
            Maingrid.Add("EN59", "690,145");
            Maingrid.Add("EN58", "690,170");
            Maingrid.Add("EN57", "690,190");
            Maingrid.Add("EN56", "690,210");
            Maingrid.Add("EN55", "690,240");
            Maingrid.Add("EN54", "700,260");
            Maingrid.Add("EN53", "700,290");
            Maingrid.Add("EN52", "700,305");
            Maingrid.Add("EN51", "705,330");
            Maingrid.Add("EN50", "705,355");
            Maingrid.Add("EN69", "725,140");
            Maingrid.Add("EN68", "725,165");
            Maingrid.Add("EN67", "730,185");
            Maingrid.Add("EN66", "730,205");
            Maingrid.Add("EN65", "730,235");
            Maingrid.Add("EN64", "735,255");
            Maingrid.Add("EN63", "740,285");
            Maingrid.Add("EN62", "740,300");
            Maingrid.Add("EN61", "745,325");
            Maingrid.Add("EN60", "745,350");
            Maingrid.Add("EN79", "755,140");
            Maingrid.Add("EN78", "755,165");
            Maingrid.Add("EN77", "755,185");
            Maingrid.Add("EN76", "755,205");
            Maingrid.Add("EN75", "765,250");
            Maingrid.Add("EN74", "770,255");
            Maingrid.Add("EN73", "775,285");
            Maingrid.Add("EN72", "775,300");
            Maingrid.Add("EN71", "780,325");
            Maingrid.Add("EN70", "780,350");
            Maingrid.Add("EN89", "785,135");
            Maingrid.Add("EN88", "790,150");
            Maingrid.Add("EN87", "790,175");
            Maingrid.Add("EN86", "795,200");
            Maingrid.Add("EN85", "795,225");
            Maingrid.Add("EN84", "800,250");
            Maingrid.Add("EN83", "805,275");
            Maingrid.Add("EN82", "810,300");
            Maingrid.Add("EN81", "810,320");
            Maingrid.Add("EN80", "815,340");
            // EN9 is the rightmost EN block, and its x values of 820 to 850 lead straight into
            // FN0, which starts at 850.
            Maingrid.Add("EN99", "820,130");
            Maingrid.Add("EN98", "820,150");
            Maingrid.Add("EN97", "825,175");
            Maingrid.Add("EN96", "830,195");
            Maingrid.Add("EN95", "830,220");
            Maingrid.Add("EN94", "835,250");
            Maingrid.Add("EN93", "840,275");
            Maingrid.Add("EN92", "840,290");
            Maingrid.Add("EN91", "845,315");
            Maingrid.Add("EN90", "850,335");
            // FN0 continues the EN run to the right, so the EN and FN blocks together form one
            // band of steadily rising x values from about 531 to 1095.
            Maingrid.Add("FN09", "850,125");
            Maingrid.Add("FN08", "850,145");
            Maingrid.Add("FN07", "855,165");
            Maingrid.Add("FN06", "860,190");
            Maingrid.Add("FN05", "860,215");
            Maingrid.Add("FN04", "870,240");
            Maingrid.Add("FN03", "875,265");
            Maingrid.Add("FN02", "875,290");
            Maingrid.Add("FN01", "880,310");
            Maingrid.Add("FN00", "885,330");
            Maingrid.Add("FN19", "875,115");
            Maingrid.Add("FN18", "880,140");
            Maingrid.Add("FN17", "885,165");
            Maingrid.Add("FN16", "890,185");
            Maingrid.Add("FN15", "895,205");
            Maingrid.Add("FN14", "900,230");
            Maingrid.Add("FN13", "905,260");
            Maingrid.Add("FN12", "910,285");
            Maingrid.Add("FN11", "915,300");
            Maingrid.Add("FN10", "920,325");
            Maingrid.Add("FN29", "905,115");
            Maingrid.Add("FN28", "910,135");
            Maingrid.Add("FN27", "920,160");
            Maingrid.Add("FN26", "920,180");
            Maingrid.Add("FN25", "925,200");
            Maingrid.Add("FN24", "930,225");
            Maingrid.Add("FN23", "940,250");
            Maingrid.Add("FN22", "940,275");
            Maingrid.Add("FN21", "950,295");
            Maingrid.Add("FN20", "955,315");
            Maingrid.Add("FN39", "940,105");
            Maingrid.Add("FN38", "945,125");
            Maingrid.Add("FN37", "950,150");
            Maingrid.Add("FN36", "955,175");
            Maingrid.Add("FN35", "960,195");
            Maingrid.Add("FN34", "970,215");
            Maingrid.Add("FN33", "970,240");
            Maingrid.Add("FN32", "975,265");
            Maingrid.Add("FN31", "985,285");
            Maingrid.Add("FN30", "990,315");
            Maingrid.Add("FN49", "970,100");
            Maingrid.Add("FN48", "975,115");
            Maingrid.Add("FN47", "980,140");
            Maingrid.Add("FN46", "985,160");
            Maingrid.Add("FN45", "990,190");
            Maingrid.Add("FN44", "1000,210");
            Maingrid.Add("FN43", "1005,235");
            Maingrid.Add("FN42", "1010,260");
            Maingrid.Add("FN41", "1015,280");
            Maingrid.Add("FN40", "1020,300");
            Maingrid.Add("FN59", "1000,90");
            Maingrid.Add("FN58", "1005,110");
            Maingrid.Add("FN57", "1010,135");
            Maingrid.Add("FN56", "1020,155");
            Maingrid.Add("FN55", "1025,175");
            Maingrid.Add("FN54", "1030,200");
            Maingrid.Add("FN53", "1040,225");
            Maingrid.Add("FN52", "1045,245");
            Maingrid.Add("FN51", "1050,265");
            Maingrid.Add("FN50", "1055,295");
            Maingrid.Add("FN69", "1025,80");
            Maingrid.Add("FN68", "1035,100");
            Maingrid.Add("FN67", "1040,125");
            Maingrid.Add("FN66", "1050,145");
            Maingrid.Add("FN65", "1055,165");
            Maingrid.Add("FN64", "1065,190");
            Maingrid.Add("FN63", "1070,215");
            Maingrid.Add("FN62", "1075,235");
            Maingrid.Add("FN61", "1080,260");
            Maingrid.Add("FN60", "1085,280");
            // FN7 has six entries, FN79 down to FN74, and FN8 has only two, FN89 and FN88. Keys
            // outside these lists, such as FN73 or FN87, are not in the table at all.
            Maingrid.Add("FN79", "1055,70");
            Maingrid.Add("FN78", "1060,90");
            Maingrid.Add("FN77", "1070,115");
            Maingrid.Add("FN76", "1075,135");
            Maingrid.Add("FN75", "1085,160");
            // FN74 and FN88 both hold x 1095, the largest x anywhere in the table.
            Maingrid.Add("FN74", "1095,180");
            Maingrid.Add("FN89", "1085,60");
            Maingrid.Add("FN88", "1095,80");
            // The EM blocks sit directly below the EN blocks with the same tens digits. EN00 ends
            // at y 356, and EM09 starts at 530,380, just below it.
            Maingrid.Add("EM09", "530,380");
            Maingrid.Add("EM08", "528,406");
            Maingrid.Add("EM07", "528,432");
            Maingrid.Add("EM06", "526,458");
            Maingrid.Add("EM05", "526,484");
            Maingrid.Add("EM04", "524,510");
            Maingrid.Add("EM03", "524,536");
            Maingrid.Add("EM02", "522,562");
            Maingrid.Add("EM01", "522,570");
            Maingrid.Add("EM00", "520,590");
            Maingrid.Add("EM19", "565,380");
            Maingrid.Add("EM18", "565,406");
            Maingrid.Add("EM17", "565,432");
            Maingrid.Add("EM16", "565,458");
            Maingrid.Add("EM15", "565,478");
            Maingrid.Add("EM14", "565,500");
            Maingrid.Add("EM13", "565,525");
            Maingrid.Add("EM12", "565,550");
            Maingrid.Add("EM11", "565,570");
            Maingrid.Add("EM10", "565,590");
            Maingrid.Add("EM29", "600,380");
            Maingrid.Add("EM28", "600,406");
            Maingrid.Add("EM27", "600,432");
            Maingrid.Add("EM26", "600,458");
            Maingrid.Add("EM25", "600,478");
            Maingrid.Add("EM24", "600,500");
            Maingrid.Add("EM23", "600,525");
            Maingrid.Add("EM22", "600,550");
            Maingrid.Add("EM21", "600,570");
            Maingrid.Add("EM20", "600,590");
            Maingrid.Add("EM39", "640,380");
            Maingrid.Add("EM38", "640,406");
            Maingrid.Add("EM37", "640,432");
            Maingrid.Add("EM36", "640,458");
            Maingrid.Add("EM35", "640,478");
            Maingrid.Add("EM34", "640,500");
            Maingrid.Add("EM33", "640,525");
            Maingrid.Add("EM32", "640,550");
            Maingrid.Add("EM31", "640,570");
            Maingrid.Add("EM30", "640,590");
            Maingrid.Add("EM49", "675,380");
            Maingrid.Add("EM48", "675,406");
            Maingrid.Add("EM47", "675,432");
            Maingrid.Add("EM46", "675,458");
            Maingrid.Add("EM45", "675,478");
            Maingrid.Add("EM44", "680,500");
            Maingrid.Add("EM43", "680,525");
            Maingrid.Add("EM42", "680,550");
            Maingrid.Add("EM41", "680,570");
            Maingrid.Add("EM40", "680,590");
            Maingrid.Add("EM59", "710,380");
            Maingrid.Add("EM58", "710,406");
            Maingrid.Add("EM57", "710,432");
            Maingrid.Add("EM56", "710,458");
            Maingrid.Add("EM55", "715,478");
            Maingrid.Add("EM54", "715,500");
            Maingrid.Add("EM53", "720,525");
            Maingrid.Add("EM52", "720,550");
            Maingrid.Add("EM51", "725,570");
            Maingrid.Add("EM50", "725,590");
            Maingrid.Add("EM69", "750,375");
            Maingrid.Add("EM68", "750,400");
            Maingrid.Add("EM67", "750,425");
            Maingrid.Add("EM66", "750,445");
            Maingrid.Add("EM65", "755,465");
            Maingrid.Add("EM64", "755,485");
            Maingrid.Add("EM63", "755,505");
            Maingrid.Add("EM62", "755,545");
            Maingrid.Add("EM61", "760,565");
            Maingrid.Add("EM60", "760,585");
            Maingrid.Add("EM79", "775,370");
            Maingrid.Add("EM78", "780,395");
            Maingrid.Add("EM77", "780,420");
            Maingrid.Add("EM76", "785,445");
            Maingrid.Add("EM75", "785,467");
            Maingrid.Add("EM74", "790,490");
            Maingrid.Add("EM73", "790,485");
            Maingrid.Add("EM72", "790,525");
            Maingrid.Add("EM71", "790,565");
            Maingrid.Add("EM70", "800,580");
            Maingrid.Add("EM89", "815,365");
            Maingrid.Add("EM88", "815,390");
            Maingrid.Add("EM87", "820,415");
            Maingrid.Add("EM86", "825,440");
            Maingrid.Add("EM85", "825,460");
            Maingrid.Add("EM84", "830,485");
            Maingrid.Add("EM83", "835,510");
            Maingrid.Add("EM82", "835,530");
            Maingrid.Add("EM81", "840,555");
            Maingrid.Add("EM80", "840,575");
            Maingrid.Add("EM99", "850,360");
            Maingrid.Add("EM98", "850,380");
            Maingrid.Add("EM97", "855,400");
            Maingrid.Add("EM96", "855,425");
            Maingrid.Add("EM95", "860,450");
            Maingrid.Add("EM94", "860,470");
            Maingrid.Add("EM93", "865,500");
            Maingrid.Add("EM92", "875,525");
            Maingrid.Add("EM91", "880,550");
            Maingrid.Add("EM90", "885,575");
            // FM has four blocks, FM0 to FM3, each of ten entries. They continue the EM rows to
            // the right in the same way that FN continues EN.
            Maingrid.Add("FM09", "890,360");
            Maingrid.Add("FM08", "890,380");
            Maingrid.Add("FM07", "895,404");
            Maingrid.Add("FM06", "895,430");
            Maingrid.Add("FM05", "900,450");
            Maingrid.Add("FM04", "905,475");
            Maingrid.Add("FM03", "910,500");
            Maingrid.Add("FM02", "915,520");
            Maingrid.Add("FM01", "915,545");
            Maingrid.Add("FM00", "925,565");
            Maingrid.Add("FM19", "920,350");
            Maingrid.Add("FM18", "920,370");
            Maingrid.Add("FM17", "929,400");
            Maingrid.Add("FM16", "930,420");
            Maingrid.Add("FM15", "935,440");
            Maingrid.Add("FM14", "945,465");
            Maingrid.Add("FM13", "945,490");
            Maingrid.Add("FM12", "950,515");
            Maingrid.Add("FM11", "960,540");
            Maingrid.Add("FM10", "965,560");
            Maingrid.Add("FM29", "955,345");
            Maingrid.Add("FM28", "957,368");
            Maingrid.Add("FM27", "965,390");
            Maingrid.Add("FM26", "970,415");
            Maingrid.Add("FM25", "975,435");
            Maingrid.Add("FM24", "982,465");
            Maingrid.Add("FM23", "980,480");
            Maingrid.Add("FM22", "990,505");
            Maingrid.Add("FM21", "995,530");
            Maingrid.Add("FM20", "1000,550");
            Maingrid.Add("FM39", "990,335");
            Maingrid.Add("FM38", "995,355");
            Maingrid.Add("FM37", "1000,380");
            Maingrid.Add("FM36", "1005,405");
            Maingrid.Add("FM35", "1010,425");
            Maingrid.Add("FM34", "1015,450");
            Maingrid.Add("FM33", "1020,470");
            Maingrid.Add("FM32", "1025,495");
            Maingrid.Add("FM31", "1030,520");
            Maingrid.Add("FM30", "1035,535");
            // The EL blocks are shorter. EL0 to EL3 hold four entries each, with last digits 9
            // down to 6. EL4 to EL9 hold five each, with last digits 9 down to 5, giving 46
            // entries in all.
            Maingrid.Add("EL09", "520,620");
            Maingrid.Add("EL08", "520,640");
            Maingrid.Add("EL07", "520,660");
            Maingrid.Add("EL06", "520,685");
            Maingrid.Add("EL19", "565,620");
            Maingrid.Add("EL18", "565,640");
            Maingrid.Add("EL17", "565,665");
            Maingrid.Add("EL16", "565,685");
            Maingrid.Add("EL29", "605,620");
            Maingrid.Add("EL28", "605,640");
            Maingrid.Add("EL27", "605,665");
            Maingrid.Add("EL26", "605,685");
            Maingrid.Add("EL39", "645,620");
            Maingrid.Add("EL38", "645,640");
            Maingrid.Add("EL37", "645,665");
            Maingrid.Add("EL36", "645,685");
            Maingrid.Add("EL49", "685,620");
            Maingrid.Add("EL48", "685,640");
            Maingrid.Add("EL47", "685,660");
            Maingrid.Add("EL46", "690,685");
            // EL45 and EL55 share the largest y in the table, 705.
            Maingrid.Add("EL45", "690,705");
            Maingrid.Add("EL59", "730,615");
            Maingrid.Add("EL58", "730,635");
            Maingrid.Add("EL57", "730,655");
            Maingrid.Add("EL56", "730,680");
            Maingrid.Add("EL55", "730,705");
            Maingrid.Add("EL69", "770,610");
            Maingrid.Add("EL68", "771,625");
            Maingrid.Add("EL67", "772,650");
            Maingrid.Add("EL66", "774,675");
            Maingrid.Add("EL65", "775,700");
            Maingrid.Add("EL79", "805,605");
            Maingrid.Add("EL78", "810,635");
            Maingrid.Add("EL77", "810,655");
            Maingrid.Add("EL76", "810,675");
            Maingrid.Add("EL75", "815,700");
            Maingrid.Add("EL89", "845,600");
            Maingrid.Add("EL88", "845,625");
            Maingrid.Add("EL87", "850,650");
            Maingrid.Add("EL86", "855,670");
            Maingrid.Add("EL85", "855,690");
            Maingrid.Add("EL99", "885,600");
            Maingrid.Add("EL98", "890,620");
            Maingrid.Add("EL97", "890,640");
            Maingrid.Add("EL96", "895,665");
            Maingrid.Add("EL95", "900,685");
            // DL starts with a single entry and then widens. DL2 has one entry, DL3 two, DL4
            // three, DL5 and DL6 four each, DL7 five, and DL8 and DL9 four each, 27 in all. Its x
            // values climb from 200 to 480, toward the EL blocks that begin at 520.
            Maingrid.Add("DL29", "200,580");
            Maingrid.Add("DL39", "235,585");
            Maingrid.Add("DL38", "235,610");
            Maingrid.Add("DL49", "275,595");
            Maingrid.Add("DL48", "270,620");
            Maingrid.Add("DL47", "270,640");
            Maingrid.Add("DL59", "320,600");
            Maingrid.Add("DL58", "315,635");
            Maingrid.Add("DL57", "315,655");
            Maingrid.Add("DL56", "310,670");
            Maingrid.Add("DL69", "360,605");
            Maingrid.Add("DL68", "355,620");
            Maingrid.Add("DL67", "355,650");
            Maingrid.Add("DL66", "350,675");
            Maingrid.Add("DL79", "400,610");
            Maingrid.Add("DL78", "400,630");
            Maingrid.Add("DL77", "395,645");
            Maingrid.Add("DL76", "395,665");
            Maingrid.Add("DL75", "390,680");
            Maingrid.Add("DL89", "440,610");
            Maingrid.Add("DL88", "440,640");
            Maingrid.Add("DL87", "435,660");
            Maingrid.Add("DL86", "430,680");
            Maingrid.Add("DL99", "480,620");
            Maingrid.Add("DL98", "480,645");
            Maingrid.Add("DL97", "475,665");
            Maingrid.Add("DL96", "475,685");
            // In the D blocks x mostly falls as y rises; DM09 is at 175,335 and DM00 at 120,540.
            // In the F blocks x mostly rises instead; FM09 is at 890,360 and FM00 at 925,565.
            Maingrid.Add("DM09", "175,335");
            Maingrid.Add("DM08", "170,355");
            Maingrid.Add("DM07", "165,375");
            Maingrid.Add("DM06", "160,400");
            Maingrid.Add("DM05", "150,425");
            Maingrid.Add("DM04", "140,450");
            Maingrid.Add("DM03", "130,475");
            Maingrid.Add("DM02", "130,500");
            Maingrid.Add("DM01", "120,520");
            Maingrid.Add("DM00", "120,540");
            Maingrid.Add("DM19", "210,340");
            Maingrid.Add("DM18", "205,365");
            Maingrid.Add("DM17", "200,390");
            Maingrid.Add("DM16", "195,415");
            Maingrid.Add("DM15", "190,435");
            Maingrid.Add("DM14", "185,460");
            Maingrid.Add("DM13", "180,485");
            Maingrid.Add("DM12", "170,505");
            Maingrid.Add("DM11", "165,530");
            Maingrid.Add("DM10", "160,550");
            Maingrid.Add("DM29", "245,350");
            Maingrid.Add("DM28", "245,375");
            Maingrid.Add("DM27", "240,400");
            Maingrid.Add("DM26", "235,420");
            Maingrid.Add("DM25", "230,440");
            Maingrid.Add("DM24", "225,470");
            Maingrid.Add("DM23", "220,500");
            Maingrid.Add("DM22", "215,520");
            Maingrid.Add("DM21", "210,540");
            Maingrid.Add("DM20", "200,560");
            Maingrid.Add("DM39", "280,355");
            Maingrid.Add("DM38", "275,375");
            Maingrid.Add("DM37", "270,400");
            Maingrid.Add("DM36", "265,425");
            Maingrid.Add("DM35", "260,450");
            Maingrid.Add("DM34", "255,470");
            Maingrid.Add("DM33", "250,490");
            Maingrid.Add("DM32", "255,510");
            Maingrid.Add("DM31", "250,545");
            Maingrid.Add("DM30", "240,565");
            Maingrid.Add("DM49", "315,365");
            Maingrid.Add("DM48", "310,390");
            Maingrid.Add("DM47", "305,415");
            Maingrid.Add("DM46", "300,430");
            Maingrid.Add("DM45", "300,455");
            Maingrid.Add("DM44", "295,480");
            Maingrid.Add("DM43", "290,505");
            Maingrid.Add("DM42", "285,525");
            Maingrid.Add("DM41", "285,550");
            Maingrid.Add("DM40", "280,575");
            Maingrid.Add("DM59", "350,365");
            Maingrid.Add("DM58", "345,390");
            Maingrid.Add("DM57", "340,415");
            Maingrid.Add("DM56", "340,435");
            Maingrid.Add("DM55", "335,460");
            Maingrid.Add("DM54", "335,520");
            Maingrid.Add("DM53", "330,540");
            Maingrid.Add("DM52", "325,560");
            Maingrid.Add("DM51", "325,570");
            Maingrid.Add("DM50", "320,580");
            Maingrid.Add("DM69", "385,370");
            Maingrid.Add("DM68", "380,400");
            Maingrid.Add("DM67", "380,425");
            Maingrid.Add("DM66", "375,445");
            Maingrid.Add("DM65", "375,465");
            Maingrid.Add("DM64", "370,490");
            Maingrid.Add("DM63", "365,510");
            Maingrid.Add("DM62", "365,530");
            Maingrid.Add("DM61", "365,555");
            Maingrid.Add("DM60", "360,585");
            Maingrid.Add("DM79", "420,375");
            Maingrid.Add("DM78", "417,400");
            Maingrid.Add("DM77", "415,420");
            Maingrid.Add("DM76", "415,445");
            Maingrid.Add("DM75", "413,470");
            Maingrid.Add("DM74", "410,495");
            Maingrid.Add("DM73", "410,520");
            Maingrid.Add("DM72", "405,540");
            Maingrid.Add("DM71", "400,560");
            Maingrid.Add("DM70", "400,585");
            Maingrid.Add("DM89", "455,375");
            Maingrid.Add("DM88", "455,400");
            Maingrid.Add("DM87", "450,425");
            Maingrid.Add("DM86", "450,450");
            Maingrid.Add("DM85", "450,475");
            Maingrid.Add("DM84", "448,500");
            Maingrid.Add("DM83", "447,520");
            Maingrid.Add("DM82", "445,540");
            Maingrid.Add("DM81", "443,565");
            Maingrid.Add("DM80", "440,590");
            Maingrid.Add("DM99", "495,380");
            Maingrid.Add("DM98", "490,405");
            Maingrid.Add("DM97", "490,425");
            Maingrid.Add("DM96", "490,450");
            Maingrid.Add("DM95", "485,475");
            Maingrid.Add("DM94", "485,500");
            Maingrid.Add("DM93", "485,525");
            Maingrid.Add("DM92", "483,545");
            Maingrid.Add("DM91", "483,570");
            Maingrid.Add("DM90", "482,590");
            // The DN blocks fill the rows above DM with ten entries each. DN99 at 505,145 sits
            // just left of EN09 at 540,145, so the DN, EN and FN top rows line up across the whole
            // width.
            Maingrid.Add("DN09", "230,105");
            Maingrid.Add("DN08", "225,130");
            Maingrid.Add("DN07", "220,150");
            Maingrid.Add("DN06", "215,170");
            Maingrid.Add("DN05", "205,195");
            Maingrid.Add("DN04", "200,220");
            Maingrid.Add("DN03", "195,240");
            Maingrid.Add("DN02", "190,265");
            Maingrid.Add("DN01", "185,285");
            Maingrid.Add("DN00", "180,310");
            Maingrid.Add("DN19", "255,115");
            Maingrid.Add("DN18", "255,135");
            Maingrid.Add("DN17", "250,160");
            Maingrid.Add("DN16", "245,180");
            Maingrid.Add("DN15", "240,205");
            Maingrid.Add("DN14", "235,225");
            Maingrid.Add("DN13", "230,250");
            Maingrid.Add("DN12", "235,275");
            Maingrid.Add("DN11", "220,295");
            Maingrid.Add("DN10", "215,320");
            Maingrid.Add("DN29", "290,120");
            Maingrid.Add("DN28", "285,140");
            Maingrid.Add("DN27", "280,165");
            Maingrid.Add("DN26", "275,185");
            Maingrid.Add("DN25", "270,210");
            Maingrid.Add("DN24", "265,235");
            Maingrid.Add("DN23", "260,255");
            Maingrid.Add("DN22", "255,280");
            Maingrid.Add("DN21", "250,300");
            Maingrid.Add("DN20", "250,325");
            Maingrid.Add("DN39", "320,125");
            Maingrid.Add("DN38", "315,150");
            Maingrid.Add("DN37", "310,175");
            Maingrid.Add("DN36", "305,190");
            Maingrid.Add("DN35", "300,215");
            Maingrid.Add("DN34", "300,240");
            Maingrid.Add("DN33", "297,265");
            Maingrid.Add("DN32", "290,290");
            Maingrid.Add("DN31", "288,310");
            Maingrid.Add("DN30", "283,330");
            Maingrid.Add("DN49", "350,130");
            Maingrid.Add("DN48", "348,155");
            Maingrid.Add("DN47", "343,175");
            Maingrid.Add("DN46", "340,200");
            Maingrid.Add("DN45", "335,220");
            Maingrid.Add("DN44", "330,245");
            Maingrid.Add("DN43", "330,270");
            Maingrid.Add("DN42", "325,290");
            Maingrid.Add("DN41", "320,310");
            Maingrid.Add("DN40", "320,340");
            Maingrid.Add("DN59", "380,140");
            Maingrid.Add("DN58", "380,160");
            Maingrid.Add("DN57", "375,180");
            Maingrid.Add("DN56", "373,200");
            Maingrid.Add("DN55", "370,230");
            Maingrid.Add("DN54", "365,250");
            Maingrid.Add("DN53", "365,275");
            Maingrid.Add("DN52", "360,300");
            Maingrid.Add("DN51", "355,320");
            Maingrid.Add("DN50", "350,340");
            Maingrid.Add("DN69", "410,140");
            Maingrid.Add("DN68", "408,160");
            Maingrid.Add("DN67", "407,185");
            Maingrid.Add("DN66", "403,205");
            Maingrid.Add("DN65", "400,230");
            Maingrid.Add("DN64", "400,255");
            Maingrid.Add("DN63", "395,280");
            Maingrid.Add("DN62", "390,300");
            Maingrid.Add("DN61", "390,320");
            Maingrid.Add("DN60", "388,350");
            Maingrid.Add("DN79", "440,140");
            Maingrid.Add("DN78", "440,165");
            Maingrid.Add("DN77", "440,185");
            Maingrid.Add("DN76", "435,210");
            Maingrid.Add("DN75", "435,235");
            Maingrid.Add("DN74", "430,260");
            Maingrid.Add("DN73", "430,280");
            Maingrid.Add("DN72", "430,305");
            Maingrid.Add("DN71", "425,325");
            Maingrid.Add("DN70", "420,350");
            Maingrid.Add("DN89", "470,145");
            Maingrid.Add("DN88", "475,165");
            Maingrid.Add("DN87", "472,190");
            Maingrid.Add("DN86", "470,210");
            Maingrid.Add("DN85", "467,235");
            Maingrid.Add("DN84", "465,260");
            Maingrid.Add("DN83", "465,285");
            Maingrid.Add("DN82", "463,308");
            Maingrid.Add("DN81", "462,330");
            Maingrid.Add("DN80", "460,355");
            Maingrid.Add("DN99", "505,145");
            Maingrid.Add("DN98", "503,170");
            Maingrid.Add("DN97", "502,190");
            Maingrid.Add("DN96", "502,215");
            Maingrid.Add("DN95", "500,240");
            Maingrid.Add("DN94", "500,265");
            Maingrid.Add("DN93", "497,287");
            Maingrid.Add("DN92", "495,310");
            Maingrid.Add("DN91", "495,332");
            Maingrid.Add("DN90", "495,357");
            // CN5 holds six entries, CN59 down to CN54, and CN6 to CN9 hold ten each, 46 in all.
            // CN59 at 80,60 shares the smallest y in the table with FN89.
            Maingrid.Add("CN59", "80,60");
            Maingrid.Add("CN58", "73,83");
            Maingrid.Add("CN57", "65,107");
            Maingrid.Add("CN56", "58,127");
            Maingrid.Add("CN55", "50,150");
            Maingrid.Add("CN54", "45,170");
            Maingrid.Add("CN69", "110,70");
            Maingrid.Add("CN68", "105,95");
            Maingrid.Add("CN67", "95,115");
            Maingrid.Add("CN66", "87,135");
            Maingrid.Add("CN65", "79,162");
            Maingrid.Add("CN64", "72,181");
            Maingrid.Add("CN63", "64,203");
            Maingrid.Add("CN62", "57,227");
            Maingrid.Add("CN61", "48,248");
            Maingrid.Add("CN60", "42,272");
            Maingrid.Add("CN79", "135,80");
            Maingrid.Add("CN78", "130,100");
            Maingrid.Add("CN77", "125,125");
            Maingrid.Add("CN76", "117,150");
            Maingrid.Add("CN75", "110,175");
            Maingrid.Add("CN74", "104,193");
            Maingrid.Add("CN73", "95,213");
            Maingrid.Add("CN72", "90,235");
            Maingrid.Add("CN71", "80,260");
            Maingrid.Add("CN70", "75,280");
            Maingrid.Add("CN89", "170,90");
            Maingrid.Add("CN88", "165,110");
            Maingrid.Add("CN87", "153,135");
            Maingrid.Add("CN86", "150,160");
            Maingrid.Add("CN85", "140,180");
            Maingrid.Add("CN84", "135,200");
            Maingrid.Add("CN83", "127,226");
            Maingrid.Add("CN82", "120,245");
            Maingrid.Add("CN81", "115,270");
            Maingrid.Add("CN80", "110,290");
            Maingrid.Add("CN99", "200,100");
            Maingrid.Add("CN98", "193,120");
            Maingrid.Add("CN97", "187,143");
            Maingrid.Add("CN96", "180,165");
            Maingrid.Add("CN95", "175,190");
            Maingrid.Add("CN94", "167,212");
            Maingrid.Add("CN93", "160,235");
            Maingrid.Add("CN92", "157,255");
            Maingrid.Add("CN91", "150,280");
            Maingrid.Add("CN90", "145,300");
            // The CM blocks grow from two entries (CM69, CM68) through four and eight to ten for
            // CM9, 24 in all. CM68 at 24,315 holds the smallest x in the table.
            Maingrid.Add("CM69", "35,293");
            Maingrid.Add("CM68", "24,315");
            Maingrid.Add("CM79", "68,305");
            Maingrid.Add("CM78", "60,325");
            Maingrid.Add("CM77", "50,350");
            Maingrid.Add("CM76", "45,375");
            Maingrid.Add("CM89", "100,315");
            Maingrid.Add("CM88", "93,338");
            Maingrid.Add("CM87", "86,360");
            Maingrid.Add("CM86", "80,385");
            Maingrid.Add("CM85", "75,405");
            Maingrid.Add("CM84", "67,430");
            Maingrid.Add("CM83", "60,450");
            Maingrid.Add("CM82", "53,473");
            Maingrid.Add("CM99", "135,325");
            Maingrid.Add("CM98", "130,350");
            Maingrid.Add("CM97", "123,372");
            Maingrid.Add("CM96", "117,398");
            Maingrid.Add("CM95", "105,415");
            Maingrid.Add("CM94", "105,440");
            Maingrid.Add("CM93", "100,465");
            Maingrid.Add("CM92", "93,486");
            Maingrid.Add("CM91", "87,508");
            // Across all entries, x runs from 24 (CM68) to 1095 (FN74, FN88) and y runs from 60
            // (CN59, FN89) to 705 (EL45, EL55).
            Maingrid.Add("CM90", "80,530");

            // The same path is written again in the CreateFile call below. Changing one copy
            // without the other makes the two refer to different files.
            SQLiteConnection conn = new SQLiteConnection("data source=c:\\js8mapv2\\radio.db3");

            if (conn.ConnectionString == null)
            {
                SQLiteConnection.CreateFile("c:\\js8mapv2\\radio.db3");

            }    //Creating DB

            // By default System.Data.SQLite creates the database file on Open if it is missing.
            // The directory must already exist, or Open throws.
            conn.Open();                    // Opening DB

            // This single command object is used for every statement for the life of the process.
            // Each use replaces CommandText and clears Parameters before adding its own values. A
            // new query that skipped the Clear would carry the previous statement's parameters
            // along with its own.
            SQLiteCommand cmd = new SQLiteCommand(conn);



            // The initial values here only feed the seed row. grd2 and DupeNumber are overwritten
            // by each later write.
            string Callsign = "ZALLELIN", grd = "EN83", grd2 = "EN83hg";
            // id 1 pins the fixed row to the same primary key on every start, and DupeNumber 0
            // becomes that row's dup value.
            int id = 1, DupeNumber = 0;
            // 805 and 275 are the same pair the grid table holds for EN83, which is the grid
            // written into this row.
            string xx = "805", yy = "275";
            // These integers are parsed from the same text that the seed row stores in X and Y.
            int x = Convert.ToInt32(xx), y = Convert.ToInt32(yy);
            // This timestamp uses local time in the same text format used for every later row.
            // Stored values therefore sort as text in time order.
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");




            // Call is UNIQUE, which is what makes every later INSERT OR REPLACE keyed on the
            // callsign. dup holds the slot number and grid2 holds the grid plus its suffix.
            cmd.CommandText = "CREATE TABLE IF NOT EXISTS  Radio_Data(id INTEGER PRIMARY KEY, Call TEXT NOT NULL UNIQUE, Grid TEXT, UTC TEXT, X INT, Y INT, dup INTEGER, grid2 TEXT)";
            // IF NOT EXISTS keeps rows from earlier runs. Slots handed out before a restart are
            // therefore still found by the call lookups afterwards.
            cmd.ExecuteNonQuery();
            // A fixed row with id 1 is written on every start. INSERT OR REPLACE overwrites it
            // each time instead of failing on the UNIQUE call or the primary key. This is the only
            // insert that fills X and Y.
            cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(id, Call, Grid, UTC, X, Y, dup, grid2 ) VALUES('" + id + "','" + Callsign + "','" + grd + "','" + time + "','" + xx + "','" + yy + "', '" + DupeNumber + "','" + grd2 + "')";
            // With dup 0, this row fails every dup > 0 filter used later. It is never counted as a
            // station in EN83, and its call is never treated as already known.
            cmd.ExecuteNonQuery();

            int port;

            // If parsing fails, port is left at 0. UdpClient(0) then binds to a port chosen by the
            // system, which the sending program will not know.
            bool result = Int32.TryParse(serverPort, out port);
            // Success only means the text is a valid Int32. A value outside 0 to 65535 still
            // passes here and then makes the IPEndPoint or UdpClient constructor throw, outside
            // the try block.
            if (result)
            {
                Console.WriteLine("successful port conversion");
            }
            else
            {
                Console.WriteLine("Int32.TryParse could not parse '" + serverPort + "' to an int.");
            }

            // The address and port given here only form the starting value of the ref argument,
            // which Receive replaces on every call.
            IPEndPoint ep = new IPEndPoint(IPAddress.Any, port);
            // Binding throws if another process already holds this UDP port. That happens before
            // the try block, so it is not caught there.
            UdpClient socket = new UdpClient(port);
            // The catch prints only the exception's message and waits for Enter, after which Main
            // returns. A single malformed datagram or failed SQL statement therefore stops all
            // further receiving.
            try
            {
                int callLengthErrors = 0;
                // Unlike callLengthErrors, gridLengthErrors and incompleteMessages are never
                // reset, so they count over the whole run.
                int gridLengthErrors = 0;
                int incompleteMessages = 0;

                // The loop never exits on its own; the only way out is an exception.
                while (true)
                {
               
                    // callLengthErrors is for the message at hand.
                    callLengthErrors = 0;
                    // Receive blocks until a datagram arrives and overwrites ep with the sender's
                    // address. Because of this, messages from any host are accepted.
                    byte[] buffer = socket.Receive(ref ep);
                    // ASCII decoding turns every byte above 127 into '?'. Non-ASCII characters in
                    // a call or grid therefore arrive altered.
                    string messageText = Encoding.ASCII.GetString(buffer);

                    // These checks look at the raw text, are case-sensitive, and run before any
                    // parsing. Any datagram without both words is dropped without being parsed.
                    if (messageText.Contains("CALL"))
                    {

                        // Both words only have to appear somewhere in the text, not necessarily as
                        // keys. A datagram whose values happen to contain them also reaches the
                        // JSON parse. Non-JSON text containing both words makes DeserializeObject
                        // throw, which ends the loop.
                        if (messageText.Contains("GRID"))
                        {
                            
                            // The parsed object is dynamic, so a missing or misspelled member is
                            // only detected at run time.
                            dynamic json = JsonConvert.DeserializeObject(messageText);

                            // If the message has no "params" object, json["params"] is null and
                            // reading .CALL throws. That exception ends the receive loop through
                            // the catch below.
                            string OUTFROMCALL = json["params"].CALL;
                            string OUTFROMGRID = json["params"].GRID;

                            // If the params object lacks CALL or GRID, the dynamic lookup yields
                            // null. The message is then only counted in incompleteMessages and
                            // skipped.
                            if (OUTFROMCALL == null || OUTFROMGRID == null)
                            {
                                // No row is written and nothing is printed for such a message.
                                // Control goes straight back to the next Receive.
                                incompleteMessages = incompleteMessages + 1;
                            }

                            else

                            {
                                // The time is taken once per message, so every row written for
                                // that message gets the same timestamp.
                                string timeafter = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                                // Both lengths are taken before spaces are stripped. The grid
                                // count is adjusted by hand below, while the call length is used
                                // as received.
                                int lengthCALL = OUTFROMCALL.Length;
                                // Together with the presence of a space, this length picks the
                                // branch. "EN83" takes the last branch. "EN83hg" without a space
                                // takes the middle branch and is not written. "EN83 hg" takes the
                                // space branch, becomes "EN83hg" with a count of 6, and is still
                                // written.
                                int lengthGRID = OUTFROMGRID.Length;

                                // The length printed here is measured before any validation,
                                // including for calls that will later be rejected.
                                Console.WriteLine("\n here is the call & length : " + OUTFROMCALL + " : " + lengthCALL.ToString());

                                // Grids that arrive with a space take this branch. Grids without
                                // one are split between the two branches below by length.
                                if (OUTFROMGRID.Contains(" "))
                                {
                                    // Only the space character is removed. Tabs or other
                                    // whitespace stay in the grid, count toward its length and are
                                    // stored.
                                    OUTFROMGRID = OUTFROMGRID.Replace(" ", string.Empty);
                                    // Replace removes every space, but only one is subtracted
                                    // here. The count matches the trimmed string only when the
                                    // grid held exactly one space. For example, "EN83 " has length
                                    // 5 and becomes "EN83" with a count of 4.
                                    lengthGRID = lengthGRID - 1;

                                    // gridLengthErrors only counts grids whose length is not 4. The
                                    // write below is gated on callLengthErrors, not on
                                    // gridLengthErrors, so a grid of the wrong length is still
                                    // stored on this path.
                                    if (!lengthGRID.Equals(4))
                                    {
                                        gridLengthErrors = gridLengthErrors + 1;
                                    }

                                    // A call shorter than 4 characters raises callLengthErrors here
                                    // but is not longer than 6, so it still enters the else branch
                                    // below. The callLengthErrors == 0 check in that branch is what
                                    // stops the write.
                                    if (lengthCALL < 4)
                                    {
                                        callLengthErrors = callLengthErrors + 1;
                                    }

                                    // Calls longer than 6 characters are rejected here and never
                                    // reach the slot lookup.
                                    if (lengthCALL > 6)
                                    {
                                        Console.WriteLine("failed call long1 =" + lengthCALL.ToString());
                                        // The write sits in the else of this if, so a call longer
                                        // than 6 characters never gets past this point, whatever
                                        // the counter holds.
                                        callLengthErrors = callLengthErrors + 1;
                                    }

                                    else

                                    {


                                        // callLengthErrors is reset for each message, so only this
                                        // message's call can stop the database write.
                                        if (callLengthErrors == 0)
                                        {
                                            // duplicateCounter becomes the switch selector. For a
                                            // new call it is the count of other stations in the
                                            // grid plus one, and for a known call it is the stored
                                            // dup minus one.
                                            int duplicateCounter;
                                            string dupeNumber = "";

                                            // LIKE in SQLite ignores ASCII case and treats % and _
                                            // in the call text as wildcards. So "k1abc" matches a
                                            // stored "K1ABC", and a call containing _ can match
                                            // other calls.
                                            cmd.CommandText = "SELECT count(Call) FROM Radio_Data WHERE Call like @call AND dup > 0 ";
                                            // Clear comes first because the shared command still
                                            // holds the five parameters from the previous
                                            // message's insert.
                                            cmd.Parameters.Clear();
                                            // The call is bound exactly as received, with no
                                            // trimming or case change. The stored row therefore
                                            // keeps the sender's casing, even though the LIKE
                                            // lookups ignore ASCII case.
                                            cmd.Parameters.AddWithValue("@call", OUTFROMCALL);

                                            // count(Call) comes back from System.Data.SQLite as a
                                            // boxed 64-bit integer, so it is converted before the
                                            // comparison with zero.
                                            if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
                                            {

                                                // This zero is overwritten by the count result a few
                                                // lines down, so only the query decides the counter.
                                                duplicateCounter = 0;

                                                // For a call not yet stored, the slot comes from
                                                // counting the other calls already in the same grid
                                                // with dup above zero, then adding one. For example,
                                                // two other stations in the grid give a count of 2,
                                                // a counter of 3, and therefore dup 4 "ll". A grid
                                                // with no other stations gives a counter of 1 and
                                                // dup 2 "mo", not the default. Seven others give a
                                                // counter of 8, which wraps to the default dup 1
                                                // "mm".
                                                cmd.CommandText = "SELECT count(Grid) FROM Radio_Data WHERE Grid like @grid AND Call NOT LIKE @call AND dup > 0 ";
                                                cmd.Parameters.Clear();
                                                // The grid bound here is the space-stripped text, so
                                                // a grid sent as "EN83 " is counted together with
                                                // rows stored as "EN83".
                                                cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                // A count with no GROUP BY returns exactly one row,
                                                // so ToString gives digits such as "2" and the
                                                // conversion below never meets an empty value.
                                                dupeNumber = cmd.ExecuteScalar().ToString();

                                                // The printed value is the raw count, one less than
                                                // the counter the switch receives.
                                                Console.WriteLine("here is result after not finding call in db add 1 to this " + dupeNumber);

                                                duplicateCounter = Convert.ToInt32(dupeNumber);
                                                duplicateCounter = duplicateCounter + 1;
                                            }

                                            else
                                            {
                                                // For a known call, the stored dup value minus one
                                                // is fed to the switch. That lands on the case that
                                                // writes the same dup value again, so a repeat
                                                // message keeps the station's slot. If LIKE matches
                                                // several rows, ExecuteScalar returns the first
                                                // row's value.
                                                cmd.CommandText = "SELECT (dup) FROM Radio_Data WHERE Call like @call";
                                                cmd.Parameters.Clear();
                                                // The grid in the new message plays no part in this
                                                // lookup. A station that reports a different grid
                                                // keeps the dup it already had; for example, dup 3
                                                // in EN83 is written again as dup 3 with "ml" when
                                                // the station next reports FN20.
                                                cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                // Unlike the count query, this select has no dup > 0
                                                // filter, so the first matching row is read whatever
                                                // its dup value.
                                                dupeNumber = cmd.ExecuteScalar().ToString();
                                                Console.WriteLine("here is dup number after finding call in db " + dupeNumber);
                                                duplicateCounter = Convert.ToInt32(dupeNumber);
                                                // A stored dup of 1 becomes 0 here and reaches the
                                                // default case, which writes dup 1 "mm" again. A
                                                // stored dup of 8 becomes 7 and is written again as
                                                // 8 "nn".
                                                duplicateCounter = duplicateCounter - 1;
                                                // The leading 1 in this output marks the
                                                // space-stripped path. The matching print on the
                                                // other path uses 2, which shows which branch
                                                // handled a message.
                                                Console.WriteLine("\n\n 1 " + OUTFROMCALL + " " + OUTFROMGRID + "Dup #" + dupeNumber);
                                            }


                                            // The slot rule maps duplicateCounter to a dup value
                                            // and a two-letter suffix on the grid. Counter 1 gives
                                            // dup 2 "mo", 2 gives 3 "ml", 3 gives 4 "ll", 4 gives
                                            // 5 "lm", 5 gives 6 "ln", 6 gives 7 "mn", and 7 gives
                                            // 8 "nn". Any other value, including 0, negatives and
                                            // 8 or more, falls to default with dup 1 "mm". Each
                                            // dup value is exactly its counter plus one, so a call
                                            // that is already stored gets its own slot back. For
                                            // example, a stored dup of 4 is read back, becomes
                                            // counter 3, and is written again as dup 4 with "ll".
                                            switch (duplicateCounter)

                                            {

                                                case 1:
                                                    // grd2 is shared with the seed row and holds the
                                                    // last suffix written. It is set before the
                                                    // parameters that read it are added.
                                                    grd2 = OUTFROMGRID + "mo";
                                                    // DupeNumber is set here and read only by the
                                                    // AddWithValue below in the same case. Its value
                                                    // persists afterwards but is not used again until
                                                    // the next write replaces it.
                                                    DupeNumber = 2;
                                                    // Call is UNIQUE, so INSERT OR REPLACE deletes any
                                                    // existing row for this call and inserts a new one.
                                                    // Because id is not given, the new row gets a fresh
                                                    // rowid. X and Y are not listed in the insert, so
                                                    // they are NULL in every row written here.
                                                    cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                    cmd.Parameters.Clear();
                                                    cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                    cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                    cmd.Parameters.AddWithValue("@utc", timeafter);
                                                    cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                    cmd.Parameters.AddWithValue("@grid2", grd2);
                                                    // A failing write, such as one against a locked
                                                    // database file, throws out of the while loop to the
                                                    // catch at its end.
                                                    cmd.ExecuteNonQuery();
                                                    break;

                                                // Cases 2 to 7 repeat case 1 line for line, apart
                                                // from the suffix and the dup value. A change to the
                                                // statement or its parameters has to be made in
                                                // every case here and in the second switch as well.
                                                case 2:
                                                    // For grid "EN83" this stores grid2 "EN83ml" with
                                                    // dup 3. A new call lands here when exactly one
                                                    // other station in its grid already has dup above
                                                    // zero.
                                                    grd2 = OUTFROMGRID + "ml";
                                                    DupeNumber = 3;
                                                    cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                    cmd.Parameters.Clear();
                                                    cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                    cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                    cmd.Parameters.AddWithValue("@utc", timeafter);
                                                    cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                    cmd.Parameters.AddWithValue("@grid2", grd2);
                                                    cmd.ExecuteNonQuery();
                                                    break;

                                                case 3:
                                                    // A new call lands here when two other stations in
                                                    // its grid already hold slots. For grid "FN20" this
                                                    // stores "FN20ll" with dup 4.
                                                    grd2 = OUTFROMGRID + "ll";
                                                    DupeNumber = 4;
                                                    cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                    cmd.Parameters.Clear();
                                                    cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                    cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                    cmd.Parameters.AddWithValue("@utc", timeafter);
                                                    cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                    cmd.Parameters.AddWithValue("@grid2", grd2);
                                                    cmd.ExecuteNonQuery();
                                                    break;

                                                case 4:
                                                    // Three other stations in the grid bring a new call
                                                    // here, giving dup 5 and suffix "lm".
                                                    grd2 = OUTFROMGRID + "lm";
                                                    DupeNumber = 5;
                                                    cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                    cmd.Parameters.Clear();
                                                    cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                    cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                    cmd.Parameters.AddWithValue("@utc", timeafter);
                                                    cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                    cmd.Parameters.AddWithValue("@grid2", grd2);
                                                    cmd.ExecuteNonQuery();
                                                    break;

                                                case 5:
                                                    // Four other stations in the grid bring a new call
                                                    // here, giving dup 6 and suffix "ln".
                                                    grd2 = OUTFROMGRID + "ln";
                                                    DupeNumber = 6;
                                                    cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                    cmd.Parameters.Clear();
                                                    cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                    cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                    cmd.Parameters.AddWithValue("@utc", timeafter);
                                                    cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                    cmd.Parameters.AddWithValue("@grid2", grd2);
                                                    cmd.ExecuteNonQuery();
                                                    break;

                                                case 6:
                                                    // Five other stations in the grid bring a new call
                                                    // here, giving dup 7 and suffix "mn".
                                                    grd2 = OUTFROMGRID + "mn";
                                                    DupeNumber = 7;
                                                    cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                    cmd.Parameters.Clear();
                                                    cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                    cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                    cmd.Parameters.AddWithValue("@utc", timeafter);
                                                    cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                    cmd.Parameters.AddWithValue("@grid2", grd2);
                                                    cmd.ExecuteNonQuery();
                                                    break;

                                                case 7:
                                                    // Six other stations in the grid bring a new call
                                                    // here. Dup 8 is the highest value any branch
                                                    // writes.
                                                    grd2 = OUTFROMGRID + "nn";
                                                    DupeNumber = 8;
                                                    cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                    cmd.Parameters.Clear();
                                                    cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                    cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                    cmd.Parameters.AddWithValue("@utc", timeafter);
                                                    cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                    cmd.Parameters.AddWithValue("@grid2", grd2);
                                                    cmd.ExecuteNonQuery();
                                                    break;

                                                default:
                                                    grd2 = OUTFROMGRID + "mm";
                                                    // A new call reaches the default case only with at
                                                    // least seven other stations in its grid, since its
                                                    // counter is never below 1. A known call reaches it
                                                    // when its stored dup is 1 or lies outside 2 to 8.
                                                    DupeNumber = 1;
                                                    // The default branch also catches counters outside 1
                                                    // to 7, so a full grid or an unexpected stored dup
                                                    // value still produces a row, with dup 1 and suffix
                                                    // "mm".
                                                    cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                    cmd.Parameters.Clear();
                                                    cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                    cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                    cmd.Parameters.AddWithValue("@utc", timeafter);
                                                    cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                    cmd.Parameters.AddWithValue("@grid2", grd2);
                                                    // The default case writes with the same statement
                                                    // and parameters as cases 1 to 7, so the row layout
                                                    // is the same whichever case runs.
                                                    cmd.ExecuteNonQuery();
                                                    break;

                                            }
                                        }

                                        else

                                        {

                                            // Only a call shorter than 4 characters reaches this
                                            // message. Calls longer than 6 characters were already
                                            // handled by the if above, which prints "long1"
                                            // instead.
                                            Console.WriteLine("call length failed on 1: " + OUTFROMCALL);
                                        }


                                    } //end of else
                                }   //end of if contains space


                                else if (!lengthGRID.Equals(4))
                                {
                                    // Grids with no space and a length other than 4, such as
                                    // "EN83hg" or "EN8", end up in this branch. The counters
                                    // change, but no row is written, and nothing is printed unless
                                    // the call is longer than 6 characters.
                                    gridLengthErrors = gridLengthErrors + 1;

                                    // No write happens in this branch, so this call check only
                                    // changes the per-message counter, which is reset on the next
                                    // pass.
                                    if (lengthCALL < 4)
                                    {
                                        callLengthErrors = callLengthErrors + 1;
                                    }

                                    if (lengthCALL > 6)
                                    {
                                        // The "long2" tag separates this output from the "long1"
                                        // message of the space path.
                                        Console.WriteLine("failed call long2 =" + lengthCALL.ToString());
                                        callLengthErrors = callLengthErrors + 1;
                                    }
                                }

                                // other if grid is length 4
                                else
                                {

                                    // This branch handles a 4-character grid with no spaces. No
                                    // call-length check is made here, and callLengthErrors is raised
                                    // only on the other branches, so every such message is written.
                                    if (callLengthErrors == 0)
                                    {
                                        // This branch repeats the lookup and switch of the space
                                        // path, using the grid exactly as received. It only holds
                                        // messages whose grid is four characters with no spaces.
                                        int duplicateCounter;
                                        string dupeNumber = "";

                                        cmd.CommandText = "SELECT count(Call) FROM Radio_Data WHERE Call like @call AND dup > 0 ";
                                        // Clearing is needed here too, since the previous
                                        // message's insert left five parameters on the shared
                                        // command.
                                        cmd.Parameters.Clear();
                                        cmd.Parameters.AddWithValue("@call", OUTFROMCALL);

                                        // A count of zero means the call has no row with dup above
                                        // zero. That includes the seed row's call only if its dup
                                        // is 0.
                                        if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
                                        {

                                            // Other stations are matched by grid text only. A row
                                            // counts whichever branch wrote it, because both
                                            // branches store the grid with its spaces removed.
                                            cmd.CommandText = "SELECT count(Grid) FROM Radio_Data WHERE Grid like @grid AND Call NOT LIKE @call AND dup > 0 ";
                                            cmd.Parameters.Clear();
                                            cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                            cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                            // For example, no other station in the grid gives "0",
                                            // which becomes counter 1 below and therefore dup 2
                                            // "mo".
                                            dupeNumber = cmd.ExecuteScalar().ToString();

                                            Console.WriteLine("here is result after not finding call in db add 1 to this " + dupeNumber);

                                            duplicateCounter = Convert.ToInt32(dupeNumber);
                                            // The +1 here and the -1 for known calls must stay
                                            // paired with the switch's rule that dup is counter
                                            // plus one. Otherwise a repeat message would move a
                                            // station to a different slot.
                                            duplicateCounter = duplicateCounter + 1;
                                        }

                                        else
                                        {
                                            // For a repeat call, the stored dup minus one is fed
                                            // to the switch, which returns the same slot.
                                            cmd.CommandText = "SELECT (dup) FROM Radio_Data WHERE Call like @call";
                                            cmd.Parameters.Clear();
                                            cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                            // A NULL dup would turn into an empty string here and
                                            // make Convert.ToInt32 throw, ending the loop. Every
                                            // insert in this code supplies dup, so rows it writes
                                            // do not lead here.
                                            dupeNumber = cmd.ExecuteScalar().ToString();
                                            Console.WriteLine("here is dup number after finding call in db " + dupeNumber);
                                            duplicateCounter = Convert.ToInt32(dupeNumber);
                                            duplicateCounter = duplicateCounter - 1;
                                            Console.WriteLine("\n\n 2 " + OUTFROMCALL + " " + OUTFROMGRID + "Dup #" + dupeNumber);
                                        }


                                        // This uses the same slot table as the other branch, so
                                        // both copies must be changed together or the two paths
                                        // will assign different suffixes. Counter 1 gives dup 2
                                        // "mo", up to counter 7 giving dup 8 "nn". Any other
                                        // counter, including 0, gives dup 1 "mm".
                                        switch (duplicateCounter)

                                        {

                                            case 1:
                                                // For grid "EN83" this stores grid2 "EN83mo" with
                                                // dup 2, the same result the first switch gives for
                                                // counter 1.
                                                grd2 = OUTFROMGRID + "mo";
                                                DupeNumber = 2;
                                                // As in the first switch, X and Y are not supplied.
                                                // They stay NULL in every row written from a
                                                // message, so only the fixed startup row carries
                                                // coordinates.
                                                cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                cmd.Parameters.Clear();
                                                cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                cmd.Parameters.AddWithValue("@utc", timeafter);
                                                cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                cmd.Parameters.AddWithValue("@grid2", grd2);
                                                cmd.ExecuteNonQuery();
                                                // Each case ends with break. Removing one would be a
                                                // compile error in C#, not a fall-through into the
                                                // next case.
                                                break;

                                            case 2:
                                                grd2 = OUTFROMGRID + "ml";
                                                DupeNumber = 3;
                                                cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                cmd.Parameters.Clear();
                                                cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                cmd.Parameters.AddWithValue("@utc", timeafter);
                                                cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                cmd.Parameters.AddWithValue("@grid2", grd2);
                                                cmd.ExecuteNonQuery();
                                                break;

                                            case 3:
                                                // Counter 3 gives suffix "ll" and dup 4 here as
                                                // well. A stored dup of 4 read back for a known call
                                                // leads to this case again.
                                                grd2 = OUTFROMGRID + "ll";
                                                DupeNumber = 4;
                                                cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                cmd.Parameters.Clear();
                                                cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                cmd.Parameters.AddWithValue("@utc", timeafter);
                                                cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                cmd.Parameters.AddWithValue("@grid2", grd2);
                                                cmd.ExecuteNonQuery();
                                                break;

                                            case 4:
                                                grd2 = OUTFROMGRID + "lm";
                                                DupeNumber = 5;
                                                cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                cmd.Parameters.Clear();
                                                cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                cmd.Parameters.AddWithValue("@utc", timeafter);
                                                cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                cmd.Parameters.AddWithValue("@grid2", grd2);
                                                cmd.ExecuteNonQuery();
                                                break;

                                            case 5:
                                                grd2 = OUTFROMGRID + "ln";
                                                DupeNumber = 6;
                                                cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                cmd.Parameters.Clear();
                                                cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                cmd.Parameters.AddWithValue("@utc", timeafter);
                                                cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                cmd.Parameters.AddWithValue("@grid2", grd2);
                                                cmd.ExecuteNonQuery();
                                                break;

                                            case 6:
                                                grd2 = OUTFROMGRID + "mn";
                                                DupeNumber = 7;
                                                cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                cmd.Parameters.Clear();
                                                cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                cmd.Parameters.AddWithValue("@utc", timeafter);
                                                cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                cmd.Parameters.AddWithValue("@grid2", grd2);
                                                cmd.ExecuteNonQuery();
                                                break;

                                            case 7:
                                                grd2 = OUTFROMGRID + "nn";
                                                DupeNumber = 8;
                                                cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                cmd.Parameters.Clear();
                                                cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                cmd.Parameters.AddWithValue("@utc", timeafter);
                                                cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                cmd.Parameters.AddWithValue("@grid2", grd2);
                                                cmd.ExecuteNonQuery();
                                                break;

                                            // The default case also takes counter 0, which a known
                                            // call with stored dup 1 produces, and counters of 8
                                            // or more from crowded grids.
                                            default:
                                                grd2 = OUTFROMGRID + "mm";
                                                // Dup 1 with suffix "mm" is the same pair the first
                                                // switch's default writes.
                                                DupeNumber = 1;
                                                cmd.CommandText = "INSERT OR REPLACE INTO Radio_Data(Call, Grid, UTC, dup, grid2) VALUES(@call, @grid, @utc, @dup, @grid2)";
                                                cmd.Parameters.Clear();
                                                cmd.Parameters.AddWithValue("@call", OUTFROMCALL);
                                                cmd.Parameters.AddWithValue("@grid", OUTFROMGRID);
                                                cmd.Parameters.AddWithValue("@utc", timeafter);
                                                cmd.Parameters.AddWithValue("@dup", DupeNumber);
                                                cmd.Parameters.AddWithValue("@grid2", grd2);
                                                // After this write the loop returns to Receive. grd2
                                                // and DupeNumber keep this message's values until
                                                // the next write replaces them.
                                                cmd.ExecuteNonQuery();
                                                break;

                                        }
                                    }

                                    else

                                    {

                                        Console.WriteLine("failed to write due to long call on 2: " + OUTFROMCALL);
                                    }




                                } //end of else







                            }   //end of else no call no grid
                        }  //if contains  Grid
                    }//if contains Call


              
                }  // end of  while (true)
            }
            catch (Exception e) { Console.WriteLine(e.Message); Console.ReadLine(); }
        }  //end of main
    }


}
