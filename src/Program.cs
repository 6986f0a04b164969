/*
 * Runs a three-stage pipeline on long-running tasks: one stage queues 1 through 10, the next
 * doubles each value, and the last prints the results. Each stage marks its output complete when
 * it finishes, which ends the next stage's loop; Main waits for all three, then for an input line.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace ConsoleApplication1
{
    class Program
    {
        static void Main(string[] args)
        {
            // With capacity 10, Add blocks while ten items are waiting, so a faster stage pauses
            // until its consumer catches up.
            BlockingCollection<int> buffer1 = new BlockingCollection<int>(boundedCapacity: 10);
            BlockingCollection<int> buffer2 = new BlockingCollection<int>(boundedCapacity: 10);
            // LongRunning hints that each stage should get its own thread, since each stage blocks
            // for most of its life.
            TaskFactory tf = new TaskFactory(TaskCreationOptions.LongRunning, TaskContinuationOptions.None);
            Task step1 = tf.StartNew(() => Read1to10(buffer1));

            Task step2 = tf.StartNew(() => DoubleIt(buffer1, buffer2));

            Task step3 = tf.StartNew(() => WriteResults(buffer2));

            Task.WaitAll(step1, step2, step3);
            Console.ReadLine();
        }
        static void Read1to10(BlockingCollection<int> output)
        {
            try
            {
                // Produces 1 through 10.
                for (int i = 1; i <= 10; i++)
                {
                    output.Add(i);
                    Console.WriteLine("Read1to10 {0}", i);
                }
            }
            finally
            {
                // This sits in finally so DoubleIt's loop still ends if adding throws; without it
                // the consumer would wait forever.
                output.CompleteAdding();
            }
        }
        static void DoubleIt(BlockingCollection<int> input, BlockingCollection<int> output)
        {
            try
            {
                // This blocks while buffer1 is empty and ends once it is empty and marked
                // complete.
                foreach (int item in input.GetConsumingEnumerable())
                {
                    // For example, item 3 becomes 6.
                    output.Add(item * 2);
                    Console.WriteLine("DoubleIt {0}", item);
                }
            }
            finally
            {
                output.CompleteAdding();
            }
        }
        static void WriteResults(BlockingCollection<int> input)
        {
            foreach (int item in input.GetConsumingEnumerable())
                Console.WriteLine("Result is {0}", item);
        }
    }
}
