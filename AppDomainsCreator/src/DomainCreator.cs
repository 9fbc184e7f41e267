/*
 * Loads the assemblies named by a test request, runs each public class implementing ITest in its
 * own child AppDomain, and saves every result as an XML log. loadTest records the request's
 * author, driver and test name, finds the driver and code files under "../../../Test", copies them
 * into the working directory, and passes them to makeChildDomain. makeChildDomain creates a domain
 * for each test class and hands it to executeTest, which runs the test, writes the log through
 * storeLog and unloads the domain. storeLog reads the three properties, so loadTest must set them
 * first. readLogs works separately, showing saved logs for a test.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using System.Reflection;
using System.Runtime.Remoting;
using LoadingTests;
using System.IO;

namespace AppDomainsCreator
{
    public class DomainCreator
    {
        private AppDomain main;
        /// <summary>
        /// Setup shared by every child domain; its ApplicationBase is the working directory at
        /// construction, the folder loadTest copies assemblies into, so children can resolve them
        /// there.
        /// </summary>
        private AppDomainSetup domaininfo;
        /// <summary>
        /// The current domain's evidence, reused unchanged for each child domain.
        /// </summary>
        private Evidence adevidence;
        public string author { get; set; }
        public string dateTime { get; set; }
        public string testDriver { get; set; }
        public string testName { get; set; }

        /// <summary>
        /// If setup throws, only the message is printed, and fields set after the failing step stay
        /// null.
        /// </summary>
        public DomainCreator()//constructor
        {
            try
            {
                main = AppDomain.CurrentDomain;
                domaininfo = new AppDomainSetup();
                domaininfo.ApplicationBase = "file:///" + Environment.CurrentDirectory;
                adevidence = AppDomain.CurrentDomain.Evidence;
            }
            catch (Exception ex)
            {
                Console.Write("\n  {0}\n\n", ex.Message);
            }
        }
        //executes the tests present in an assembly in the given child appdomain
        //and unloads the appdomain once the execution is complete
        public void executeTest(AppDomain ad, String assemblyFile, Type type)
        {
            try
            {
                AssemblyName assemblyName = AssemblyName.GetAssemblyName(assemblyFile);
                String fullName = assemblyName.ToString();
                // The display name read from the file lets the child domain resolve the assembly
                // from its own ApplicationBase, and the type is created inside that domain.
                ObjectHandle handle = ad.CreateInstance(fullName, type.FullName);
                object instance = handle.Unwrap();
                Console.WriteLine(" Creating object handle for {0}", instance);
                // A type that is not an ITest makes this cast throw, and the catch below reports
                // it.
                ITest test = (ITest)instance;
                bool result = test.test();
                string log = test.getLog();
                storeLog(log);
                Console.WriteLine(" Test Result: {0}", result);
                Console.WriteLine(" Log: {0}", log);
            }
            catch (Exception ex)
            {
                Console.WriteLine(" Exception occured during executing test in child app domain. {0}", ex.Message);
            }
            finally
            {
                Console.WriteLine(" Unloading child app domain");
                // Runs on success and failure alike, so every call unloads the domain it was given
                // and the caller must not reuse it.
                AppDomain.Unload(ad);
                Console.Write("\n\n");
            }
        }

        public void readLogs(XMLHelp.Test test)
        {
            FileManager.FileSearch fs = new FileManager.FileSearch();
            string path = "../../../Test";
            // The pattern matches any file whose name contains the author, since storeLog puts the
            // author at the start of each log name.
            String[] files = fs.FindFilesInDirectory(path, "*" + test.author + "*");
            //loop to display the logs of the searched files that match the test name.
            foreach (string f in files)
            {
                LogManager.Log lf = new LogManager.Log();
                LogManager.LogManager lfManager = new LogManager.LogManager();
                try
                {
                    // If reading fails, lf stays the freshly made Log, and the name check below
                    // runs against that.
                    lf = lfManager.read(f);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                if (test.testName == lf.testName)
                    lf.show();

            }

        }

        //A Helper Method to craft logs of a test run
        public void storeLog(string logMessage)
        {
            //Saving the logs to a xml file in the Test Folder
            string logDir = Path.GetFullPath("../../../Test");
            // The name is the author followed by the current time to the second, and the writer
            // below overwrites, so two logs by one author in the same second keep only the later.
            string filename = Path.GetFullPath(Path.Combine(logDir, author + DateTime.Now.ToString("yyyy-dd-MM-HH-mm-ss") + ".xml"));
            string fileDir = Path.GetDirectoryName(filename);
            // An author containing separators or ".." could move the file; the resolved folder
            // must equal the Test folder (ignoring trailing separators and case) or an
            // ArgumentException is thrown, which executeTest's catch prints.
            if (fileDir == null || !string.Equals(fileDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
                logDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Log file name must stay inside the Test folder.");
            TextWriter tw = new StreamWriter(filename, false);
            // Escaping turns XML special characters into entities so the values cannot break the
            // markup built below.
            string xmlAuthor = System.Security.SecurityElement.Escape(author);
            string xmlTestName = System.Security.SecurityElement.Escape(testName);
            string xmlTestDriver = System.Security.SecurityElement.Escape(testDriver);
            string xmlLogMessage = System.Security.SecurityElement.Escape(logMessage);
            // The log holds two test elements, the second named "quit" and repeating the driver
            // and message.
            string xmlmessage = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n" +
"<testLog>\n" +
"<author>" + xmlAuthor + "</author>\n" +
"<test name = \"" + xmlTestName + "\">\n" +
"<testDriver>" + xmlTestDriver + "</testDriver>\n" +
"<message>" + xmlLogMessage + "</message>\n" +
"<timestamp>" + DateTime.Now.ToString() + "</timestamp>\n" +
"</test>\n" +
"<test name = \"quit\">\n" +
"<testDriver>" + xmlTestDriver + "</testDriver>\n" +
"<message>" + xmlLogMessage + "</message>\n" +
"<timestamp>" + DateTime.Now.ToString() + "</timestamp>\n" +
"</test>\n" +
"</testLog>";
            tw.WriteLine(xmlmessage);
            tw.Close();

        }
        private static void Main(string[] args)
        {

            // The sample request sets no author, so the log name starts with the timestamp.
            DomainCreator dc = new DomainCreator();
            XMLHelp.Test test = new XMLHelp.Test();

            test.testName = "Dummy Test";
            test.testDriver = "TestDriver1.dll";
            List<string> testCode = new List<string>();
            testCode.Add("CodeToTest1.dll");
            test.testCode = testCode;
            dc.loadTest(test);
        }

        public void makeChildDomain(List<string> fileStore)
        {
            foreach (string file in fileStore)
            {
                string filename = Path.GetFileName(file);
                try
                {
                    // Only the bare file name is used, so the assembly is loaded from the working
                    // directory where loadTest copied it.
                    Assembly a = Assembly.LoadFrom(filename);
                    Type[] exportedTypes = a.GetExportedTypes();
                    foreach (Type type in exportedTypes)
                    {
                        if (type.IsClass)
                        {
                            // Each test class gets a fresh domain, so an assembly with two test
                            // classes runs in two domains; an error on one file is printed and the
                            // loop moves to the next.
                            if (typeof(ITest).IsAssignableFrom(type))
                            {
                                Console.WriteLine("\n Creating a new child app domain");
                                AppDomain childDomain = AppDomain.CreateDomain("ChildDomain", this.adevidence, this.domaininfo);
                                this.executeTest(childDomain, filename, type);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }//method to create child app domains
        /// <summary>
        /// Sets the properties storeLog reads, so it must run before any test executes.
        /// </summary>
        public void loadTest(XMLHelp.Test t)
        {
            author = t.author;
            testDriver = t.testDriver;
            testName = t.testName;

            List<string> fileStore = new List<string>();
            FileManager.FileSearch fs = new FileManager.FileSearch();
            List<string> codes = t.testCode;

            string path = "../../../Test";
            // The driver name is used as the search pattern, as is each code name below.
            String[] driverFiles = fs.FindFilesInDirectory(path, testDriver);
            foreach (string f in driverFiles)
                fileStore.Add(f);
            foreach (string f in codes)
            {
                String[] codeFiles = fs.FindFilesInDirectory(path, f);
                foreach (string ff in codeFiles)
                    fileStore.Add(ff);
            }
            foreach (string f in fileStore)
            {
                // A file already in the working directory under the same name is kept, not
                // replaced.
                if (!File.Exists("./" + Path.GetFileName(f)))
                    File.Copy(f, "./" + Path.GetFileName(f), true);
            }
            makeChildDomain(fileStore);
        }
    }
}
