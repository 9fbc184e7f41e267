using System;
using LoadingTests;

namespace TestDriver1
{
    // Runs in a child AppDomain, reached from the harness through a proxy.
    public class TestDriver1 : MarshalByRefObject, ITest
    {
        private string log = "test not run";

        public bool test()
        {
            int result = new CodeToTest1.CodeToTest1().factorial(5);
            bool passed = result == 120;
            log = string.Format("CodeToTest1.factorial(5) returned {0}, expected 120: {1}", result, passed ? "passed" : "failed");
            return passed;
        }

        public string getLog()
        {
            return log;
        }
    }
}
