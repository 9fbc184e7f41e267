namespace LoadingTests
{
    // Implemented by every test driver that DomainCreator runs in a child AppDomain.
    public interface ITest
    {
        bool test();
        string getLog();
    }
}
