/*
 * Uploads a local file through the workplace adapter and returns the server file id. Files up to 5
 * MiB go in one call. Larger files start a session with the first 5 MiB and then send the rest in
 * parts, flagging the last part. On any failure an upload that already has an id is cancelled, and
 * the error is wrapped.
 */
using System;
using System.IO;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Adapters
{
  public class FileUploader : IFileUploader
  {
    private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
    /// <summary>
    /// The path and the id are per-call state that Upload resets; the private steps read and write
    /// them.
    /// </summary>
    private string _path;
    private long _fileId;

    /// <summary>
    /// Threshold and part size of 5 MiB; a file of exactly this length is still sent in one call,
    /// because the test below uses a strict greater-than.
    /// </summary>
    private const long PartSize = 5*1024*1024;
    
    public FileUploader(IRenreRioWorkplaceAdapter workplaceAdapter)
    {
      _workplaceAdapter = workplaceAdapter;
    }

    public long Upload(string path)
    {
      _path = path;
      _fileId = 0;
      var file = new FileInfo(_path);

      try
      {
        if (file.Length > PartSize)
          UploadByMultipleParts(file.Name);
        else
          UploadBySinglePart();
      }
      catch (Exception e)
      {
        // An id of zero means no upload was started, so there is nothing to cancel.
        if (_fileId != 0) _workplaceAdapter.CancelUpload(_fileId);
        throw new Exception("Could not upload file", e);
      }

      // Returns the id set by whichever branch ran.
      return _fileId;
    }

    private void UploadBySinglePart() 
    {
      _fileId = _workplaceAdapter.UploadFile(_path);
    }

    private void UploadByMultipleParts(string name)
    {
      // The first read always asks for a full part, which is safe here because this path is only
      // taken for files longer than one part.
      var pSize = PartSize;
      using (var f = File.OpenRead(_path))
      {
        var length = f.Length;
        var b = new byte[pSize];
        f.Read(b, 0, b.Length);
        _fileId = _workplaceAdapter.BeginUpload(name, length, b);

        do
        {
          // Shrinks the last part to the remaining bytes, e.g. a 12 MiB file is sent as 5 MiB to
          // BeginUpload, then 5 MiB, then 2 MiB.
          if (f.Position + pSize > length) pSize = length - f.Position;

          b = new byte[pSize];
          f.Read(b, 0, b.Length);
          // The final flag is true only once the stream position reaches the file length, so only
          // the last part carries it.
          _workplaceAdapter.UploadPart(_fileId, b, f.Position == length);

        } while (f.Position != length);
      }
    }
  }
}
