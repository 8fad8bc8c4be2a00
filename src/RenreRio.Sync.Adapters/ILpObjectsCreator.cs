/*
 * Contract for creating a remote object from a BaseObject and returning its id.
 */
using RenreRio.Sync.Model;

namespace RenreRio.Sync.Adapters
{
  public interface ILpObjectsCreator
  {
    long Create(BaseObject baseObject);
  }
}
