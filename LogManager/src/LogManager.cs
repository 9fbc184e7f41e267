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

      // The author is taken from the first author element anywhere in the file, and First throws
      // if there is none.
      string author = doc.Descendants("author").First().Value;

      var nodes = doc.Descendants("test").ToArray();
      int count = nodes.Count();

      Log g = new Log();
      // Only the first test element is read; with no test elements the index throws, and a missing
      // name attribute or child element throws on Value.
      g.testName = nodes[0].Attribute("name").Value;
      g.testDriver = nodes[0].Element("testDriver").Value;
      g.author = author;
      g.message = nodes[0].Element("message").Value;
      g.timestamp = nodes[0].Element("timestamp").Value;

      return g;
    }
    public void show(Log g)
    {
      Console.WriteLine(" Test Name: {0}", g.testName);
      Console.WriteLine(" Author Name: {0}", g.author);
      Console.WriteLine(" Test Driver: {0}", g.testDriver);
      Console.WriteLine(" Timestamp: {0}", g.timestamp);
      Console.WriteLine(" Message: {0}", g.message);
    }
    static void Main(string[] args)
    {
      LogManager lm = new LogManager();
      Log g = new Log();
      // The path is resolved two folders above the working directory.
      g = lm.read("../../TestLog.xml");
      lm.show(g);
    }
  }
}
