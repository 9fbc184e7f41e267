/*
 * Runs a console demo that prints a heading for each numbered requirement and then shows it
 * working. It first parses a test request XML file at a fixed relative path and shows each parsed
 * test. It then passes the first command-line argument to an AppDomainManager, which enqueues
 * requests and executes them in dequeued order. Next it queries stored logs by author and test
 * name, calls execute again and lists matching XML log files. If no argument is given, Main stops
 * after the XML demo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using XMLHelp;
using AppDomainManager;
using FileManager;

namespace TestExecutive
{
    class TestExecutive
    {
        public TestExecutive() { }

        /// <summary>
        /// Every exception, including a missing file, is caught here and only its message is
        /// printed, so Main goes on to the next requirement.
        /// </summary>
        public void xmlDemo()
        {
            try
            {
                XmlTest xmlTest = new XmlTest();                
                // configure this path by changing TestRequest path as needed 
                string xmlTestPath = @"../../../Test/TestRequest.xml";
                Console.WriteLine(" Opening TestRequest.xml at {0}", xmlTestPath);
                FileStream fs = new FileStream(xmlTestPath, FileMode.Open);
                // The inner try/finally closes the stream even when parsing or showing throws; the
                // outer catch then reports the error.
                try
                {
                    xmlTest.parse(fs);
                    List<Test> testList = xmlTest.getTestList();
                    foreach (Test test in testList)
                    {
                        test.show();
                    }
                }
                finally
                {
                    fs.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        static void Main(string[] args)
        {
            Console.WriteLine(" Req. #1. Project is implemented in C# using the facilities of the .Net Framework Class Library and Visual Studio 2015, as provided in the ECS clusters.\n ");

            Console.WriteLine(" Req. #2. Showing a TestRequest in the form of a xml file");
            TestExecutive te = new TestExecutive();
            te.xmlDemo();
            Console.WriteLine("\n\n");
            
            Console.WriteLine(" Req. #3, 4, and 5. The Test Harness Enqueues test requests in a blocking queue and execute them serially in dequeued order");
            // Without a path argument the queue demo has no request file, so Main returns before
            // creating the manager.
            if (args.Length == 0 || args[0] == null)
            {
                Console.WriteLine(" Invalid command line argument ");
                Console.WriteLine(" Please give path to the TestRequest.xml file");
                return;
            }

            AppDomainManager.AppDomainManager adm = new AppDomainManager.AppDomainManager(args[0]);
            Console.WriteLine(" Enqueing test requests serially in blocking queue");
            // Must run before execute, because execute dequeues the requests queued by this call.
            adm.getRequests();

            Console.WriteLine(" Dequeing test requests serially from blocking queue");
            Console.WriteLine(" Third Test shows Req #5. ");
            adm.execute();
            Console.WriteLine("\n\n");
   
            Console.WriteLine(" Req. #6 & 8 Test logs can be retrieved by getLog function");
            Console.WriteLine("Showing client query about test requests from Log storage");
            // Log lookup is keyed by author name and test name; execute is then called a second
            // time on the same manager.
            adm.getLogs(@"Jane Doe", @"First Test");
            adm.execute();
            Console.WriteLine("\n\n");

            Console.WriteLine(" Req. #7 Check TestHarness/Test folder for log files stored by authorname and timestamp key combination.");
            FileSearch fileSearch = new FileSearch();
            Console.WriteLine("Showing Created log files:");                        
            // The wildcard pattern picks XML files whose names contain the author string used in
            // the log query above.
            string[] testRequests = fileSearch.FindFilesInDirectory(@"../../../Test", "*Jane*.xml");
            foreach (string file in testRequests)
            {
                Console.WriteLine("File: {0}", file);
            }
            Console.WriteLine("\n\n");

            Console.WriteLine(" Req. #9 Provided with Test Executive to demonstrate functionality of the requirements #2 to #8");
            Console.WriteLine("\n\n");
            Console.WriteLine(" Req. #10 Document comparing implementation with OCD can be found in the root folder TestHarness by the name Implementation.txt");
        }
    }
}
