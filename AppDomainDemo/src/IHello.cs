/*
 * Interface through which the main domain calls say across domains.
 */
namespace AppDomainDemo
{
  public interface IHello
  {
    void say();
  }
}
