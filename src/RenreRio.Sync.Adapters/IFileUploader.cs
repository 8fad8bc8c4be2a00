/*
 * Contract for uploading a file by path and returning its id.
 */
namespace RenreRio.Sync.Adapters
{
  public interface IFileUploader
  {
    long Upload(string path);
  }
}
