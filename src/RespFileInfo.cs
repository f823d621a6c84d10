using System.Runtime.Serialization;
using System.ServiceModel;
using System.IO;

namespace WMDownloadService
{
  [DataContract()]
  public class RespFileInfo : BaseRespInfo
  {

    /// <summary>
    /// This gets and sets the Position field value
    /// </summary>
    [DataMember(Order = 0)]
    public int Position { get; set; }

    /// <summary>
    /// This gets and sets the TotalSize field value
    /// </summary>
    [DataMember(Order = 1)]
    public long TotalSize { get; set; }

    /// <summary>
    /// This gets and sets the ChunkSize field value
    /// </summary>
    [DataMember(Order = 2)]
    public int ChunkSize { get; set; }

    /// <summary>
    /// This gets and sets the File field value
    /// </summary>
    [DataMember(Order = 3)]
    public string File { get; set; }
  }

}
