/*
 * Turns a test request XML stream into a list of Test records, one per test element anywhere in
 * the document, and prints a record as aligned label and value lines. parse replaces the list on
 * each call and getTestList hands out that same list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace XMLHelp
{
    public class Test
    {
        public string testName { get; set; }
        public string author { get; set; }
        public string testDriver { get; set; }
        public List<string> testCode { get; set; }
        public bool isLog { get; set; }

        public void show()
        {
            // The first label is left-aligned to 12 and the rest right-aligned to 12.
            Console.Write("\n  {0,-12} : {1}", "test name", testName);
            Console.Write("\n  {0,12} : {1}", "author", author);
            Console.Write("\n  {0,12} : {1}", "test driver", testDriver);
            // testCode must not be null here; parse always sets it, empty when there are no
            // libraries.
            foreach (string library in testCode)
                Console.Write("\n  {0,12} : {1}", "library", library);
        }
    }

    public class XmlTest
    {
        private List<Test> testList = new List<Test>();

        // Reads <testRequest> with one <test name="..."> per test, each holding <author>,
        // <testDriver> and a <library> per code DLL.
        public void parse(Stream xml)
        {
            // A malformed stream throws from Load, uncaught here.
            XDocument doc = XDocument.Load(xml);
            // The list is replaced only after a successful load, so a failed parse keeps the
            // previous tests.
            testList = new List<Test>();
            foreach (XElement elem in doc.Descendants("test"))
            {
                Test test = new Test();
                // The string casts give null for a missing attribute or element instead of
                // throwing.
                test.testName = (string)elem.Attribute("name");
                test.author = (string)elem.Element("author");
                test.testDriver = (string)elem.Element("testDriver");
                test.testCode = elem.Elements("library").Select(library => library.Value).ToList();
                testList.Add(test);
            }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<Test> getTestList()
        {
            return testList;
        }
    }
}
