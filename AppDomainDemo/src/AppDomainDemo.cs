/*
 * Creates a child AppDomain, builds a hello inside it, calls say through IHello, then unloads that
 * domain.
 */
using System;

namespace AppDomainDemo
{
  class AppDomainDemo
  {
    static void Main(string[] args)
    {
      AppDomain child = AppDomain.CreateDomain("ChildDomain");
      IHello h = (IHello)child.CreateInstanceAndUnwrap(typeof(hello).Assembly.FullName, typeof(hello).FullName);
      h.say();
      AppDomain.Unload(child);
      Console.Write("\n\n");
    }
  }
}
