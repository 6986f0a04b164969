/*
 * Runs the ConsoleApplication1 entry point with console input and output redirected, then checks
 * the captured lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace ConsoleApplication1.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void MainReadsOneToTenAndWritesEachDoubledInOrder()
        {
            StringWriter output = new StringWriter();
            // One empty line lets a ReadLine return at once rather than wait on a keyboard.
            Console.SetIn(new StringReader(Environment.NewLine));
            Console.SetOut(output);

            Assembly.Load("ConsoleApplication1").EntryPoint.Invoke(null, new object[] { new string[0] });

            string[] lines = output.ToString().Split(Environment.NewLine);
            // Only lines starting "Result is " are compared, in order: expected "Result is 2"
            // through "Result is 20".
            Assert.Equal(Enumerable.Range(1, 10).Select(i => "Result is " + (i * 2)),
                lines.Where(line => line.StartsWith("Result is ")));
            // These lines need only be present; their order is not checked.
            foreach (int i in Enumerable.Range(1, 10))
                Assert.Contains("Read1to10 " + i, lines);
        }
    }
}
