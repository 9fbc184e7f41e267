/*
 * Loads a test log from an XML file into a Log object and prints it to the console. read takes the
 * first author element anywhere in the document, plus the name attribute and testDriver, message
 * and timestamp children of the first test element; show then writes those fields one per line.
 * Main runs read, then show, on a relative path.
 */
using System;
using System.Xml.Linq;
using System.Linq;

namespace LogManager
{
  public class Log
  {
    public string author { get; set; }
    public string testDriver { get; set; }
    public string testName { get; set; }
    public string message { get; set; }
    public string timestamp { get; set; }

    public void show()
    {
      // The test name label is left-aligned in 12 columns, while the later labels are
      // right-aligned.
      Console.Write("\n  {0,-12} : {1}", "test name", testName);
      Console.Write("\n  {0,12} : {1}", "author", author);
      Console.Write("\n  {0,12} : {1}", "test driver", testDriver);
      Console.Write("\n  {0,12} : {1}", "message", message);
      Console.Write("\n  {0,12} : {1}", "timestamp", timestamp);
    }
  }

  public class LogManager
  {
    public LogManager()
    {}
    public Log read(string path)
    {

      XDocument doc = XDocument.Load(path);
      if (doc == null)
        return null;

      // First() throws if the document has no author element.
      string author = doc.Descendants("author").First().Value;

      var nodes = doc.Descendants("test").ToArray();

      Log log = new Log();
      // Only the first test element is read; with none, nodes[0] throws, and a missing attribute
      // or child throws when .Value is read.
      log.testName = nodes[0].Attribute("name").Value;
      log.testDriver = nodes[0].Element("testDriver").Value;
      log.author = author;
      log.message = nodes[0].Element("message").Value;
      log.timestamp = nodes[0].Element("timestamp").Value;

      return log;
    }
    public void show(Log log)
    {
      Console.WriteLine(" Test Name: {0}", log.testName);
      Console.WriteLine(" Author Name: {0}", log.author);
      Console.WriteLine(" Test Driver: {0}", log.testDriver);
      Console.WriteLine(" Timestamp: {0}", log.timestamp);
      Console.WriteLine(" Message: {0}", log.message);
    }
    static void Main(string[] args)
    {
      LogManager lm = new LogManager();
      // The path is resolved against the current working directory.
      Log log = lm.read("../../TestLog.xml");
      lm.show(log);
    }
  }
}
