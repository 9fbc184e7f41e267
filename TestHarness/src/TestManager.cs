/*
 * Loads test definitions from an XML file and prints each one. The constructor stores the file
 * path and creates the parser. createTests checks that the file exists, opens it, parses the
 * stream, then stores the resulting list in tests. Main builds a manager for a fixed relative path
 * and shows every test only when createTests returns true.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace TestHarness
{
    public class TestManager
    {
        /// <summary>
        /// Stays null until a createTests call succeeds, so read it only after a true result.
        /// </summary>
        public List<XMLHelp.Test> tests { get; set; }
        private XMLHelp.XmlTest xmltest;
        private string path;
        public TestManager(string path)
        {
            this.xmltest= new XMLHelp.XmlTest();
            this.path = path;
        }
        public bool testPath(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Returns true when the file exists and parses; when parsing throws, the error is printed
        /// and false is returned.
        /// </summary>
        public bool createTests()
        {
            if (testPath(path))
            {
                try
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open))
                    {
                        // Parsing runs before getTestList reads the list, inside the using block
                        // so the stream is closed afterwards.
                        xmltest.parse(fs);
                        tests = xmltest.getTestList();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from opening or parsing ends here, and tests keeps its
                    // previous value.
                    Console.WriteLine("File not found {0}", ex.ToString());
                    return false;
                }

                return true;
            }
            else
                return false;
            }
        static void Main(string[] args)
        {

            // Resolved against the process's current working directory.
            string path = "../../../Test/TestRequest.xml";
            TestManager tm = new TestManager(path);
            if (tm.createTests())
            {
                foreach (XMLHelp.Test test in tm.tests)
                {
                    test.show();
                }
            }
            else
                Console.WriteLine("Could not create test objects\n");
        }
    }
}
