/*
* Package Operations:
* -------------------
* This package acts as a driver for TestHarness Package.
* It gets the Test requests from a TestManager, enqueues them
* in a blocking queue and hands each dequeued one to a
* DomainCreator, which loads the test or reads its logs.
*/
using SWTools;
using TestHarness;
using XMLHelp;
using System;
using AppDomainsCreator;

namespace AppDomainManager
{
    public class AppDomainManager 
    {
        private BlockingQueue<Test> q;
        TestManager testManager;

        // Constructor
        public AppDomainManager(string path)
        {
            q = new BlockingQueue<Test>();
            testManager = new TestManager(path);
        }
        
        public void join()
        {
            return;
        }
        public void getRequests()
        {
            // Tests are enqueued only when createTests succeeds. Otherwise the queue is left
            // unchanged.
            if(testManager.createTests())
            {
                foreach(Test test in testManager.tests)
                {
                    Console.WriteLine(" Enquing Test: {0} in blocking queue", test.testName);
                    q.enQ(test);
                }
            }
        }
        public void getLogs(string author, string testName)
        {
            // Add a log request for the given author and test name to the Blocking Queue,
            // then a dummy test just to inform dequeuer that Tests are over
            Test authorAnalyzerRequest = new Test();
            authorAnalyzerRequest.author = author;
            authorAnalyzerRequest.testName = testName;
            authorAnalyzerRequest.isLog = true;
            q.enQ(authorAnalyzerRequest);
            // The marker goes in after the log request, so execute handles the log request before
            // it reaches the marker and stops.
            Test dummy = new Test();
            dummy.testName = "quit";
            q.enQ(dummy);
        }
        public void execute()
        {
            Test toDequeue;
            // One DomainCreator serves every request handled in this call.
            DomainCreator creator = new DomainCreator();

            while (true)
            {
                toDequeue = q.deQ();
                Console.Write(" Dequeued {0} from Blocking queue", toDequeue.testName);
                // A request whose testName is "quit" ends the loop before the isLog check, so it
                // is never loaded or logged, even if it carries other fields.
                if (toDequeue.testName == "quit") break;

                if (!toDequeue.isLog)       // Test object is Test and which needs to be loaded, executed and test log needs to be generated
                    creator.loadTest(toDequeue);
                else
                    creator.readLogs(toDequeue);
                
            }
        }
        static void Main(string[] args)
        {
            AppDomainManager manager = new AppDomainManager("../../../Test/TestRequest.xml");
            manager.getRequests();
            manager.execute();

            manager.getLogs("Lormeren Renvevik", "Second Test");
            // This second call handles the log request, then stops at the marker that getLogs
            // added.
            manager.execute();
            Console.WriteLine("Tests over");
        }
    }
    
}
