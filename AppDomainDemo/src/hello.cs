/*
 * Prints greetings naming the application domain in which each instance was constructed.
 */
using System;

namespace AppDomainDemo
{
  public class hello : MarshalByRefObject, IHello
  {
    AppDomain ad = null;
    public hello() 
    {
      // Cached here, so say names the object's home domain even when called through a cross-domain
      // proxy.
      ad = AppDomain.CurrentDomain;
      Console.Write("\n  Constructing hello in AppDomain {0}", ad.FriendlyName);
    }
    public virtual void say() {
      Console.Write("\n  Hello CSE681 - Software Modeling & Analysis");
      Console.Write("\n  Speaking from AppDomain {0}", ad.FriendlyName);
    }
  }
}
