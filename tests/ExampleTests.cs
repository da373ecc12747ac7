/*
 * Runs the example's Main with fixed arguments while capturing console output, then checks the
 * printed 9x9 board and the final line.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Xunit;

namespace BlockBlastTwo.Tests
{
    public class ExampleTests
    {
        [Fact]
        public void ExamplePrintsTheBoardWithBoostsKeysAndLayout()
        {
            // Restored in the finally block, so output from later tests isn't captured even if
            // Main throws.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Program.Main(new[] { "3", "1", "1", "1" });
            }
            finally
            {
                Console.SetOut(console);
            }

            // Empty entries are dropped, so the expected 10 lines are 9 board rows plus the views
            // line.
            string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(10, lines.Length);
            string[] cells = lines.Take(9).SelectMany(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
            Assert.Equal(81, cells.Length);
            // Markers are stripped before the type counts.
            string[] types = cells.Select(cell => cell.TrimEnd('*', '#')).ToArray();
            Assert.Single(types, type => type == "MH" || type == "MV");
            Assert.Single(types, type => type == "BOM");
            Assert.Single(types, type => type == "CD");
            Assert.Single(types, type => type == "BOX");
            // In a 9x9 grid these indices are the four corners, for example 72 = row 8 × 9.
            Assert.Equal(new[] { 0, 8, 72, 80 }, Enumerable.Range(0, 81).Where(i => cells[i] == "."));
            Assert.Equal(2, cells.Count(cell => cell.Contains('*')));
            Assert.Single(cells, cell => cell.Contains('#'));
            Assert.Equal("views: 78", lines[9].Trim());
        }
    }
}
