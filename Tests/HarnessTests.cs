/*
 * Drives the harness parts with xUnit: request parsing in TestManager, the blocking queue, a full
 * AppDomainManager run and a log query, reading a stored log, file search, and the built programs
 * started through mono. Helpers write request XML into the working directory, capture console
 * output, and delete log files by author prefix.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using AppDomainsCreator;
using FileManager;
using SWTools;
using TestHarness;
using Xunit;

// The tests share the console, the working directory and the Test folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class HarnessTests
    {
        /// <summary>
        /// Resolves from the bin/Debug working directory three levels up, the same root that
        /// runProgram and the sample log path start from.
        /// </summary>
        const string testDir = "../../../Test";
        /// <summary>
        /// Expected message for factorial(5); both the run test and the sample log test compare
        /// against it.
        /// </summary>
        const string passedLog = "CodeToTest1.factorial(5) returned 120, expected 120: passed";

        // Written into the working directory, bin/Debug.
        static string writeRequest(string path, string tests)
        {
            // One testRequest root holds all the fragments, and the path is returned so the call
            // can be passed straight to a constructor.
            File.WriteAllText(path, "<testRequest>" + tests + "</testRequest>");
            return path;
        }

        static string requestTest(string name, string author, string driver, params string[] libraries)
        {
            // Values go in as given, unescaped; requestTest("Beta", "Bob", "DriverB.dll",
            // "CodeC.dll") yields a test element named Beta with author Bob, testDriver
            // DriverB.dll and one library CodeC.dll, and no libraries yields no library element.
            return "<test name=\"" + name + "\"><author>" + author + "</author><testDriver>" + driver + "</testDriver>" +
                string.Concat(libraries.Select(library => "<library>" + library + "</library>")) + "</test>";
        }

        static string captureConsole(Action action)
        {
            // Console.Out is restored in finally, so a throwing action cannot leave later tests
            // writing into this StringWriter.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { action(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }

        // Starts a part's program from its bin/Debug folder, as the README does.
        static string runProgram(string part, string program)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", program);
            start.WorkingDirectory = Path.Combine("../../..", part, "bin/Debug");
            start.RedirectStandardOutput = true;
            // Shell execution must be off for standard output to be redirected.
            start.UseShellExecute = false;
            using (Process process = Process.Start(start))
            {
                // Reading to the end before WaitForExit keeps a full output pipe from blocking the
                // child while the test waits.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        static void deleteLogs(string author)
        {
            // Log files start with the author, so "Run Author" matches both Run Author1 and Run
            // Author2.
            foreach (string log in Directory.GetFiles(testDir, author + "*.xml"))
                File.Delete(log);
        }

        [Fact]
        public void createTestsReadsTheRequestAndFailsForAMissingOrMalformedFile()
        {
            string path = writeRequest("twoTests.xml", requestTest("Alpha", "Ann", "DriverA.dll", "CodeA.dll", "CodeB.dll") +
                requestTest("Beta", "Bob", "DriverB.dll", "CodeC.dll"));
            TestManager manager = new TestManager(path);
            Assert.True(manager.createTests());
            Assert.Equal(new[] { "Alpha", "Beta" }, manager.tests.Select(test => test.testName));
            Assert.Equal(new[] { "Ann", "Bob" }, manager.tests.Select(test => test.author));
            Assert.Equal(new[] { "DriverA.dll", "DriverB.dll" }, manager.tests.Select(test => test.testDriver));
            Assert.Equal(new[] { "CodeA.dll", "CodeB.dll" }, manager.tests[0].testCode);
            Assert.Equal(new[] { "CodeC.dll" }, manager.tests[1].testCode);
            // A missing file and broken XML both make createTests return false rather than throw.
            Assert.False(new TestManager(path + ".missing").createTests());
            Assert.False(new TestManager(writeRequest("malformed.xml", "<test name=")).createTests());
        }

        [Fact]
        public void deQWaitsForEnQFromAnotherThreadAndKeepsTheOrder()
        {
            BlockingQueue<string> queue = new BlockingQueue<string>();
            // The 200 ms sleep makes deQ start on an empty queue, so it must block until the first
            // enQ.
            Thread producer = new Thread(() => { Thread.Sleep(200); queue.enQ("first"); queue.enQ("second"); });
            producer.Start();
            Assert.Equal("first", queue.deQ());
            Assert.Equal("second", queue.deQ());
            // Joining ensures the producer has finished before the test ends.
            producer.Join();
        }

        [Fact]
        public void requestRunStoresALogPerTest()
        {
            // Only the two named runs are checked for logs; the trailing quit entry carries no
            // author, driver or library.
            string path = writeRequest("runRequest.xml", requestTest("Run One", "Run Author1", "TestDriver1.dll", "CodeToTest1.dll") +
                requestTest("Run Two", "Run Author2", "TestDriver1.dll", "CodeToTest1.dll") + "<test name=\"quit\" />");
            AppDomainManager.AppDomainManager manager = new AppDomainManager.AppDomainManager(path);
            try
            {
                // Both calls run inside the capture so the result line printed during execute is
                // seen.
                string output = captureConsole(() => { manager.getRequests(); manager.execute(); });
                Assert.Contains(" Test Result: True", output);
                string[] names = { "Run One", "Run Two" };
                for (int i = 0; i < names.Length; i++)
                {
                    // For i = 0 this searches "Run Author1*.xml"; Assert.Single requires exactly
                    // one log per test.
                    string[] logs = Directory.GetFiles(testDir, "Run Author" + (i + 1) + "*.xml");
                    Assert.Single(logs);
                    LogManager.Log log = new LogManager.LogManager().read(logs[0]);
                    Assert.Equal(names[i], log.testName);
                    Assert.Equal("TestDriver1.dll", log.testDriver);
                    Assert.Equal(passedLog, log.message);
                }
            }
            finally { deleteLogs("Run Author"); }
        }

        [Fact]
        public void logQueryShowsOnlyTheAskedTestWithItsMessageUnchanged()
        {
            DomainCreator creator = new DomainCreator();
            creator.author = "Query Author";
            creator.testDriver = "TestDriver1.dll";
            creator.testName = "Other Test";
            try
            {
                // The first log goes under another test name so the query below must filter it
                // out.
                creator.storeLog("other message");
                // Log files are named to the second.
                Thread.Sleep(1100);
                creator.testName = "Asked Test";
                // Angle brackets, an ampersand and quotes check that the message survives being
                // stored and read back.
                creator.storeLog("asked <message> & \"quotes\"");
                // No request is read here, so the path given does not need to exist.
                AppDomainManager.AppDomainManager manager = new AppDomainManager.AppDomainManager("none.xml");
                string output = captureConsole(() => { manager.getLogs("Query Author", "Asked Test"); manager.execute(); });
                Assert.Contains("message : asked <message> & \"quotes\"", output);
                Assert.DoesNotContain("other message", output);
            }
            finally { deleteLogs("Query Author"); }
        }

        [Fact]
        public void readGivesBackTheFieldsOfTheSampleLog()
        {
            LogManager.Log log = new LogManager.LogManager().read("../../../LogManager/TestLog.xml");
            Assert.Equal("First Test", log.testName);
            Assert.Equal("Jane Doe", log.author);
            Assert.Equal("TestDriver1.dll", log.testDriver);
            Assert.Equal(passedLog, log.message);
            Assert.Equal("12/15/2026 05:14:00", log.timestamp);
        }

        [Fact]
        public void findFilesMatchesThePatternInSubfolders()
        {
            // A Guid-named folder keeps the search apart from other files and runs.
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            foreach (string file in new[] { "a.dll", "b.txt", "sub/c.dll" })
                File.WriteAllText(Path.Combine(root, file), "");
            string[] found = new FileSearch().FindFilesInDirectory(root, "*.dll");
            // Names are sorted because the search order is not fixed; b.txt is excluded and c.dll
            // is found in sub.
            Assert.Equal(new[] { "a.dll", "c.dll" }, found.Select(Path.GetFileName).OrderBy(name => name));
            Directory.Delete(root, true);
        }

        [Fact]
        public void helloSpeaksFromTheChildDomain()
        {
            string output = runProgram("AppDomainDemo", "AppDomainDemo.exe");
            // ChildDomain is the name AppDomainDemo passes to CreateDomain, so both lines prove
            // the object lived in the child domain.
            Assert.Contains("Constructing hello in AppDomain ChildDomain", output);
            Assert.Contains("Speaking from AppDomain ChildDomain", output);
        }

        [Fact]
        public void testExecutiveWantsARequestPath()
        {
            // Started with no arguments, the program must reject the command line.
            Assert.Contains("Invalid command line argument", runProgram("TestExecutive", "TestExecutive.exe"));
        }
    }
}
