using System.IO;
using JS8MapV2;
using Xunit;

namespace Tests
{
    public class JS8MapV2Tests
    {
        [Fact]
        public void PrintsTheLookedUpStation()
        {
            string folder = Built.NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "ham0"));
            File.WriteAllText(Path.Combine(folder, "ham0", "hamcall.txt"),
                "181=K1ABC\t184=Ann\t186=Other\t202=FN42\n" +
                "181=N0CALL\t184=Jane\t186=Roe\t200=41.58\t201=-93.62\t202=EN31bo\n");

            var process = Built.Start("JS8MapV2", folder);
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Directory.Delete(folder, true);

            Assert.Equal("Jane Roe 41.58 -93.62 EN31bo", output.Trim());
            Assert.Equal(0, process.ExitCode);
        }

        [Fact]
        public void ParseStringRules()
        {
            var parser = new AsciiStringParser();

            var outputs = parser.parseString("\u00b5N0CALL\u00b8Jane\u00e6hidden\u00baRoe\u00b8Second");

            Assert.Equal("N0CALL", outputs["Callsign"]);
            // A value ends at any char at or above 181, an unnamed one such as 230 too, and only
            // a marker's first occurrence counts.
            Assert.Equal("Jane", outputs["First Name"]);
            Assert.Equal("Roe", outputs["Last Name"]);
            // A missing marker gives an empty value.
            Assert.Equal("", outputs["Latitude"]);
            Assert.Equal(parser.fields.Count, outputs.Count);
        }
    }
}
