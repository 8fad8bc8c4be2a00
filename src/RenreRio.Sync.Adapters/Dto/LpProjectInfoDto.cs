/*
 * Wrapper serialized by data contract, mapping the JSON keys "metadata" and "object" onto the
 * metadata array and ProjectInfo.
 */
using System.Runtime.Serialization;

namespace RenreRio.Sync.Adapters.Dto
{
  [DataContract]
  public class LpProjectInfoDto
  {
    [DataMember(Name = "metadata")]
    public LpMetadataDto[] metadata { get; set; }
    [DataMember(Name = "object")]
    public LpProjectObjectDto ProjectInfo { get; set; }
  }
}
